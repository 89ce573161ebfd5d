using UnityEngine;

public class FactionManager : MonoBehaviour
{
    public static FactionManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The confirmed card's main allegiance becomes the local player's hidden faction; the chat
    /// tells only that a faction was chosen.
    /// </summary>
    public void confirmCardHandler(CardScript card)
    {
        Player.current.m_veryOwnPlayer.Faction = card.m_cardInfo.MainAllegiance;
        ChatScript.current.SendSystemMessage("Player " + Player.current.m_playerName + " has chosen a faction.");
    }
}
