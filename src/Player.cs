using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player current;
    public string m_playerName;
    /// <summary>
    /// The local player's record in GameManager.m_dataJson.Players.
    /// </summary>
    public PlayerJson m_veryOwnPlayer;
    public PlayerStatsUIPanel m_playerStatsUIPanel;

    private void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Each completed building pays its income in shares of the gold invested in it.
    /// </summary>
    public void UpdateIncomeBasedOnBuilding()
    {
        float income = 0;
        foreach (BuildingJson building in GameManager.current.m_dataJson.Buildings)
        {
            if (building.Completed == 1)
                income += building.CardDetails.Income * building.BuildingInvestors.FindAll(x => x == m_playerName).Count / building.BuildingInvestors.Count;
        }
        m_veryOwnPlayer.Income = income;
    }

    public void UpdatePlayerDetails()
    {
        m_playerStatsUIPanel.m_goldText.text = m_veryOwnPlayer.Gold.ToString();
        m_playerStatsUIPanel.m_incomeText.text = m_veryOwnPlayer.Income.ToString("0.##");
    }
}
