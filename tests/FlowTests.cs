/*
 * Plays whole game flows through the statically imported Play helpers and checks what they leave
 * behind: shields, pause and settings, retry and menu, dialogs, both tutorials, and camera zoom
 * and drag. Each test opens with Survival, or with Start then Mission, where Start takes pairs
 * such as ("C_TutorialMission", 1), the same key the first tutorial's test reads back from
 * PlayerPrefs. Objects and labels are found by name and texts are compared exactly, so renaming an
 * object or rewording a line breaks these tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Shields, in-game settings and flow, dialogs, tutorials, camera.
public class FlowTests
{
    [Fact]
    public void AShieldGuardsTheAgentUntilItsBarDrains()
    {
        Survival(6);
        Do("click GameplayEventTrigerer btnShieldOnClick ShieldPanel");
        Assert.Equal("open", State("ShieldPanel"));
        // Shield 1 is counted under shieldS (shield 2 under shieldB); spending it sets the Count
        // label and the saved value to 0 and disables ShieldSuper.
        Do("click GameplayEventTrigerer TriggerShield 1");
        Assert.Equal("0", Text("Count"));
        Assert.Equal(0, PlayerPrefs.GetInt("shieldS"));
        Assert.False(Get<Button>("ShieldSuper").interactable);
        Assert.True(Active("Shield") && Active("ShieldBar"));
        // While shielded, the agent walks with Sense off; Sense returns only once the shield is
        // gone.
        Assert.False(Get<Sense>("Agent").enabled);
        Assert.Equal("walk", State("Agent"));
        Do("wait 6");
        // Health still at 100 after six seconds, with zombies already killed, shows that the
        // shield took the hits; the bar under 0.3 shows it drains, and two more seconds end it.
        Assert.Equal("100", Text("HealthCounter"));
        Assert.True(Get<GameManager>("GameManager").dieZombieCounter > 0);
        Assert.True(Image("ShieldBar").fillAmount < 0.3f);
        Do("wait 2");
        Assert.False(Active("Shield"));
        Assert.True(Get<Sense>("Agent").enabled);
        Do("click GameplayEventTrigerer btnShieldOnClick ShieldPanel");
        Assert.Equal("closed", State("ShieldPanel"));
    }

    [Fact]
    public void AShieldShowsEachRescuedCiviliansMark()
    {
        Start(("C_TutorialMission", 2), ("C_RescueMission", 1));
        Mission(2);
        Do("click GameplayEventTrigerer TriggerShield 2");
        Assert.All(GameObject.FindGameObjectsWithTag("Civilian"), c => Assert.True(c.transform.GetChild(3).gameObject.activeSelf));
        Assert.Equal(0, PlayerPrefs.GetInt("shieldB"));
    }

    [Fact]
    public void PauseResumeSettingsRetryAndMainMenu()
    {
        Survival(1);
        Do("click GameplayEventTrigerer BtnSoundOnCLick");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.True(Get<AudioManager>("AudioManager").source1.mute);
        // Two presses reach HIGH, where BtnSensivityUp stops being interactable, so HIGH is the
        // top step.
        Do("click GameplayEventTrigerer OnSensivityClick 2", "click GameplayEventTrigerer OnSensivityClick 2");
        Assert.Equal("HIGH", Text("SensivityText"));
        Assert.False(Get<Button>("BtnSensivityUp").interactable);

        // Pause is checked three ways: the agent stays put over two seconds, timeScale is 0 and
        // the drone camera is disabled.
        Do("click GameplayEventTrigerer ShowPauseScreen");
        var agent = Find("Agent").transform.position;
        Do("wait 2");
        Assert.True(Active("PauseScreen"));
        Assert.Equal(agent, Find("Agent").transform.position);
        Assert.False(Get<BitBenderGames.MobileTouchCamera>("Drone").enabled);
        Assert.Equal(0, Time.timeScale);
        Do("click GameplayEventTrigerer ResumeGameplay", "wait 1");
        Assert.False(Active("PauseScreen"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Get<BitBenderGames.MobileTouchCamera>("Drone").enabled);

        Do("click GameplayEventTrigerer ShowLoadingScreen");
        Assert.True(Active("LoadingScreen"));
        Do("click GameplayEventTrigerer BtnRetry", "wait 0.1");
        // Two Gameplay load lines mean the retry loaded the scene again; Count starting over at 0
        // shows that the level was reset.
        Assert.Equal(2, Log.Count(l => l == "Scene loaded: Gameplay"));
        Assert.True(Active("Survival2"));
        Assert.Equal("0", Text("Count"));
        Do("click GameplayEventTrigerer btnMain", "wait 0.1");
        Assert.True(Logged("Scene loaded: Main"));
        Assert.True(Active("MainMenu"));
        // Going back to Main must not leave a second LevelSelectionManager-tagged object.
        Assert.Single(GameObject.FindGameObjectsWithTag("LevelSelectionManager"));
    }

    [Fact]
    public void DialogsShowTheirLinesAndCloseAfterTheirTime()
    {
        // survival MISSION 1: no zombie comes near during the helicopter's landing, so no other line opens
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 1));
        Mission(1, "click LevelSelectionManager BtnBackPrevious");
        Assert.True(Active("Survival1"));
        var events = Get<GameplayEventTrigerer>("GameplayEventTrigerer");
        string line = Text("Message");
        // The opening line is only checked to be one of onStartMessages; it must still show at 3.5
        // seconds and be gone by 4.5.
        Assert.Contains(line, events.onStartMessages);
        Do("wait 3.5");
        Assert.True(Active("SpeechDialog"));
        Do("wait 1");
        Assert.False(Active("SpeechDialog"));

        Do("click GameplayEventTrigerer ShowHurtDialog 3");
        Assert.Equal("Help me!", Text("Message"));
        Do("wait 2.5");
        Assert.True(Active("SpeechDialog"));
        Do("wait 1");
        Assert.False(Active("SpeechDialog"));
        Do("click Agent TriggerInGameDialog");
        line = Text("Message");
        // The in-game line comes from inGameplayMessgaes and lasts longer: it is still up at 4.5
        // seconds and gone by 5.5.
        Assert.Contains(line, events.inGameplayMessgaes);
        Do("wait 4.5");
        Assert.True(Active("SpeechDialog"));
        Do("wait 1");
        Assert.False(Active("SpeechDialog"));
    }

    [Fact]
    public void FirstTutorialFindsTheAgentThenTeachesFiring()
    {
        Start();
        Mission(0);
        Assert.Equal("Where is our agent? Find him!", Text("Message"));
        Assert.True(Active("AgentIndicator"));
        Assert.False(Active("GunPanel") || Active("ShieldPanel"));
        var start = Find("Drone").transform.position;
        // A drag before the drag hint must leave the drone in place, so dragging starts out
        // locked.
        Do("drag -900 0", "wait 1");
        Assert.Equal(start, Find("Drone").transform.position);
        Do("wait 5");
        Assert.Equal("Drag the screen to move your drone.", Text("Message"));
        Assert.True(Active("DragFinger"));
        Do("drag -900 0", "wait 2.5");
        Assert.Equal("WELLDONE! AGENT FOUND.", Text("Message"));
        Do("wait 3");
        Assert.True(Active("Zombies"));
        Do("wait 3");
        Assert.True(Active("GunPanel") && Active("WeaponSelect"));
        // Waits at most 120 one-second steps and goes on either way, so a mission that never
        // completes fails on the checks below.
        for (int i = 0; i < 120 && !Active("MissionComplete"); i++)
        {
            Do("wait 1");
        }
        Assert.True(Get<AgentMovement>("Agent").zombieKills >= 8);
        Assert.Equal(1, PlayerPrefs.GetInt("C_TutorialMission"));
        // the first tutorial's agent never finishes its route: it idles at the end
        Assert.False(Get<AgentMovement>("Agent").isDesCompleted);
        Assert.True(Active("Agent"));
    }

    [Fact]
    public void SecondTutorialTeachesPinchShieldAndMissileInTurn()
    {
        Start(("C_TutorialMission", 1));
        Mission(0);
        // The steps come on a schedule: the pinch hint after 2 seconds, the shield panel by 18 and
        // the missile panel by 38, with each panel hidden before its step.
        Assert.Equal("Move the screen to follow your agent.", Text("Message"));
        Assert.True(Active("GunPanel") && Active("WeaponSelect") && Active("ScreenMove"));
        Assert.False(Active("MissilePanel") || Active("ShieldPanel"));
        Do("wait 2");
        Assert.Equal("Pinch to zoom in and out.", Text("Message"));
        Assert.True(Active("DragFinger"));
        Do("wait 16");
        Assert.True(Active("ShieldPanel"));
        Assert.Equal("Tap a shield to protect your agent.", Text("Message"));
        Assert.False(Active("MissilePanel"));
        Do("wait 20");
        Assert.True(Active("MissilePanel"));
        Assert.Equal("Fire missiles at large groups.", Text("Message"));
    }

    [Fact]
    public void PinchZoomsBothCamerasWithinBoundsButNotWhileFiring()
    {
        Survival(1);
        // The zoom follows the pinch, bottoms out at 20 and keeps both cameras equal, and it
        // ignores pinching once ClickedFireGun has been clicked.
        Do("pinch -10");
        Assert.Equal(45, Get<Camera>("Main Camera").fieldOfView);
        Do("pinch 30");
        Assert.Equal(30, Get<Camera>("Main Camera").fieldOfView);
        Assert.Equal(30, Get<Camera>("Camera").fieldOfView);
        Do("pinch 100");
        Assert.Equal(20, Get<Camera>("Camera").fieldOfView);
        Do("click Shooter ClickedFireGun", "pinch -20");
        Assert.Equal(20, Get<Camera>("Main Camera").fieldOfView);

        // If the drag arrives as one touch moving (100, -200) pixels, MobileTouchCamera's 0.05
        // units per pixel shifts the drone by (-5, 0, +10); the camera target must end on the
        // drone and the radar marker at its x.
        Do("drag 100 -200", "wait 0");
        Assert.Equal(new Vector3(-5, 0, 25), Find("Drone").transform.position);
        Assert.Equal(new Vector3(-5, -6, 0), Find("RadarMarker").transform.position);
        Assert.Equal(new Vector3(-5, 0, 25), Find("CameraTarget").transform.position);
    }
}
