/*
 * Reads behaviour objects from JSON by picking their concrete type. The static constructor maps
 * each BehaviorBase subclass in the executing assembly by its lowercased class name, the same
 * string BehaviorBase.func returns. ReadJson then uses the object's "func" property to choose the
 * type to deserialize into. Writing is switched off.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;

public class BehaviorBaseConverter : JsonConverter
{
    private static readonly Dictionary<string, Type> s_funcStringToType;

    static BehaviorBaseConverter()
    {
        s_funcStringToType = new Dictionary<string, System.Type>();
        foreach (System.Type type in Assembly.GetExecutingAssembly().GetTypes())
        {
            if (type.IsSubclassOf(typeof(BehaviorBase)))
            {
                string funcString = type.Name.ToLower();
                // Dictionary.Add throws if two subclass names lowercase to the same key, which
                // would fail the static constructor.
                s_funcStringToType.Add(funcString, type);
            }
        }
    }

    public override bool CanConvert(Type objectType)
    {
        return typeof(IBehaviorHack).IsAssignableFrom(objectType);
    }

    public override object ReadJson(
        JsonReader reader,
        Type objectType,
        object existingValue,
        JsonSerializer serializer)
    {
        // Loading into a JObject first lets func be read before the type is known; the sub-reader
        // then replays the whole object.
        JObject jo = JObject.ReadFrom(reader) as JObject;
        JsonReader subReader = jo.CreateReader();
        Type t;
        string func = (string)jo["func"];
        // A missing func or an unknown name gives null rather than an exception.
        if (func == null)
            return null;
        s_funcStringToType.TryGetValue(func, out t);
        if (t == null)
            return null;
        return serializer.Deserialize(subReader, s_funcStringToType[(string)jo["func"]]);
    }

    public override bool CanWrite
    {
        get
        {
            return false;
        }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
    }

    /// <summary>
    /// The lookup is case-sensitive, so the argument must already be lowercase.
    /// </summary>
    public static Type GetBehaviorType(string behavior)
    {
        System.Type type;
        if (s_funcStringToType.TryGetValue(behavior, out type))
            return type;
        return null;
    }
}
