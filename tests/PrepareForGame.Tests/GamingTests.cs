using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PrepareForGame.Tests
{
  /// <summary>Options 1 to 4, the restart prompt and the logon pass on the stand-in host.</summary>
  public class GamingTests
  {
    static readonly string[] BACKUPS = { "HKCURun.hiv", "HKLMRun.hiv", "HKLMWowRun.hiv", "Services.hiv" };

    /// <summary>
    /// A seeded host with a user Run entry, a service the gaming list does not name and a task
    /// user, taken through option 1 with /v.
    /// </summary>
    static void GoingToPlay(Host Host)
    {
      Host.Seed();
      Host.SetValue(Host.CurrentUser(Host.RUN), "Chat", "string", @"C:\chat.exe");
      Host.SetValue(Host.LocalMachine(Host.SERVICES + @"\bthserv"), "Start", "int", "3");
      Host.SetValue(Host.CurrentUser(Host.SETTINGS), "ScheduledTaskuser", "string", "gamer");
      Host.Run oRun = Host.StartProgram("/v");
      oRun.Send("1");
      oRun.WaitFor(() => Host.Record("tasks/PrepareForGame") != string.Empty
                         && BACKUPS.All(f => File.Exists(Path.Combine(Host.AppData, f))));
      oRun.Send("n");
      oRun.Finish();
      Assert.Equal(0, oRun.ExitCode);
    }

    static string[] Stops(Host Host) => Host.Record("stopped").Split('\n', StringSplitOptions.RemoveEmptyEntries);

    static string Start(Host Host, string Service) => Host.Values(Host.LocalMachine(Host.SERVICES + @"\" + Service))["Start"];

    [Fact]
    public void GoingToPlayMovesRunItemsSavesModesCreatesTheTaskAndSetsGamingModes()
    {
      using Host oHost = new Host();
      GoingToPlay(oHost);

      Assert.Empty(Host.Values(oHost.CurrentUser(Host.RUN)));
      Assert.Empty(Host.Values(oHost.LocalMachine(Host.RUN)));
      Assert.Equal(@"C:\chat.exe", Host.Values(oHost.CurrentUser(Host.SETTINGS + @"\StartUp\HKCU"))["Chat"]);
      Assert.Equal(2, Host.Values(oHost.CurrentUser(Host.SETTINGS + @"\StartUp\HKLM")).Count);
      var oSaved = Host.Values(oHost.CurrentUser(Host.SETTINGS + @"\Services\Windows"));
      Assert.Equal(("2", "3", "3", "4"), (oSaved["spooler"], oSaved["fax"], oSaved["bthserv"], oSaved["mapsbroker"]));
      string sTask = oHost.Record("tasks/PrepareForGame");
      // The executable's own path, quoted, whatever the working folder.
      Assert.Contains("command: \"" + oHost.Exe + "\" /v\n", sTask);
      Assert.Contains("trigger: onlogon", sTask);
      Assert.Contains("user: gamer", sTask);
      // The gaming list's modes, and Disabled for a service it does not name.
      Assert.Equal(("3", "4", "4", "4"), (Start(oHost, "spooler"), Start(oHost, "fax"), Start(oHost, "wsearch"), Start(oHost, "bthserv")));
      Assert.Equal("1", Host.Values(oHost.CurrentUser(Host.SETTINGS))["StartUp"]);
      // An error's number stands on a line of its own.
      Assert.All(oHost.Events().Where(e => e.Type == 1), e => Assert.Matches(new Regex(@"-?\d+\r?\n\S"), e.Message));
    }

    [Fact]
    public void RestoreUndoesGoingToPlay()
    {
      using Host oHost = new Host();
      GoingToPlay(oHost);
      Host.SetValue(oHost.CurrentUser(Host.SETTINGS), "StartUp", "int", "0");
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "n");
      oRun.Finish();

      Assert.Equal(@"C:\chat.exe", Host.Values(oHost.CurrentUser(Host.RUN))["Chat"]);
      Assert.Equal(2, Host.Values(oHost.LocalMachine(Host.RUN)).Count);
      Assert.Empty(Host.Values(oHost.CurrentUser(Host.SETTINGS + @"\StartUp\HKCU")));
      Assert.Empty(Host.Values(oHost.CurrentUser(Host.SETTINGS + @"\StartUp\HKLM")));
      Assert.Equal(("2", "3", "3", "2"), (Start(oHost, "spooler"), Start(oHost, "fax"), Start(oHost, "bthserv"), Start(oHost, "wsearch")));
      Assert.Equal("0", Host.Values(oHost.CurrentUser(Host.SETTINGS))["StartUp"]);
    }

    [Fact]
    public void YesAtTheRestartPromptRestarts()
    {
      using Host oHost = new Host();
      Host.SetValue(oHost.CurrentUser(Host.SETTINGS), "Countdown", "int", "0");
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "y");
      oRun.WaitFor(() => oHost.Record("restarts") != string.Empty);
      oRun.Send("");
      oRun.Finish();

      Assert.Equal("restart\n", oHost.Record("restarts"));
      Assert.Equal(0, oRun.ExitCode);
    }

    [Fact]
    public void NoAtTheRestartPromptEndsWithoutRestart()
    {
      using Host oHost = new Host();
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "n");
      string sOutput = oRun.Finish().Output;

      Assert.Contains("restart your computer?", sOutput);
      Assert.Equal(string.Empty, oHost.Record("restarts"));
      Assert.Equal(0, oRun.ExitCode);
    }

    [Fact]
    public void TheLogonPassStopsServicesKillsProcessesAndDropsTheTask()
    {
      using Host oHost = new Host();
      GoingToPlay(oHost);
      // A process that is not excluded, started inside the host's PID namespace, and the short
      // ones it keeps starting, which end between the pass's listing and its reading of names.
      // And a console host, as the one that holds the program's window, which the pass keeps.
      string sLoop = "while :; do sleep 0.01 & done; : " + Environment.ProcessId;
      string sConsoleHost = Path.Combine(oHost.WorkDir, "conhost");
      File.Copy("/bin/sleep", sConsoleHost);
      Host.Run oRun = oHost.Start("bash", "-c", "\"$1\" 60 & bash -c '" + sLoop + "' & exec mono \"$0\"", oHost.Exe, sConsoleHost);
      oRun.WaitFor(() => oHost.Record("tasks/PrepareForGame") == string.Empty
                         && Stops(oHost).Length == 7);
      Func<string, bool> Running = sCmdline => Directory.GetDirectories("/proc").Any(d => File.Exists(d + "/cmdline") && File.ReadAllText(d + "/cmdline") == sCmdline);
      Assert.False(Running("bash\0-c\0" + sLoop + "\0"));
      Assert.True(Running(sConsoleHost + "\060\0"));
      oRun.Send("");
      oRun.Finish();

      Assert.Equal(new[] { "bthserv", "diagtrack", "fax", "mapsbroker", "spooler", "sysmain", "wsearch" },
                   Stops(oHost).OrderBy(s => s));
      Assert.Equal("0", Host.Values(oHost.CurrentUser(Host.SETTINGS))["StartUp"]);
      Assert.EndsWith(",PrepareForGame", Host.Values(oHost.CurrentUser(Host.SETTINGS))["ExcludedProcesses"]);
      Assert.Equal(0, oRun.ExitCode);
    }

    [Fact]
    public void DonatingLogsThePageToOpen()
    {
      using Host oHost = new Host();
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("3");
      oRun.Finish();

      // Mono cannot open a URL through the shell, so the run ends at Process.Start.
      Assert.Contains(oHost.Events(), e => e.Message.Contains("https://www.paypal.com/"));
    }
  }
}
