/*
 * Switches the in-game HUD between the normal view and the selection modes used by the INFORMANTS
 * and BARRIERS powers. Awake registers the instance as the static current, so it must run before
 * BuildingPower.UsePower calls in. Each mode setter records modeType and toggles the same
 * serialized buttons and panels, plus the barrier flags on location slots and Slot-tagged
 * blueprints. Returning to normal either ends the turn or refunds a power use and unlocks actions.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class ModeController : MonoBehaviour
{
    public static ModeController current;

    [SerializeField] private PlayerStatsUIPanel playerStatsUIPanel;
    [SerializeField] private Button openChatButton;
    [SerializeField] private Button openMenuButton;
    [SerializeField] private Button endActionButton;
    [SerializeField] private Button undoActionButton;
    [SerializeField] private Button futureBlueprintsButton;
    [SerializeField] private OtherPlayerStatsUIPanel otherPlayerStatsPanel;
    [SerializeField] private UI_Timer timer;
    [SerializeField] private Image socialWheelPanel;
    [SerializeField] private GameObject buildingInfoPanel;
    [SerializeField] private GameObject buildingReplacePanel;
    [SerializeField] private GameObject informantsPanel;
    [SerializeField] private GameObject barriersPanel;

    public ModeType modeType { get; protected set;  }

    private void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Activates the main player's UI and deactivates others.
    /// </summary>
    public void SetNormalMode(bool resetPower = false)
    {
        modeType = ModeType.NORMAL;

        informantsPanel.SetActive(false);
        barriersPanel.SetActive(false);

        playerStatsUIPanel.SetActive(true);
        GameUtils.SetActive(openChatButton, true);
        GameUtils.SetActive(openMenuButton, true);
        GameUtils.SetActive(endActionButton, true);
        GameUtils.SetActive(undoActionButton, true);
        GameUtils.SetActive(futureBlueprintsButton, true);
        GameUtils.SetActive(socialWheelPanel, true);

        timer.SetActive(true);

        otherPlayerStatsPanel.SetInformantsMode(false);

        // Clears the barrier flags on both location slots and blueprints, undoing SetBarriersMode.
        // It also re-enables the blueprints that SetInformantsMode turned off.
        foreach (SlotScript slot in GameManager.current.m_slots)
        {
            slot.SetBarriersModeActive(false);
        }

        GameObject[] blueprints = GameObject.FindGameObjectsWithTag("Slot");
        for (int i=0; i < blueprints.Length; i++)
        {
            blueprints[i].GetComponent<BlueprintScript>().SetBarriersModeActive(false);
            blueprints[i].GetComponent<BlueprintScript>().SetActive(true);
        }

        // resetPower true is the cancel path. The card comes from m_historyForUndo, its power gets
        // one use back at the player's building rank, and actions unlock without ending the turn.
        // A rank of -1 skips the refund. Otherwise the mode closes by ending the turn, the step
        // UsePower left out for these two powers.
        if (resetPower){
            CardScript currCard = GameManager.current.m_historyForUndo.GetComponent<CardScript>();
            int playerRank = GameManager.current.GetPlayerBuildingRank(currCard.m_buildingInfo.SlotName);
            if(playerRank>-1)
                currCard.m_buildingInfo.buildingPower.UsesLeft[playerRank] += 1;
            GameManager.current.m_actionLocked = false;

        }else{
            GameManager.current.EndTurnActionButtonClicked();
        }
    }

    public void SetInformantsMode()
    {
        modeType = ModeType.INFORMANTS;

        informantsPanel.SetActive(true);
        barriersPanel.SetActive(false);

        playerStatsUIPanel.SetActive(false);
        GameUtils.SetActive(openChatButton, false);
        GameUtils.SetActive(openMenuButton, false);
        GameUtils.SetActive(endActionButton, false);
        GameUtils.SetActive(undoActionButton, false);
        GameUtils.SetActive(futureBlueprintsButton, false);
        GameUtils.SetActive(socialWheelPanel, false);

        timer.SetActive(false);

        otherPlayerStatsPanel.SetInformantsMode(true);

        GameObject[] blueprints = GameObject.FindGameObjectsWithTag("Slot");
        for (int i = 0; i < blueprints.Length; i++)
        {
            // Unlike barriers mode, the blueprints are switched off here, and only SetNormalMode
            // switches them back on.
            blueprints[i].GetComponent<BlueprintScript>().SetActive(false);
        }

        buildingInfoPanel.SetActive(false);
        buildingReplacePanel.SetActive(false);
    }

    public void SetBarriersMode()
    {
        modeType = ModeType.BARRIERS;

        informantsPanel.SetActive(false);
        barriersPanel.SetActive(true);

        playerStatsUIPanel.SetActive(false);
        GameUtils.SetActive(openChatButton, false);
        GameUtils.SetActive(openMenuButton, false);
        GameUtils.SetActive(endActionButton, false);
        GameUtils.SetActive(undoActionButton, false);
        GameUtils.SetActive(futureBlueprintsButton, false);
        GameUtils.SetActive(socialWheelPanel, false);

        timer.SetActive(false);

        // Passing false keeps the other-players panel out of informants selection while barrier
        // targets are chosen.
        otherPlayerStatsPanel.SetInformantsMode(false);

        buildingInfoPanel.SetActive(false);
        buildingReplacePanel.SetActive(false);

        //set barriers mode for all location slots
        foreach (SlotScript slot in GameManager.current.m_slots)
        {
            // Location slots and Slot-tagged blueprints both get the flag, so either kind can be
            // picked as a barrier target.
            slot.SetBarriersModeActive(true);
        }

        //set barriers mode for all building slots
        GameObject[] blueprints = GameObject.FindGameObjectsWithTag("Slot");
        for (int i = 0; i < blueprints.Length; i++)
        {
            blueprints[i].GetComponent<BlueprintScript>().SetBarriersModeActive(true);
        }
    }

}
