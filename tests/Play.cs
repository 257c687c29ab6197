using System.IO;
using System.Linq;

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
}
