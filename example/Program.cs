using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;

/// <summary>
/// The start. It loads the main menu, then reads a step a line: the names of the keys held, then optionally *N
/// for N frames (an empty line is one frame with no key). After each step it prints the time, the level and
/// both players' positions. "?" lists the active objects; "select NAME" and "menu PATH" work the editor's menu.
/// </summary>
public static class Program {
    public static void Main() {
        Levels.Register();
        Engine.Load("Main Menu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line == "?") {
                foreach (var go in Engine.objects) {
                    Console.WriteLine(Describe(go));
                }
            } else if (line.StartsWith("select ")) {
                Selection.activeGameObject = Levels.Find(line.Substring(7));
            } else if (line.StartsWith("menu ")) {
                typeof(LevelTools).Assembly.GetTypes().SelectMany(t => t.GetMethods())
                    .First(m => m.GetCustomAttribute<MenuItemAttribute>()?.menuItem == line.Substring(5)).Invoke(null, null);
            } else {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var keys = words.Where(w => !w.StartsWith("*")).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
                var frames = words.Where(w => w.StartsWith("*")).Select(w => int.Parse(w.Substring(1))).DefaultIfEmpty(1).First();
                for (int i = 0; i < frames && !Engine.quit; i++) {
                    Engine.Frame(keys);
                }
                Console.WriteLine(FormattableString.Invariant($"{Time.time:F2}s {Engine.level}")
                    + string.Concat(new[] { "Olaf", "Bjorn" }.Select(Levels.Find).Where(p => p != null).Select(p => $" {p.name} {p.transform.position}")));
            }
        }
    }

    static string Describe(GameObject go) {
        var text = $"{go.name} at {go.transform.position} scale {go.transform.localScale}";
        var color = go.GetComponent<SpriteRenderer>()?.color ?? go.GetComponent<TextMesh>()?.color;
        if (color != null) {
            text += FormattableString.Invariant($" alpha {color.Value.a:F2}");
        }
        var body = go.GetComponent<Rigidbody>();
        if (body != null) {
            text += body.isKinematic ? " held" : " free";
        }
        var turn = go.transform.localRotation;
        var angle = 2 * Math.Acos(Math.Clamp(turn.w, -1, 1));
        if (angle > 0.001) {
            var axis = new Vector3(turn.x, turn.y, turn.z) / (float)Math.Sin(angle / 2);
            text += FormattableString.Invariant($" turned {angle * 180 / Math.PI:F1} about {axis}");
        }
        return text;
    }
}
