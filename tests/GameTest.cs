using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew: the engine stand-in reset, and the game's static state (StaticClass, the singletons) back to its initial values.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        foreach (Type t in typeof(StaticClass).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
        }
    }

    /// <summary>A scene object with the given components, awake and enabled.</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type c in components) go.AddComponent(c);
        return go;
    }
}
