using UnityEngine;

/// <summary>
/// A location slot; its building is the entry of GameManager.m_dataJson.Buildings at the slot's
/// place in GameManager.m_slots.
/// </summary>
public class SlotScript : MonoBehaviour
{
    public CardScript m_cardRef;

    /// <summary>
    /// The building's card leaves the pool for this slot, and card and building are linked.
    /// </summary>
    public void SetupBuilding()
    {
        BuildingJson building = GameManager.current.m_dataJson.Buildings[GameManager.current.m_slots.IndexOf(this)];
        GameObject card = CardPool.current.GetCard(building.CardDetails.Id);
        CardPool.current.RemoveFromPool(card);
        card.SetActive(true);
        card.transform.SetParent(transform);

        m_cardRef = card.GetComponent<CardScript>();
        m_cardRef.m_buildingInfo = building;
        building.CardDetails = m_cardRef.m_cardInfo;
        BuildingPowerType powerType = GameManager.current.GetBuildingPower(building.CardDetails.Id);
        if (powerType != BuildingPowerType.UNKNOWN)
            building.buildingPower = new BuildingPower(powerType, building);
    }

    //飛地模式下，沒有被保護的建築可以選為目標
    public void SetBarriersModeActive(bool isActive)
    {
        if (m_cardRef != null)
            m_cardRef.SetBarriersModeActiveCard(isActive && !m_cardRef.cardBarrier.activeSelf);
    }

    public void SlotClicked()
    {
        if (m_cardRef == null)
            return;

        if (ModeController.current.modeType == ModeType.BARRIERS)
        {
            if (m_cardRef.m_targetImg.activeSelf)
                GameManager.current.SelectCardBarrierTarget(m_cardRef.m_cardInfo.Id);
        }
        else
        {
            GameManager.current.ShowBuildingInfo(m_cardRef);
        }
    }
}
