using System.Collections.Generic;

/// <summary>
/// The game as the game's server hands it to the client.
/// </summary>
public class GameJson
{
    public string GameName;
    /// <summary>
    /// Positions in the blueprint list, in the order the cards are dealt.
    /// </summary>
    public List<int> Decks;
    /// <summary>
    /// One per location slot, in the order of GameManager.m_slots.
    /// </summary>
    public List<BuildingJson> Buildings;
    public List<PlayerJson> Players;
}

public class PlayerJson
{
    public string PlayerName;
    /// <summary>
    /// 1 while it is this player's turn.
    /// </summary>
    public int Turn;
    public int Gold;
    public float Income;
    /// <summary>
    /// The hidden faction (a FactionType), -1 until a faction card is confirmed.
    /// </summary>
    public int Faction = -1;
    /// <summary>
    /// Upcoming cards that this player may see (Future Prediction).
    /// </summary>
    public List<int> VisibleCards = new List<int>();
}
