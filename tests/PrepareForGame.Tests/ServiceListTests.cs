using System.IO;
using Xunit;

namespace PrepareForGame.Tests
{
  /// <summary>Seeding the gaming service list from the embedded hive through reg restore.</summary>
  public class ServiceListTests
  {
    [Fact]
    public void AFirstStartRestoresTheListFromTheHive()
    {
      using Host oHost = new Host();
      // Answered at once: the restore is complete before the menu, and an exit does not cut it.
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "n");
      string sOutput = oRun.Finish().Output;

      var oList = Host.Values(oHost.CurrentUser(Host.GAMING_LIST));
      Assert.Equal("3", oList["spooler"]);
      Assert.Equal("4", oList["fax"]);
      Assert.All(Directory.GetDirectories(oHost.LocalMachine(Host.SERVICES)), s => Assert.True(oList.ContainsKey(Path.GetFileName(s))));
      Assert.Contains("done!", sOutput);
      Assert.DoesNotContain("error.", sOutput);
    }

    [Fact]
    public void AListInPlaceIsNotRestoredAgain()
    {
      using Host oHost = new Host();
      Host.SetValue(oHost.CurrentUser(Host.GAMING_LIST), "spooler", "int", "4");
      Host.SetValue(oHost.CurrentUser(Host.GAMING_LIST), "fax", "int", "3");
      Host.Run oRun = oHost.StartProgram();
      oRun.Send("2", "n");
      oRun.Finish();

      Assert.Equal(2, Host.Values(oHost.CurrentUser(Host.GAMING_LIST)).Count);
      Assert.False(File.Exists(Path.Combine(oHost.AppData, "pfgServices.hiv")));
    }
  }
}
