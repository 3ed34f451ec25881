// Runs a scene from a fresh start with the example's commands and keeps what it printed. The engine's
// state is global, so the tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    readonly StringWriter log = new StringWriter();

    public Play(string scene, int seed = 1)
    {
        Console.SetOut(log);
        Host.Start(scene, seed);
    }

    /// <summary>Carries out the commands; none may fail.</summary>
    public Play Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        Assert.DoesNotContain("cannot ", Printed);
        return this;
    }

    public string Printed => log.ToString();

    /// <summary>What the commands print.</summary>
    public string Next(params string[] commands)
    {
        int mark = log.ToString().Length;
        Run(commands);
        return Printed.Substring(mark);
    }

    public static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    public static Rigidbody Body(string name) => Get<Rigidbody>(name);

    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;
}
