using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a level of the example the way its host does: frames with keys held.</summary>
static class Play {
    public static void Load(string level = "Game") {
        Time.timeScale = 1;
        Engine.quit = false;
        Levels.Register();
        Engine.Load(level);
        Engine.Frame();
    }

    public static void Seconds(float seconds, params KeyCode[] keys) {
        for (int i = 0; i < (int)Math.Round(seconds * 60); i++) {
            Engine.Frame(keys);
        }
    }

    public static T Get<T>(string name) => Levels.Find(name).GetComponent<T>();

    // Stands the object at (x, y) and lets one frame pass.
    public static T Put<T>(string name, float x, float y) {
        Levels.Find(name).transform.position = new Vector3(x, y, 0);
        Engine.Frame();
        return Get<T>(name);
    }

    public static string Printed(Action action) {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
