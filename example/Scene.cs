/*
 * Assembles the game's object graph by hand: one GameManager object carrying the manager scripts,
 * a ResizeableCanvas of UI panels, a MainCamera, and prefab objects that CardPool copies.
 * References the scene would serialize are assigned directly or, for private fields, by reflection
 * through Set. Button, toggle and hover events are wired to the scripts' handlers. Everything is
 * wired before the first frame runs, because the frames at the end of Build are where the scripts
 * start using these references. Make, Add and MakeButton are the small builders every part goes
 * through.
 */
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's Unity scene holds, with the prefabs that CardPool copies, and wires
/// buttons, toggles and pointer hover to the scripts' handlers as the scene would.
/// </summary>
public static class Scene
{
    public static readonly string Resources = Path.Combine(AppContext.BaseDirectory, "Resources");

    /// <summary>Builds the scene, then runs frames until the pool is ready and the row is dealt.</summary>
    public static void Build(string gameFile, string playerName, string dataPath)
    {
        PlayerLoop.Reset();
        Application.dataPath = dataPath;
        // The game file is read once and used twice: as the TextAsset that GameManager
        // deserializes, and to count the location slots below.
        string gameText = File.ReadAllText(gameFile);

        // All manager scripts share this one object; the game data is handed over before any frame
        // runs, so GameManager.Start can read it.
        GameObject managers = new GameObject("GameManager");
        GameManager game = managers.AddComponent<GameManager>();
        game.m_gameJson = new TextAsset(gameText);
        managers.AddComponent<BlueprintDatabase>().m_cardBluePrintJson = new TextAsset(File.ReadAllText(Path.Combine(Resources, "CardBlueprints.json")));
        CardPool pool = managers.AddComponent<CardPool>();
        Player player = managers.AddComponent<Player>();
        // Set before the first frame because GameManager.Start looks up the local player in the
        // game data by this name.
        player.m_playerName = playerName;
        managers.AddComponent<FactionManager>();
        managers.AddComponent<ActionTracker>();
        ModeController mode = managers.AddComponent<ModeController>();

        Transform canvas = new GameObject("ResizeableCanvas").transform;
        PlayerStatsUIPanel stats = Make("PlayerStats", canvas).AddComponent<PlayerStatsUIPanel>();
        stats.m_goldText = Add<Text>("Gold", stats.transform);
        stats.m_incomeText = Add<Text>("Income", stats.transform);
        player.m_playerStatsUIPanel = stats;

        AllegiancesUIPanel allegiances = Make("Allegiances", canvas).AddComponent<AllegiancesUIPanel>();
        allegiances.m_allegiancesText = FactionTexts(allegiances.transform);

        OtherPlayerStatsUIPanel others = Make("OtherPlayers", canvas).AddComponent<OtherPlayerStatsUIPanel>();
        // Three rows, one per other player; array index i matches row Player i.
        others.m_playerNameTexts = new Text[3];
        others.m_factionTexts = new Text[3];
        others.m_revealButtons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy of the loop variable: a lambda capturing i itself would see its final value,
            // 3, on every button.
            int index = i;
            Transform row = Make("Player" + i, others.transform).transform;
            others.m_playerNameTexts[i] = Add<Text>("Name", row);
            others.m_factionTexts[i] = Add<Text>("Faction", row);
            // The Reveal buttons start inactive.
            others.m_revealButtons[i] = MakeButton("Reveal", row, () => others.RevealFaction(index), false);
        }

        Button futureButton = MakeButton("FutureBlueprints", canvas, game.FutureBlueprintsButtonClicked);
        game.m_futureBlueprintsButton = futureButton;
        ChatScript chat = Make("Chat", canvas).AddComponent<ChatScript>();
        chat.m_chatText = Add<Text>("Log", chat.transform);
        // The settings and score screens exist only as inactive objects, which CameraDrag receives
        // below.
        GameObject settings = Make("GameSetting", canvas, false);
        GameObject score = Make("ScoreScreen", canvas, false);

        GameObject buildingInfo = Make("BuildingInfo", canvas, false);
        game.UIPanel_BuildingInfo = buildingInfo;
        game.m_bpTitleText = Add<Text>("Title", buildingInfo.transform);
        game.m_bpDescriptionText = Add<Text>("Description", buildingInfo.transform);
        game.m_bpUsesText = Add<Text>("Uses", buildingInfo.transform);
        game.m_buildingStatusDetail = MakeStatusDetail("Status", buildingInfo.transform);
        MakeButton("Use", buildingInfo.transform, game.UseBuildingPowerButtonClicked);
        // Close only hides the panel.
        MakeButton("Close", buildingInfo.transform, () => buildingInfo.SetActive(false));
        game.UIPanel_BuildingCom = Make("BuildingCom", canvas, false);
        game.UIPanel_BuildingInfo_DI = Make("BuildingInfoDI", canvas, false);

        GameObject informants = Make("Informants", canvas, false);
        // Both mode panels start hidden; their Cancel buttons call SetNormalMode(true) on the
        // ModeController.
        MakeButton("Cancel", informants.transform, () => mode.SetNormalMode(true));
        GameObject barriers = Make("Barriers", canvas, false);
        MakeButton("Cancel", barriers.transform, () => mode.SetNormalMode(true));

        game.ConfirmCardFPBox = Make("ConfirmCardFPBox", canvas, false);
        // No listener is added for Confirm here; Close hides the box and shows the blueprint
        // arrows again.
        game.ConfirmCardFP = MakeButton("Confirm", game.ConfirmCardFPBox.transform, null);
        MakeButton("Close", game.ConfirmCardFPBox.transform, game.CloseFPConfirmCardBox);

        Transform slots = Make("Slots", canvas).transform;
        // Counted from the raw JSON because m_dataJson is only read in GameManager.Start during
        // the first frame; slots are added in file order, the order in which m_slots pairs with
        // m_dataJson.Buildings.
        for (int i = 0; i < JObject.Parse(gameText)["Buildings"].Count(); i++)
        {
            SlotScript slot = Make("Slot" + i, slots).AddComponent<SlotScript>();
            // Clicking a slot calls its SlotScript's SlotClicked.
            slot.gameObject.AddComponent<Button>().onClick.AddListener(slot.SlotClicked);
            game.m_slots.Add(slot);
        }
        game.m_cardPoolCollector = Make("CardPoolCollector", canvas);

        // ModeController's references are private fields, so they are set by name through
        // reflection; OpenChat, OpenMenu and UndoAction get no listener here.
        Set(mode, "playerStatsUIPanel", stats);
        Set(mode, "openChatButton", MakeButton("OpenChat", canvas, null));
        Set(mode, "openMenuButton", MakeButton("OpenMenu", canvas, null));
        Set(mode, "endActionButton", MakeButton("EndAction", canvas, game.EndTurnActionButtonClicked));
        Set(mode, "undoActionButton", MakeButton("UndoAction", canvas, null));
        Set(mode, "futureBlueprintsButton", futureButton);
        Set(mode, "otherPlayerStatsPanel", others);
        Set(mode, "timer", Make("Timer", canvas).AddComponent<UI_Timer>());
        Set(mode, "socialWheelPanel", Add<Image>("SocialWheel", canvas));
        Set(mode, "buildingInfoPanel", buildingInfo);
        Set(mode, "buildingReplacePanel", Make("BuildingReplace", canvas, false));
        Set(mode, "informantsPanel", informants);
        Set(mode, "barriersPanel", barriers);

        // Orthographic size 540 equals orthographicSizeMax, so the view starts fully zoomed out,
        // within the 200 to 540 range CameraDrag is given.
        GameObject cameraObject = new GameObject("MainCamera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<Camera>().orthographicSize = 540;
        CameraDrag drag = cameraObject.AddComponent<CameraDrag>();
        drag.orthographicSizeMin = 200;
        drag.orthographicSizeMax = 540;
        drag.mouseScrollSpeed = 20;
        drag.GameSetting = settings;
        drag.ScoreScreen = score;
        drag.ChatBox = chat.gameObject;

        // The prefab objects are marked isPrefab and are not parented to the canvas.
        pool.m_pooledObject = CardPrefab();
        pool.m_blueprintSlotPrefab = BlueprintsPrefab();
        // Five slots, each with a Frame child, handed to FutureBlueprintsPanel's private
        // blueprintSlots array.
        GameObject future = new GameObject("FutureBlueprints") { isPrefab = true };
        Transform[] futureSlots = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            futureSlots[i] = Make("Slot" + i, future.transform).transform;
            Make("Frame", futureSlots[i]);
        }
        Set(future.AddComponent<FutureBlueprintsPanel>(), "blueprintSlots", futureSlots);
        pool.m_futureBlueprintSlotPrefab = future;

        // At most 100 frames are run while waiting for pool.isReady; if it never becomes true,
        // Build returns anyway. The extra frame after readiness is the one in which the row gets
        // dealt.
        for (int i = 0; i < 100 && !pool.isReady; i++)
            PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// The card template has four value texts and one allegiance text per FactionType under AP. Its
    /// barrier, selected, grey and target overlays start hidden, and its cost status stays off
    /// until UpdateCardDetails finds a changed price.
    /// </summary>
    static GameObject CardPrefab()
    {
        GameObject card = new GameObject("Card") { isPrefab = true };
        CardScript script = card.AddComponent<CardScript>();
        script.m_nameText = Add<Text>("Name", card.transform);
        script.m_priceText = Add<Text>("Price", card.transform);
        script.m_incomeText = Add<Text>("Income", card.transform);
        script.m_powerText = Add<Text>("Power", card.transform);
        script.m_allegianceTexts = FactionTexts(Make("AP", card.transform).transform);
        script.cardBarrier = Make("Barrier", card.transform, false);
        script.CardSelectedImg = Make("Selected", card.transform, false);
        script.m_greyImg = Make("Grey", card.transform, false);
        script.m_targetImg = Make("Target", card.transform, false);
        script.m_costStatus = MakeStatusDetail("CostStatus", card.transform);
        script.m_costStatus.gameObject.SetActive(false);
        return card;
    }

    /// <summary>
    /// The blueprint row template: five toggle slots and one SelectSound audio source.
    /// </summary>
    static GameObject BlueprintsPrefab()
    {
        GameObject row = new GameObject("Blueprints") { isPrefab = true };
        Add<AudioSource>("SelectSound", row.transform);
        // One array for the whole row, given to every BlueprintScript; it fills as the loop runs,
        // so after the fifth slot each script sees all five toggles.
        Toggle[] toggles = new Toggle[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Make("Slot" + i, row.transform);
            BlueprintScript blueprint = slot.AddComponent<BlueprintScript>();
            toggles[i] = blueprint.m_thisToggle = slot.AddComponent<Toggle>();
            blueprint.m_blueprintToggle = toggles;
            // A toggle change calls SelectCard with no argument and BtnFaction_SelectCard with the
            // new value.
            toggles[i].onValueChanged.AddVoidPersistentListener(blueprint.SelectCard);
            toggles[i].onValueChanged.AddListener(blueprint.BtnFaction_SelectCard);
            // Hover drives the tooltip, which starts hidden; the Confirm button starts inactive,
            // while Select opens the faction card box.
            slot.AddComponent<PointerHover>().onHover.AddListener(blueprint.SetBPTooltipActive);
            blueprint.m_tooltip = Make("Tooltip", slot.transform, false);
            blueprint.m_tooltipText = Add<Text>("Text", blueprint.m_tooltip.transform);
            blueprint.cardArrowF = Add<Image>("Arrow", slot.transform).gameObject;
            blueprint.btn_BlueprintConfirm = MakeButton("Confirm", slot.transform, blueprint.BtnFaction_ConfirmCard, false).gameObject;
            blueprint.btn_BlueprintSelect = MakeButton("Select", slot.transform, blueprint.SelectCardFPBox).gameObject;
            blueprint.BlackOutCardImg = Make("BlackOut", slot.transform, false);
            blueprint.BlackenImg = Make("Blacken", slot.transform, false);
        }
        return row;
    }

    /// <summary>
    /// Builds a status panel with icon, modifier, title, time-left and description fields. The
    /// sprite arrays hold 8 icons and 9 modifiers, named icon0… and modifier0…, so a dump shows
    /// which index was chosen.
    /// </summary>
    static StatusDetail MakeStatusDetail(string name, Transform parent)
    {
        StatusDetail detail = Make(name, parent).AddComponent<StatusDetail>();
        detail.iconImageField = Add<Image>("Icon", detail.transform);
        detail.modifierImageField = Add<Image>("Modifier", detail.transform);
        detail.titleTextField = Add<Text>("Title", detail.transform);
        detail.turnLeftTextField = Add<Text>("TimeLeft", detail.transform);
        detail.descriptionTextField = Add<Text>("Description", detail.transform);
        detail.iconSprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "icon" + i }).ToArray();
        detail.modifierSprites = Enumerable.Range(0, 9).Select(i => new Sprite { name = "modifier" + i }).ToArray();
        return detail;
    }

    static Text[] FactionTexts(Transform parent)
    {
        // Enum.GetNames returns names in value order, so text i belongs to FactionType i, the same
        // index as in AllegiancesVictoryPoint.
        return Enum.GetNames<FactionType>().Select(x => Add<Text>(x, parent)).ToArray();
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button button = Add<Button>(name, parent);
        // A null handler adds no listener.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        button.gameObject.SetActive(active);
        return button;
    }

    /// <summary>A [SerializeField] private field, as the scene's serialized data sets it.</summary>
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields declared on the target's own type are found; for a wrong
        // name, GetField returns null and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>Stands for the scene's EventTrigger: pointer enter (true) and exit (false).</summary>
public class PointerHover : MonoBehaviour
{
    /// <summary>
    /// The hover command invokes this with true for on and false for off; BlueprintsPrefab wires it
    /// to the tooltip.
    /// </summary>
    public UnityEvent<bool> onHover = new UnityEvent<bool>();
}
