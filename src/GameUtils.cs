using UnityEngine;

public static class GameUtils
{
    /// <summary>
    /// Colours in FactionType order, as BuildingPower's texts write them.
    /// </summary>
    static readonly string[] factionColors = { "#fbf0a9", "#7e0cbf", "#cd0606", "#000000", "#1e36ef", "#338705", "#8b4513" };

    public static void SetActive(Component component, bool isActive)
    {
        component.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The faction's name between before and after, in the faction's colour.
    /// </summary>
    public static string FactionColorText(FactionType faction, string before, string after)
    {
        return "<color=" + factionColors[(int)faction] + ">" + before + faction + after + "</color>";
    }
}
