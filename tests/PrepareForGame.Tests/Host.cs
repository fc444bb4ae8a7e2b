using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace PrepareForGame.Tests
{
  /// <summary>
  /// One stand-in Windows host (stubs/host) with a HOME, state folder and working folder of its own,
  /// on which the built program runs with mono, the way the README starts it, from a copy in a
  /// folder whose name has a space, away from the working folder.
  /// </summary>
  sealed class Host : IDisposable
  {
    public const string SETTINGS = @"SOFTWARE\PrepareForGame";
    public const string GAMING_LIST = @"SOFTWARE\PrepareForGame\Services\PrepareForGame";
    public const string RUN = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
    public const string SERVICES = @"SYSTEM\CurrentControlSet\Services";

    static readonly string sRoot = FindRoot();
    readonly string sBase = Directory.CreateTempSubdirectory("pfg-").FullName;

    public string Exe => Path.Combine(sBase, "Game Tools", "PrepareForGame.exe");

    public string Home => Path.Combine(sBase, "home");
    public string State => Path.Combine(sBase, "host");
    public string WorkDir => Path.Combine(sBase, "work");
    public string AppData => Path.Combine(Home, ".config", "PrepareForGame");

    public Host()
    {
      Directory.CreateDirectory(WorkDir);
      Directory.CreateDirectory(Path.GetDirectoryName(Exe));
      File.Copy(Path.Combine(sRoot, "src/bin/Debug/net48/PrepareForGame.exe"), Exe);
      // The host lays the machine's registry in its state folder on first use.
      Start("true").Finish();
    }

    static string FindRoot()
    {
      string sDir = AppContext.BaseDirectory;
      while (!File.Exists(Path.Combine(sDir, "stubs", "host"))) sDir = Path.GetDirectoryName(sDir);
      return sDir;
    }

    public string CurrentUser(string Key) => Path.Combine(Home, ".mono/registry/CurrentUser", Key.Replace('\\', '/').ToLowerInvariant());
    public string LocalMachine(string Key) => Path.Combine(State, "registry/LocalMachine", Key.Replace('\\', '/').ToLowerInvariant());

    /// <summary>Values of a key folder of Mono's registry, by name.</summary>
    public static Dictionary<string, string> Values(string Key)
    {
      string sFile = Path.Combine(Key, "values.xml");
      if (!File.Exists(sFile)) return new Dictionary<string, string>();
      return XElement.Load(sFile).Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value);
    }

    public static void SetValue(string Key, string Name, string Type, string Data)
    {
      string sFile = Path.Combine(Key, "values.xml");
      Directory.CreateDirectory(Key);
      XElement oValues = File.Exists(sFile) ? XElement.Load(sFile) : new XElement("values");
      oValues.Elements("value").Where(v => (string)v.Attribute("name") == Name).Remove();
      oValues.Add(new XElement("value", new XAttribute("name", Name), new XAttribute("type", Type), Data));
      File.WriteAllText(sFile, oValues.ToString());
    }

    /// <summary>Event log entries in the order written: event ID, type (1 error, 2 warning, 4 information) and message.</summary>
    public List<(int Id, int Type, string Message)> Events()
    {
      string sDir = Path.Combine(State, "eventlog", "PrepareForGame");
      return Directory.GetFiles(sDir, "*.log")
                      .OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f)))
                      .Select(f => File.ReadAllText(f).TrimEnd('\0').Split('\n', 7))
                      .Select(l => (int.Parse(l[0].Split(' ')[1]), int.Parse(l[1].Split(' ')[1]), l[6]))
                      .ToList();
    }

    public string Record(string Name)
    {
      string sFile = Path.Combine(State, Name);
      return File.Exists(sFile) ? File.ReadAllText(sFile) : string.Empty;
    }

    public Run Start(params string[] Command) => new Run(this, Command);

    public Run StartProgram(params string[] Args) =>
      Start(new[] { "mono", Exe }.Concat(Args).ToArray());

    /// <summary>A first start that seeds the gaming list and leaves the menu through option 2 and "n".</summary>
    public void Seed()
    {
      Run oRun = StartProgram();
      oRun.WaitFor(() => Values(CurrentUser(GAMING_LIST)).Count > 1);
      oRun.Send("2", "n");
      Assert.Equal(0, oRun.Finish().ExitCode);
    }

    public void Dispose()
    {
      try { Directory.Delete(sBase, true); } catch (IOException) { }
    }

    public sealed class Run
    {
      readonly Process oProcess;
      readonly System.Threading.Tasks.Task<string> oOut, oErr;
      public string Output { get; private set; }
      public int ExitCode => oProcess.ExitCode;

      public Run(Host Host, string[] Command)
      {
        ProcessStartInfo oInfo = new ProcessStartInfo(Path.Combine(sRoot, "stubs", "host"))
        {
          WorkingDirectory = Host.WorkDir,
          RedirectStandardInput = true,
          RedirectStandardOutput = true,
          RedirectStandardError = true,
        };
        foreach (string sArg in Command) oInfo.ArgumentList.Add(sArg);
        oInfo.Environment["HOME"] = Host.Home;
        oInfo.Environment["WINDOWS_HOST"] = Host.State;
        oProcess = Process.Start(oInfo);
        oOut = oProcess.StandardOutput.ReadToEndAsync();
        oErr = oProcess.StandardError.ReadToEndAsync();
      }

      public void Send(params string[] Lines)
      {
        foreach (string sLine in Lines) oProcess.StandardInput.WriteLine(sLine);
        oProcess.StandardInput.Flush();
      }

      /// <summary>Waits for what a stand-in started without waiting leaves, before the program exits and ends it.</summary>
      public void WaitFor(Func<bool> Condition)
      {
        Stopwatch oWatch = Stopwatch.StartNew();
        while (!Condition())
        {
          Assert.True(oWatch.Elapsed < TimeSpan.FromSeconds(30), "timed out waiting");
          Thread.Sleep(100);
        }
      }

      public Run Finish()
      {
        if (!oProcess.WaitForExit(60000))
        {
          oProcess.Kill(true);
          Assert.Fail("the program did not end");
        }
        Output = oOut.Result + oErr.Result;
        return this;
      }
    }
  }
}
