/*
 * Exercises the drone's gun, missiles, big missile and bombs, along with enemy soldiers, incoming
 * missiles and explosion effects, in Survival levels. Shooter fetches the ShootImprovedTracer on
 * the Shooter object. Played lists the clip names recorded by the AudioManager source, so sound
 * checks are contains or count queries over that list. Tests pick a weapon mode through
 * GameManager clicks, aim or tap at objects, and fire through Shooter clicks. They then check
 * PlayerPrefs stocks, refill gauges, counter texts and disabler overlays.
 */
using System.Collections.Generic;
using System.Linq;
using Exploder.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The drone's weapons, enemy soldiers and vehicles, projectiles and effects.
public class WeaponTests
{
    /// <summary>
    /// Looked up again on every access, so it always reflects the current Shooter object.
    /// </summary>
    static ShootImprovedTracer Shooter => Get<ShootImprovedTracer>("Shooter");
    /// <summary>
    /// Re-read on each access, so a count covers every clip played up to that moment.
    /// </summary>
    static IEnumerable<string> Played => Get<AudioManager>("AudioManager").source.played.Select(c => c.name);

    [Fact]
    public void EachModeShowsItsCrosshairAndFireButton()
    {
        Survival(1);
        // In bomb mode only the bomb crosshair and fire button show and the static BombEnabled
        // flag is set. Both refill images stay marked selected.
        Do("click GameManager BombPaveway");
        Assert.True(Active("BombCrossHair") && Active("BombFireButton"));
        Assert.False(Active("CrossHair") || Active("MissileCrossHair") || Active("GunFireButton"));
        Assert.Equal("bomb_selected", Image("BombSelect").sprite.name);
        Assert.Equal("refill_selected", Image("BombRefill").sprite.name);
        Assert.True(ShootImprovedTracer.BombEnabled);

        Do("click GameManager Gun");
        Assert.True(Active("CrossHair") && Active("GunFireButton"));
        Assert.False(Active("BombCrossHair") || Active("BombFireButton"));
        Assert.False(ShootImprovedTracer.BombEnabled);
        Assert.Equal(new[] { "gun_selected", "bomb", "refill_selected", "refill" }, new[] { "GunSelect", "BombSelect", "GunRefill", "BombRefill" }.Select(n => Image(n).sprite.name));

        // Going from bomb to missile, the MissilePart image is fully opaque after 0.2 s.
        Do("click GameManager BombPaveway", "click GameManager Missile", "wait 0.2");
        Assert.True(Active("MissileCrossHair") && Active("MissileFireButton"));
        Assert.False(Active("BombCrossHair") || Active("GunFireButton"));
        Assert.Equal(1f, Image("MissilePart").color.a);
        Assert.Equal(new[] { "missile_selected", "bomb", "refill_selected", "refill" }, new[] { "MissileSelect", "BombSelect", "MissileRefill", "BombRefill" }.Select(n => Image(n).sprite.name));
    }

    [Fact]
    public void TheGatlingFiresRoundsThatHurtZombiesAndRestsAfterRelease()
    {
        Survival(1);
        // A 0.3 s wait before the zombie is found and aimed at.
        Do("wait 0.3");
        var zombie = Find("Zombie");
        AimAt(zombie);
        Do("click Shooter ClickedFireGun", "wait 1");
        Assert.Contains("gatling_fire", Played);
        // hurt, or dead and so back to full health for the pool
        Assert.True(!zombie.activeSelf || zombie.GetComponent<EnemyDamage>().enemyHealth < 100);
        // Passes if a kill was counted anywhere or this zombie is hurt.
        Assert.True(Get<GameManager>("GameManager").dieZombieCounter > 0 || zombie.GetComponent<EnemyDamage>().enemyHealth < 100);
        Do("click Shooter DeSelectFireGun");
        // Right after release the fire button is off; within 0.5 s it is usable again.
        Assert.False(Get<Button>("GunFireButton").interactable);
        Do("wait 0.5");
        Assert.True(Get<Button>("GunFireButton").interactable);
    }

    [Fact]
    public void HoldingTheGunOverheatsItAndReleasingCoolsIt()
    {
        Survival(1);
        // Holding fire for 4.5 s overheats the gun. After release, 11 s is enough for the overlay,
        // red tint and disabled button to all revert.
        Do("click Shooter ClickedFireGun", "wait 4.5");
        Assert.True(Active("OverHeat"));
        Assert.Equal(Color.red, Image("Part0").color);
        Assert.False(Get<Button>("GunFireButton").interactable);
        Assert.Contains("overheated", Played);
        Do("click Shooter DeSelectFireGun", "wait 11");
        Assert.False(Active("OverHeat"));
        Assert.Equal(Color.white, Image("Part0").color);
        Assert.True(Get<Button>("GunFireButton").interactable);
        Assert.Contains("overheat_clear", Played);
    }

    [Fact]
    public void EveryGatlingBurstPlaysItsSound()
    {
        Survival(1);
        Do("click Shooter ClickedFireGun");
        // Each distinct TargetObject seen over 1200 single-frame steps counts as one burst. The
        // number of gatling_fire clips must equal that count, so no burst is silent and none plays
        // twice.
        var bursts = new HashSet<GameObject>();
        for (int i = 0; i < 1200; i++)
        {
            Do("wait 0");
            bursts.Add(Shooter.TargetObject);
        }
        Assert.Equal(bursts.Count, Played.Count(p => p == "gatling_fire"));
    }

    [Fact]
    public void MissilesSpendTheRackReloadFromStockAndRunOut()
    {
        Survival(1);
        Do("click GameManager Missile", "click Shooter FireMissiles");
        // One launch drops the refill gauge to 0.75, a quarter per missile, and c_missiles to 3,
        // so a full rack holds four.
        Assert.Equal(0.75f, Image("MissileReFillTimer").fillAmount);
        Assert.Equal(3, PlayerPrefs.GetInt("c_missiles"));
        // The camera is expected to be displaced from its rest position by the launch.
        Assert.NotEqual(Vector3.zero, Find("Camera").transform.localPosition);
        Do("click Shooter FireMissiles", "click Shooter FireMissiles", "click Shooter FireMissiles");
        Assert.Equal(0, PlayerPrefs.GetInt("c_missiles"));
        // Emptying the rack leaves haveMissiles at 1 and shows MissileDisabler; 2.6 s later the
        // gauge is full again and the counter reads 1.
        Assert.Equal(1, PlayerPrefs.GetInt("haveMissiles"));
        Assert.True(Active("MissileDisabler"));
        Do("wait 2.6");
        Assert.Equal(1f, Image("MissileReFillTimer").fillAmount);
        Assert.Equal("1", Text("MissileCounter"));
        Assert.False(Active("MissileDisabler"));
        // Emptying the rack a second time, with no stock left behind it, leaves haveMissiles at 0.
        // The disabler stays on and the fire button shows its disabled sprite.
        Do("click Shooter FireMissiles", "click Shooter FireMissiles", "click Shooter FireMissiles", "click Shooter FireMissiles", "wait 3");
        Assert.Equal(0, PlayerPrefs.GetInt("haveMissiles"));
        Assert.Equal("0", Text("MissileCounter"));
        Assert.True(Active("MissileDisabler"));
        Assert.Equal("missile_disabled", Image("MissileFireButton").sprite.name);
    }

    [Fact]
    public void AMissileKillsTheZombieItStrikes()
    {
        Survival(1);
        Do("wait 0.3");
        var zombie = Find("Zombie");
        AimAt(zombie);
        Do("click GameManager Missile", "click Shooter FireMissiles", "wait 1.5");
        // Within 1.5 s of the launch the struck zombie is inactive and counted as a kill.
        Assert.False(zombie.activeSelf);
        Assert.True(Get<GameManager>("GameManager").dieZombieCounter > 0);
    }

    [Fact]
    public void TheBigMissileFiresOnAFullGaugeAndRefills()
    {
        // BMissileStatus 1 makes the big missile available. One launch leaves haveBigMissiles at 1
        // and empties the gauge. A second click while the gauge is empty changes nothing, and 17 s
        // later it is full again.
        Survival(1, ("BMissileStatus", 1));
        Assert.True(Active("BigMissile"));
        Do("click Shooter FireBigMissiles");
        Assert.Equal(1, PlayerPrefs.GetInt("haveBigMissiles"));
        Assert.Equal(0, Image("BigMissileReFillTimer").fillAmount);
        Assert.True(Active("BigMissileDisabler"));
        Do("click Shooter FireBigMissiles");
        Assert.Equal(1, PlayerPrefs.GetInt("haveBigMissiles"));
        Do("wait 17");
        Assert.Equal(1f, Image("BigMissileReFillTimer").fillAmount);
        Assert.False(Active("BigMissileDisabler"));
        Assert.Equal("1", Text("BigMissileCounter"));
    }

    [Fact]
    public void TappedZombiesAreMarkedAndBombedOneByOne()
    {
        Survival(4);
        Do("click GameManager BombPaveway", "wait 0.2");
        var zombies = GameObject.FindGameObjectsWithTag("Exploder").Take(2).ToArray();
        TapOn(zombies[0]);
        // Child 3 of a tapped zombie is its mark; each tap toggles it.
        Assert.True(zombies[0].transform.GetChild(3).gameObject.activeSelf);
        TapOn(zombies[0]);
        Assert.False(zombies[0].transform.GetChild(3).gameObject.activeSelf);
        TapOn(zombies[0]);
        TapOn(zombies[1]);
        // Three taps leave zombie 0 marked, so together with zombie 1 two targets are held.
        Assert.Equal(2, Shooter.BombSelectedTargets);
        Do("click Shooter FireBomb", "wait 1.2");
        // One bomb run over two targets takes one bomb, leaving 28 on the counter, and drains the
        // gauge below 0.6.
        Assert.Equal("28", Text("BombCounter"));
        Assert.True(Image("BombReFillTimer").fillAmount < 0.6f);
        Assert.Equal(0, Shooter.BombSelectedTargets);
        Do("wait 2");
        Assert.All(zombies, z => Assert.False(z.activeSelf));
    }

    [Fact]
    public void BombsNeedTheirOwnChargeAndAShortChargeClearsTheMarks()
    {
        Survival(6);
        Do("click GameManager BombPaveway", "wait 0.2");
        // At 0.22 the gauge is too low for the bomb button to be enabled.
        Image("BombReFillTimer").fillAmount = 0.22f;
        Do("wait 0");
        Assert.False(Get<Button>("BombFireButton").interactable);

        Image("BombReFillTimer").fillAmount = 0.6f;
        foreach (var zombie in GameObject.FindGameObjectsWithTag("Exploder").Take(8))
        {
            TapOn(zombie);
        }
        // Eight taps give seven marked targets.
        Assert.Equal(7, Shooter.BombSelectedTargets);
        Do("click Shooter FireBomb", "wait 1.5");
        Assert.Equal(0, Shooter.BombSelectedTargets);
        // With a 0.6 gauge, FireBomb clears the seven marks and the counter reads 28. Another
        // FireBomb on a full gauge then takes it to 27.
        Assert.Equal("28", Text("BombCounter"));
        Image("BombReFillTimer").fillAmount = 1f;
        Do("click Shooter FireBomb");
        Assert.Equal("27", Text("BombCounter"));
    }

    [Fact]
    public void EnemiesTakeProjectileDamageAttackTheirTargetAndFireAtTheDrone()
    {
        Survival(3);
        var soldier = Find("Soldier");
        var target = Get<SaveTargetFormEnemy>("SaveTarget");
        // Survival mission 3 has a Soldier attacking the SaveTarget. Once UnderAttack shows, 2.1 s
        // is enough for its health to fall below 100.
        CoverWhile(() => !Active("UnderAttack"), 30);
        Assert.True(Active("UnderAttack"));
        Do("wait 2.1");
        Assert.True(target.Health < 100);

        var incoming = Find("EnemyMissile(Clone)");
        // Polls every 0.2 s, at most 40 times, for an incoming enemy missile.
        for (int i = 0; i < 40 && incoming == null; i++)
        {
            Do("wait 0.2");
            incoming = Find("EnemyMissile(Clone)");
        }
        Assert.NotNull(incoming);
        Do("wait 0.5");
        TapOn(incoming);
        // Tapping the missile launches a flare and drops the flare bar to 0.67, to three decimals.
        Assert.Equal(0.67f, Image("FlareBar").fillAmount, 3);
        Assert.NotNull(Find("FlareMissile(Clone)"));

        AimAt(soldier);
        Do("click GameManager Missile", "click Shooter FireMissiles", "wait 1.5");
        // Unity's overloaded equality makes a destroyed object compare equal to null, so the
        // soldier must be destroyed, not just inactive.
        Assert.True(soldier == null);
    }

    [Fact]
    public void AnEnemyStopsAttackingATargetThatLeftItsRange()
    {
        Survival(3);
        var soldier = Find("Soldier");
        var target = Get<SaveTargetFormEnemy>("SaveTarget");
        CoverWhile(() => !Active("UnderAttack"), 30);
        // Waits, up to 60 seconds, until the target is at least 11 units from the soldier, then
        // one more second. The health read then must not change over the following 3 s.
        for (int i = 0; i < 60 && Vector3.Distance(target.transform.position, soldier.transform.position) < 11; i++)
        {
            Do("wait 1");
        }
        Do("wait 1");
        float health = target.Health;
        Assert.True(health < 100);
        Do("wait 3");
        Assert.Equal(health, target.Health);
    }

    [Fact]
    public void ProjectilesExplodeAndEffectsRunTheirCourse()
    {
        Survival(1);
        // Within 0.2 s of a launch the camera is displaced. Single-frame steps, at most 60, then
        // look for an explosion clone.
        Do("click GameManager Missile", "click Shooter FireMissiles", "wait 0.2");
        Assert.NotEqual(Vector3.zero, Find("Camera").transform.localPosition);
        for (int i = 0; i < 60 && Find("Explosion(Clone)") == null; i++)
        {
            Do("wait 0");
        }
        Assert.NotNull(Find("Explosion(Clone)"));
        Do("wait 1.5");
        // 1.5 s after the explosion the camera is back at zero, and the explosion and missile
        // clones are gone.
        Assert.Equal(Vector3.zero, Find("Camera").transform.localPosition);
        Assert.Null(Find("Explosion(Clone)"));
        Assert.Null(Find("Missile(Clone)"));

        Do("wait 3");
        Assert.Equal("firing", State("Agent"));
        Assert.False(Find("Muzzle").activeSelf);
        // The agent is firing while the Muzzle object is inactive, and no logged line may match
        // Error.
        Assert.True(Logged("Error") == false);
    }
}
