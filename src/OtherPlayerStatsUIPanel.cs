/*
 * Shows the other players in rows: informants mode fills in their names and a reveal button for
 * each one, and a reveal writes that player's faction in its colour, then returns the game to
 * normal mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row per other player, in the order of GameManager.m_dataJson.Players.
/// </summary>
public class OtherPlayerStatsUIPanel : MonoBehaviour
{
    public Text[] m_playerNameTexts;
    public Text[] m_factionTexts;
    public Button[] m_revealButtons;

    private List<PlayerJson> otherPlayers()
    {
        // The comparison is by reference and FindAll keeps list order, so row i is always the i-th
        // other player.
        return GameManager.current.m_dataJson.Players.FindAll(x => x != Player.current.m_veryOwnPlayer);
    }

    //線人模式：每位其他玩家有一個揭露按鈕
    public void SetInformantsMode(bool isActive)
    {
        List<PlayerJson> others = otherPlayers();
        for (int i = 0; i < m_revealButtons.Length; i++)
        {
            // With 2 other players and 4 buttons, buttons 2 and 3 stay hidden even in informants
            // mode.
            m_revealButtons[i].gameObject.SetActive(isActive && i < others.Count);
            if (i < others.Count)
                m_playerNameTexts[i].text = others[i].PlayerName;
        }
    }

    public void RevealFaction(int index)
    {
        m_factionTexts[index].text = GameUtils.FactionColorText((FactionType)otherPlayers()[index].Faction, "", "");
        ModeController.current.SetNormalMode();
    }
}
