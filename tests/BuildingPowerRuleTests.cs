/*
 * Checks BuildingPower rules, partly on bare BuildingJson records and partly in a game started by
 * Play. It covers the uses per rank, which power types are passive, and that each power gets its
 * own uses array. It also checks titles and descriptions that depend on card id, completion and
 * power variables. The remaining cases are a passive power throwing before it changes any price or
 * turn, and how GetPlayerBuildingRank ranks a founder as gold is added.
 */
using Xunit;

public class BuildingPowerRuleTests
{
    /// <summary>
    /// A bare building on Slot0 with only a card id and a completion flag; the tests that use only
    /// this helper don't call Play.Start.
    /// </summary>
    static BuildingJson Building(int cardId, int completed = 0)
    {
        return new BuildingJson { SlotName = "Slot0", CardDetails = new CardJson { Id = cardId }, Completed = completed };
    }

    [Fact]
    public void UsesByRank_MakeAPowerActive_AndEachPowerSpendsItsOwnUses()
    {
        // INFORMANTS gives two uses at each of the first two ranks and one at the third.
        Assert.Equal(new[] { 2, 2, 1 }, BuildingPower.GetMaxUseBasedOnType(BuildingPowerType.INFORMANTS));
        Assert.False(new BuildingPower(BuildingPowerType.BARRIERS, Building(26)).isPassive);
        Assert.True(new BuildingPower(BuildingPowerType.ENCHANTED, Building(28)).isPassive);
        // A raw value of 12 cast to the enum is accepted and counts as passive, while UNKNOWN
        // throws below.
        Assert.True(new BuildingPower((BuildingPowerType)12, Building(1)).isPassive);
        Assert.Throws<Exception>(() => BuildingPower.GetMaxUseBasedOnType(BuildingPowerType.UNKNOWN));

        // Spending a use on one instance leaves a new instance at 3, 2, 1 and leaves first's
        // MaxUses at 3, 2, 1, so UsesLeft is shared neither between instances nor with MaxUses.
        var first = new BuildingPower(BuildingPowerType.ALCHEMY, Building(3));
        first.UsesLeft[0] -= 1;
        Assert.Equal(new[] { 3, 2, 1 }, new BuildingPower(BuildingPowerType.ALCHEMY, Building(3)).UsesLeft);
        Assert.Equal(new[] { 3, 2, 1 }, first.MaxUses);
    }

    [Fact]
    public void TitlesAndDescriptions_DependOnTheBuilding()
    {
        // The title depends on the card id: 14 gets the CATSDOGS title with GUILE, while 15 gives
        // ERROR.
        Assert.Equal("<b>CATS AND DOGS <GUILE></b>", BuildingPower.GetBPTitle(BuildingPowerType.CATSDOGS, 14));
        Assert.Equal("ERROR", BuildingPower.GetBPTitle(BuildingPowerType.CATSDOGS, 15));
        Assert.Equal("", BuildingPower.GetBPTooltip(BuildingPowerType.ENCHANTED, 28));

        BuildingJson demokratia = Building(20);
        demokratia.buildingPower = new BuildingPower(BuildingPowerType.DEMOKRATIA, demokratia);
        // Before completion the description is a hint; once the building is completed with no
        // FactionType or ModifyValue set it reads ERROR, and setting both gives the text with BLUE
        // in its colour from GameUtils.
        Assert.Contains("You will only know which faction", demokratia.buildingPower.Description);
        demokratia.Completed = 1;
        Assert.Equal("ERROR", demokratia.buildingPower.Description);
        demokratia.buildingPower.powerVariables["FactionType"] = (int)FactionType.BLUE;
        demokratia.buildingPower.powerVariables["ModifyValue"] = 1;
        Assert.Contains("Increase the cost of all <color=#1e36ef>BLUE buildings</color>", demokratia.buildingPower.Description);

        BuildingJson enchanted = Building(28, 1);
        enchanted.buildingPower = new BuildingPower(BuildingPowerType.ENCHANTED, enchanted);
        Assert.StartsWith("Buildings provide income", enchanted.buildingPower.Description);
        // An EffectType of 3 has no text, so the description becomes an error string.
        enchanted.buildingPower.powerVariables["EffectType"] = 3;
        Assert.Equal("Error: No such effect type exists", enchanted.buildingPower.Description);
    }

    [Fact]
    public void PassivePower_OnAnythingButABuilding_ThrowsBeforeAnyChange()
    {
        Play.Start();
        BuildingPower power = Play.Building(7).m_buildingInfo.buildingPower;
        // Prices are captured before the call, so the asserts after the throw show that no pool
        // price and not Alice's turn changed.
        List<int> prices = CardPool.current.m_pool.Select(x => x.GetComponent<CardScript>().m_cardInfo.PriceToBuild).ToList();

        Assert.Equal("Transportation target must be of type BuildingJson", Assert.Throws<Exception>(() => power.UsePower()).Message);
        Assert.Equal(prices, CardPool.current.m_pool.Select(x => x.GetComponent<CardScript>().m_cardInfo.PriceToBuild));
        Assert.Equal(1, Play.PlayerNamed("Alice").Turn);
    }

    [Fact]
    public void FounderRank_FollowsTheShareOfGold_TiesByFirstGold_AndStopsAtThePowersRanks()
    {
        Play.Start();
        // Names are inserted at index 0, so the newcomer's gold comes first and wins ties.
        List<string> investors = GameManager.current.m_dataJson.Buildings[1].BuildingInvestors;
        Assert.Equal(0, GameManager.current.GetPlayerBuildingRank("Slot1"));

        // Two Carols move the measured player to rank 1, and one Bob leaves it there. Four Bobs
        // push it to 2, and five Daves push it past the power's last rank, which gives -1. Slot2
        // gives -1 as well.
        investors.InsertRange(0, new[] { "Carol", "Carol" });
        Assert.Equal(1, GameManager.current.GetPlayerBuildingRank("Slot1"));
        investors.Insert(0, "Bob");
        Assert.Equal(1, GameManager.current.GetPlayerBuildingRank("Slot1"));
        investors.InsertRange(0, new[] { "Bob", "Bob", "Bob" });
        Assert.Equal(2, GameManager.current.GetPlayerBuildingRank("Slot1"));
        investors.InsertRange(0, new[] { "Dave", "Dave", "Dave", "Dave", "Dave" });
        Assert.Equal(-1, GameManager.current.GetPlayerBuildingRank("Slot1"));
        Assert.Equal(-1, GameManager.current.GetPlayerBuildingRank("Slot2"));
    }
}
