/*
 * Checks the state a fresh game builds from the game file: the card pool, the five-card row,
 * buildings on their location slots, and the player and allegiance panels.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_DealsThePoolInDecksOrder_PutsBuildingsOnTheirSlots_AndShowsThePlayer()
    {
        Play.Start();
        GameJson game = GameManager.current.m_dataJson;
        List<int> buildingIds = game.Buildings.Select(x => x.CardDetails.Id).ToList();

        // The pool is expected to hold the first 45 deck Ids, in deck order, minus those already
        // placed as buildings, and the row shows its first five.
        Assert.Equal(game.Decks.Take(45).Where(x => !buildingIds.Contains(x)), Play.PoolIds);
        Assert.Equal(Play.PoolIds.Take(5), Play.RowSlots.Select(x => x.m_card.GetComponent<CardScript>().m_cardInfo.Id));
        Assert.Null(GameObject.Find("FutureBlueprints(Clone)"));

        Assert.Equal(3, Play.Building(0).m_cardInfo.Id);
        // Same proves the slot's card holds the very CardJson object from the game data, not an
        // equal copy.
        Assert.Same(Play.Building(0).m_cardInfo, game.Buildings[0].CardDetails);
        Assert.Equal(BuildingPowerType.ALCHEMY, (BuildingPowerType)game.Buildings[0].buildingPower.PowerType);
        // Slot 11 has no building in this game file.
        Assert.Null(Play.Building(11));

        Assert.Equal("20", Play.Text("ResizeableCanvas/PlayerStats/Gold"));
        Assert.Equal("7.94", Play.Text("ResizeableCanvas/PlayerStats/Income"));
        // The BLACK total adds only completed buildings' victory points.
        int black = game.Buildings.Where(x => x.Completed == 1).Sum(x => x.CardDetails.AllegiancesVictoryPoint[(int)FactionType.BLACK]);
        Assert.Equal(black.ToString(), Play.Text("ResizeableCanvas/Allegiances/BLACK"));
    }

    [Fact]
    public void Start_WithEveryLocationSlotEmpty_KeepsAllCardsInThePool()
    {
        Play.Start(changeGame: game =>
        {
            foreach (JToken building in game["Buildings"])
            {
                // An Id of -1 with Completed 0 and no investors is expected to leave the slot
                // empty, so all 45 cards stay in the pool and income and GREEN read 0.
                building["CardDetails"]["Id"] = -1;
                building["Completed"] = 0;
                building["BuildingInvestors"] = new JArray();
            }
        });

        Assert.Equal(45, CardPool.current.m_pool.Count);
        Assert.All(GameManager.current.m_slots, x => Assert.Null(x.m_cardRef));
        Assert.Equal("0", Play.Text("ResizeableCanvas/PlayerStats/Income"));
        Assert.Equal("0", Play.Text("ResizeableCanvas/Allegiances/GREEN"));
    }
}
