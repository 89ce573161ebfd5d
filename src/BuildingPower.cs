/*
 * Describes and carries out the special powers attached to building cards. A power is built from a
 * numeric type plus its building's JSON. That type then picks, through parallel switch statements,
 * the per-rank use counts, a rich-text title, a description and a short tooltip; numbers above
 * ENCHANTED get placeholder text and no uses. UsePower applies the effect: most branches attach a
 * Status or change gold or costs through GameManager, post to chat and end the turn, while two
 * hand control to ModeController's selection modes. Outcomes drawn at random are kept in
 * powerVariables so a completed building's description can report them later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

public class BuildingPower : Power
{
    /// <summary>
    /// Building the power belongs to. Title and Description read its card Id to pick a CATSDOGS
    /// variant, and the ALCHEMY and INVESTMENT branches of UsePower name it by card name in their
    /// statuses.
    /// </summary>
    public BuildingJson buildingjson;
    /// <summary>
    /// Outcomes drawn at random in UsePower: FactionType and ModifyValue for DEMOKRATIA; EffectType
    /// and, for effect 2 only, Faction for ENCHANTED. GetBPDescription reads them back from the
    /// building's power once the building is completed.
    /// </summary>
    public Dictionary<string, int> powerVariables = new Dictionary<string, int>();

    public BuildingPower(BuildingPowerType bpt, BuildingJson buildingjson) 
    {
        // Convert.ToUInt16 throws OverflowException for an enum value below 0 or above 65535. The
        // result is widened back to int for storage, and that number drives every switch below.
        PowerType = Convert.ToUInt16(bpt);
        this.buildingjson = buildingjson;
    }

    public override int[] UsesLeft
    {
        get
        {
            // Lazily seeded from MaxUses on first read, a fresh array per power, so spending a
            // use leaves the type's maximum as it is.
            if (m_usesLeft == null)
            {
                m_usesLeft = MaxUses;
            }
            return m_usesLeft;
        }
        set
        {
            // Replaces the array outright, so later reads return this array instead of reseeding
            // from MaxUses; assigning null makes the next read reseed.
            m_usesLeft = value;
        }
    }

    [IgnoreDataMember]
    public override int[] MaxUses
    {
        get
        {
            // Numbers past the last building type are handled without the switch: no uses, which
            // also makes isPassive true. For example, a PowerType one above ENCHANTED returns an
            // empty array here, where the switch would have thrown.
            if(PowerType > (int)BuildingPowerType.ENCHANTED)
            {
                return new int[0];
            }
            return GetMaxUseBasedOnType((BuildingPowerType)PowerType);
        }
    }

    /// <summary>
    /// Each array holds one count per player rank, the index that ModeController.SetNormalMode uses
    /// on UsesLeft. For example, ALCHEMY gives 3 uses at rank 0, 2 at rank 1 and 1 at rank 2, while
    /// INVESTMENT gives rank 2 none. An empty array marks a passive power, whose text describes an
    /// effect upon completion rather than upon use.
    /// </summary>
    public static int[] GetMaxUseBasedOnType(BuildingPowerType bpt)
    {
        switch (bpt)
        {
            case BuildingPowerType.ALCHEMY:
                return new[] {3, 2, 1};
            case BuildingPowerType.INVESTMENT:
                return new[] {1, 1, 0};
            case BuildingPowerType.TOPDOG: //Passive
            case BuildingPowerType.COUPS: //Passive
            case BuildingPowerType.CATSDOGS: //Passive
                return new int[] { };
            case BuildingPowerType.FUTURE:
                return new[] {1, 1, 0};
            case BuildingPowerType.INFORMANTS:
                return new[] {2, 2, 1};
            case BuildingPowerType.TRANSPORTATION:  //Passive
                return new int[] { };
            case BuildingPowerType.DEMOKRATIA: //Passive
                return new int[] { };
            case BuildingPowerType.BARRIERS:
                return new[] { 2, 1, 0 };
            case BuildingPowerType.ENCHANTED: //Passive
                return new int[] { };
            // Reached for a number cast to the enum that matches none of the cases above. MaxUses
            // never sends numbers above ENCHANTED here.
            default:
                throw new Exception($"Encountered unknown Power Type {bpt}");
        }
    }

    
    [IgnoreDataMember]
    public override string Title
    {
        get
        {
            // Same cutoff as MaxUses: numbers past ENCHANTED get placeholder text and never read
            // buildingjson.
            if (PowerType > (int)BuildingPowerType.ENCHANTED)
            {
                return "Some Faction Power Title";
            }

            Debug.Log($"Title getter. PowerType = {PowerType}");
            Debug.Log(buildingjson);
            // buildingjson must be non-null at this point, because its card Id picks the CATSDOGS
            // variant.
            return GetBPTitle((BuildingPowerType)PowerType, buildingjson.CardDetails.Id);
        }
    }

    /// <summary>
    /// Titles are wrapped in rich-text bold tags. Only CATSDOGS depends on buildingId: each of six
    /// specific card ids maps to one faction label, and any other id returns the string ERROR
    /// rather than throwing.
    /// </summary>
    public static string GetBPTitle(BuildingPowerType bpt, int buildingId)
    {
        switch (bpt)
        {
            case BuildingPowerType.ALCHEMY:
                return "<b>ALCHEMY</b>";
            case BuildingPowerType.INVESTMENT:
                return "<b>INVESTMENT</b>";
            case BuildingPowerType.TOPDOG:
                return "<b>TOPDOG</b>";
            case BuildingPowerType.COUPS:
                return "<b>COUPS</b>";
            case BuildingPowerType.CATSDOGS:
                switch (buildingId)
                {
                    case 22:
                        return "<b>CATS AND DOGS <MILITARY></b>";
                    case 39:
                        return "<b>CATS AND DOGS <CIVIL></b>";
                    case 24:
                        return "<b>CATS AND DOGS <MYSTIC></b>";
                    case 11:
                        return "<b>CATS AND DOGS <RELIGION></b>";
                    case 2:
                        return "<b>CATS AND DOGS <COMMERCE></b>";
                    case 14:
                        return "<b>CATS AND DOGS <GUILE></b>";
                    default:
                        return "ERROR";
                }
            case BuildingPowerType.FUTURE:
                return "<b>FUTURE PREDICTION</b>";
            case BuildingPowerType.INFORMANTS:
                return "<b>INFORMANTS</b>";
            case BuildingPowerType.TRANSPORTATION:
                return "<b>TRANSPORTATION INFRASTRUCTURE</b>";
            case BuildingPowerType.DEMOKRATIA:
                return "<b>DEMOKRATIA</b>";
            case BuildingPowerType.BARRIERS:
                return "<b>BARRIERS</b>";
            case BuildingPowerType.ENCHANTED:
                return "<b>ENCHANTED BLUEPRINTS</b>";
            default:
                throw new Exception($"Encountered unknown Power Type {bpt}");
        }
    }

    [IgnoreDataMember]
    public override string Description
    {
        
        get
        {

            // Same cutoff as Title and MaxUses, so buildingjson is only needed for the
            // building-type range.
            if (PowerType > (int)BuildingPowerType.ENCHANTED)
            {
                return "Some Faction Power Description";
            }
            else 
                return GetBPDescription((BuildingPowerType) PowerType, buildingjson, buildingjson.CardDetails.Id);
        }
        
    }

    /// <summary>
    /// Builds the rich-text body text for a power. Most types return fixed text. DEMOKRATIA and
    /// ENCHANTED check _buildingjson.Completed and read the outcomes that UsePower stored in the
    /// building's power, so their text changes once the power has fired. CATSDOGS picks one of six
    /// colour-coded variants by buildingId.
    /// </summary>
    public static string GetBPDescription(BuildingPowerType bpt, BuildingJson _buildingjson, int buildingId) 
    {
        switch (bpt)
        {
            case BuildingPowerType.ALCHEMY:
                    return "(upon use)\n"
                        + "- <i> You will miss all turns until the next morning.</i>\n"
                        + "- <i> You gain 5 gold in exchange.</i>";
            case BuildingPowerType.INVESTMENT:

                return "(upon use)\n"
                + "- <i>You will miss the next morning's income.</i>\n"
                + "- <i>After some time, you gain a random amount of gold in exchange, up to 25 gold.</i>";

            case BuildingPowerType.TOPDOG:

                return "(upon completion)\n"
                + "- <i>Any player can add additional gold to this completed building to take contribution shares away from its original founders.</i>\n";

            case BuildingPowerType.COUPS:

                return "(upon completion)\n"
                + "- <i>The contribution shares of this building will rotate amongst the founders of this building at the start of each day.</i>\n";

            case BuildingPowerType.CATSDOGS:
               // Same six card ids as in GetBPTitle and GetBPTooltip. A new CATSDOGS building
               // needs an entry in all three switches, or it shows ERROR.
               switch (buildingId)
                {
                    case 22:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#000000>BLACK buildings</color>  are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#000000>BLACK buildings</color>  are removed.</i>\n";

                    case 39:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#1e36ef>BLUE buildings</color> are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#1e36ef>BLUE buildings</color> are removed.</i>\n";

                    case 24:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#fbf0a9>WHITE buildings</color> are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#fbf0a9>WHITE buildings</color> are removed.</i>\n";

                    case 11:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#7e0cbf>PURPLE buildings</color> are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#7e0cbf>PURPLE buildings</color> are removed.</i>\n";

                    case 2:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#338705>GREEN buildings</color> are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#338705>GREEN buildings</color> are removed.</i>\n";

                    case 14:

                        return "(upon completion)\n"
                        + "- <i>This building will continue to lose AP when  <color=#cd0606>RED buildings</color> are completed.</i>\n"
                        + "- <i>This building will continue to gain AP when  <color=#cd0606>RED buildings</color> are removed.</i>\n";
                   default:
                        return "ERROR";
                }
            case BuildingPowerType.FUTURE:

                return "(upon use)\n"
                + "- <i>You can view the next 5 upcoming building blueprints.</i>";

             case BuildingPowerType.INFORMANTS:

                return "(upon use)\n"
                + "- <i>You can view one of another player's hidden factions.</i>";

             case BuildingPowerType.TRANSPORTATION:

                return "(upon completion)\n"
                + "- <i>Lower the cost of the next 5 upcoming building blueprints by 5 gold.</i>\n"
                + "- <i>This effect is shared amongst all players.</i>";

             case BuildingPowerType.DEMOKRATIA:

                // Before completion the faction and direction have not been drawn yet, so only the
                // general rule is shown.
                if(_buildingjson.Completed != 1)
                {
                    return "(upon completion)\n"
                    + "- <i>Randomly increases or decreases the cost of all blueprints of a random color by 1.</i>\n"
                    + "- <i>You will only know which faction is affected upon this building's completion.</i>\n";
                }
                else
                {
                    // The DEMOKRATIA branch of UsePower adds both keys together. A null
                    // buildingPower or a missing key gives ERROR. UsePower stores only 1 or -1 as
                    // ModifyValue, so 1 reads as Increase and -1 as Decrease.
                    if (_buildingjson.buildingPower != null && _buildingjson.buildingPower.powerVariables.ContainsKey("FactionType") && _buildingjson.buildingPower.powerVariables.ContainsKey("ModifyValue"))
                        return "(upon completion)\n"
                        + "- <i>" + (_buildingjson.buildingPower.powerVariables["ModifyValue"] == 1 ? "Increase" : "Decrease") + " the cost of all " + GameUtils.FactionColorText((FactionType)_buildingjson.buildingPower.powerVariables["FactionType"], "", " buildings") + " blueprints by 1 cost.</i>";

                    else return "ERROR";
                }

            case BuildingPowerType.BARRIERS:

                return "(upon use)\n"
                + "- <i>Select a building or location. It now ignores all Powers.</i>\n"
                + "- <i>Any Powers previously affecting that will be removed.</i>\n"
                + "- <i>Buildings affected cannot be demolished or replaced.</i>";

             case BuildingPowerType.ENCHANTED:

                // The || short-circuits, so powerVariables is read only for a completed building.
                // A completed building whose 30% check in UsePower failed never gets EffectType
                // and keeps the generic text. Unlike DEMOKRATIA there is no null check, so a
                // completed building reaching here must carry a buildingPower.
                if(_buildingjson.Completed != 1 || (!_buildingjson.buildingPower.powerVariables.ContainsKey("EffectType")))
                    return "Buildings provide income to players based on how much gold they have invested into it.\n" +
                    "Buildings give the same AP regardless of who invests into it.\n";
        
                else if(_buildingjson.buildingPower.powerVariables["EffectType"] == 0)
                {
                    return "(upon completion)\n"
                    + "- <i>If the first contributor has put in 30% of the gold cost for their first investment: Gain 8 gold.</i>\n"
                    + "    ";
                }
                else if(_buildingjson.buildingPower.powerVariables["EffectType"] == 1)
                {
                    return "(upon completion)\n"
                    + "- <i>If the first contributor has put in 30% of the gold cost for their first investment: This building gains 2 income.</i>\n"
                    + "        ";
                }
                else if(_buildingjson.buildingPower.powerVariables["EffectType"] == 2)
                {
                    return "(upon completion)\n"
                    + "- <i>If the first contributor has put in 30% of the gold cost for their first investment: This building gains "+ GameUtils.FactionColorText((FactionType)_buildingjson.buildingPower.powerVariables["Faction"],"1 ","") +" AP.</i>";                 
                }
                else{
                    return "Error: No such effect type exists";
                }
                    
            default:
                throw new Exception($"Encountered unknown Power Type {bpt}");
        }
    }

    /// <summary>
    /// Shorter hover text that reuses GetBPTitle's CATSDOGS id mapping. Unlike the other lookups it
    /// never throws: ENCHANTED and any unmatched type fall to the default and get an empty string.
    /// </summary>
    public static string GetBPTooltip(BuildingPowerType bpt, int buildingId) 
    {
        switch (bpt)
        {
            case BuildingPowerType.ALCHEMY:
                return "<b>ALCHEMY</b>\n"
                    + "- Miss turns.\n"
                    + "- Gain 5 gold.";
            case BuildingPowerType.INVESTMENT:
                return "<b>INVESTMENT</b>\n"
                    + "- Miss income.\n"
                    + "- Gain random gold.";
            case BuildingPowerType.TOPDOG:
                return "<b>TOPDOG</b>\n"
                    + "- Can be stolen by receiving more contributions after completion.";
            case BuildingPowerType.COUPS:
                return "<b>COUPS</b>\n"
                    + "- Income rotates amongst contributors after completion.";
            case BuildingPowerType.CATSDOGS:
                switch(buildingId){
                    case 22:
                    return "<b>CATS AND DOGS<MILITARY></b>\n"
                    + "- Gains or loses AP in reaction to opposing BLACK faction's buildings.\n";
                    case 39:
                    return "<b>CATS AND DOGS<CIVIL></b>\n"
                    + "-Gains or loses AP in reaction to opposing BLUE faction's buildings.\n";
                    case 24:
                    return "<b>CATS AND DOGS<MYSTIC></b>\n"
                    + "-Gains or loses AP in reaction to opposing WHITE faction's buildings.\n";
                    case 11:
                    return "<b>CATS AND DOGS<RELIGION></b>\n"
                    + "- Gains or loses AP in reaction to opposing PURPLE faction's buildings.\n";
                    case 2:
                    return "<b>CATS AND DOGS<COMMERCE></b>\n"
                    + "- Gains or loses AP in reaction to opposing GREEN faction's buildings.\n";
                    case 14:
                    return "<b>CATS AND DOGS<GUILE></b>\n"
                    +"-Gains or loses AP in reaction to opposing RED faction's buildings.\n";
                    default:
                    return "ERROR";
                }

            case BuildingPowerType.FUTURE:
                return "<b>FUTURE PREDICTION</b>\n"
                    + "- See the next 5 upcoming building blueprints.";
            case BuildingPowerType.INFORMANTS:
                return "<b>INFORMANTS</b>\n"
                    + "- Spy on another player's hidden faction!";
            case BuildingPowerType.TRANSPORTATION:
                return "<b>INFRASTRUCTURE</b>\n"
                    + "- Lowered costs for the next 5 unrevealed building blueprints.";
            case BuildingPowerType.DEMOKRATIA:
                return "<b>DEMOKRATIA</b>\n"
                    + "- Increases / Decreases a random faction's building blueprint costs.";
            case BuildingPowerType.BARRIERS:
                return "<b>BARRIERS</b>\n"
                    + "- Protects another building or location from all interference.";
            default:
                return "";
        }
    }

    [IgnoreDataMember]
    public bool isPassive 
    {
        get
        {
            // Computed from MaxUses alone, so every type that returns an empty array, and every
            // number past ENCHANTED, counts as passive.
            return (MaxUses.Length == 0);
        }
    }

    /// <summary>
    /// Backing number for every switch in the class. The constructor sets it from the enum, and the
    /// getters compare it against ENCHANTED to tell building powers from higher numbers.
    /// </summary>
    public override int PowerType { get; set; }

    /// <summary>
    /// Applies the effect of the current type. TOPDOG, COUPS, CATSDOGS, TRANSPORTATION, DEMOKRATIA
    /// and ENCHANTED need target to be a BuildingJson and throw otherwise; ALCHEMY, INVESTMENT and
    /// FUTURE act on the local player and ignore target. Every handled branch ends the turn except
    /// INFORMANTS and BARRIERS, which only switch ModeController into a selection mode. A PowerType
    /// with no case does nothing.
    /// </summary>
    public override void UsePower(IStatusTarget target = null)
    {
        Debug.Log($"Use power {PowerType}");
        switch ((BuildingPowerType)PowerType)
        {
            case BuildingPowerType.ALCHEMY:
                // The status is tied to the local player by name and to this power's own building
                // by card name, unlike the building-only statuses below. The chat line takes the
                // card name from m_historyForUndo, so that object must carry a CardScript.
                Status alchemy = new Status(StatusType.ALCHEMY, new StatusTarget(StatusTargetType.PLAYER, GameManager.current.selfPlayer.PlayerName), new StatusTarget(StatusTargetType.BUILDING, buildingjson.CardDetails.Name));
                alchemy.Initialize();
                buildingjson.AddStatus(alchemy);
                ChatScript.current.SendSystemMessage("Player " + Player.current.m_playerName + " used Alchemy Power from " + GameManager.current.m_historyForUndo.GetComponent<CardScript>().m_cardInfo.Name + ".");
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.INVESTMENT:
                Status investment = new Status(StatusType.INVESTMENT, new StatusTarget(StatusTargetType.PLAYER, GameManager.current.selfPlayer.PlayerName), new StatusTarget(StatusTargetType.BUILDING, buildingjson.CardDetails.Name));
                investment.Initialize();
                buildingjson.AddStatus(investment);
                ChatScript.current.SendSystemMessage("Player " + Player.current.m_playerName + " used Investment Power from " + GameManager.current.m_historyForUndo.GetComponent<CardScript>().m_cardInfo.Name + ".");
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.TOPDOG:
                if (!(target is BuildingJson)) { throw new Exception("Topdog target must be of type BuildingJson"); }
                // The status goes on the target building, identified by its card Id as text, not
                // on this power's own building.
                Status topdog = new Status(StatusType.TOPDOG, new StatusTarget(StatusTargetType.BUILDING, ((BuildingJson)target).CardDetails.Id.ToString()));
                topdog.Initialize();
                ((BuildingJson)target).AddStatus(topdog);
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.COUPS:
                if (!(target is BuildingJson)) { throw new Exception("Coups target must be of type BuildingJson"); }
                Status coups = new Status(StatusType.COUPS, new StatusTarget(StatusTargetType.BUILDING, ((BuildingJson)target).CardDetails.Id.ToString()));
                coups.Initialize();
                ((BuildingJson)target).AddStatus(coups);
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.CATSDOGS:
                if (!(target is BuildingJson)) { throw new Exception("Coups target must be of type BuildingJson"); }
                Status catsdogs = new Status(StatusType.CATSDOGS, new StatusTarget(StatusTargetType.BUILDING, ((BuildingJson)target).CardDetails.Id.ToString()));
                catsdogs.Initialize();
                ((BuildingJson)target).AddStatus(catsdogs);
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.FUTURE:
                // Reveals five upcoming cards to the local player only; the description and
                // tooltip state the same count.
                GameManager.current.SetNextCardsVisible(Player.current.m_playerName, 5);
                Debug.Log(GameManager.current.m_historyForUndo.GetComponent<CardScript>().m_cardInfo.Name);
                ChatScript.current.SendSystemMessage("Player " + Player.current.m_playerName + " used Future Prediction Power from " + GameManager.current.m_historyForUndo.GetComponent<CardScript>().m_cardInfo.Name + ".");
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.INFORMANTS:
                // The turn does not end here. The selection UI takes over, and leaving it goes
                // through ModeController.SetNormalMode, which ends the turn or refunds the use.
                ModeController.current.SetInformantsMode();
                break;
            case BuildingPowerType.TRANSPORTATION:
                if (!(target is BuildingJson)) { throw new Exception("Transportation target must be of type BuildingJson"); }
                // The 5 and -5 match the described effect of five upcoming blueprints costing five
                // gold less. The status type and the target's card Id are passed with them.
                GameManager.current.ModifyUpcomingCardCosts(5, -5, (int)StatusType.TRANSPORTATION, ((BuildingJson)target).CardDetails.Id);
                ChatScript.current.SendSystemMessage("Transportation passive effect activated in " + ((BuildingJson)target).CardDetails.Name + ".");
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.DEMOKRATIA:
                if (!(target is BuildingJson)) { throw new Exception("Demokratia target must be of type BuildingJson"); }
                // Random.Range with int bounds excludes the upper bound, so this draws 0 to 5.
                FactionType type = (FactionType)UnityEngine.Random.Range(0,6);
                Debug.Log(type.ToString());
                // Even split: a float draw of 0.5 or more gives +1, and anything lower gives -1.
                int modifyVal = UnityEngine.Random.Range(0f,1f) >= 0.5f ? 1 : -1;

                string increasedOrDecreased = modifyVal == 1 ? "increased" : "decreased";
                GameManager.current.ModifyFactionCardCosts(type, modifyVal, (int)StatusType.DEMOKRATIA, ((BuildingJson)target).CardDetails.Id);
                ChatScript.current.SendSystemMessage("Demokratia passive effect activated in " + ((BuildingJson)target).CardDetails.Name + ". All cards of " + type.ToString() + " faction have their cost "+ increasedOrDecreased+" by 1.");
                // Dictionary.Add throws when a key already exists, so this branch can store its
                // outcome only once per power instance. GetBPDescription reads these entries once
                // the building is completed.
                powerVariables.Add("FactionType", (int)type);
                powerVariables.Add("ModifyValue", modifyVal);
                GameManager.current.EndTurnActionButtonClicked();
                break;
            case BuildingPowerType.BARRIERS:
                ModeController.current.SetBarriersMode();
                break;
            case BuildingPowerType.ENCHANTED:
                if (!(target is BuildingJson)) { throw new Exception("Enchanted target must be of type BuildingJson"); }
                BuildingJson bj = (BuildingJson)target;
                // The first entry of BuildingInvestors is taken as the first contributor, so the
                // list must hold at least one name.
                string firstMoverName = bj.BuildingInvestors[0];
                // Counts the entries equal to that name and divides by the building's price. The
                // float cast avoids integer division, which would give 0 for any count below the
                // price. Example: 6 entries against a price of 20 gives 0.3 and passes, while 5
                // gives 0.25 and only the turn ends.
                if((float)bj.BuildingInvestors.FindAll(x => x==firstMoverName).Count / GameManager.current.GetPriceToBuild(bj.CardDetails.Id) >= 0.3f)
                {
                    // Int bounds exclude the upper value, so effects 0, 1 and 2 are equally
                    // likely. The draw is saved as EffectType before it is applied.
                    int powerEffect = UnityEngine.Random.Range(0,3); //3 power effects here
                    Status enchanted = new Status(StatusType.ENCHANTED, new StatusTarget(StatusTargetType.BUILDING, bj.CardDetails.Id.ToString()));
                    powerVariables.Add("EffectType", powerEffect); 
                    switch (powerEffect) {
                        // Effect 0 pays gold straight to the first contributor and, unlike effects
                        // 1 and 2, attaches no ENCHANTED status to the building.
                        case 0:
                            GameManager.current.AddGold(firstMoverName, 8);
                            ChatScript.current.SendSystemMessage("Enchanted Blueprints passive effect activated in " + bj.CardDetails.Name + ". Player " + firstMoverName + " gained 8 gold.");
                            break;
                        case 1:
                            GameManager.current.UpdateCardIncomeValue(bj.CardDetails.Id, bj.CardDetails.Income + 2f);
                            ChatScript.current.SendSystemMessage("Enchanted Blueprints passive effect activated in " + bj.CardDetails.Name + ". " + bj.CardDetails.Name + " has its income increased by 2.");
                            bj.AddStatus(enchanted);
                            break;
                        case 2:
                            // Draws 0 to 6 and uses it both as the faction and as the index into
                            // AllegiancesVictoryPoint, adding one to that entry. The draw is saved
                            // under Faction for the description.
                            int factionIndex = UnityEngine.Random.Range(0,7);
                            GameManager.current.UpdateCardAllegianceValue(bj.CardDetails.Id, factionIndex,bj.CardDetails.AllegiancesVictoryPoint[factionIndex] + 1 );
                            ChatScript.current.SendSystemMessage("Enchanted Blueprints passive effect activated in " + bj.CardDetails.Name + ". " + bj.CardDetails.Name + " gained 1 Allegiance Point for faction "+((FactionType)factionIndex)+".");
                            powerVariables.Add("Faction", factionIndex);
                            bj.AddStatus(enchanted);
                            break;
                    }
                    
                }
                // Runs whether or not the 30% check passed, so a failed check still costs the
                // turn.
                GameManager.current.EndTurnActionButtonClicked();
                break;
        }
    }
}
