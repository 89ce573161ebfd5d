/*
 * Drives the game through Play's typed commands and checks what each building power does to uses,
 * statuses, card prices, turns and the info panel. Each test starts a fresh scene from the same
 * game file with Play.Start, opens a location slot's building and presses its Use button through
 * Play.Use. It then reads back both the game data (BuildingJson, CardJson, PlayerJson) and UI text
 * found by hierarchy path. Each slot number selects a fixed building from that file, so the
 * expected gold, income and use counts depend on it.
 */
using UnityEngine;
using Xunit;

public class BuildingPowerTests
{
    [Fact]
    public void BuildingInfo_ShowsThePower_AndRefusesUseToANonFounder()
    {
        Play.Start();
        // Clicking a location slot opens the building info panel; the title text keeps its
        // rich-text bold tags.
        Play.Run("click ResizeableCanvas/Slots/Slot0");
        Assert.Equal("<b>ALCHEMY</b>", Play.Text(Play.Info + "Title"));
        Assert.Contains("You gain 5 gold", Play.Text(Play.Info + "Description"));
        Assert.Equal("USES LEFT: 3", Play.Text(Play.Info + "Uses"));

        // Restarting as another player who is expected not to be a founder of slot 5's building:
        // the panel shows 0 uses, Use adds no status, and UsesLeft reads 1, 1, 0.
        Play.Start("Bob");
        Play.Use(5);
        Assert.Equal("USES LEFT: 0", Play.Text(Play.Info + "Uses"));
        Assert.Empty(Play.Building(5).m_buildingInfo.m_statuses);
        Assert.Equal(new[] { 1, 1, 0 }, Play.Building(5).m_buildingInfo.buildingPower.UsesLeft);
    }

    [Fact]
    public void ActivePower_SpendsAUse_AddsItsStatus_AndEndsTheTurn_UntilNoUseIsLeft()
    {
        Play.Start();
        // Alchemy on slot 0 is an active power, and after one use UsesLeft reads 2, 2, 1.
        Play.Use(0);

        BuildingJson building = Play.Building(0).m_buildingInfo;
        Assert.Equal(new[] { 2, 2, 1 }, building.buildingPower.UsesLeft);
        Assert.Equal(StatusType.ALCHEMY, building.m_statuses.Single().m_statusType);
        Assert.Equal("ALCHEMY", Play.Text(Play.Info + "Status/Title"));
        Assert.Contains("used Alchemy Power from Blueprint 3", Play.Text("ResizeableCanvas/Chat/Log"));
        // The turn counts as ended when the user's Turn is 0 and the next player's is 1, the
        // action lock is released and no row card's toggle is interactable.
        Assert.Equal(0, Play.PlayerNamed("Alice").Turn);
        Assert.Equal(1, Play.PlayerNamed("Bob").Turn);
        Assert.False(GameManager.current.m_actionLocked);
        Assert.All(Play.RowSlots, x => Assert.False(x.m_thisToggle.interactable));

        // Zeroing the first UsesLeft entry by hand makes the next press of Use add nothing, so the
        // status list keeps its single entry.
        building.buildingPower.UsesLeft[0] = 0;
        Play.Run("click " + Play.Info + "Use");
        Assert.Single(building.m_statuses);
    }

    /// <summary>
    /// Each row pairs a slot holding a passive-power building with the status that building should
    /// add.
    /// </summary>
    [Theory]
    [InlineData(2, StatusType.TOPDOG)]
    [InlineData(3, StatusType.COUPS)]
    [InlineData(4, StatusType.CATSDOGS)]
    public void PassivePower_AddsItsStatusOnce_UponCompletion(int slot, StatusType status)
    {
        Play.Start();
        Play.Use(slot);
        // The second Use click must not add the status again; Single fails if a second entry
        // appears.
        Play.Run("click " + Play.Info + "Use");

        BuildingJson building = Play.Building(slot).m_buildingInfo;
        Assert.Equal(1, building.Completed);
        Assert.Equal(status, building.m_statuses.Single().m_statusType);
        Assert.Equal("PASSIVE", Play.Text(Play.Info + "Status/TimeLeft"));
        // As with the active power, the user's Turn is expected to drop to 0.
        Assert.Equal(0, Play.PlayerNamed("Alice").Turn);
    }

    [Fact]
    public void Transportation_LowersTheNextFiveUpcomingCardsByFive_AndTheCardsShowWhy()
    {
        Play.Start();
        // The row shows the first five pool cards, so positions 5 to 10 are the next six; the
        // sixth is there to check that the reduction stops after five.
        List<CardScript> upcoming = CardPool.current.m_pool.Skip(5).Take(6).Select(x => x.GetComponent<CardScript>()).ToList();
        List<int> before = upcoming.Select(x => x.m_cardInfo.PriceToBuild).ToList();
        Play.Use(7);

        // For example, prices 12, 9, 7, 10, 8, 11 are expected to become 7, 4, 2, 5, 3, 11.
        Assert.Equal(before.Take(5).Select(x => x - 5).Append(before[5]), upcoming.Select(x => x.m_cardInfo.PriceToBuild));
        Assert.True(upcoming[0].m_costStatus.gameObject.activeSelf);
        Assert.Equal("TRANSPORTATION INFRASTRUCTURE", upcoming[0].m_costStatus.titleTextField.text);
        Assert.Equal("PASSIVE", upcoming[0].m_costStatus.turnLeftTextField.text);
        Assert.False(upcoming[5].m_costStatus.gameObject.activeSelf);
        // Income is expected to go from the starting 7.94 checked in StartTests to 10.94.
        Assert.Equal("10.94", Play.Text("ResizeableCanvas/PlayerStats/Income"));
    }

    [Fact]
    public void Demokratia_ChangesTheCostOfOneFactionsCards_AndItsDescriptionNamesIt()
    {
        Play.Start();
        // Every pooled card's price is captured before the power runs, keyed by its CardScript, so
        // each card can be compared afterwards.
        Dictionary<CardScript, int> before = CardPool.current.m_pool.Select(x => x.GetComponent<CardScript>()).ToDictionary(x => x, x => x.m_cardInfo.PriceToBuild);
        Play.Use(8);

        // The faction and the amount are read from powerVariables rather than fixed, so the test
        // holds for whichever faction the power stored; cards of any other faction must keep their
        // price.
        Dictionary<string, int> variables = Play.Building(8).m_buildingInfo.buildingPower.powerVariables;
        FactionType faction = (FactionType)variables["FactionType"];
        foreach (var card in before)
            Assert.Equal(card.Value + (card.Key.m_cardInfo.MainAllegiance == (int)faction ? variables["ModifyValue"] : 0), card.Key.m_cardInfo.PriceToBuild);
        Assert.Contains(GameUtils.FactionColorText(faction, "", " buildings"), Play.Text(Play.Info + "Description"));
        // First throws if no pooled card has that faction, so the game file must contain at least
        // one.
        CardScript changed = before.Keys.First(x => x.m_cardInfo.MainAllegiance == (int)faction);
        Assert.EndsWith("from</i> <b>Blueprint 20</b>.", changed.m_costStatus.descriptionTextField.text);
    }

    [Fact]
    public void Enchanted_GivesTheFirstFounderGold_OrTheBuildingIncomeOrAp()
    {
        Play.Start();
        // The CardJson reference is taken before Use, and its Income and victory points are read
        // after the power has changed them.
        CardJson card = Play.Building(10).m_cardInfo;
        Play.Use(10);

        Dictionary<string, int> variables = Play.Building(10).m_buildingInfo.buildingPower.powerVariables;
        // EffectType picks the expected outcome. 0 means gold goes from the starting 20 to 28. 1
        // means income is 4. Any other value means the stored Faction gains 1 victory point over
        // getOriAllegiance(28, faction).
        switch (variables["EffectType"])
        {
            case 0:
                Assert.Equal("28", Play.Text("ResizeableCanvas/PlayerStats/Gold"));
                Assert.Contains("Gain 8 gold", Play.Text(Play.Info + "Description"));
                break;
            case 1:
                Assert.Equal(4, card.Income);
                Assert.Contains("gains 2 income", Play.Text(Play.Info + "Description"));
                break;
            default:
                int faction = variables["Faction"];
                Assert.Equal(BlueprintDatabase.instance.getOriAllegiance(28, faction) + 1, card.AllegiancesVictoryPoint[faction]);
                Assert.Contains(GameUtils.FactionColorText((FactionType)faction, "1 ", ""), Play.Text(Play.Info + "Description"));
                break;
        }
        Assert.Equal(1, Play.PlayerNamed("Bob").Turn);
    }

    [Fact]
    public void FuturePrediction_ShowsTheNextFiveCardsInPlaceOfTheRow_UntilClickedAgainOrTheTurnEnds()
    {
        Play.Start();
        // The future-blueprints button is disabled at the start and is expected to become
        // interactable only after this power is used.
        Assert.False(GameManager.current.m_futureBlueprintsButton.interactable);
        // Pool positions 5 to 9 are the five cards after the visible row, and they are expected in
        // the user's VisibleCards.
        List<int> upcoming = Play.PoolIds.Skip(5).Take(5).ToList();
        Play.Use(5);
        Assert.Equal(upcoming, Play.PlayerNamed("Alice").VisibleCards);
        Assert.True(GameManager.current.m_futureBlueprintsButton.interactable);

        // Closing the info panel and then clicking FutureBlueprints swaps the row for a
        // FutureBlueprints clone whose first five children each hold one of those cards, in pool
        // order.
        Play.Run("click " + Play.Info + "Close", "click ResizeableCanvas/FutureBlueprints");
        GameObject future = GameObject.Find("FutureBlueprints(Clone)");
        Assert.Null(GameObject.Find("Blueprints(Clone)"));
        Assert.Equal(upcoming, Enumerable.Range(0, 5).Select(i => future.transform.GetChild(i).GetChild(0).GetComponent<CardScript>().m_cardInfo.Id));

        // The next click hides the clone and the one after shows it again. Ending the turn hides
        // it and brings back the normal row.
        Play.Run("click ResizeableCanvas/FutureBlueprints");
        Assert.False(future.activeSelf);
        Play.Run("click ResizeableCanvas/FutureBlueprints");
        Assert.True(future.activeSelf);
        GameManager.current.EndTurnActionButtonClicked();
        Assert.False(future.activeSelf);
        Assert.NotNull(GameObject.Find("Blueprints(Clone)"));
    }

    [Fact]
    public void StatusDetail_ShowsTheCauseOfACostChange_AndRefusesAnUnknownCause()
    {
        Play.Start();
        StatusDetail detail = GameManager.current.m_buildingStatusDetail;
        int pooled = Play.PoolIds[7];
        // A change of -1 is expected to read as a 1 cost decrease that names the pooled card's Id
        // as the blueprint.
        detail.DisplayStatusInfoCardCost((int)StatusType.DEMOKRATIA, -1, pooled);
        Assert.Equal("DEMOKRATIA", detail.titleTextField.text);
        Assert.Equal("\n- <i>1 cost decrease from</i> <b>Blueprint " + pooled + "</b>.", detail.descriptionTextField.text);

        // Status type 0 is not an accepted cause; Assert.Throws requires exactly Exception, so a
        // subclass would fail the test.
        Assert.Throws<Exception>(() => detail.DisplayStatusInfoCardCost(0, 1, pooled));
    }
}
