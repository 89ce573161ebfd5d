using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene and the player loop are static, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and plays typed commands.</summary>
static class Play
{
    public const string Row = "ResizeableCanvas/Blueprints(Clone)/";
    public const string Info = "ResizeableCanvas/BuildingInfo/";
    public static string DataPath;

    public static void Start(string player = "Alice", Action<JObject> changeGame = null)
    {
        DataPath = Directory.CreateTempSubdirectory().FullName;
        string gameFile = Path.Combine(Scene.Resources, "Game.json");
        if (changeGame != null)
        {
            JObject game = JObject.Parse(File.ReadAllText(gameFile));
            changeGame(game);
            gameFile = Path.Combine(DataPath, "Game.json");
            File.WriteAllText(gameFile, game.ToString());
        }
        Scene.Build(gameFile, player, DataPath);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    /// <summary>Clicks the location slot, then the building info panel's Use button.</summary>
    public static void Use(int slot) => Run("click ResizeableCanvas/Slots/Slot" + slot, "click " + Info + "Use");

    public static BlueprintScript[] RowSlots => GameObject.FindGameObjectsWithTag("Slot").Select(x => x.GetComponent<BlueprintScript>()).ToArray();
    public static CardScript Building(int slot) => GameManager.current.m_slots[slot].m_cardRef;
    public static List<int> PoolIds => CardPool.current.m_pool.Select(x => x.GetComponent<CardScript>().m_cardInfo.Id).ToList();
    public static PlayerJson PlayerNamed(string name) => GameManager.current.m_dataJson.Players.Find(x => x.PlayerName == name);
    public static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;
}
