using System;

[Serializable]
public class CardJson
{
    public int Id;
    public string Name;
    public int PriceToBuild;
    public float Income;
    public int MainAllegiance;
    /// <summary>
    /// One entry per FactionType.
    /// </summary>
    public int[] AllegiancesVictoryPoint;
    /// <summary>
    /// The card's BuildingPowerType; 0 (UNKNOWN) for a card with no power.
    /// </summary>
    public int PowerType;
    /// <summary>
    /// The last change of PriceToBuild: its cause (a StatusType), the difference and the id of the
    /// card that caused it, as StatusDetail.DisplayStatusInfoCardCost takes them.
    /// </summary>
    public int CostChangeCause;
    public int CostChangeDiff;
    public int CostChangeId;
}
