// Set-up helper shared by the tests: the game's private fields by name. Instance fields set by name
// use the start program's own Program.Set.
using System;
using System.Reflection;
using UnityEngine;

static class GameWorld
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

    // ---- the game's private fields: a Type as target names a static field ----
    static FieldInfo Field(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, name);
    }

    public static object Get(object target, string name) => target is Type t ? Field(t, name).GetValue(null) : Field(target.GetType(), name).GetValue(target);

    public static void Set(object target, string name, object value)
    {
        if (target is Type t) Field(t, name).SetValue(null, value);
        else Program.Set(target, name, value);
    }
}
