using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a new engine (empty store, no objects, time 0) and the game's statics as at load.</summary>
public abstract class GameTest
{
    // The game's static fields as the program loaded them, taken before any test runs.
    private static readonly List<(FieldInfo field, object value)> loaded = typeof(global).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral && !f.FieldType.ContainsGenericParameters && !f.DeclaringType.ContainsGenericParameters)
        .Select(f => (f, Copy(f.GetValue(null)))).ToList();

    private static object Copy(object value)
    {
        if (value is UnityScript.Lang.Array array)
        {
            UnityScript.Lang.Array copy = new UnityScript.Lang.Array(array.length);
            for (int i = 0; i < array.length; i++) copy[i] = array[i];
            return copy;
        }
        return value is System.Array plain ? plain.Clone() : value;
    }

    protected GameTest() { ResetGame(); }

    /// <summary>A new engine (empty store, no objects, time 0) and the game's statics as loaded.</summary>
    protected static void ResetGame()
    {
        Host.Reset();
        Host.echoLog = false;
        UnityEngine.Random.generator = new System.Random(1);
        foreach ((FieldInfo field, object value) in loaded) field.SetValue(null, Copy(value));
    }

    /// <summary>A new object in the scene with the scripts added in order.</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A prefab (not in the scene) that Instantiate copies.</summary>
    protected static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name, true);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    protected static void Click(Rect rect)
    {
        Input.click = new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
    }

    /// <summary>The rect of the last thing drawn last frame whose text or texture name is given.</summary>
    protected static Rect Drawn(string textOrTexture)
    {
        return GUI.drawn.Last(d => d.text == textOrTexture || (d.texture != null && d.texture.name == textOrTexture)).rect;
    }

    protected static bool Shows(string text) { return GUI.Texts().Any(t => t.Contains(text)); }
}
