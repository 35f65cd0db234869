/*
 * Builds the Splash and Main scenes from code: it creates named objects under their parents and
 * stores the new texts, images, buttons, clips and sprites straight into the public fields of the
 * menu scripts. SplashScene needs only a DataManager and an animated splash object. MainScene
 * first makes the LevelSelectionManager with its mission tables for each mode, then the audio
 * manager, then the canvas tree. The header's cash and gold texts in that tree are shared by
 * MainMenuHandler, MMEventTriggerr and the store that Store builds. Helpers such as Obj, Text,
 * Btn, Img, Add, Anim and Sprites come from Build through the using static import.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Splash and Main scenes, built in code: the objects, components and field values that the
/// scripts read, in their plainest working form.
/// </summary>
static partial class Scenes
{
    public static void SplashScene()
    {
        Add<DataManager>(Obj("DataManager"));
        var splash = Obj("Splash");
        Add<SplashController>(splash);
        // This is the splash's only animator state; its tuple pairs 2.5 with the method name
        // GameLoader, and it is the only place this scene names that method.
        Anim(splash, new[] { State("splash", 3f, false, (2.5f, "GameLoader")) });
    }

    public static void MainScene()
    {
        var lsm = Obj("LevelSelectionManager");
        // The tag is the same as the name, so a lookup by tag or by name reaches this object.
        lsm.tag = "LevelSelectionManager";
        var levels = Add<LevelSelectionManager>(lsm);
        // Each mode keeps four parallel arrays (counter, description, cash and gold) that are read
        // at the same index. Tutorial has 2 entries, survival 9 and rescue 10, and a mission added
        // to one array must be added to all four. Rewards are stored as display strings, not
        // numbers.
        levels.tutorialMissionCounter = new[] { "TUTORIAL 1", "TUTORIAL 2" };
        levels.tutorialMissionDes = new[] { "Find your agent and clear the zombies around him.", "Learn to zoom, shield your agent and fire missiles." };
        levels.tutorialCash_R = new[] { "500", "1000" };
        levels.tutorialGold_R = new[] { "5", "10" };
        // Survival index 0 reads as MISSION 1, with a description ending in stage 1, 1000 cash and
        // 10 gold; each later stage adds 500 cash and 5 gold, up to 5000 and 50 at index 8.
        levels.survivallMissionCounter = Numbered("MISSION", 9);
        levels.survivallMissionDes = Numbered("Escort the agent through the infected streets, stage", 9);
        levels.survivalCash_R = new[] { "1000", "1500", "2000", "2500", "3000", "3500", "4000", "4500", "5000" };
        levels.survivalGold_R = new[] { "10", "15", "20", "25", "30", "35", "40", "45", "50" };
        levels.rescueMissionCounter = Numbered("MISSION", 10);
        levels.rescueMissionDes = Numbered("Bring the civilians to the helicopter, stage", 10);
        // Rescue uses the same step of 500 cash and 5 gold, from 2000 and 20 up to 6000 and 60 at
        // index 8, then jumps to 7000 and 70 at index 9.
        levels.rescueCash_R = new[] { "2000", "2500", "3000", "3500", "4000", "4500", "5000", "5500", "6000", "7000" };
        levels.rescueGold_R = new[] { "20", "25", "30", "35", "40", "45", "50", "55", "60", "70" };

        var audio = Obj("MMAudioManager");
        var mmAudio = Add<MMAudioManager>(audio);
        mmAudio.source = Source(audio);
        mmAudio.mmClip = Clip("menu_music");
        mmAudio.missionSelection = Clip("mission_selection_music");
        mmAudio.coinEffect = Clip("coin");
        // Index 0 is the click clip and index 1 the cancel clip.
        mmAudio.clickSoundEffect = new[] { Clip("click"), Clip("cancel") };

        var canvas = Obj("Canvas");
        // The cash and gold texts made here are the same objects handed to MainMenuHandler,
        // MMEventTriggerr and the store, so a balance written by any of them changes the one
        // header display.
        var header = Obj("MMHeader", canvas);
        var cash = Text("Cash", header);
        var gold = Text("Gold", header);

        var menu = Obj("MainMenu", canvas);
        var handler = Add<MainMenuHandler>(menu);
        // Both scripts sit on the MainMenu object and each gets its own reference to the same
        // header texts.
        var events = Add<MMEventTriggerr>(menu);
        handler.audioManager = mmAudio;
        handler.cashTM = cash;
        handler.goldTM = gold;
        events.haveCashTM = cash;
        events.haveGoldTM = gold;
        // The three agent sprite arrays and btnAgents below all list agents 1 to 3 in the same
        // order, so one index names the same agent in each of them.
        handler.agentsSprites = Sprites("agent1", "agent2", "agent3");
        handler.agentsSelectedSprites = Sprites("agent1_selected", "agent2_selected", "agent3_selected");
        handler.agentsUnSelectedSprites = Sprites("agent1_unselected", "agent2_unselected", "agent3_unselected");

        var agents = Obj("AgentsPanel", menu);
        // Each transition string is written as condition>state: isOpen true leads to open, and
        // false leads to closed.
        Anim(agents, new[] { State("open", 0.5f, false), State("closed", 0.5f, false) }, "isOpen=true>open", "isOpen=false>closed");
        events.selectedAgentImage = agents;
        handler.btnAgents = new[] { Btn("Agent1", agents).GetComponent<Image>(), Btn("Agent2", agents).GetComponent<Image>(), Btn("Agent3", agents).GetComponent<Image>() };
        handler.selectedAgentImage = Img("SelectedAgent", menu);
        handler.selectedLogo = Obj("SelectedLogo", menu);
        handler.btnUnlock = Btn("BtnUnlock", menu, false).gameObject;
        // The price text is a child of the unlock button, so it belongs to that button's subtree.
        handler.buyingAmount = Text("BuyingAmount", handler.btnUnlock);
        events.btnlock = Obj("AgentLock", agents);
        events.slectedImage = Obj("AgentSelected", agents, false);

        var buy = Obj("AgentBuyDialog", menu, false);
        events.dialog = buy;
        events.agentImage = Img("AgentImage", buy);
        // These two sprites and the two prices cover agent2 and agent3 only: index 0 is agent2 at
        // 7,000 and index 1 is agent3 at 10,000.
        events.agentImages = Sprites("agent2", "agent3");
        events.agentAmount = new[] { "7,000", "10,000" };
        events.amount_TM = Text("Amount", buy);
        events.alertDialog = Obj("AlertDialog", menu, false);
        Text("AlertText", events.alertDialog, "NOT ENOUGH CASH!");

        events.btnSound = Img("BtnSound", menu);
        // Index 0 is the sound-off sprite and index 1 the sound-on sprite.
        events.btnSoundSprites = Sprites("sound_off", "sound_on");
        // Three labels, from LOW to HIGH; the button array holds the down button at index 0 and
        // the up button at index 1.
        events.sensivityTypes = new[] { "LOW", "MEDIUM", "HIGH" };
        events.sensivityText = Text("SensivityText", menu);
        events.sensivityBtns = new[] { Btn("BtnSensivityDown", menu), Btn("BtnSensivityUp", menu) };
        // This panel hangs on the canvas rather than the menu, as do the rescue dialog, the GDPR
        // panel, the mission selection, the loading screen, the store and the tutorial video.
        events.BUnlockPanel = Obj("BMissileUnlockPanel", canvas, false);
        Text("BMissileUnlockText", events.BUnlockPanel, "BIG MISSILE UNLOCKED!");

        // The modes are in the order tutorial, survival, rescue, which matches the three counter
        // texts below; MissionButton labels each button from its name.
        handler.btnMission = new[] { MissionButton("BtnTutorial", menu), MissionButton("BtnSurvival", menu), MissionButton("BtnRescue", menu) };
        handler.T_Counter = Text("TutorialCounter", menu);
        handler.S_missionCounter = Text("SurvivalCounter", menu);
        handler.R_MissionCounter = Text("RescueCounter", menu);
        handler.civilianCounter = Text("CivilianCounter", menu);
        handler.dialog = Obj("RescueUnlockDialog", canvas, false);
        Img("RescueUnlockImage", handler.dialog);
        handler.rescueMissionUnlock = Sprite("rescue_unlocked");
        handler.GDPR = Obj("GDPR", canvas, false);
        Text("GDPRText", handler.GDPR, "We use your data to show ads. Do you agree?");

        // LevelSelectionHandler lives on this panel, but the panel's texts, buttons and demo image
        // go into fields of the LevelSelectionManager made at the start, which also gets the
        // header.
        var selection = Obj("MissionSelection", canvas, false);
        Add<LevelSelectionHandler>(selection);
        levels.mmHeader = header;
        levels.missionCountText = Text("MissionCount", selection);
        levels.missionDesText = Text("MissionDes", selection);
        levels.cashTM = Text("RewardCash", selection);
        levels.goldTM = Text("RewardGold", selection);
        levels.btnNext = Btn("BtnNext", selection).gameObject;
        levels.btnPrevious = Btn("BtnPrevious", selection).gameObject;
        Btn("BtnPlay", selection);
        levels.demoImage = Img("DemoImage", selection);
        levels.demoSprites = Sprites("demo1", "demo2", "demo3");
        levels.loadingScreen = Obj("LoadingScreen", canvas, false);
        Text("LoadingText", levels.loadingScreen, "LOADING...");

        // This runs after the header texts exist, because the store is handed those same cash and
        // gold texts.
        Store(canvas, cash, gold);

        var video = Obj("VidTutorial", canvas, false);
        var intro = Add<GameplayVidTutorialHandler>(video);
        intro.GameplayDescriptionText = Text("GameplayDescription", video);
        // Four messages for the text object above; the animator below has four intro states, and
        // each pairs 0.2 with an Intro_n_Description method name.
        intro.messages = new[]
        {
            "The city is overrun by zombies.",
            "Your drone watches over the agent on the ground.",
            "Shoot the zombies before they reach him.",
            "Use shields and missiles when the horde grows.",
        };
        // The transition strings move on by imageID: 1, 2 and 3 lead to intro2, intro3 and intro4,
        // 5 leads to logo and 6 to ending. Besides that, intro4 also pairs 2.5 with
        // TriggerGameLogo, and ending pairs 1 with DisbleDialog.
        Anim(video, new[]
        {
            State("intro1", 5f, false, (0.2f, "Intro_1_Description")),
            State("intro2", 5f, false, (0.2f, "Intro_2_Description")),
            State("intro3", 5f, false, (0.2f, "Intro_3_Description")),
            State("intro4", 6f, false, (0.2f, "Intro_4_Description"), (2.5f, "TriggerGameLogo")),
            State("logo", 6f, false),
            State("ending", 1f, false, (1f, "DisbleDialog")),
        }, "imageID=1>intro2", "imageID=2>intro3", "imageID=3>intro4", "imageID=5>logo", "imageID=6>ending");

    }

    /// <summary>
    /// Makes count labels numbered from 1: Numbered("MISSION", 3) gives MISSION 1, MISSION 2 and
    /// MISSION 3. A count of 0 gives an empty array, and a negative count throws OverflowException
    /// when the array is made.
    /// </summary>
    static string[] Numbered(string text, int count)
    {
        var all = new string[count];
        for (int i = 0; i < count; i++)
        {
            all[i] = text + " " + (i + 1);
        }
        return all;
    }

    // Child 0 the label, 1 the lock, 2 the all-done mark.
    static Button MissionButton(string name, GameObject parent)
    {
        var button = Btn(name, parent);
        // Substring(3) drops the first three characters, so BtnSurvival is labelled SURVIVAL, and
        // a name shorter than three characters throws. The order of these three calls fixes the
        // child indices given above.
        Text("Label", button.gameObject, name.Substring(3).ToUpper());
        Obj("Lock", button.gameObject, false);
        Obj("Done", button.gameObject, false);
        return button;
    }

    // The store counts its balances in the menu header's texts.
    static void Store(GameObject canvas, TextMeshProUGUI cash, TextMeshProUGUI gold)
    {
        var panel = Obj("Store", canvas, false);
        var store = Add<StoreHandler>(panel);
        store.haveCash = cash;
        store.haveGold = gold;
        store.haveMissile = Text("HaveMissile", panel);
        store.haveShield = Text("HaveShield", panel);
        // The four slot arrays are filled in one loop, so index i in each of them refers to Slot i
        // and that slot's own Reward and Price texts.
        store.storeItems = new GameObject[4];
        store.storeItemsImages = new Image[4];
        store.storeItemsRewardAmountTM = new TextMeshProUGUI[4];
        store.storeItemsBuyingAmountTM = new TextMeshProUGUI[4];
        for (int i = 0; i < 4; i++)
        {
            store.storeItemsImages[i] = Img("Slot" + i, panel);
            store.storeItems[i] = store.storeItemsImages[i].gameObject;
            store.storeItemsRewardAmountTM[i] = Text("Reward", store.storeItems[i]);
            store.storeItemsBuyingAmountTM[i] = Text("Price", store.storeItems[i]);
        }
        store.itemsSprites = Sprites("cash", "gold", "missiles", "shield_gold", "big_missiles", "shield_basic", "shield_super", "shield_bundle");
        store.itemsImages = Sprites("logo_cash", "logo_gold", "logo_missiles", "logo_big_missiles", "logo_shield_basic", "logo_shield_super", "logo_shield_gold", "logo_shield_bundle");
        // The four tab buttons are kept only as their Image components; btnSelectionSprites gives
        // the plain tab at index 0 and the selected tab at index 1.
        store.btnSelectionItem = new[] { Btn("TabCash", panel), Btn("TabGold", panel), Btn("TabMissiles", panel), Btn("TabShields", panel) }.Select(b => b.GetComponent<Image>()).ToArray();
        store.btnSelectionSprites = Sprites("tab", "tab_selected");
        // Each tab has four reward strings and four price strings, one per slot; on the cash tab,
        // slot 0 shows 5,000 as its reward and 10 as its price.
        store.storeCashRewardAmount = new[] { "5,000", "12,000", "30,000", "70,000" };
        store.storeCashBuyingAmount = new[] { "10", "20", "45", "90" };
        store.storeGoldRewardAmount = new[] { "10", "25", "60", "150" };
        store.storeGoldBuyingAmount = new[] { "5,000", "10,000", "20,000", "45,000" };
        store.storeMissileRewardAmount = new[] { "x2", "x5", "x1", "x3" };
        store.storeMissileBuyingAmount = new[] { "2,000", "4,500", "5,000", "12,000" };
        store.storeShieldRewardAmount = new[] { "x3", "x3", "x3", "x5" };
        store.storeShieldBuyingAmount = new[] { "1,500", "2,500", "4,000", "9,000" };

        store.dialog = Obj("StoreDialog", panel, false);
        Obj("Question", store.dialog);
        // No field keeps the Success object; it holds the PURCHASE SUCCESSFUL text and, like
        // Question, can be reached only through the dialog.
        Text("Bought", Obj("Success", store.dialog, false), "PURCHASE SUCCESSFUL");
        store.logo = Img("Logo", store.dialog);
        store.rewardedAmount = Text("RewardedAmount", store.dialog);
        store.notEnoughAmountDialog = Obj("NotEnoughDialog", panel, false);
        store.dialogImage = Img("NotEnoughImage", store.notEnoughAmountDialog);
        // Index 0 is the not-enough-gold sprite and index 1 the not-enough-cash one.
        store.noAmountSprites = Sprites("not_enough_gold", "not_enough_cash");
    }
}
