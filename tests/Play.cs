using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

public static class Play
{
    public static string Start(string prefsJson = "{}", params string[] args)
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, prefsJson);
        Host.Start(new[] { "--prefs", file, "--seed", "1" }.Concat(args).ToArray());
        Host.Run("wait 2");
        return file;
    }

    public static string Run(params string[] lines)
    {
        return string.Concat(lines.Select(Host.Run));
    }

    // The prefs of a later launch, tutorial done, at level 1, with this energy, its next refill due
    // at refill, and the given entries: a number or text as it is, anything else saved as JSON.
    public static string Prefs(int energy, DateTime refill, params (string key, object value)[] entries)
    {
        var prefs = new Dictionary<string, object>
        {
            ["Init"] = 1, ["Tutorial"] = 1, ["Level"] = 1,
            ["Energy"] = JsonConvert.SerializeObject(new EnergySettings(energy, refill))
        };
        foreach (var (key, value) in entries)
        {
            prefs[key] = value is int || value is string ? value : JsonConvert.SerializeObject(value);
        }
        return JsonConvert.SerializeObject(prefs);
    }
}
