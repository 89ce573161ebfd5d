/*
 * Holds the client's game state and the handlers that the UI calls. Start deserializes the game
 * data, finds the local player by name and clears m_justLoadedGame, which CardPool waits on; the
 * other methods rely on m_dataJson and selfPlayer being set by then. Cards are found through
 * FindCard, first in CardPool's pool and then on the location slots. Price, income and allegiance
 * changes are written to a card's CardJson before its texts or the player's stats are refreshed.
 * Building powers are shown and used through the info panel, with m_historyForUndo holding the
 * card it shows.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the manager through it.
    /// </summary>
    public static GameManager current;

    /// <summary>
    /// The game as the game's server hands it over.
    /// </summary>
    public TextAsset m_gameJson;
    public GameJson m_dataJson;
    /// <summary>
    /// True until m_dataJson is read; CardPool waits on it.
    /// </summary>
    public bool m_justLoadedGame = true;
    public string m_gameName;
    public bool isProd;
    public bool IsAdmin;
    /// <summary>
    /// Set when an active building power is used and cleared by EndTurnActionButtonClicked; while
    /// set, no active power can be used.
    /// </summary>
    public bool m_actionLocked;
    /// <summary>
    /// The location slots, one per m_dataJson.Buildings entry.
    /// </summary>
    public List<SlotScript> m_slots;
    public GameObject m_cardPoolCollector;
    public AudioSource SelectBluePrint;
    public GameObject m_historyBlueprintPanel;
    /// <summary>
    /// The card of the building being acted on.
    /// </summary>
    public GameObject m_historyForUndo;
    /// <summary>
    /// Null until Start has matched the local player's name, and it stays null if no player in the
    /// data has that name.
    /// </summary>
    public PlayerJson selfPlayer { get { return Player.current.m_veryOwnPlayer; } }

    [Header("Faction card")]
    public GameObject ConfirmCardFPBox;
    public Button ConfirmCardFP;

    [Header("Panels")]
    public GameObject UIPanel_BuildingCom;
    public GameObject UIPanel_BuildingInfo;
    public GameObject UIPanel_BuildingInfo_DI;
    public Text m_bpTitleText;
    public Text m_bpDescriptionText;
    public Text m_bpUsesText;
    public StatusDetail m_buildingStatusDetail;
    public Button m_futureBlueprintsButton;

    private void Awake()
    {
        current = this;
    }

    void Start()
    {
        m_dataJson = JsonConvert.DeserializeObject<GameJson>(m_gameJson.text);
        m_gameName = m_dataJson.GameName;
        // List.Find gives null when no entry carries this name.
        Player.current.m_veryOwnPlayer = m_dataJson.Players.Find(x => x.PlayerName == Player.current.m_playerName);
        m_justLoadedGame = false;
    }

    public BuildingPowerType GetBuildingPower(int cardId)
    {
        // Reads the blueprint database's card, not the card in play.
        return (BuildingPowerType)BlueprintDatabase.instance.m_deckJson.Card.Find(x => x.Id == cardId).PowerType;
    }

    public int GetPriceToBuild(int cardId)
    {
        // The current price, with any cost changes already applied.
        return FindCard(cardId).m_cardInfo.PriceToBuild;
    }

    /// <summary>
    /// The card with this id, in the pool (the blueprint row and the upcoming cards) or on a
    /// location slot.
    /// </summary>
    public CardScript FindCard(int cardId)
    {
        // The pool is searched first, so a card in the blueprint row or among the upcoming cards
        // is found before a slot's; slots without a card are skipped.
        GameObject card = CardPool.current.m_pool.Find(x => x.GetComponent<CardScript>().m_cardInfo.Id == cardId);
        if (card != null)
            return card.GetComponent<CardScript>();
        return m_slots.Find(x => x.m_cardRef != null && x.m_cardRef.m_cardInfo.Id == cardId).m_cardRef;
    }

    /// <summary>
    /// 0 for the founder with the largest share of BuildingInvestors, then 1, 2 (ties in the order
    /// of their first gold); -1 when the local player is no founder or ranks past the power's uses.
    /// </summary>
    public int GetPlayerBuildingRank(string slotName)
    {
        BuildingJson building = m_dataJson.Buildings.Find(x => x.SlotName == slotName);
        // GroupBy keeps first-appearance order and OrderByDescending is stable, which gives the
        // tie rule. For investors Bob, Alice, Alice, Carol the ranks are Alice 0, Bob 1, Carol 2;
        // with two MaxUses entries, Carol gets -1.
        List<string> founders = building.BuildingInvestors.GroupBy(x => x).OrderByDescending(x => x.Count()).Select(x => x.Key).ToList();
        // A non-founder gets -1 from IndexOf, which passes the length check below unchanged.
        int rank = founders.IndexOf(selfPlayer.PlayerName);
        return rank < building.buildingPower.MaxUses.Length ? rank : -1;
    }

    public void EndTurnActionButtonClicked()
    {
        m_actionLocked = false;
        CardPool.current.SetFutureBlueprintsPanelActive(false);
        // The turn passes only if it is the local player's; otherwise the button only unlocks and
        // hides the panel.
        if (selfPlayer.Turn == 1)
        {
            selfPlayer.Turn = 0;
            // The next player wraps around: with four players, index 3 hands the turn to index 0.
            m_dataJson.Players[(m_dataJson.Players.IndexOf(selfPlayer) + 1) % m_dataJson.Players.Count].Turn = 1;
        }
        // Refreshed because the visible cards may no longer be upcoming.
        UpdateFutureBlueprintsButton();
        string message = "Player " + Player.current.m_playerName + " ended the turn.";
        Debug.Log(message);
        // Logged to the action log only, not to the chat.
        ActionTracker.Instance.addActionLog(message);
    }

    public void SetNextCardsVisible(string playerName, int numberOfCards)
    {
        // Replaces the player's visible list rather than adding to it.
        m_dataJson.Players.Find(x => x.PlayerName == playerName).VisibleCards = CardPool.current.GetUpcomingCards(numberOfCards);
    }

    /// <summary>
    /// The button works while the cards made visible to the local player are still upcoming.
    /// </summary>
    public void UpdateFutureBlueprintsButton()
    {
        m_futureBlueprintsButton.interactable = CardPool.current.CheckUpcomingCards(selfPlayer.VisibleCards);
    }

    //第二次按下時關閉
    public void FutureBlueprintsButtonClicked()
    {
        // The cards are arranged before the visible ones are shown.
        CardPool.current.ArrangeCards();
        CardPool.current.ShowUpcomingCards(selfPlayer.VisibleCards);
    }

    public void ModifyUpcomingCardCosts(int numberOfCards, int difference, int cause, int identifier)
    {
        ModifyCardCosts(CardPool.current.GetUpcomingCards(numberOfCards), difference, cause, identifier);
    }

    public void ModifyFactionCardCosts(FactionType factionType, int difference, int cause, int identifier)
    {
        ModifyCardCosts(CardPool.current.GetUpcomingCardsOfFaction(factionType), difference, cause, identifier);
    }

    /// <summary>
    /// Prices add up, but each card keeps only the latest cause, difference and identifier: -2 on a
    /// price of 7 gives 5 with CostChangeDiff -2, and a later +1 gives 6 with CostChangeDiff +1.
    /// </summary>
    private void ModifyCardCosts(List<int> cardIds, int difference, int cause, int identifier)
    {
        foreach (int cardId in cardIds)
        {
            CardJson card = FindCard(cardId).m_cardInfo;
            card.PriceToBuild += difference;
            card.CostChangeCause = cause;
            card.CostChangeDiff = difference;
            card.CostChangeId = identifier;
        }
        // All card texts are refreshed once, after every price has changed.
        CardPool.current.UpdateAllCardDetails();
    }

    public void AddGold(string playerName, int gold)
    {
        m_dataJson.Players.Find(x => x.PlayerName == playerName).Gold += gold;
        // The stats panel is redrawn after each change.
        Player.current.UpdatePlayerDetails();
    }

    public void UpdateCardIncomeValue(int cardId, float income)
    {
        CardScript card = FindCard(cardId);
        card.m_cardInfo.Income = income;
        // The card's own texts update first, then the player's income is recomputed from the
        // buildings and redrawn.
        card.UpdateCardDetails();
        Player.current.UpdateIncomeBasedOnBuilding();
        Player.current.UpdatePlayerDetails();
    }

    public void UpdateCardAllegianceValue(int cardId, int faction, int value)
    {
        CardScript card = FindCard(cardId);
        card.m_cardInfo.AllegiancesVictoryPoint[faction] = value;
        card.UpdateCardDetails();
    }

    //飛地：保護選到的藍圖或建築，然後結束回合
    public void SelectCardBarrierTarget(int cardId)
    {
        CardScript card = FindCard(cardId);
        // Shows the barrier overlay, then announces it in the chat before returning to normal
        // mode.
        card.cardBarrier.SetActive(true);
        ChatScript.current.SendSystemMessage("Player " + Player.current.m_playerName + " protected " + card.m_cardInfo.Name + " with Barriers.");
        ModeController.current.SetNormalMode();
    }

    public void selectCard()
    {
        SelectBluePrint.Play();
    }

    public void CloseFPConfirmCardBox()
    {
        ConfirmCardFPBox.SetActive(false);
        // Every object tagged Slot must carry a BlueprintScript; its arrow image is shown again.
        foreach (GameObject slot in GameObject.FindGameObjectsWithTag("Slot"))
        {
            slot.GetComponent<BlueprintScript>().cardArrowF.GetComponent<Image>().enabled = true;
        }
    }

    /// <summary>
    /// Opened by clicking a location slot that holds a building.
    /// </summary>
    public void ShowBuildingInfo(CardScript card)
    {
        // Remembered for the Use button, which reads the card back from here.
        m_historyForUndo = card.gameObject;
        BuildingPower power = card.m_buildingInfo.buildingPower;
        if (power == null)
        {
            m_bpTitleText.text = "NONE";
            m_bpDescriptionText.text = "";
            m_bpUsesText.text = "";
        }
        else
        {
            // Passive powers have no rank; for an active one, the uses shown are those of the
            // local player's rank, or 0 when the player has no rank.
            int rank = power.isPassive ? -1 : GetPlayerBuildingRank(card.m_buildingInfo.SlotName);
            m_bpTitleText.text = power.Title;
            m_bpDescriptionText.text = power.Description;
            m_bpUsesText.text = power.isPassive ? "PASSIVE" : "USES LEFT: " + (rank < 0 ? 0 : power.UsesLeft[rank]);
        }

        // Only the newest status is shown; the detail is hidden when there is none.
        List<Status> statuses = card.m_buildingInfo.m_statuses;
        m_buildingStatusDetail.gameObject.SetActive(statuses.Count > 0);
        if (statuses.Count > 0)
            m_buildingStatusDetail.DisplayStatusInfo(statuses[statuses.Count - 1]);
        UIPanel_BuildingInfo.SetActive(true);
    }

    /// <summary>
    /// The building info panel's Use button. An active power spends a use of the local player's
    /// rank; a passive one fires once, upon the building's completion.
    /// </summary>
    public void UseBuildingPowerButtonClicked()
    {
        CardScript card = m_historyForUndo.GetComponent<CardScript>();
        BuildingJson building = card.m_buildingInfo;
        BuildingPower power = building.buildingPower;
        if (power == null)
            return;

        int rank = power.isPassive ? -1 : GetPlayerBuildingRank(building.SlotName);
        // A passive power works only while the building isn't completed; an active one needs a
        // rank, a use left at that rank, and no lock.
        bool canUse = power.isPassive ? building.Completed != 1 : rank > -1 && power.UsesLeft[rank] > 0 && !m_actionLocked;
        if (!canUse)
        {
            Debug.Log("The power of " + building.CardDetails.Name + " can't be used now.");
            return;
        }

        if (power.isPassive)
        {
            // Completed is set before the player's income is recomputed and redrawn.
            building.Completed = 1;
            Player.current.UpdateIncomeBasedOnBuilding();
            Player.current.UpdatePlayerDetails();
        }
        else
        {
            // Spends one use of this rank and blocks active powers until the end-turn button is
            // pressed.
            power.UsesLeft[rank] -= 1;
            m_actionLocked = true;
        }

        try
        {
            // A passive power gets its building; an active power gets null.
            power.UsePower(power.isPassive ? building : null);
        }
        catch
        {
            // errorSave runs, then the same exception is rethrown to the caller.
            ActionTracker.Instance.errorSave();
            throw;
        }

        // Redrawn while the panel is open, so the uses left show the new count.
        if (UIPanel_BuildingInfo.activeSelf)
            ShowBuildingInfo(card);
    }
}
