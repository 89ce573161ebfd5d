using UnityEngine;
using UnityEngine.UI;

public class AllegiancesUIPanel : MonoBehaviour
{
    public static AllegiancesUIPanel current;

    public Text[] m_allegiancesText;
    public int[] m_allegiancesCount;

    private void Awake(){
        current = this;
    }

    void Start()
    {
        // Seven counters, one per allegiance; replaced in Start, so any inspector values are
        // discarded.
        m_allegiancesCount = new int[7];   

    }

    // Update is called once per frame
    void Update()
    {
        // Totals of the AP of the completed buildings, once their cards stand on the slots.
        if (!CardPool.current.isReady)
            return;

        for (int i = 0; i < m_allegiancesCount.Length; i++)
        {
            m_allegiancesCount[i] = 0;
            foreach (BuildingJson building in GameManager.current.m_dataJson.Buildings)
            {
                if (building.Completed == 1)
                    m_allegiancesCount[i] += building.CardDetails.AllegiancesVictoryPoint[i];
            }
            m_allegiancesText[i].text = m_allegiancesCount[i].ToString();
        }
    }
}
