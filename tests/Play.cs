using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a fresh run of the example: the static fields of the game, the stand-ins
/// and the example go back to their first values, PlayerPrefs to a new folder, and the output to
/// the log the test reads.</summary>
public abstract class Play
{
    static readonly List<(FieldInfo field, object value)> first = new[] { typeof(Heart), typeof(Engine), typeof(Host) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToList();

    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        foreach ((FieldInfo f, object v) in first)
            if (v is Array a) f.SetValue(null, a.Clone());
            else if (v is IEnumerable && !(v is string)) f.SetValue(null, Activator.CreateInstance(v.GetType()));
            else if (v == null || v is string || v.GetType().IsValueType) f.SetValue(null, v);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(output);
        Host.Start();
    }

    protected string Log => output.ToString();

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    /// <summary>Past the splash and the loader, into a new game that has started.</summary>
    protected static void InGame() => Do("wait 3", "scene Game", "wait 0.1");

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static GameObject Any(string name) => Engine.Objects.First(g => g.name == name);

    /// <summary>Has the enemy manager send only the named enemy down the named lane.</summary>
    protected static void Lanes(string enemy, string lane)
    {
        spawn s = GameObject.FindGameObjectWithTag("Enemy").GetComponent<spawn>();
        s.enemy = new[] { Any(enemy) };
        s.spawnPoint = new[] { Any(lane).transform };
    }

    /// <summary>Enemies down the Earth's lane, unshot, until its five health are gone.</summary>
    protected static void GameOver()
    {
        Lanes("Enemy", "Lane");
        Do("wait 15");
        Assert.True(Heart.isgameover);
    }
}
