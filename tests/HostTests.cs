/*
 * Runs the built example host as its own dotnet process for each test, writes it input lines and
 * splits what it prints into screens, then checks thresholds, totals, multiplier steps, ratings,
 * the monster database and encounter files. Each test instance gets a new temp folder holding a
 * copy of MonsterDB.xml, and the host runs with that folder as its working directory. Frame ends
 * every screen with a blank line, so screen 0 is the start and screen k follows the k-th input
 * line, with any exception line at its head.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// Each test runs the built host as its own process in a new folder holding a copy of MonsterDB.xml.
/// </summary>
public class HostTests
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public HostTests()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "MonsterDB.xml"), Path.Combine(folder, "MonsterDB.xml"));
    }

    /// <summary>
    /// Feeds the lines to the host and returns the screens it printed, the start's first.
    /// </summary>
    private string[] Run(params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process host = Process.Start(start);
        // Closing input after the last line makes the host's ReadLine return null, so its loop
        // ends and ReadToEnd can finish.
        host.StandardInput.Write(string.Join("\n", lines) + "\n");
        host.StandardInput.Close();
        string printed = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        // RemoveEmptyEntries drops the empty piece after the final blank line.
        return printed.Split("\n\n", StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Single throws if a screen has no Total line or more than one.
    /// </summary>
    private static string TotalLine(string screen) => screen.Split('\n').Single(l => l.StartsWith("Total"));

    [Fact]
    public void PartyGivesTheFourThresholds()
    {
        string[] screens = Run("players 4", "level 7");

        Assert.StartsWith("Party: 4 players at level 7. Easy 1400 xp, Medium 3000 xp, Hard 4400 xp, Deadly 6800 xp", screens.Last());
    }

    [Fact]
    public void SlotTotalsFollowEachChange()
    {
        string[] screens = Run("1 name Goblin", "1 xp 50", "1 count 3", "1 note archers",
            "2 name Orc", "2 xp 100", "2 cr 3", "2 count 2", "1 count 1");

        Assert.Contains("Monster1: Goblin, 50 xp, CR 1/4, count 3, note archers", screens[4]);
        // After "2 count 2": 50 × 3 + 100 × 2 = 350 from five monsters, which gives × 2; after "1
        // count 1": 50 + 200 = 250 from three monsters, still × 2.
        Assert.Equal("Total 350 xp x 2 = 700 xp, CR 6.75: Deadly", TotalLine(screens[8]));
        Assert.Equal("Total 250 xp x 2 = 500 xp, CR 6.25: Deadly", TotalLine(screens[9]));
    }

    [Fact]
    public void MultiplierStepsWithTheMonsterCount()
    {
        int[] counts = { 0, 1, 2, 3, 6, 7, 10, 11, 14, 15 };
        string[] screens = Run(new[] { "1 xp 10" }.Concat(counts.Select(c => "1 count " + c)).ToArray());

        // Skip(2) drops the start and "1 xp 10" screens, so each multiplier lines up with its
        // count.
        string[] multipliers = screens.Skip(2).Select(s => TotalLine(s).Split(" x ")[1].Split(' ')[0]).ToArray();
        Assert.Equal(new[] { "0", "1", "1.5", "2", "2", "2.5", "2.5", "3", "3", "4" }, multipliers);
    }

    [Fact]
    public void RatingComparesAdjustedXpWithTheThresholds()
    {
        // One player at level 1: medium 50, hard 75, deadly 100.
        string[] screens = Run("1 count 1", "1 xp 49", "1 xp 50", "1 xp 75", "1 xp 100");

        // Skip(2) drops the start and "1 count 1" screens; 49 is below medium's 50, so it rates
        // Easy.
        string[] ratings = screens.Skip(2).Select(s => TotalLine(s).Split(": ")[1]).ToArray();
        Assert.Equal(new[] { "Easy", "Medium", "Hard", "Deadly" }, ratings);
    }

    [Fact]
    public void SavedMonstersReplaceByNameAndAreReadAtStart()
    {
        Run("1 name Goblin", "1 xp 50", "1 save", "1 xp 60", "1 save", "2 name Orc", "2 xp 100", "2 cr 1/2", "2 save");
        // This second run uses the same folder, so it reads the database the first run saved.
        Run("1 name Kobold", "1 xp 25", "1 save");

        var saved = XDocument.Load(Path.Combine(folder, "MonsterDB.xml")).Root.Elements("MonsterDB")
            .Select(m => (string)m.Element("nameStr") + " " + (string)m.Element("xp") + " " + (string)m.Element("cr"));
        // Goblin's second save replaced its first entry in place; CR 0.25 comes from the
        // dropdown's default entry, 1/4.
        Assert.Equal(new[] { "Goblin 60 0.25", "Orc 100 0.5", "Kobold 25 0.25" }, saved);
    }

    [Fact]
    public void LoadedEncounterShowsTheSavedScreen()
    {
        string[] saved = Run("players 3", "level 5", "1 name Goblin", "1 xp 50", "1 cr 1/2", "1 count 4", "1 note archers",
            "3 name Ogre", "3 xp 450", "3 cr 2", "3 count 1", "file fight.xml", "save");
        string[] loaded = Run("file fight.xml", "load");

        Assert.Equal(saved.Last(), loaded.Last());
        Assert.Contains("Monster3: Ogre, 450 xp, CR 2, count 1, note ", loaded.Last());
    }

    [Fact]
    public void EmptyFileNameSavesNothing()
    {
        Run("1 count 2", "file", "save");

        Assert.Equal(new[] { "MonsterDB.xml" }, Directory.GetFiles(folder).Select(Path.GetFileName));
    }

    [Fact]
    public void MissingEncounterFileIsReportedAndTheHostGoesOn()
    {
        string[] screens = Run("file absent.xml", "load", "1 count 1");

        Assert.StartsWith("FileNotFoundException: ", screens[2]);
        // The host went on after the exception; slot 1 is listed with an empty name because its
        // count is not zero.
        Assert.Contains("Monster1: ,  xp, CR 1/4, count 1, note ", screens[3]);
    }
}
