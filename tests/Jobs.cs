/*
 * End-to-end tests that start the built host as a separate dotnet process, each in its own
 * temporary working directory. Commands go in on standard input, and the printed screens come back
 * on standard output. Screens splits that output into one piece per command, or per second of a
 * wait, and Label reads a named value off a screen. Saved progress is checked in the
 * PlayerPrefs.txt the host writes into its working directory. An environment variable points the
 * host at a leaderboard file, which the test writes with Board and reads back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Each job as a player runs it: the built host with typed commands, in a fresh working directory.</summary>
public class Jobs : IDisposable
{
    /// <summary>
    /// Temporary directories made by this test class. Dispose deletes each one with its contents.
    /// </summary>
    readonly List<string> devices = new List<string>();

    string NewDevice()
    {
        devices.Add(Directory.CreateTempSubdirectory().FullName);
        return devices[^1];
    }

    public void Dispose() => devices.ForEach(d => Directory.Delete(d, true));

    /// <summary>
    /// board, when given, is passed to the host as the leaderboard file's path. Without it the
    /// variable is left unset.
    /// </summary>
    static string Run(string device, string commands, string board = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = device, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
        };
        if (board != null) start.Environment["APP42_BOARD"] = board;
        using var host = Process.Start(start);
        // Standard error is drained in the background while standard output is read. Reading the
        // two redirected streams one after the other could block when the unread one fills its
        // pipe.
        var log = host.StandardError.ReadToEndAsync();
        host.StandardInput.Write(commands);
        // Closing standard input tells the host that no commands remain.
        host.StandardInput.Close();
        var output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        log.Wait();
        return output;
    }

    /// <summary>Each screen printed, with what printed before it: one a command, or one a second of a wait.</summary>
    static List<string> Screens(string output)
    {
        // The first entry holds everything up to and including the first screen. So entry i is the
        // output of the i-th command or waited second, ending with the screen it produced.
        var screens = new List<string> { "" };
        bool onScreen = false;
        foreach (var line in output.Split('\n'))
        {
            // An indented line continues the current screen. The first line after a screen that is
            // not indented starts a new entry. Example: lines "click", "== Menu", "  a", "x"
            // become entries "click == Menu a" and "x".
            if (onScreen && !line.StartsWith("  ")) screens.Add("");
            onScreen = line.StartsWith("== ") || onScreen && line.StartsWith("  ");
            screens[^1] += line + "\n";
        }
        return screens;
    }

    /// <summary>
    /// The host writes its saved progress to PlayerPrefs.txt in the working directory it was
    /// started in.
    /// </summary>
    static string Saved(string device) => File.ReadAllText(Path.Combine(device, "PlayerPrefs.txt"));

    /// <summary>
    /// Returns the value after "name:" on the first matching trimmed line, or null if no line
    /// matches. Example: "  lbCoin: 2,000" gives "2,000". Because the colon is part of the match,
    /// name1 does not match name10.
    /// </summary>
    static string Label(string screen, string name) =>
        screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + ":"))?.Substring(name.Length + 1).Trim();

    [Fact]
    public void Menu()
    {
        var device = NewDevice();
        // Five commands give screens[1] to screens[5]. The two sound clicks toggle the button off
        // and back on.
        var output = Run(device, "click btnSound\nclick btnSound\nclick btnMoreGame\nclick btnRate\nclick btnShop\n");
        var screens = Screens(output);
        Assert.Contains("banner shown", output);
        Assert.Contains("analytics session started", output);
        Assert.Contains("[btnSound] btnSoundOff", screens[1]);
        Assert.Contains("[btnSound] btnSoundOn", screens[2]);
        Assert.Contains("open https://", screens[3]);
        Assert.Contains("open market://", screens[4]);
        Assert.Contains("== Shop", screens[5]);
        // A fresh device starts with 2000 coins and saves them.
        Assert.Contains("intCoin=2000", Saved(device));

        device = NewDevice();
        // Escape on the menu quits before btnPlay is read, so no Play screen appears. The coins
        // are still saved.
        output = Run(device, "key Escape\nclick btnPlay\n");
        Assert.Contains("quit", output);
        Assert.DoesNotContain("== Play", output);
        Assert.Contains("intCoin=2000", Saved(device));
        Assert.Contains("== Play", Run(NewDevice(), "click btnPlay\n"));
        Assert.Contains("== Rank", Run(NewDevice(), "click btnRank\n"));
    }

    [Fact]
    public void PlayRoundEndsInTheWaterAndBanksItsScore()
    {
        var device = NewDevice();
        var board = Path.Combine(device, "board.txt");
        // The command sequence waits 600 seconds of play, then registers the name zed so the
        // round's score is sent to the board.
        var output = Run(device, "click btnPlay\nwait 600\nclick btnRank\ntype namePlayer zed\nclick btnViewRank\n", board);
        var screens = Screens(output);
        Assert.Contains(screens, s => !string.IsNullOrEmpty(Label(s, "lbDetail")));
        Assert.Contains("sound jumpOut", output);
        Assert.Contains("sound roiXuongNuoc", output);
        var end = screens.Last(s => s.Contains("== Play"));
        Assert.Equal(Label(end, "lbDistan"), Label(end, "lbKQ"));
        Assert.Equal("new best", Label(end, "lbBest"));
        // The coins earned in the round are added to the starting 2000.
        Assert.Contains("intCoin=" + (2000 + int.Parse(Label(end, "lbCoin"))), Saved(device));
        // The third tab-separated field of the board line is the score. The stored score may be
        // one less than the shown one, e.g. 1,235 shown allows 1234 or 1235.
        int score = int.Parse(Label(end, "lbKQ").Replace(",", ""));
        Assert.InRange(int.Parse(File.ReadAllText(board).Split('\t')[2]), score - 1, score);
        Assert.Contains("\tzed\t", File.ReadAllText(board));
    }

    [Fact]
    public void ShopSellsWhatIsAffordableAndThePurchaseAnswersUnpaid()
    {
        // Six commands give screens[1] to screens[6]. Coins go 2000, then stay 2000 because
        // btnBuy5 is disabled. Buying the first character gives 2000 − 600 = 1400, and the first
        // rocket gives 1400 − 1000 = 400. The unpaid purchase keeps 400, and the last click shows
        // the menu.
        var output = Run(NewDevice(), "click btnShop\nclick Charac/btnBuy5\nclick Charac/btnBuy1\nclick Rocket/btnBuy1\nclick btnPucharse\nclick btnMenu\n");
        var screens = Screens(output);
        Assert.Contains("banner hidden", output);
        Assert.Equal("2,000", Label(screens[1], "lbCoin"));
        Assert.Contains("[Charac/btnBuy5] btnBuy5 disabled", screens[1]);
        Assert.Equal("2,000", Label(screens[2], "lbCoin"));
        Assert.Equal("1,400", Label(screens[3], "lbCoin"));
        Assert.Equal("ok", Label(screens[3], "lbCharac1"));
        Assert.Equal("400", Label(screens[4], "lbCoin"));
        Assert.All(screens[4].Split('\n').Where(l => l.Contains("btnBuy")), l => Assert.EndsWith("disabled", l));
        Assert.Equal("400", Label(screens[5], "lbCoin"));
        Assert.Contains("== Menu", screens[6]);
    }

    [Fact]
    public void ProgressIsThereAtTheNextStart()
    {
        var device = NewDevice();
        // The same directory is used for both runs, so the second run starts from what the first
        // saved. Escape quits the first run.
        Run(device, "click btnShop\nclick Charac/btnBuy1\nclick Rocket/btnBuy1\nkey Escape\n");
        var shop = Screens(Run(device, "click btnShop\n"))[1];
        Assert.Equal("400", Label(shop, "lbCoin"));
        Assert.Equal("ok", Label(shop, "lbCharac1"));
        Assert.Equal("ok", Label(shop, "lbRocket1"));
    }

    string Board(params string[] scores)
    {
        var board = Path.Combine(NewDevice(), "board.txt");
        // Each board line is the game name, then the name, score and time separated by tabs.
        File.WriteAllLines(board, scores.Select(s => "SuperHeroesJump\t" + s.Replace(' ', '\t')));
        return board;
    }

    /// <summary>
    /// Local time in a sortable form without a time zone.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

    [Fact]
    public void RankAsksForANameOnceAndListsThePlayer()
    {
        var board = Board("carol 500 " + Today, "dave 300 " + Today);
        var device = NewDevice();
        // Four commands give screens[1] to screens[4]. Viewing without a name changes nothing, so
        // screens[2] repeats the screen part of screens[1]. The typed name is stored in lower case
        // and ranks third, after scores 500 and 300.
        var screens = Screens(Run(device, "click btnRank\nclick btnViewRank\ntype namePlayer Alice\nclick btnViewRank\n", board));
        Assert.Contains("banner hidden", screens[1]);
        Assert.Contains("btnViewRank", screens[1]);
        Assert.Equal(screens[1].Substring(screens[1].IndexOf("== ")), screens[2]);
        var list = screens[4];
        Assert.Equal(new[] { "carol", "dave", "alice" }, new[] { "name1", "name2", "name3" }.Select(n => Label(list, n)));
        Assert.Equal("your rank is 3st in the world", Label(list, "lbRank"));
        // Once the name is saved, the rank screen no longer asks for one.
        Assert.DoesNotContain("btnViewRank", Run(device, "click btnRank\n", board));
        Assert.Contains("namePlayer=alice", Saved(device));

        device = NewDevice();
        var unwritable = NewDevice();
        // The board path is a directory, so writing to it fails. The name is not saved, and the
        // fifth screen asks for it again.
        screens = Screens(Run(device, "click btnRank\ntype namePlayer Alice\nclick btnViewRank\nclick btnMenu\nclick btnRank\n", unwritable));
        Assert.Contains("btnViewRank", screens[5]);
        Assert.Contains("namePlayer=\n", Saved(device));
    }

    static string Days(int ago) => DateTime.Now.AddDays(-ago).ToString("yyyy-MM-ddTHH:mm:ss");

    /// <summary>
    /// Empty name slots are dropped, leaving only the listed players.
    /// </summary>
    static string[] Names(string screen) => Enumerable.Range(1, 10).Select(i => Label(screen, "name" + i)).Where(n => n != "").ToArray();

    [Fact]
    public void RankRefusesATakenNameAndListsEachUsersBestTodayThisWeekAndAllTime()
    {
        // Alice has 200 and 700 today, Carol 500 three days ago and Eve 900 eight days ago.
        var board = Board("alice 200 " + Days(0), "alice 700 " + Days(0), "carol 500 " + Days(3), "eve 900 " + Days(8));
        var screens = Screens(Run(NewDevice(),
            "click btnRank\ntype namePlayer ALICE\nclick btnViewRank\ntype namePlayer Bob\nclick btnViewRank\nclick btnWeek\nclick btnAlltime\nclick btnToday\n", board));
        // ALICE is refused because the name check ignores case.
        Assert.Equal("this name is taken", Label(screens[3], "lbKqua"));
        Assert.Contains("btnViewRank", screens[3]);
        // Today lists Alice once, with her best of 700, and Bob. With Eve, Alice, Carol and Bob
        // all-time, Bob ranks fourth.
        Assert.Equal(new[] { "alice", "bob" }, Names(screens[5]));
        Assert.Equal("700", Label(screens[5], "score1"));
        Assert.Equal("your rank is 4st in the world", Label(screens[5], "lbRank"));
        // The week includes Carol from three days ago but not Eve from eight days ago. All-time
        // lists everyone by best score.
        Assert.Equal(new[] { "alice", "carol", "bob" }, Names(screens[6]));
        Assert.Equal(new[] { "eve", "alice", "carol", "bob" }, Names(screens[7]));
        Assert.Equal(new[] { "alice", "bob" }, Names(screens[8]));
    }
}
