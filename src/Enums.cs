/// <summary>
/// Stored as an int in BuildingPower.PowerType and CardJson.PowerType; values above 11 are faction
/// powers.
/// </summary>
public enum BuildingPowerType
{
    UNKNOWN = 0,
    ALCHEMY = 1,
    INVESTMENT,
    TOPDOG,
    COUPS,
    CATSDOGS,
    FUTURE,
    INFORMANTS,
    TRANSPORTATION = 8,
    DEMOKRATIA = 9,
    BARRIERS,
    ENCHANTED = 11
}

/// <summary>
/// Building power statuses share the numbers of BuildingPowerType: BuildingPower passes TRANSPORTATION
/// and DEMOKRATIA as the cause of a card cost change, and StatusDetail casts them back.
/// </summary>
public enum StatusType
{
    ALCHEMY = 1,
    INVESTMENT,
    TOPDOG,
    COUPS,
    CATSDOGS,
    TRANSPORTATION = 8,
    DEMOKRATIA = 9,
    ENCHANTED = 11,
    MARTIALI,
    MARTIALII,
    MARTIALCOST_UP,
    MARTIALCOST_DOWN,
    SNEAKY_UNDERCOVER,
    SNEAKY_DONE,
    OPPORTUNITY_BUILDING,
    ECO_BUILDING,
    STARPARTNER,
    DEAL_BUILDING,
    SANCTIFIED
}

/// <summary>
/// In PowerColor's order; an index into CardJson.AllegiancesVictoryPoint and the value of
/// MainAllegiance.
/// </summary>
public enum FactionType
{
    WHITE,
    PURPLE,
    RED,
    BLACK,
    BLUE,
    GREEN,
    BROWN
}

public enum ModeType
{
    NORMAL,
    INFORMANTS,
    BARRIERS
}

public enum StatusTargetType
{
    PLAYER,
    BUILDING
}
