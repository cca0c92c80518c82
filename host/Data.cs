// The data the scenes' prefabs and ScriptableObjects hold, shipped as plain JSON in host/data.
using System.IO;
using Newtonsoft.Json;

public static class Data
{
    public static T Load<T>(string file)
    {
        return JsonConvert.DeserializeObject<T>(Read(file));
    }

    // Sets the fields that file names on target, as the prefab or asset holds them.
    public static void Populate(object target, string file)
    {
        JsonConvert.PopulateObject(Read(file), target);
    }

    private static string Read(string file)
    {
        return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", file));
    }
}
