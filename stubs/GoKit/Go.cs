// A replacement for the GoKit tween library (not GoKit), written from the scripts' calls: tweens on a hidden "Go" object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, BackOut, SineOut, SineInOut }

public enum GoLoopType { PingPong }

public enum GoShakeType { Position }

/// <summary>
/// Runs the tweens, advanced by Time.deltaTime each frame, so that they stand still while time does.
/// </summary>
public class Go : MonoBehaviour {
    static Go instance;
    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config) => add(new GoTween(target, duration, config));

    internal static GoTween add(GoTween tween) {
        if (instance == null) {
            var go = new GameObject();
            go.name = "Go";
            instance = go.AddComponent<Go>();
        }
        instance.tweens.Add(tween);
        return tween;
    }

    internal static void remove(GoTween tween) {
        instance?.tweens.Remove(tween);
    }

    void Update() {
        foreach (var tween in tweens.ToArray()) {
            if (!tween.step(Time.deltaTime)) {
                tweens.Remove(tween);
            }
        }
    }
}

public class GoTweenConfig {
    internal readonly List<(string property, object end)> properties = new List<(string, object)>();
    internal GoEaseType easeType;
    internal float delay;
    internal int iterations = 1;

    public GoTweenConfig position(Vector3 end) => add("position", end);
    public GoTweenConfig scale(Vector3 end) => add("localScale", end);
    public GoTweenConfig localRotation(Quaternion end) => add("localRotation", end);
    public GoTweenConfig colorProp(string propertyName, Color end) => add(propertyName, end);

    public GoTweenConfig setEaseType(GoEaseType easeType) {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds) {
        delay = seconds;
        return this;
    }

    // -1 iterations: for ever. Each iteration after the first runs back the way the last one came.
    public GoTweenConfig setIterations(int iterations, GoLoopType loopType) {
        this.iterations = iterations;
        return this;
    }

    GoTweenConfig add(string property, object end) {
        properties.Add((property, end));
        return this;
    }
}

public class GoTween {
    protected readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    float elapsed;
    object[] start;

    internal GoTween(object target, float duration, GoTweenConfig config) {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    /// <summary>Stops the tween where it is.</summary>
    public void destroy() {
        Go.remove(this);
    }

    // Advances the tween; false once it has ended.
    internal bool step(float deltaTime) {
        elapsed += deltaTime;
        float t = (elapsed - config.delay) / duration;
        if (t < 0) {
            return true;
        }
        bool done = config.iterations > 0 && t >= config.iterations;
        t = (done ? config.iterations : t) % 2;
        apply(ease(t > 1 ? 2 - t : t), done);
        return !done;
    }

    float ease(float t) {
        switch (config.easeType) {
            case GoEaseType.BackOut:
                t -= 1;
                return t * t * (2.70158f * t + 1.70158f) + 1;
            case GoEaseType.SineOut:
                return (float)Math.Sin(t * Math.PI / 2);
            case GoEaseType.SineInOut:
                return (float)(1 - Math.Cos(t * Math.PI)) / 2;
            default:
                return t;
        }
    }

    protected PropertyInfo property(string name) => target.GetType().GetProperty(name);

    // The start values are read when the tween starts, after its delay.
    protected virtual void apply(float t, bool done) {
        start ??= config.properties.Select(p => property(p.property).GetValue(target)).ToArray();
        for (int i = 0; i < start.Length; i++) {
            var (name, end) = config.properties[i];
            property(name).SetValue(target, lerp(start[i], end, t));
        }
    }

    static object lerp(object from, object to, float t) {
        switch (from) {
            case Vector3 v:
                return v + ((Vector3)to - v) * t;
            case Color c:
                var e = (Color)to;
                return new Color(c.r + (e.r - c.r) * t, c.g + (e.g - c.g) * t, c.b + (e.b - c.b) * t, c.a + (e.a - c.a) * t);
            default:
                Quaternion a = (Quaternion)from, b = (Quaternion)to;
                float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
                var q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
                float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
    }
}

/// <summary>
/// Every frameMod frames, offsets the position at random by up to magnitude, less and less; the offset is
/// taken away at the end.
/// </summary>
class GoShakeTween : GoTween {
    readonly Vector3 magnitude;
    readonly int frameMod;
    readonly string positionProperty;
    Vector3 offset;

    internal GoShakeTween(Transform target, float duration, Vector3 magnitude, int frameMod, string positionProperty)
        : base(target, duration, new GoTweenConfig()) {
        this.magnitude = magnitude;
        this.frameMod = frameMod;
        this.positionProperty = positionProperty;
    }

    protected override void apply(float t, bool done) {
        if (!done && Time.frameCount % frameMod != 0) {
            return;
        }
        var position = (Vector3)property(positionProperty).GetValue(target) - offset;
        offset = done ? Vector3.zero : new Vector3(
            UnityEngine.Random.Range(-1f, 1f) * magnitude.x,
            UnityEngine.Random.Range(-1f, 1f) * magnitude.y,
            UnityEngine.Random.Range(-1f, 1f) * magnitude.z) * (1 - t);
        property(positionProperty).SetValue(target, position + offset);
    }
}

public static class GoKitTweenExtensions {
    public static GoTween shake(this Transform transform, float duration, Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod, bool useLocalProperties) =>
        Go.add(new GoShakeTween(transform, duration, shakeMagnitude, frameMod, useLocalProperties ? "localPosition" : "position"));
}
