// Stand-in for the leaderboard server: keeps the best score submitted under each name, in a plain
// text file (one "name<TAB>score" a line) at FilePath: the setting LEADERBOARD_FILE, else
// leaderboard.txt in the working folder; hands them back best first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class LeaderboardServer
{
    public static string FilePath = Environment.GetEnvironmentVariable("LEADERBOARD_FILE") ?? "leaderboard.txt";

    static Dictionary<string, double> Load()
    {
        var scores = new Dictionary<string, double>();
        if (File.Exists(FilePath))
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length == 2) scores[parts[0]] = double.Parse(parts[1], CultureInfo.InvariantCulture);
            }
        return scores;
    }

    public static void Submit(string userName, double score)
    {
        var scores = Load();
        double old;
        if (scores.TryGetValue(userName, out old) && old >= score) return;
        scores[userName] = score;
        File.WriteAllLines(FilePath, scores.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
    }

    public static List<KeyValuePair<string, double>> GetTop(int count)
    {
        return Load().OrderByDescending(p => p.Value).Take(count).ToList();
    }
}
