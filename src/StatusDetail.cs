using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Displays status detail info.
/// </summary>
public class StatusDetail : MonoBehaviour
{
    [Header("Status UI")]
    /// <summary>
    /// Displays status icon.
    /// </summary>
    public Image iconImageField;

    /// <summary>
    /// Displays modification indication e.g. UP or DOWN.
    /// </summary>
    public Image modifierImageField;

    /// <summary>
    /// Displays status title.
    /// </summary>
    public Text titleTextField;

    /// <summary>
    /// Displays towards what status is ticking towards e.g. duration.
    /// </summary>
    public Text turnLeftTextField;

    /// <summary>
    /// Displays status description.
    /// </summary>
    public Text descriptionTextField;

    /// <summary>
    /// Collection of all status icons.
    /// </summary>
    public Sprite[] iconSprites;

    /// <summary>
    /// Collection of all modifier indicator icons.
    /// </summary>
    public Sprite[] modifierSprites;

    /// <summary>
    /// Displays status info.
    /// </summary>
    /// <param name="status">Status to be reported.</param>
    public void DisplayStatusInfo(Status status)
    {
        // Updates status title.
        titleTextField.text = status.m_title;

        // Updates status description.
        descriptionTextField.text = status.GetDescription();

        // Updates topleft indication measure of towards what step is status ticking towards e.g. duration.
        turnLeftTextField.text = status.GetTimeLeft();

        // Updates status icon graphic & modificator graphic.
        DisplayFactionPower(status.m_statusType);
    }

    /// <summary>
    /// Displays Faction Status (power).
    /// </summary>
    /// <param name="status">Faction type.</param>
    public void DisplayFactionPower(StatusType status)
    {
        switch(status)
        {
            // Paired statuses intentionally share the same icon and modifier, so both cases must
            // change together; every index used must exist in the sprite arrays set in the
            // Inspector.
            case StatusType.MARTIALI:   iconImageField.sprite = iconSprites[1]; modifierImageField.sprite = modifierSprites[2];   break;
            case StatusType.MARTIALII:  iconImageField.sprite = iconSprites[1]; modifierImageField.sprite = modifierSprites[2];   break;
            case StatusType.SNEAKY_UNDERCOVER:  iconImageField.sprite = iconSprites[7]; modifierImageField.sprite = modifierSprites[6];    break;
            case StatusType.SNEAKY_DONE:  iconImageField.sprite = iconSprites[7]; modifierImageField.sprite = modifierSprites[6];    break;
            case StatusType.OPPORTUNITY_BUILDING:  iconImageField.sprite = iconSprites[2]; modifierImageField.sprite = modifierSprites[0];   break;
            case StatusType.ECO_BUILDING:  iconImageField.sprite = iconSprites[6]; modifierImageField.sprite = modifierSprites[7];   break;
            case StatusType.STARPARTNER:  iconImageField.sprite = iconSprites[5]; modifierImageField.sprite = modifierSprites[8];   break;
            case StatusType.DEAL_BUILDING:  iconImageField.sprite = iconSprites[4]; modifierImageField.sprite = modifierSprites[5];   break;
            case StatusType.SANCTIFIED:  iconImageField.sprite = iconSprites[3]; modifierImageField.sprite = modifierSprites[0];   break;
            // Statuses without a case get the first icon but keep the previous modifier sprite,
            // since the modifier image is not reset here.
            default: iconImageField.sprite = iconSprites[0]; break;
        }
    }

    /// <summary>
    /// Displays status detail assuming a change in card
    /// </summary>
    /// <param name="cause">Status type causing the cost change.</param>
    /// <param name="difference">1 for a cost increase, otherwise a decrease.</param>
    /// <param name="identifier">Id of the card causing the change.</param>
    public void DisplayStatusInfoCardCost(int cause, int difference, int identifier)
    {
        // Cost changes from these causes have no countdown, so the time field shows a fixed label
        // instead.
        turnLeftTextField.text = "PASSIVE";

        // The cause arrives as an int and is cast straight to StatusType, so its value must match
        // the enum's numbering.
        switch((StatusType)cause)
        {
            case StatusType.TRANSPORTATION:
            titleTextField.text = "TRANSPORTATION INFRASTRUCTURE";
            descriptionTextField.text = "\n- <i>Costs lowered by good infrastructures.</i>";
            break;

            case StatusType.DEMOKRATIA:
            titleTextField.text = "DEMOKRATIA";
            // A policy cost change may come from a building or from a plain card, so buildings are
            // searched first by card id and the card pool is the fallback.
            var building = GameManager.current.m_dataJson.Buildings.Find(x => x.CardDetails.Id == identifier);
            if(building == null)
            {
                Debug.Log("Demokrat : " + identifier);
                if(CardPool.current.GetCard(identifier) != null)
                {
                    var card = CardPool.current.GetCard(identifier).GetComponent<CardScript>();
                    // Only difference equal to 1 reads as an increase; 0, negative or any other
                    // value reads as a decrease.
                    descriptionTextField.text = "\n- <i>1 cost " +  (difference == 1? "increase" : "decrease") + " from</i> <b>" + card.m_cardInfo.Name + "</b>.";
                }
                else
                    descriptionTextField.text = "\n- <i>1 cost " +  (difference == 1? "increase" : "decrease") + " .</i>";
            }
            else
                descriptionTextField.text = "\n- <i>1 cost " +  (difference == 1? "increase" : "decrease") + " from</i> <b>" + building.CardDetails.Name + "</b>.";
            break;

            // The cost-up and cost-down causes share one text; the direction word comes from
            // difference, not from the cause, and the title field keeps whatever it showed before.
            case StatusType.MARTIALCOST_UP:
            descriptionTextField.text = "\n- <i>2 cost " + (difference == 1? "increase" : "decrease") + " from</i> <b>Martial Power</b>.";
            break;
            
            case StatusType.MARTIALCOST_DOWN:
            descriptionTextField.text = "\n- <i>2 cost " + (difference == 1? "increase" : "decrease") + " from</i> <b>Martial Power</b>.";
            break;

            default: 
            // Unknown causes throw here, not fall back, so a new cost-changing StatusType must get
            // a case before it reaches this panel; the message reports the card id, not the cause.
            throw new System.Exception("No such cause for card cost changes: " + identifier);
        }
    }
}
