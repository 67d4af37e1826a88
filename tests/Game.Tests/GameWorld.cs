// Set-up helpers shared by the test worlds: the game's private fields by name, and the data tables
// built in memory. Child objects and instance fields set by name use the start program's own
// Program.Child and Program.Set.
using System;
using System.Reflection;
using lorriMex;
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

    // ---- data tables ----
    /// <summary>Every ExcelDBController table in memory: one row per value of its label enum (at least
    /// minRows), each made by newRow. With labels, a row's label field and its _string field name its
    /// index; with texts, a text row's text is that name too.</summary>
    public static void Tables(Func<Type, object> newRow, int minRows = 1, bool labels = true, bool texts = false)
    {
        foreach (var f in typeof(ExcelDBController).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) continue;
            var dataF = f.FieldType.GetField("Data");
            var listF = dataF.FieldType.GetField("ListArray");
            var rowT = listF.FieldType.GetElementType();
            var label = listF.GetCustomAttribute<EnumListLabelAttribute>().m_enumType;
            int n = minRows;
            foreach (var v in Enum.GetValues(label)) n = Math.Max(n, Convert.ToInt32(v) + 1);
            var rows = Array.CreateInstance(rowT, n);
            for (int i = 0; i < n; i++)
            {
                var row = newRow(rowT);
                if (labels)
                    foreach (var rf in rowT.GetFields())
                    {
                        if (rf.FieldType == label) rf.SetValue(row, Enum.ToObject(label, i));
                        else if (rf.Name == label.Name + "_string") rf.SetValue(row, Enum.GetName(label, i) ?? "");
                        else if (texts && rf.Name == "text" && rf.FieldType == typeof(rLanguageText)) rf.SetValue(row, new rLanguageText(Enum.GetName(label, i) ?? ""));
                    }
                rows.SetValue(row, i);
            }
            var data = Activator.CreateInstance(dataF.FieldType);
            listF.SetValue(data, rows);
            var table = ScriptableObject.CreateInstance(f.FieldType);
            dataF.SetValue(table, data);
            f.SetValue(null, table);
        }
    }
}
