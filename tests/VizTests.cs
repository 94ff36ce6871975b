/*
 * Exercises the visualiser window and its helper classes. VizTests builds a fresh VizUI for each
 * test, reads its private Viz by reflection, and runs a GameServer on localhost. Dispose
 * disconnects, waits for the reader thread to end, then disposes the window and stops the server.
 * Tests drive the UI by clicking buttons found by control name, and they poll with Wait, which
 * pumps Windows Forms messages so that map updates land. The other classes check flag colours,
 * message parsing under a comma-decimal culture, map scaling, join timing and graphics colours.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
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
        // The working directory is set before the window is built, so relative paths opened during
        // construction resolve against the test output folder.
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        window = new VizUI();
        // The Viz sits in a private field named viz. Reading it lets the tests call connect and
        // disconnect directly and inspect mapMap.
        viz = (Viz)typeof(VizUI).GetField("viz", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
    }

    public void Dispose()
    {
        // The reader is captured first, so the wait targets the thread that was running whatever
        // disconnect does to the field. The window is disposed only after that thread ends.
        SupportClass.ThreadClass reader = viz.connectionThread;
        viz.disconnect();
        if (reader != null)
            Wait(() => !reader.IsAlive);
        window.Dispose();
        server.Stop();
    }

    /// <summary>
    /// Waits up to ten seconds while the window handles the lines that its reader hands to it; the
    /// map changes only then, so the condition is checked in between.
    /// </summary>
    static void Wait(Func<bool> condition)
    {
        SafeWriter.Wait(condition, Application.DoEvents);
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
            // mapMap is filled when the window is built, before any connection. Until a level
            // arrives, the window's map has no name.
            MapInfo info = (MapInfo)viz.mapMap["deck16"];
            Assert.Single(viz.mapMap.Keys);
            Assert.Equal("deck16.png", info.FileName);
            Assert.Equal(new System.Drawing.Point(256, 256), info.MapCenter);
            Assert.Equal(12, info.Ratio);
            UTMap map = window.UTMap;
            Assert.Null(map.name);

            window.Controls.Find("serverTextBox", true)[0].Text = "localhost";
            Click("connectButton");
            // The server's world yields level deck16 with six navigation points as static objects.
            // The bot then adds one player and four inventory items as dynamic objects. ToArray
            // takes a snapshot while the reader may still be adding.
            Wait(() => map.name == "deck16" && map.staticObj.Count == 6);
            Assert.All(map.staticObj.ToArray(), item => Assert.IsType<UTNavigation>(item));
            Wait(() => viz.PlayerList.Contains("Watched")
                && map.dynamicObj.ToArray().OfType<UTPlayer>().Count() == 1 && map.dynamicObj.ToArray().OfType<UTInventory>().Count() == 4);

            SupportClass.ThreadClass reader = viz.connectionThread;
            Click("disconnectButton");
            Assert.False(viz.isConnected());
            Wait(() => !reader.IsAlive);

            // Connect at once after Disconnect: the old reader ends on its own connection.
            Click("connectButton");
            reader = viz.connectionThread;
            Click("disconnectButton");
            Click("connectButton");
            Wait(() => !reader.IsAlive);
            // Clearing the dynamic items and waiting for five again (one player plus four items)
            // shows that the newest connection still feeds updates.
            map.clearDynamicItems();
            Wait(() => map.dynamicObj.Count == 5);
            Assert.True(viz.isConnected() && viz.connectionThread.IsAlive);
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
        // SafeWriter captures standard error so the test can poll for the message. The finally
        // block restores the original writer even if the wait fails.
        Console.SetError(text);
        try
        {
            viz.connect("localhost");
            Wait(() => text.ToString().Contains("Map nowhere not found"));
        }
        finally
        {
            Console.SetError(error);
        }
        // The unmatched level leaves the window's map unnamed, while viz.UTMap keeps deck16.
        Assert.Null(window.UTMap.name);
        Assert.Equal("deck16", viz.UTMap.name);

        SupportClass.ThreadClass reader = viz.connectionThread;
        viz.disconnect();
        server.Stop();
        Wait(() => !reader.IsAlive);
        // With the server stopped, connect throws SocketException rather than returning quietly.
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
        // Team 0 gives Red and team 1 gives Blue. Drawing at 10,10 with scale 1.0 must fill the
        // centre pixel of the 20x20 bitmap.
        UTFlag flag = new UTFlag(new UTMessage("FLG {Id CTF-Flag" + team + "} {Location 0,0,0} {Team " + team + "} {State Home}"), 10);
        using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(20, 20))
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
                flag.draw(g, 10, 10, 1.0);
            Assert.Equal(System.Drawing.Color.FromName(colour).ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
        }
    }
}

public class VizPartsTests
{
    [Fact]
    public void NestedGroupIsReturnedAsAnAttribute()
    {
        // A nested group comes back as a UTAttribute whose AttribType is the first inner key, here
        // Bot1.
        UTAttribute scores = (UTAttribute)new UTMessage("GAM {PlayerScores {Bot1 3} {Bot2 1}}").getValue("PlayerScores", 0);
        Assert.Equal("Bot1", scores.AttribType);
    }

    [Fact]
    public void PlayerWithSpacedRotationUnderACommaCulture()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // de-DE uses a comma as its decimal mark. The test checks that 1.5 still parses and that
        // the spaced rotation 0, 16384, 0 gives a yaw of 16384 units, about π/2.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            UTPlayer player = new UTPlayer(new UTMessage("PLR {Id p} {Name A} {Team 0} {Location 1.5,0,0} {Rotation 0, 16384, 0}"), 10);
            Assert.Equal(1.5, player.location[0]);
            Assert.Equal(Math.PI / 2, player.rot[1], 3);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void WideMapFitsATallPanel()
    {
        string file = Path.Combine(Path.GetTempPath(), "wide.png");
        using (Bitmap image = new Bitmap(100, 50))
        {
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(Color.Red);
            image.Save(file);
        }
        // The spec reads name : file : centre : ratio. The 100x50 image in a 300x200 panel scales
        // by width, a factor of 3, to 300x150. Centred vertically, that leaves 25-pixel bands, so
        // (150,100) is red and (150,10) is not.
        using (UTMap map = new UTMap(new MapInfo("wide : " + file + " : 50,25 : 1")))
        using (Bitmap panel = new Bitmap(300, 200))
        {
            map.Size = panel.Size;
            map.DrawToBitmap(panel, new Rectangle(Point.Empty, panel.Size));
            Assert.Equal(Color.Red.ToArgb(), panel.GetPixel(150, 100).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), panel.GetPixel(150, 10).ToArgb());
        }
    }

    [Fact]
    public void JoinWithNanosecondsWaitsThatLong()
    {
        SupportClass.ThreadClass sleeper = new SupportClass.ThreadClass(() => Thread.Sleep(2000));
        sleeper.Start();
        Stopwatch watch = Stopwatch.StartNew();
        // Join(0, 1000000) means 0 ms plus one million nanoseconds, which is 1 ms. The call must
        // return long before the 2-second sleep ends.
        sleeper.Join(0, 1000000);
        Assert.True(watch.ElapsedMilliseconds < 1000);
    }

    [Fact]
    public void GraphicsOfAControlDrawWithItsForeColour()
    {
        using (Form form = new Form())
        {
            form.ForeColor = Color.Red;
            form.Visible = true;
            // The pen and the brush taken from the form's Graphics should both carry the form's
            // ForeColor.
            Graphics g = SupportClass.GraphicsManager.manager.GetGraphics(form);
            Assert.Equal(Color.Red.ToArgb(), SupportClass.GraphicsManager.manager.GetPen(g).Color.ToArgb());
            Assert.Equal(Color.Red.ToArgb(), SupportClass.GraphicsManager.manager.GetBrush(g).Color.ToArgb());
        }
    }
}
