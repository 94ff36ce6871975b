using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Stubs;
using UTRemoteBot.Tests;
using Xunit;

/// <summary>
/// The visualiser's window, under Xvfb, against the game server's stand-in on localhost.
/// </summary>
public class VizTests : IDisposable
{
    GameServer server;
    VizUI window;
    Viz viz;

    public VizTests()
    {
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        window = new VizUI();
        viz = (Viz)typeof(VizUI).GetField("viz", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
    }

    public void Dispose()
    {
        viz.disconnect();
        window.Dispose();
        server.Stop();
    }

    void Serve(string world)
    {
        server = new GameServer(world, new SafeWriter());
        server.Start();
    }

    void Click(string button)
    {
        ((Button)window.Controls.Find(button, true)[0]).PerformClick();
    }

    [Fact]
    public void ConnectDrawsTheLevelAndDisconnectStopsTheReader()
    {
        Serve(BotTests.World);
        TestBot bot = new TestBot("Watched");
        try
        {
            MapInfo info = (MapInfo)viz.mapMap["deck16"];
            Assert.Single(viz.mapMap.Keys);
            Assert.Equal("deck16.png", info.FileName);
            Assert.Equal(new System.Drawing.Point(256, 256), info.MapCenter);
            Assert.Equal(12, info.Ratio);
            UTMap map = window.UTMap;
            Assert.Null(map.name);

            window.Controls.Find("serverTextBox", true)[0].Text = "localhost";
            Click("connectButton");
            SafeWriter.Wait(() => map.name == "deck16" && map.staticObj.Count == 6);
            Assert.All(map.staticObj.ToArray(), item => Assert.IsType<UTNavigation>(item));
            SafeWriter.Wait(() => viz.PlayerList.Contains("Watched")
                && map.dynamicObj.ToArray().OfType<UTPlayer>().Count() == 1 && map.dynamicObj.ToArray().OfType<UTInventory>().Count() == 4);

            SupportClass.ThreadClass reader = viz.connectionThread;
            Click("disconnectButton");
            Assert.False(viz.isConnected());
            SafeWriter.Wait(() => !reader.IsAlive);
        }
        finally
        {
            bot.DisconnectFromServer();
        }
    }

    [Fact]
    public void UnlistedLevelKeepsTheMapAndNoServerThrows()
    {
        string world = Path.Combine(Path.GetTempPath(), "DM-Nowhere.txt");
        File.Copy(BotTests.World, world, true);
        Serve(world);
        TextWriter error = Console.Error;
        SafeWriter text = new SafeWriter();
        Console.SetError(text);
        try
        {
            viz.connect("localhost");
            text.Until("Map nowhere not found");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Null(window.UTMap.name);
        Assert.Equal("deck16", viz.UTMap.name);

        SupportClass.ThreadClass reader = viz.connectionThread;
        viz.disconnect();
        server.Stop();
        SafeWriter.Wait(() => !reader.IsAlive);
        Assert.Throws<SocketException>(() => viz.connect("localhost"));
    }
}

public class UTFlagTests
{
    [Theory]
    [InlineData("0", "Red")]
    [InlineData("1", "Blue")]
    public void FlagIsFilledWithItsTeamColour(string team, string colour)
    {
        UTFlag flag = new UTFlag(new UTMessage("FLG {Id CTF-Flag" + team + "} {Location 0,0,0} {Team " + team + "} {State Home}"), 10);
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(20, 20))
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                flag.draw(g, 10, 10, 1.0);
            Assert.Equal(System.Drawing.Color.FromName(colour).ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
        }
    }
}
