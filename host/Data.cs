// The data the scenes' prefabs and ScriptableObjects hold, shipped as plain JSON in host/data.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Data
{
    // An AnimationCurve is written as its keys: [[time, value], ...].
    private class CurveConverter : JsonConverter<AnimationCurve>
    {
        public override AnimationCurve ReadJson(JsonReader reader, Type objectType, AnimationCurve existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            JArray keys = JArray.Load(reader);
            AnimationCurve curve = new AnimationCurve();
            curve.keys = keys.Select(key => new Keyframe((float)key[0], (float)key[1])).ToArray();
            return curve;
        }

        public override void WriteJson(JsonWriter writer, AnimationCurve value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }

    public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new CurveConverter() } };

    public static T Load<T>(string file)
    {
        return JsonConvert.DeserializeObject<T>(Read(file), Settings);
    }

    // The entries of every data file whose name matches pattern, merged by key.
    public static System.Collections.Generic.Dictionary<string, T> LoadAll<T>(string pattern)
    {
        System.Collections.Generic.Dictionary<string, T> all = new System.Collections.Generic.Dictionary<string, T>();
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), pattern))
        {
            foreach (var entry in Load<System.Collections.Generic.Dictionary<string, T>>(Path.GetFileName(file)))
            {
                all[entry.Key] = entry.Value;
            }
        }
        return all;
    }

    // Sets the fields that file names on target, as the prefab or asset holds them.
    public static void Populate(object target, string file)
    {
        JsonConvert.PopulateObject(Read(file), target, Settings);
    }

    private static string Read(string file)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file));
    }
}
