using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew: the engine stand-in reset, and the game's static state (StaticClass, the singletons) back to its initial values.</summary>
public abstract class GameTest
{
    static Dictionary<FieldInfo, object> initial;

    protected GameTest()
    {
        Host.Reset();
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(StaticClass).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
            }
        }
        foreach (KeyValuePair<FieldInfo, object> kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
    }

    // Collections are copied, so that what a test adds to a static list is gone in the next test.
    static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        if (value is IList || value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
        return value;
    }

    /// <summary>A scene object with the given components, awake and enabled.</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type c in components) go.AddComponent(c);
        return go;
    }
}
