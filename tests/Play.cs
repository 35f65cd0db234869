using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's commands, as a user would, from a fresh save kept in memory.
/// </summary>
static class Play
{
    public static readonly List<string> Log = new List<string>();

    public static void Start(params (string key, int value)[] saved)
    {
        Log.Clear();
        Debug.output = Log.Add;
        Player.Start(null);
        Do("wait 3");
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        if (saved.Length > 0)
        {
            // The menu reads the save when it loads.
            Engine.Start("Main");
        }
        Do("click GDPR SetActive false");
    }

    // From the menu into a mission of that type, at the saved progress.
    public static void Mission(int type, params string[] browse)
    {
        Do("click LevelSelectionManager BtnMissionOnClick " + type, "click MissionSelection SetActive true");
        Do(browse);
        Do("click LevelSelectionManager BtnPlay", "wait 1");
    }

    // Into a survival mission from the saved progress, the tutorials done.
    public static void Survival(int saved, params (string, int)[] more)
    {
        Start(new[] { ("C_TutorialMission", 2), ("C_SurvivalMission", saved) }.Concat(more).ToArray());
        Mission(1);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Player.Execute(command);
        }
    }

    public static GameObject Find(string name) => Engine.FindAny(name);

    // Drags the drone so that its crosshair (the middle of the view) rests on the object.
    public static void AimAt(GameObject target)
    {
        var way = target.transform.position - Find("Drone").transform.position;
        Do(FormattableString.Invariant($"drag {-way.x * 20} {-way.z * 20}"));
    }

    // Plays on while the condition holds, the drone covering the agent as a user would: short gatling
    // bursts at the zombie nearest to him.
    public static void CoverWhile(Func<bool> going, int seconds = 120)
    {
        for (int i = 0; i < seconds && going(); i++)
        {
            var agent = Find("Agent").transform.position;
            var zombie = GameObject.FindGameObjectsWithTag("Exploder").OrderBy(z => Vector3.Distance(z.transform.position, agent)).FirstOrDefault();
            if (zombie != null && Vector3.Distance(zombie.transform.position, agent) < 20)
            {
                AimAt(zombie);
                Do("click Shooter ClickedFireGun", "wait 0.5", "click Shooter DeSelectFireGun");
            }
            Do("wait 0.5");
        }
    }

    public static void TapOn(GameObject target)
    {
        var p = Camera.main.WorldToScreenPoint(target.transform.position);
        Do(FormattableString.Invariant($"tap {p.x} {p.y}"));
    }
    // An object of that name under the mission (or another parent) named first.
    public static GameObject In(string parent, string name) => Under(Find(parent).transform).First(t => t.name == name).gameObject;

    static IEnumerable<Transform> Under(Transform t) =>
        Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c }.Concat(Under(c)));
    public static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;
    public static Image Image(string name) => Find(name).GetComponent<Image>();
    public static bool Active(string name) => Find(name).activeInHierarchy;
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static bool Logged(string text) => Log.Any(l => l.Contains(text));
    public static string State(string name) => Get<Animator>(name).state;
}
