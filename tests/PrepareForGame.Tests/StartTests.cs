/*
 * Each test builds a fresh Host, starts the program with mono, answers "2" and then "n" so the run
 * ends through the restart prompt without a restart, and then checks the console output, the
 * registry folders, the event log files or the text log left in the working folder.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PrepareForGame.Tests
{
  /// <summary>Start-up: flags, settings, Windows version check, menu, event log and text log.</summary>
  public class StartTests
  {
    [Fact]
    public void FlagsAreReportedTheSettingIsCreatedAndTheMenuShown()
    {
      using Host oHost = new Host();
      Host.Run oRun = oHost.StartProgram("/v", "/t", "/x");
      oRun.Send("2", "n");
      string sOutput = oRun.Finish().Output;

      Assert.Equal(0, oRun.ExitCode);
      Assert.Contains("\"/x\"", sOutput);
      Assert.Contains("Verbose log enabled", sOutput);
      Assert.Contains("Text log enabled", sOutput);
      Assert.Contains("1. Going to play a Game", sOutput);
      Assert.Equal("0", Host.Values(oHost.CurrentUser(Host.SETTINGS))["StartUp"]);
      // /t writes the text log in the working folder.
      string sLog = Directory.GetFiles(oHost.WorkDir, "PrepareForGame.*.log").Single();
      Assert.Contains("StartUp = 0", File.ReadAllText(sLog));
    }

    [Fact]
    public void VerboseEventsAreWrittenOnlyWithV()
    {
      using Host oQuiet = new Host();
      using Host oVerbose = new Host();
      // The two hosts run side by side; each has its own state folder, so their event logs stay
      // apart.
      Host.Run oQuietRun = oQuiet.StartProgram();
      Host.Run oVerboseRun = oVerbose.StartProgram("/v");
      oQuietRun.Send("2", "n");
      oVerboseRun.Send("2", "n");
      oQuietRun.Finish();
      oVerboseRun.Finish();

      // Outside /v a verbose line is carried into the next entry written, never an entry of its own.
      var oQuietIds = oQuiet.Events().Select(e => e.Id).ToHashSet();
      // Without any quiet entry, the check below would pass for every verbose entry.
      Assert.NotEmpty(oQuietIds);
      Assert.Contains(oVerbose.Events(), e => e.Message.Contains("StartUp = 0") && !oQuietIds.Contains(e.Id));
    }

    [Theory]
    [InlineData("6", "6")]
    // No version value at all reads as 0.
    [InlineData(null, "0")]
    public void AnotherWindowsVersionIsWarnedAndTheRunGoesOn(string Version, string Shown)
    {
      using Host oHost = new Host();
      string sKey = oHost.LocalMachine(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
      // Deleting values.xml empties the whole key, so the version value is absent.
      if (Version != null) Host.SetValue(sKey, "CurrentMajorVersionNumber", "int", Version);
      else File.Delete(Path.Combine(sKey, "values.xml"));
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "n");
      string sOutput = oRun.Finish().Output;

      Assert.Contains(oHost.Events(), e => e.Type == 2 && e.Message.EndsWith(Shown));
      // Searching from ": 6" (or ": 0") on makes the menu count only if it comes after the version
      // is shown.
      Assert.Contains("1. Going to play a Game", sOutput.Substring(sOutput.IndexOf(": " + Shown)));
      Assert.Equal(0, oRun.ExitCode);
    }

    [Fact]
    public void AWrongOptionIsAskedAgain()
    {
      using Host oHost = new Host();
      Host.Run oRun = oHost.StartProgram();
      // "5" and " 1" are both refused, so the prompt appears three times: at the start, after "5"
      // and after " 1", before "2" is taken.
      oRun.Send("5", " 1", "2", "n");
      string sOutput = oRun.Finish().Output;

      Assert.Equal(3, sOutput.Split("Enter an option").Length - 1);
      Assert.Equal(0, oRun.ExitCode);
    }
  }
}
