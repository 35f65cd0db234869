/*
 * Checks the Splash and Main scenes: first-run defaults, how the menu shows saved progress,
 * one-time unlock dialogs, buying agents and store items, settings, mission browsing and the intro
 * video. Each test seeds PlayerPrefs through Start, presses buttons by naming a component and
 * method in a "click" command, and checks texts, sprite names, button states and stored values.
 * Restarting a scene with Engine.Start keeps PlayerPrefs. That lets a test show that a dialog seen
 * on the first visit stays closed on the second, and that defaults are not rewritten.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The Splash and Main scenes.
public class MenuTests
{
    [Fact]
    public void FirstRunWritesTheDefaultsOnceAndTheSplashLoadsMain()
    {
        Start();
        Assert.True(Logged("Scene loaded: Main"));
        Assert.Equal(1, PlayerPrefs.GetInt("v1.0"));
        Assert.Equal(2, PlayerPrefs.GetInt("haveMissiles"));
        Assert.Equal(1, PlayerPrefs.GetInt("shieldS"));

        // Changing haveCash and restarting Splash shows that defaults are written only on the
        // first run: the 500 survives instead of being reset.
        PlayerPrefs.SetInt("haveCash", 500);
        Engine.Start("Splash");
        Do("wait 3");
        Assert.Equal(500, PlayerPrefs.GetInt("haveCash"));
    }

    [Fact]
    public void MenuShowsProgressAndKeepsLockedModesShut()
    {
        Start(("haveCash", 1200), ("haveGold", 7));
        Assert.Equal("1200", Text("Cash"));
        Assert.Equal("7", Text("Gold"));
        // Fresh progress: the tutorial counter shows 1 and Survival stays disabled. Child 1 of
        // BtnRescue, the lock marker this test relies on, is shown.
        Assert.Equal("TUTORIAL 1", Text("TutorialCounter"));
        Assert.False(Get<UnityEngine.UI.Button>("BtnSurvival").interactable);
        Assert.True(Find("BtnRescue").transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("agent1", Image("SelectedAgent").sprite.name);
        Assert.Equal("MEDIUM", Text("SensivityText"));
        Assert.Equal("sound_on", Image("BtnSound").sprite.name);

        Engine.Start("Main");
        Do("wait 0.1");
        // After the restart, GDPR appears within 0.1 s and AgentsPanel reaches its closed state
        // within 12 s.
        Assert.True(Active("GDPR"));
        Do("wait 12");
        Assert.Equal("closed", State("AgentsPanel"));
    }

    [Fact]
    public void TwoTutorialsOpenSurvivalAndSurvivalSevenUnlocksRescueOnce()
    {
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 7));
        Assert.True(Get<UnityEngine.UI.Button>("BtnSurvival").interactable);
        // With seven survival missions done, the counter shows MISSION 8, one past the saved
        // count. Rescue opens at MISSION 1 and shows its unlock dialog.
        Assert.Equal("MISSION 8", Text("SurvivalCounter"));
        Assert.True(Get<UnityEngine.UI.Button>("BtnRescue").interactable);
        Assert.Equal("MISSION 1", Text("RescueCounter"));
        Assert.True(Active("RescueUnlockDialog"));
        Assert.Equal("rescue_unlocked", Image("RescueUnlockImage").sprite.name);

        Engine.Start("Main");
        Do("wait 0.1");
        // The second visit keeps Rescue open but no longer shows the unlock dialog, so the dialog
        // appears only once.
        Assert.False(Active("RescueUnlockDialog"));
        Assert.True(Get<UnityEngine.UI.Button>("BtnRescue").interactable);
    }

    [Fact]
    public void BigMissilePanelShowsOnceAtSurvivalFive()
    {
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 5));
        // At five completed survival missions the big missile panel appears; after the restart it
        // must stay hidden.
        Assert.True(Active("BMissileUnlockPanel"));
        Engine.Start("Main");
        Do("wait 0.1");
        Assert.False(Active("BMissileUnlockPanel"));
    }

    [Fact]
    public void BuyingAnAgentTakesThePriceCountsTheCashDownAndSelectsIt()
    {
        Start(("haveCash", 12000), ("haveGold", 20));
        Do("click MainMenu BtnAgentSelection 2");
        Assert.True(Active("BtnUnlock"));
        Assert.Equal("$7,000", Text("BuyingAmount"));
        Do("click MainMenu AgentBuyComfirmationDialog");
        Assert.Equal("7,000", Text("Amount"));
        Do("click MainMenu AgentBuyOnYesClick");
        // 12000 cash less the 7,000 price of agent slot 2 leaves 5000. This is stored at once,
        // while the header text only reaches 5000 after a 2 s count.
        Assert.Equal(5000, PlayerPrefs.GetInt("haveCash"));
        Do("wait 2");
        Assert.Equal("5000", Text("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Agent2"));
        // Slot 2 is saved as SAgent 1, one below the number passed to BtnAgentSelection; slot 1
        // gives 0 at the end of the test.
        Assert.Equal(1, PlayerPrefs.GetInt("SAgent"));
        Assert.Equal("agent2_selected", Image("Agent2").sprite.name);

        Do("click MainMenu BtnAgentSelection 3", "click MainMenu AgentBuyComfirmationDialog", "click MainMenu AgentBuyOnYesClick");
        // Agent 3 costs more than the 5000 left, so an alert shows and neither Agent3 nor the
        // selection changes.
        Assert.True(Active("AlertDialog"));
        Assert.Equal(0, PlayerPrefs.GetInt("Agent3"));
        Assert.Equal(1, PlayerPrefs.GetInt("SAgent"));

        // cash bought in the store: the header counts on from what the store showed
        Do("click Store SetActive true", "click Store BtnOnStoreItemClick 1", "click Store btnOnYesClick", "wait 4", "click Store SetActive false");
        Do("click MainMenu AgentBuyComfirmationDialog", "click MainMenu AgentBuyOnYesClick", "wait 2");
        // After cash is bought in the store, the repeated purchase of agent 3 succeeds. The header
        // counts to 7000 from the store's figure.
        Assert.Equal("7000", Text("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Agent3"));
        Do("click MainMenu BtnAgentSelection 1");
        Assert.Equal(0, PlayerPrefs.GetInt("SAgent"));
    }

    [Fact]
    public void SettingsMuteAndKeepSensitivityWithinItsBounds()
    {
        Start();
        Do("click MainMenu BtnSoundOnCLick");
        // The sound button stores 0 under sound and mutes the MMAudioManager source.
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.True(Get<MMAudioManager>("MMAudioManager").source.mute);

        // Argument 1 lowers and 2 raises the sensitivity. From MEDIUM, two steps down stop at LOW
        // (0) with the down button disabled. Three steps up stop at HIGH (2), so the value never
        // leaves 0..2.
        Do("click MainMenu OnSensivityClick 1", "click MainMenu OnSensivityClick 1");
        Assert.Equal("LOW", Text("SensivityText"));
        Assert.Equal(0, PlayerPrefs.GetInt("sensivity"));
        Assert.False(Get<UnityEngine.UI.Button>("BtnSensivityDown").interactable);
        Do("click MainMenu OnSensivityClick 2", "click MainMenu OnSensivityClick 2", "click MainMenu OnSensivityClick 2");
        Assert.Equal("HIGH", Text("SensivityText"));
        Assert.Equal(2, PlayerPrefs.GetInt("sensivity"));
        Assert.False(Get<UnityEngine.UI.Button>("BtnSensivityUp").interactable);
        Assert.True(Get<UnityEngine.UI.Button>("BtnSensivityDown").interactable);

        Do("click MainMenu UnCollapeAgents", "click MainMenu CollapeAgents");
        Assert.Equal("open", State("AgentsPanel"));
        Do("click MainMenu OnBtnPrivacyPolicy");
        // The privacy button is checked only through the logged URL-open line.
        Assert.True(Logged("Open URL: http://www.studio.example/privacy/"));
        Do("click MainMenu GameExit");
        // GameExit is checked through the Application.quit flag.
        Assert.True(Application.quit);
    }

    [Fact]
    public void StoreBuysEachCategoryWithItsCurrencyAndCountsTheTexts()
    {
        Start(("haveCash", 20000), ("haveGold", 20));
        Do("click Store SetActive true");
        Assert.Equal("4", Text("HaveMissile"));
        Assert.Equal("cash", Image("Slot0").sprite.name);

        // Store item 0 trades 10 gold for 5000 cash: 20 gold becomes 10 and 20000 cash becomes
        // 25000. The header texts match after 2 s.
        Do("click Store BtnOnStoreItemClick 0", "click Store btnOnYesClick", "wait 2");
        Assert.Equal(10, PlayerPrefs.GetInt("haveGold"));
        Assert.Equal(25000, PlayerPrefs.GetInt("haveCash"));
        Assert.Equal("10", Text("Gold"));
        Assert.Equal("25000", Text("Cash"));

        // Category 2, item 3 is a big missile pack. Buying it sets haveBigMissiles to 5, and
        // HaveMissile goes from 4 to 7 within 1 s.
        Do("click Store BtnOnTypeClick 2", "click Store BtnOnStoreItemClick 3");
        Assert.Equal("logo_big_missiles", Image("Logo").sprite.name);
        Do("click Store btnOnYesClick", "wait 1");
        Assert.Equal(5, PlayerPrefs.GetInt("haveBigMissiles"));
        Assert.Equal("7", Text("HaveMissile"));

        Do("wait 3", "click Store BtnOnTypeClick 3");
        // The shield category swaps all four slot sprites and marks its tab as selected.
        Assert.Equal(new[] { "shield_basic", "shield_super", "shield_gold", "shield_bundle" }, new[] { 0, 1, 2, 3 }.Select(i => Image("Slot" + i).sprite.name));
        Assert.Equal("tab_selected", Image("TabShields").sprite.name);
        Do("click Store BtnOnStoreItemClick 3");
        Assert.Equal("logo_shield_bundle", Image("Logo").sprite.name);
        Do("click Store btnOnYesClick");
        // The bundle raises all three shield counts in one purchase, to 3, 4 and 4.
        Assert.Equal(new[] { 3, 4, 4 }, new[] { "shieldG", "shieldS", "shieldB" }.Select(PlayerPrefs.GetInt));

        Do("wait 3", "click Store BtnOnTypeClick 1", "click Store BtnOnStoreItemClick 3", "click Store btnOnYesClick");
        // Category 1, item 3 costs more than the remaining funds: NotEnoughDialog shows and gold
        // stays at 10.
        Assert.True(Active("NotEnoughDialog"));
        Assert.Equal("not_enough_cash", Image("NotEnoughImage").sprite.name);
        Assert.Equal(10, PlayerPrefs.GetInt("haveGold"));
        Do("click Store BtnOnStoreItemClick 0", "click Store btnOnNoClick");
        // Answering No closes the purchase dialog without buying.
        Assert.False(Active("StoreDialog"));
        Do("click MMAudioManager PlayBtnClickSoundEffect 1");
        // Click sound index 1 plays the clip named cancel.
        Assert.Equal("cancel", Get<MMAudioManager>("MMAudioManager").source.lastPlayed.name);
    }

    [Fact]
    public void MissionSelectionStartsAtTheSavedMissionBrowsesAndPlays()
    {
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 8));
        Do("click LevelSelectionManager BtnMissionOnClick 1", "click MissionSelection SetActive true");
        // Eight survival missions done opens the selection at MISSION 9, the last one, with a
        // reward of 5000 and no Next button.
        Assert.Equal("MISSION 9", Text("MissionCount"));
        Assert.Equal("5000", Text("RewardCash"));
        // the last mission offers no Next
        Assert.False(Active("BtnNext"));
        // Back then Next returns to 9, and Next stays hidden there.
        Do("click LevelSelectionManager BtnBackPrevious", "click LevelSelectionManager BtnNextClick");
        Assert.Equal("MISSION 9", Text("MissionCount"));
        Assert.False(Active("BtnNext"));
        Do("click LevelSelectionManager BtnBackPrevious", "click LevelSelectionManager BtnBackPrevious");
        Assert.Equal("MISSION 7", Text("MissionCount"));
        Assert.True(Active("BtnPrevious"));
        Do("click LevelSelectionManager BtnPlay", "wait 0.1");
        Assert.True(Logged("Scene loaded: Gameplay"));
        // Mission 7 is stored as selectedMissionID 6, one below the number shown, and it activates
        // Survival7.
        Assert.Equal(6, LevelSelectionManager.Instance.selectedMissionID);
        Assert.True(Active("Survival7"));
    }

    [Fact]
    public void IntroVideoTypesItsTextsStepsToTheLogoAndCloses()
    {
        Start();
        // Typing has started within 0.5 s. The loop then samples the animator state every 0.1 s,
        // at most 120 times, while VidTutorial stays active.
        Do("click VidTutorial SetActive true", "wait 0.5");
        Assert.StartsWith("The", Text("GameplayDescription"));
        var states = new List<string>();
        for (int i = 0; i < 120 && Active("VidTutorial"); i++)
        {
            Do("wait 0.1");
            states.Add(State("VidTutorial"));
        }
        // Distinct keeps each state's first appearance in order, so the first appearances must
        // follow exactly this sequence.
        Assert.Equal(new[] { "intro1", "intro2", "intro3", "intro4", "logo", "ending" }, states.Distinct());
        Assert.Equal("Use shields and missiles when the horde grows.", Text("GameplayDescription"));
        Assert.False(Active("VidTutorial"));
    }
}
