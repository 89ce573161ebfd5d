using UnityEngine;
using UnityEngine.UI;

public class CardScript : MonoBehaviour
{
    public CardJson m_cardInfo;
    /// <summary>
    /// Set when the card stands on a location slot as a building.
    /// </summary>
    public BuildingJson m_buildingInfo;
    public bool m_selected;
    public GameObject cardBarrier;
    public GameObject CardSelectedImg;
    public GameObject m_greyImg;
    public GameObject m_targetImg;

    public Text m_nameText;
    public Text m_priceText;
    public Text m_incomeText;
    public Text m_powerText;
    /// <summary>
    /// One per FactionType.
    /// </summary>
    public Text[] m_allegianceTexts;
    /// <summary>
    /// Shows what changed the card's price.
    /// </summary>
    public StatusDetail m_costStatus;

    //不能選時卡片變灰
    public void SetActive(bool isActive)
    {
        m_greyImg.SetActive(!isActive);
    }

    //飛地模式下，標示可以選為目標的卡片
    public void SetBarriersModeActiveCard(bool isActive)
    {
        m_targetImg.SetActive(isActive);
    }

    public void UpdateCardDetails()
    {
        m_nameText.text = m_cardInfo.Name;
        m_priceText.text = m_cardInfo.PriceToBuild.ToString();
        m_incomeText.text = m_cardInfo.Income.ToString();
        BuildingPowerType powerType = (BuildingPowerType)m_cardInfo.PowerType;
        m_powerText.text = powerType == BuildingPowerType.UNKNOWN ? "" : BuildingPower.GetBPTitle(powerType, m_cardInfo.Id);

        // Ids are positions in the blueprint list, where the original values stand.
        for (int i = 0; i < m_allegianceTexts.Length; i++)
        {
            int change = m_cardInfo.AllegiancesVictoryPoint[i] - BlueprintDatabase.instance.getOriAllegiance(m_cardInfo.Id, i);
            m_allegianceTexts[i].text = m_cardInfo.AllegiancesVictoryPoint[i] + (change == 0 ? "" : " (" + change.ToString("+0;-0") + ")");
        }

        bool costChanged = m_cardInfo.PriceToBuild != BlueprintDatabase.instance.getOriPrice(m_cardInfo.Id);
        m_costStatus.gameObject.SetActive(costChanged);
        if (costChanged)
            m_costStatus.DisplayStatusInfoCardCost(m_cardInfo.CostChangeCause, m_cardInfo.CostChangeDiff, m_cardInfo.CostChangeId);
    }
}
