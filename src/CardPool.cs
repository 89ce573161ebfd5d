/*
 * Builds and owns the pool of card objects and the two blueprint panels. Start_IE waits for
 * BlueprintDatabase and for GameManager's load to finish, creates m_amountOfPooledObject inactive
 * cards in the saved deck order, indexes them by card ID, creates the current and future blueprint
 * panels, marks cards already used by buildings as selected, then sets isReady, which other
 * scripts check. Cards are then handed out by GetCard and returned by AddToPool, and the child
 * order under the collector drives ArrangeCards and ShowUpcomingCards.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardPool : MonoBehaviour
{   
    public static CardPool current;
    public bool isReady = false;
    public GameObject m_pooledObject;
    public int m_amountOfPooledObject = 45;
    public bool m_willGrow;
    public List<GameObject> m_pool;
    public GameObject m_blueprintSlotPrefab;
    public GameObject m_futureBlueprintSlotPrefab;
    public GameObject m_CardPoolCollector;
    private Dictionary<int, GameObject> cardDict;
    private GameObject blueprintsPanel;
    private GameObject futureBlueprintsPanel;
    void Awake(){
        // Set in Awake so other scripts can reach the pool from their Start.
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
         StartCoroutine(Start_IE());
    }

    System.Collections.IEnumerator Start_IE(){
        m_CardPoolCollector = GameManager.current.m_cardPoolCollector;
        cardDict = new Dictionary<int, GameObject>();
        yield return null;

        //等BlueprintDatabase從Json去把卡片依需求取用
        while (BlueprintDatabase.instance == null)
        {
            yield return null;
        }
        // Waits until GameManager reports the just-loaded game as finished.
        while (GameManager.current.m_justLoadedGame)
        {
            yield return null;
        }
        yield return null;
        // The JsonUtility round trip builds a new Deck object instead of handing cards the
        // database's instance.
        Deck deck = JsonUtility.FromJson<Deck>(JsonUtility.ToJson(BlueprintDatabase.instance.m_deckJson));

        //依牌庫順序初始化卡池
        for (int i = 0; i < this.m_amountOfPooledObject; i++)
        {
            GameObject obj = Instantiate(m_pooledObject);

            obj.transform.SetParent(m_CardPoolCollector.transform);

            obj.SetActive(false);
            // Decks[i] is an index into deck.Card, so pool slot i gets the i-th card of the saved
            // order. Example: Decks[0] = 12 gives the first object deck.Card[12]. Decks needs at
            // least m_amountOfPooledObject entries.
            obj.GetComponent<CardScript>().m_cardInfo = deck.Card[GameManager.current.m_dataJson.Decks[i]];

            obj.GetComponent<CardScript>().UpdateCardDetails();
            m_pool.Add(obj);
            // Dictionary.Add throws on a repeated key, so each card ID may appear only once among
            // these cards.
            cardDict.Add(obj.GetComponent<CardScript>().m_cardInfo.Id,obj);
        }

        // The prefab's anchored position is read first and reapplied after reparenting, because
        // SetParent keeps the world position.
        Vector3 pos = m_blueprintSlotPrefab.GetComponent<RectTransform>().anchoredPosition3D;
        blueprintsPanel = Instantiate(m_blueprintSlotPrefab);
        GameManager.current.SelectBluePrint = blueprintsPanel.GetComponentInChildren<AudioSource>();
        blueprintsPanel.transform.SetParent(GameObject.Find("ResizeableCanvas").transform);
        blueprintsPanel.transform.SetAsFirstSibling();

        blueprintsPanel.GetComponent<RectTransform>().anchoredPosition3D = pos;
        blueprintsPanel.GetComponent<RectTransform>().localScale = Vector3.one;


        Vector3 pos2 = m_futureBlueprintSlotPrefab.GetComponent<RectTransform>().anchoredPosition3D;
        futureBlueprintsPanel = Instantiate(m_futureBlueprintSlotPrefab);
        futureBlueprintsPanel.transform.SetParent(GameObject.Find("ResizeableCanvas").transform);
        futureBlueprintsPanel.GetComponent<RectTransform>().anchoredPosition3D = pos2;
        futureBlueprintsPanel.GetComponent<RectTransform>().localScale = Vector3.one;

        // The future panel starts hidden, with the current blueprint panel showing.
        futureBlueprintsPanel.SetActive(false);


        Debug.Log(GameManager.current.m_dataJson.Buildings.Count);
        Debug.Log(current.m_pool.Count);
        for (int i = 0; i < GameManager.current.m_dataJson.Buildings.Count; i++)
        {
            // Each building whose card ID is not -1 marks the matching pooled card selected, and
            // slot i is set up when it holds no card reference; Buildings and m_slots share the
            // same index.
            if (GameManager.current.m_dataJson.Buildings[i].CardDetails.Id != -1)
            {
                for (int j = 0; j < current.m_pool.Count; j++)
                {
                    if (current.m_pool[j].GetComponent<CardScript>().m_cardInfo.Id == GameManager.current.m_dataJson.Buildings[i].CardDetails.Id)
                    {
                        current.m_pool[j].GetComponent<CardScript>().m_selected = true;

                        break;
                    }
                }

                //Reset
                if (GameManager.current.m_slots[i].m_cardRef == null)
                {
                    GameManager.current.m_slots[i].SetupBuilding();
                }
            }            
        }

        // Player income, details and the future-blueprints button are set up only for non-admins.
        if (!GameManager.current.IsAdmin){
            //Setup UI of player's money from Building
            Player.current.UpdateIncomeBasedOnBuilding();
            Player.current.UpdatePlayerDetails();
            GameManager.current.UpdateFutureBlueprintsButton();
        }

        isReady = true;

        yield break;
    }

    /// <summary>
    /// Walks the saved deck order and moves each inactive card to the end of the collector's
    /// children, so inactive cards end up in Decks order. Example: Decks [7, 3, 9] with card 3
    /// active puts 7 then 9 last. IDs not in cardDict are skipped.
    /// </summary>
    public void ArrangeCards()
    {
        foreach (int id in GameManager.current.m_dataJson.Decks)
        {
            if (cardDict.ContainsKey(id))
            {
                if (!cardDict[id].activeSelf)
                {
                    cardDict[id].transform.SetParent(m_CardPoolCollector.transform);
                    cardDict[id].transform.SetAsLastSibling();
                }
            }
        }
    }
    
    void Update(){
        
    }

    #region from cardPool
    /// <summary>
    /// Returns the first inactive object in list order; the object stays in m_pool. When none is
    /// free it adds a new unparented object, not entered in cardDict, if m_willGrow is set, or
    /// returns null.
    /// </summary>
    public GameObject GetCard(){
        for (int i = 0; i < m_pool.Count; i++)
        {
            if (!m_pool[i].activeSelf)
            {
                return m_pool[i];
            }
        }

        if (m_willGrow)
        {
            GameObject obj = Instantiate(m_pooledObject);
            m_pool.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// An ID missing from cardDict throws KeyNotFoundException; an active card returns null.
    /// </summary>
    public GameObject GetCard(int id){
        if (!cardDict[id].activeSelf)
        {
            return cardDict[id];
        }
        return null;
    }

    public void RemoveFromPool(GameObject poolObj){
        m_pool.Remove(poolObj);
        cardDict.Remove(poolObj.GetComponent<CardScript>().m_cardInfo.Id);
    }
    public void AddToPool(GameObject poolObj){
        Debug.Log("Card Pool - Add to Pool: " + poolObj.name);
        // Adds to the list only once and to cardDict only for a new ID, but always reparents under
        // the collector.
        if (!m_pool.Contains(poolObj))
        {
            m_pool.Add(poolObj);

            int poolObjId = poolObj.GetComponent<CardScript>().m_cardInfo.Id;
            if (!cardDict.ContainsKey(poolObjId))
                cardDict.Add(poolObjId, poolObj);
        }

        poolObj.transform.SetParent(GameManager.current.m_cardPoolCollector.transform);
    }

    public List<int> GetUpcomingCards(int numberOfCards)
    {
        List<int> upcomingCards = new List<int> { };
        // Skips the first five list entries. Example: numberOfCards 3 with 45 objects gives
        // indices 5–7, and a pool of 6 gives only index 5.
        for (int i = 5; i < Mathf.Min(numberOfCards + 5, m_pool.Count); i++)
        {
            upcomingCards.Add(m_pool[i].GetComponent<CardScript>().m_cardInfo.Id);
        }
        return upcomingCards;
    }

    public List<int> GetUpcomingCardsOfFaction(FactionType factionType)
    {
        List<int> upcomingCards = new List<int> { };
        // Matches every pooled card whose MainAllegiance equals the faction's numeric value, in
        // pool order, including cards sitting on slots.
        for (int i = 0; i < m_pool.Count; i++)
        {
            if (m_pool[i].GetComponent<CardScript>().m_cardInfo.MainAllegiance == (int)factionType)
            {
                upcomingCards.Add(m_pool[i].GetComponent<CardScript>().m_cardInfo.Id);
            }
        }
        return upcomingCards;
    }

    public void UpdateAllCardDetails()
    {
        foreach (GameObject card in m_pool)
        {
            card.GetComponent<CardScript>().UpdateCardDetails();
        }
    }

    public void ShowUpcomingCards(List<int> upcomingCardIds)
    {
        // Works as a toggle: when the future panel is open, a call closes it and restores the
        // current panel.
        if (futureBlueprintsPanel.activeInHierarchy)
        {
            futureBlueprintsPanel.SetActive(false);
            blueprintsPanel.SetActive(true);
            return;
        }
        List<int> visibleCards = new List<int> { };
        // Only the first five collector children, or fewer if there are fewer, are checked against
        // the requested IDs.
        for (int i=0; i < Mathf.Min(5,m_CardPoolCollector.transform.childCount); i++)
        {
            if (upcomingCardIds.Contains(m_CardPoolCollector.transform.GetChild(i).GetComponent<CardScript>().m_cardInfo.Id))
            {
                visibleCards.Add(m_CardPoolCollector.transform.GetChild(i).GetComponent<CardScript>().m_cardInfo.Id);
            }
        }

        // With no match, both panels are left as they are.
        if (visibleCards.Count == 0)
            return;

        if (!futureBlueprintsPanel.activeInHierarchy)
        {
            futureBlueprintsPanel.GetComponent<FutureBlueprintsPanel>().SetFutureDisplay(visibleCards);
            futureBlueprintsPanel.SetActive(true);
            blueprintsPanel.SetActive(false);
        }
    }

    //檢查接下來的五張卡片中是否有指定的卡片
    public bool CheckUpcomingCards(List<int> visibleCards)
    {
        // Checks pool list positions 5 to 9, not the collector child order that ShowUpcomingCards
        // reads.
        List<int> upcomingCardIds = GetUpcomingCards(5);
        foreach (int cardId in upcomingCardIds)
        {
            if (visibleCards.Contains(cardId))
                return true;
        }

        return false;
    }

    //藍圖變成Beyond那樣
    public void SetFutureBlueprintsPanelActive(bool isActive)
    {
        // Before Start_IE creates the panels, the call does nothing.
        if (futureBlueprintsPanel == null || blueprintsPanel == null)
            return;

        futureBlueprintsPanel.SetActive(isActive);
        blueprintsPanel.SetActive(!isActive);
    }
    #endregion
}
