/*
 * Runs one blueprint slot in the card row. Each frame it keeps a card object under itself: when no
 * child carries a card clone name and the pool holds more than four cards, it draws an inactive
 * card from CardPool and centres it; otherwise it re-reads its card child into m_card. SelectCard
 * checks admin, turn, the blackout image, barrier mode and the action lock before marking this
 * slot's card. The faction select, confirm and confirm-box methods pass the chosen card on to
 * GameManager and FactionManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlueprintScript : MonoBehaviour
{
    public int m_useCount;
    public GameObject m_card;
    public Toggle[] m_blueprintToggle;
    public Toggle m_thisToggle;
    //BP power check
    public GameObject m_tooltip;
    public Text m_tooltipText;
    public bool gotBP = false;
    public string bpTitle = "NONE";

    public GameObject cardArrowF;

    public GameObject btn_BlueprintConfirm;
    public GameObject BlackOutCardImg;
    public GameObject btn_BlueprintSelect;
    public GameObject BlackenImg; //黑幕 - 對於是否建屋
    public bool isSelected = false;

    // Start is called before the first frame update
    void Start()
    {
        // The "Slot" tag is how SelectCardFPBox finds every slot through FindGameObjectsWithTag.
        transform.tag = "Slot";
        // Adds GameManager.CloseFPConfirmCardBox as a listener, so each click on this slot's
        // confirm button also calls it.
        btn_BlueprintConfirm.GetComponent<Button>().onClick.AddListener(GameManager.current.CloseFPConfirmCardBox);
    }

    // Update is called once per frame
    void Update(){
        // Outside production (isProd false), pressing L sends this slot's card back to the pool.
        if (!GameManager.current.isProd && Input.GetKeyDown(KeyCode.L)){
            returnCard();
        }

        // Refill rule, for example: with 5 objects in the pool an empty slot draws one, with 4 it
        // waits. GetCard hands out the first inactive object and it is activated at once, so
        // another slot refilling in the same frame gets a different card.
        if (!didCardExist() && CardPool.current.m_pool.Count > 4){
            m_card = CardPool.current.GetCard();
            m_card.SetActive(true);
            m_card.transform.position = transform.position;
            m_card.transform.SetParent(gameObject.transform);

            // First sibling makes the card draw behind the slot's other UI children.
            m_card.transform.SetAsFirstSibling();

            // SetParent keeps the world position, so the local anchored position and scale are
            // reset to sit the card at the slot's centre at its natural size.
            m_card.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            m_card.GetComponent<RectTransform>().localScale = Vector3.one;
            // Caches whether the new card has a building power, exposed through gotBP and bpTitle.
            checkBP(m_card.GetComponent<CardScript>().m_cardInfo.Id);
        }else{
            // Taken when a card child already exists or the pool is too small; if no child
            // matches, m_card keeps its previous value.
            GetBackCard();
        }

        //only turn one can press blueprint button 
        if (!GameManager.current.IsAdmin)
        {
            // Non-admins can use the toggle only on turn 1; for admins its interactable state is
            // left untouched.
            if (Player.current.m_veryOwnPlayer.Turn != 1)
            {
                m_thisToggle.interactable = false;
            }	
            else
            {	
                m_thisToggle.interactable = true;
            }
        }
    }   

    /// <summary>
    /// A child counts as a card only when its name contains "Card(Clone)".
    /// </summary>
    private bool didCardExist(){
        for(int i = 0; i < transform.childCount; i++){
            if(transform.GetChild(i).name.Contains("Card(Clone)")){
                return true;
            }
        }
        return false;
    }

    public void GetBackCard(){
        // With several matching children the last one found wins.
        for(int i = 0; i < transform.childCount; i++){
            if(transform.GetChild(i).name.Contains("Card(Clone)")){
                m_card = transform.GetChild(i).gameObject;
            }
        }
    }

    public void SelectCard()
    {
        if (GameManager.current.IsAdmin)
            return;

        if (Player.current.m_veryOwnPlayer.Turn != 1)
            return;

        // An active blackout image blocks selection.
        if (BlackenImg.activeInHierarchy)
            return;

        //飛地模式
        if (ModeController.current.modeType == ModeType.BARRIERS)
        {
            CardScript cardScript = m_card.GetComponent<CardScript>();

            //已經有人參加就不給選卡
            if (cardScript != null && cardScript.cardBarrier.activeInHierarchy)
                return;


            // In barrier mode the card is sent as the barrier target and the normal selection
            // steps below are skipped.
            GameManager.current.SelectCardBarrierTarget(GetComponentInChildren<CardScript>().m_cardInfo.Id);
            return;
        }


        if (GameManager.current.m_actionLocked)
        {
            Debug.Log("Select card but action locked");
            return;
        }
        // Remembers which slot panel the selection came from.
        GameManager.current.m_historyBlueprintPanel = gameObject;

        //turn off all card select
        for (int i = 0; i < CardPool.current.m_pool.Count ; i++){
            CardPool.current.m_pool[i].GetComponent<CardScript>().m_selected = false;
        }

        //determine self card selected
        GetComponentInChildren<CardScript>().m_selected = m_thisToggle.isOn;
        Debug.Log("Select card : " + m_thisToggle.isOn);

    }
    public void SetActive(bool isActive){
        m_thisToggle.interactable = isActive;
        GetComponentInChildren<CardScript>().SetActive(isActive);
    }

    //飛地模式下，Setactive for card
    public void SetBarriersModeActive(bool isActive)
    {
        CardScript cardScript = m_card.GetComponent<CardScript>();

        //如果比為null直接return
        if (cardScript == null)
            return;

        //設定讓你可以選取該卡片成為目標

        if (isActive)
        {
            //如果反白出現則lock card interactive
            if (cardScript.cardBarrier.activeInHierarchy)
            {
                m_thisToggle.interactable = false;

                cardScript.SetBarriersModeActiveCard(false);
            }
            else
            {
                m_thisToggle.interactable = true;

                cardScript.SetBarriersModeActiveCard(true);
            }

        }
        else
        {
            m_thisToggle.interactable = true;

            cardScript.SetBarriersModeActiveCard(false);
        }
    }

    public void SetBPTooltipActive(bool isActive){
        if(m_card == null)
            return;

        int blueprintId = m_card.GetComponent<CardScript>().m_cardInfo.Id;
        string message = BuildingPower.GetBPTooltip(GameManager.current.GetBuildingPower(blueprintId),blueprintId);

        // The tooltip shows only when the card has a non-empty power text and isActive is true.
        if(message != "" & isActive){
            m_tooltip.SetActive(true);
            m_tooltipText.text = message;
        }else{
            m_tooltip.SetActive(false);
        }
    }

    //check blue print and print type;
    private void checkBP(int cardId){
        BuildingPowerType bpType = GameManager.current.GetBuildingPower(cardId);
        // UNKNOWN means no building power; otherwise bpTitle holds the enum name.
        if(bpType != BuildingPowerType.UNKNOWN){
            gotBP = true;
            bpTitle = bpType.ToString();
        }else{
            gotBP = false;
            bpTitle = "NONE";
        }
    }

    //阵营功能
    public void BtnFaction_SelectCard(bool selected)
    {
        GameManager.current.selectCard();

        if (m_card != null)
        {
            //被點選則confirm變起來
            btn_BlueprintConfirm.SetActive(selected);
            cardArrowF.SetActive(!selected);
            m_card.GetComponent<CardScript>().CardSelectedImg.SetActive(selected);
        }
    }

    public void BtnFaction_ConfirmCard()
    {
        if (m_card != null)
        {
            // Marks this slot as the chosen one before FactionManager handles the card.
            isSelected = true;

            CardScript cardScript = m_card.GetComponent<CardScript>();

            //過程中關閉二次確認窗
            FactionManager.instance.confirmCardHandler(cardScript);

        }
    }

    //關閉
    public void SelectCardFPBox(){
        // Hides every slot's arrow image, then opens the shared confirm box.
        foreach (GameObject slot in GameObject.FindGameObjectsWithTag("Slot"))
        {
            if (slot.GetComponent<BlueprintScript>() != null)
            {
                slot.GetComponent<BlueprintScript>().cardArrowF.GetComponent<Image>().enabled = false;
            }
        }


        GameManager.current.ConfirmCardFPBox.SetActive(true);
        // The box's button gets this slot's confirm event object itself, so clicking it runs this
        // slot's confirm listeners.
        GameManager.current.ConfirmCardFP.onClick = btn_BlueprintConfirm.GetComponent<Button>().onClick ;
    }

    private void returnCard(){
        // Only moves the card under the collector; the card stays active, so next frame this slot
        // sees no card child and draws another inactive card.
        CardPool.current.AddToPool(m_card);
    }
}
