/*
 * Drives whole missions of the Gameplay scene and checks the scene objects, PlayerPrefs values and
 * time scale they leave behind. Each test first seeds progress, either with Survival and a mission
 * number plus PlayerPrefs pairs or with Start and Mission. It then advances play with scripted
 * "wait" and "click" command strings and asserts on the outcome. Loops that wait for a panel are
 * bounded, so a mission that never finishes fails the next assertion instead of hanging. Some
 * tests write component fields directly between commands, such as health, ammo, the shield flag or
 * the route flag, to force a state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Missions played out in the Gameplay scene.
public class GameplayTests
{
    [Fact]
    public void LevelSetupPlacesDroneAndAgentAndLoadsTheHud()
    {
        // Survival mission 1 is seeded with SAgent 2, no gold shields and three super shields. The
        // expectations below follow from these values: Survival2 is active, the agent3 sprites
        // show, the super shield text reads 3 and the gold shield button is disabled.
        Survival(1, ("SAgent", 2), ("shieldG", 0), ("shieldS", 3));
        Assert.True(Active("Survival2"));
        Assert.False(Active("Survival1"));
        Assert.Equal(new Vector3(0, 0, 15), Find("Drone").transform.position);
        Assert.True(Active("Agent"));
        Assert.Equal("agent3_logo", Image("AgentLogo").sprite.name);
        Assert.Equal("agent3_dialog", Image("SpeechDialog").sprite.name);
        Assert.Equal("3", Find("ShieldSuper").transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(Get<Button>("ShieldGold").interactable);
        // No BMissileStatus value is seeded here and the big missile is expected hidden; the
        // weapon test that seeds it to 1 expects it shown.
        Assert.False(Active("BigMissile"));
        Assert.Equal("MEDIUM", Text("SensivityText"));
        Assert.True(Active("SpeechDialog"));
        // The shown message is the first argument, so this checks that the on-screen text is one
        // of the onStartMessages entries.
        Assert.Contains(Text("Message"), Get<GameplayEventTrigerer>("GameplayEventTrigerer").onStartMessages);
    }

    [Fact]
    public void TheAgentWalksTheRouteAndTheMissionCompletes()
    {
        Survival(1, ("haveCash", 100));
        // a gold reward that counts on after the cash count has stopped time
        Get<GameplayEventTrigerer>("GameplayEventTrigerer").rewardedGold = 40;
        // Runs at most 120 times and stops as soon as MissionComplete is active.
        for (int i = 0; i < 120 && !Active("MissionComplete"); i++)
        {
            Do("wait 1");
        }
        Assert.True(Active("MissionComplete"));
        Assert.All(new[] { "Waypoint0", "Waypoint1", "Waypoint2" }, w => Assert.False(In("Survival2", w).activeSelf));
        Assert.Equal("idle", State("Agent"));
        Assert.Contains(Text("Message"), Get<GameplayEventTrigerer>("GameplayEventTrigerer").agentAppreciateMessage);
        Assert.Equal(2, PlayerPrefs.GetInt("C_SurvivalMission"));
        // Cash is saved at once: the seeded 100 plus a 1500 reward gives 1600. The CompleteCash
        // text only reads 1500 after the further "wait 10".
        Assert.Equal(1600, PlayerPrefs.GetInt("haveCash"));
        Do("wait 10");
        Assert.Equal("1500", Text("CompleteCash"));
        Assert.Equal("40", Text("CompleteGold"));
        // A time scale of 0 pauses the game. The gold text still reaches the 40 set above, because
        // its count runs on after time has stopped.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("BtnContinue"));
        Assert.False(Active("HUD"));
    }

    [Fact]
    public void ReplayingAnEarlierMissionLeavesTheProgress()
    {
        // Three survival missions are recorded as done. The two BtnBackPrevious clicks step the
        // selection back, so an earlier mission, Survival2, is the one that loads.
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 3));
        Mission(1, "click LevelSelectionManager BtnBackPrevious", "click LevelSelectionManager BtnBackPrevious");
        Assert.True(Active("Survival2"));
        for (int i = 0; i < 120 && !Active("MissionComplete"); i++)
        {
            Do("wait 1");
        }
        Assert.True(Active("MissionComplete"));
        // Replaying must not move progress: C_SurvivalMission keeps the seeded 3 and is not set to
        // the replayed mission's number.
        Assert.Equal(3, PlayerPrefs.GetInt("C_SurvivalMission"));
        // the browsed mission pays its own rewards
        Assert.Equal(1500, PlayerPrefs.GetInt("haveCash"));
        Assert.Equal(15, PlayerPrefs.GetInt("haveGold"));
    }

    [Fact]
    public void InTheFirstTutorialTheAgentIdlesAtTheRouteEnd()
    {
        Start();
        Mission(0);
        Do("wait 20");
        var agent = Get<AgentMovement>("Agent");
        // The first tutorial's route holds two destinations. At its end the agent idles, but
        // isDesCompleted stays false and no MissionComplete panel appears.
        Assert.Equal(2, agent.destinatiionPaths.Count);
        Assert.Equal("idle", State("Agent"));
        Assert.False(agent.isDesCompleted);
        Assert.True(Active("Agent"));
        Assert.False(Active("MissionComplete"));
    }

    [Fact]
    public void TheAgentShootsTheNearestZombieAndCountsItsKills()
    {
        // survival mission 7: running zombies, two rows deep
        Start(("C_TutorialMission", 2), ("C_SurvivalMission", 6));
        // Selects mode 1, opens MissionSelection and presses play. With six survival missions
        // saved, this is expected to load Survival7, the level the next line looks into.
        Do("click LevelSelectionManager BtnMissionOnClick 1", "click MissionSelection SetActive true", "click LevelSelectionManager BtnPlay");
        var group = In("Survival7", "Zombies").transform;
        // One health bar per child of the Zombies group, captured before any damage so that every
        // bar starts at fill 1.
        var bars = Enumerable.Range(0, group.childCount).Select(c => group.GetChild(c).GetComponent<Exploder.Examples.EnemyDamage>().healthBar).ToList();
        // Single-frame steps, at most 600, until any bar drops below full, so the check below sees
        // the first hit on its own.
        for (int i = 0; i < 600 && bars.All(b => b.fillAmount == 1); i++)
        {
            Do("wait 0");
        }
        // a round strikes the first zombie it meets, and that one only
        Assert.Equal(new[] { 0.7f }, bars.Select(b => b.fillAmount).Where(f => f < 1));
        Assert.Equal("firing", State("Agent"));
        Assert.Equal("99", Text("AmmoText"));
        CoverWhile(() => Enumerable.Range(0, group.childCount).Any(c => group.GetChild(c).gameObject.activeSelf), 30);
        var agent = Get<AgentMovement>("Agent");
        Assert.True(agent.zombieKills > 0);
        // GameManager's counter is only required to be at least the agent's own kills, not equal
        // to them.
        Assert.True(Get<GameManager>("GameManager").dieZombieCounter >= agent.zombieKills);
        Assert.Equal(agent.agentBulletCounter.ToString(), Text("AmmoText"));
        Do("wait 0.5");
        // Half a second after the group is cleared, the agent is expected to be walking again.
        Assert.Equal("walk", State("Agent"));
    }

    [Fact]
    public void AnObstacleIsShotDownAndWakesItsSpawner()
    {
        // Survival mission 2 starts with Zombies inactive and an Obstacle present. The loop allows
        // up to 20 one-second waits for the obstacle to go, after which Zombies must be active.
        Survival(2);
        Assert.False(Active("Zombies"));
        for (int i = 0; i < 20 && Active("Obstacle"); i++)
        {
            Do("wait 1");
        }
        Assert.False(Active("Obstacle"));
        Assert.True(Active("Zombies"));
    }

    [Fact]
    public void ZombiesHurtTheAgentUntilTheMissionFails()
    {
        // Survival mission 8 is expected to overwhelm the agent. The loop polls every half second,
        // at most 60 times, for FailedPanel.
        Survival(8);
        for (int i = 0; i < 60 && !Active("FailedPanel"); i++)
        {
            Do("wait 0.5");
        }
        var health = Get<AgentHealthHandler>("Agent");
        Assert.True(Active("FailedPanel"));
        // Health may end below zero. The counter shows the raw value, while the bar fill must be
        // exactly 0.
        Assert.True(health.Agent_Health <= 0);
        Assert.Equal(health.Agent_Health.ToString(), Text("HealthCounter"));
        Assert.Equal(0, Image("AgentHealthBar").fillAmount);
        Assert.True(Find("LowHealth").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Active("HUD"));
        Assert.Equal("level_failed", Get<AudioManager>("AudioManager").source1.clip.name);
    }

    [Fact]
    public void TheHitThatTakesHealthToZeroFailsAndLowHealthShowsOnItsHit()
    {
        Survival(1);
        var health = Get<AgentHealthHandler>("Agent");
        int hit = Get<EnemyMovement>("Zombie").EnemyDamage;
        // Sets health to 30 plus one hit so that the first hit leaves exactly 30; a hit of 10
        // would give 40, then 30.
        health.Agent_Health = 30 + hit;
        Do("click Zombie DamageOnAgent");
        Assert.Equal("30", Text("HealthCounter"));
        Assert.False(Find("LowHealth").activeSelf);
        Do("click Zombie DamageOnAgent");
        // At 30, LowHealth is still off; the next hit, which leaves 30 minus one hit, turns it on
        // without failing the mission.
        Assert.True(Find("LowHealth").activeSelf);
        Assert.False(Active("FailedPanel"));
        // Exactly one hit of health left, so the next hit lands on 0, which must count as a
        // failure.
        health.Agent_Health = hit;
        Do("click Zombie DamageOnAgent");
        Assert.Equal("0", Text("HealthCounter"));
        Assert.True(Active("FailedPanel"));
    }

    [Fact]
    public void NoDamageUnderAShieldOrAfterTheRoute()
    {
        Survival(1);
        Get<AgentMovement>("Agent").isShieldActivated = true;
        Do("click Zombie DamageOnAgent");
        Get<AgentMovement>("Agent").isShieldActivated = false;
        Get<AgentMovement>("Agent").isDesCompleted = true;
        Do("click Zombie DamageOnAgent");
        // Neither hit, one under the shield and one after the route is done, may lower the
        // starting 100.
        Assert.Equal("100", Text("HealthCounter"));
    }

    [Fact]
    public void AHitPausesTheZombiesChase()
    {
        Survival(1);
        // under a shield the agent does not shoot
        Do("click GameplayEventTrigerer TriggerShield 1");
        var zombie = Find("Zombie");
        Assert.Equal("walk", State("Zombie"));
        // Hits the zombie directly. After 0.1 s it is in the hit state with its NavMeshAgent
        // stopped; 0.5 s later it walks again.
        Do("click Zombie OnBulletHit", "wait 0.1");
        Assert.Equal("hit", State("Zombie"));
        Assert.True(zombie.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Do("wait 0.5");
        Assert.False(zombie.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Assert.Equal("walk", State("Zombie"));
    }

    [Fact]
    public void OutOfAmmoTheAgentIdles()
    {
        Survival(1);
        // With one round left, the agent fires it within four seconds, then idles and logs its
        // out-of-ammo line.
        Get<AgentMovement>("Agent").agentBulletCounter = 1;
        Do("wait 4");
        Assert.Equal("0", Text("AmmoText"));
        Assert.Equal("idle", State("Agent"));
        Assert.True(Logged("OUT OF Amo"));
    }

    [Fact]
    public void TheHelicopterLandsAndTheAgentWalksToTheDropPointBeforeGameplay()
    {
        Start();
        Mission(1);
        Assert.True(Active("Helicopter"));
        // Rotor rotation captured now, so the check after the wait proves the rotor turned.
        var rotor = Find("Rotor").transform.rotation;
        Assert.False(Active("Agent"));
        Assert.False(Active("Controls"));
        // Timeline checked in steps. After 4 s the agent appears with movement disabled. 4 s later
        // it idles at the drop point, 1 s later StartPanel shows, and 3 s after that gameplay
        // starts.
        Do("wait 4");
        Assert.NotEqual(rotor, Find("Rotor").transform.rotation);
        Assert.True(Active("Agent"));
        Assert.False(Get<AgentMovement>("Agent").enabled);
        Do("wait 4");
        Assert.Equal("idle", State("Agent"));
        Do("wait 1");
        Assert.True(Active("StartPanel"));
        Do("wait 3");
        Assert.False(Active("StartPanel"));
        Assert.False(Active("HeliCameras"));
        Assert.True(Active("Zombies"));
        Assert.True(Active("Controls"));
        Assert.True(Get<AgentMovement>("Agent").enabled);
        Do("wait 13");
        // The helicopter's AudioSource must be switched off 13 s into gameplay.
        Assert.False(Get<AudioSource>("Helicopter").enabled);
    }

    [Fact]
    public void RescueCiviliansFollowTheAgentAndCountAtCompletion()
    {
        Start(("C_TutorialMission", 2), ("C_RescueMission", 2));
        // With rescue progress 2 and both tutorials done, the loaded level holds three
        // Civilian-tagged objects and a helicopter at (6, 0, 44).
        Mission(2);
        var civilians = GameObject.FindGameObjectsWithTag("Civilian");
        Assert.Equal(3, civilians.Length);
        Assert.True(Active("RescueSign"));
        Assert.Equal(new Vector3(6, 0, 44), Find("Helicopter").transform.position);
        Do("wait 6");
        // After 6 s, every civilian must be within 6 units of the agent.
        Assert.All(civilians, c => Assert.True(Vector3.Distance(c.transform.position, Find("Agent").transform.position) < 6));
        CoverWhile(() => !Active("MissionComplete"));
        Assert.True(Active("MoreZombies"));
        Assert.Equal(3, PlayerPrefs.GetInt("civilionCounter"));
        // civilionCounter records all three civilians, and C_RescueMission advances from the
        // seeded 2 to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("C_RescueMission"));
    }
}
