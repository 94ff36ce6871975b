/*
 * Runs library bots against a local GameServer built from the DM-Deck16 world, with a fresh server
 * for each test because xUnit makes a new instance of this class per test. The server prints each
 * line a bot sends into log as "Name: line", and logs "Name left the game." when a connection
 * ends. So log.Until checks what reached the server, while TestBot.Until and UntilEvent check what
 * a bot made of the server's half-second updates. Broadcast injects events the server never makes
 * on its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Stubs;
using Xunit;

namespace UTRemoteBot.Tests
{
    /// <summary>
    /// Bots against the game server's stand-in on localhost, one job a test.
    /// </summary>
    public class BotTests : IDisposable
    {
        /// <summary>
        /// The server names the level after this file, which is why every id expected below starts
        /// with "DM-Deck16.".
        /// </summary>
        public static readonly string World = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DM-Deck16.txt");
        /// <summary>
        /// The server's connection threads write here while the test reads it.
        /// </summary>
        SafeWriter log = new SafeWriter();
        GameServer server;
        List<TestBot> bots = new List<TestBot>();

        public BotTests()
        {
            server = new GameServer(World, log);
            server.Start();
        }

        public void Dispose()
        {
            foreach (TestBot bot in bots)
                bot.DisconnectFromServer();
            // Stop closes both listeners and every accepted connection; ReuseAddress on the
            // listeners lets the next test's server bind the same two ports.
            server.Stop();
        }

        /// <summary>
        /// Starts the bots side by side and waits until each sees itself and all of them.
        /// </summary>
        TestBot[] Join(params string[] names)
        {
            // Each constructor runs on its own task so the bots connect side by side; Result
            // blocks until all of them have returned.
            TestBot[] joined = Task.WhenAll(names.Select(name => Task.Run(() => new TestBot(name)))).Result;
            bots.AddRange(joined);
            foreach (TestBot bot in joined)
                bot.Until(() => bot.Me.Name != null && bot.State.CurrentScores.Count == names.Length);
            return joined;
        }

        [Fact]
        public void BotProgramStartsAndJoins()
        {
            TextWriter console = Console.Out;
            TextReader keys = Console.In;
            SafeWriter text = new SafeWriter();
            Console.SetOut(text);
            // Two empty lines, then end of input, are the program's keyboard; the console is put
            // back in finally so later tests do not write into this SafeWriter.
            Console.SetIn(new StringReader("\n\n"));
            try
            {
                Starter.Main(new[] { "localhost" });
            }
            finally
            {
                Console.SetOut(console);
                Console.SetIn(keys);
            }
            string dashes = new string('-', 26) + Environment.NewLine;
            Assert.Contains(dashes + "  UT Remote Bot: UserBot" + Environment.NewLine + dashes, text.ToString());
            Assert.Contains("Connection Established.", text.ToString());
            // Only the start of INIT is matched, so the BOTID value that follows is left open.
            Assert.Contains("UserBot: INIT {TEAM 255} {NAME UserBot} {SKIN 22} {BOTID ", log.ToString());
            // The server logs this from GameClient's finally block once the program has closed its
            // connection.
            log.Until("UserBot left the game.");
        }

        [Fact]
        public void BotSeesItsWorld()
        {
            TestBot[] two = Join("Alpha", "Beta");
            TestBot alpha = two[0];
            // Only the other bot counts: Play sends a PLR line, with Reachable True, for every bot
            // except the one it is updating.
            alpha.Until(() => alpha.State.PlayersVisible.Count == 1);
            UTBotSelfState self = alpha.Me;
            Assert.Equal("Alpha", self.Name);
            // The server starts each bot at a copy of its first nav point's location, the origin
            // in this world, and fixes health, ammo, armour and weapon in every SLF line.
            Assert.Equal(new UTVector(0, 0, 0), self.Location);
            Assert.Equal(100, self.Health);
            Assert.Equal(30, self.CurrentAmmo);
            Assert.Equal(0, self.Armour);
            Assert.Equal(WeaponType.Enforcer, self.Weapon);
            Assert.Equal(BotColour.White, self.Colour);
            GameState state = alpha.State;
            Assert.Equal(6, state.NavPointsVisible.Count);
            Assert.Equal(4, state.ItemsVisible.Count);
            UTBotOppState other = state.PlayersVisible[0];
            Assert.Equal("Beta", other.Name);
            Assert.Equal(two[1].Me.ID, other.ID);
            Assert.True(other.IsReachable);
            Assert.Equal(2, state.CurrentScores.Count);
            Assert.Equal("Beta", state.GetBotNameFromID(other.ID));
            Assert.True(state.IsBot(self.ID));
            Assert.False(state.IsBot("DM-Deck16.PathNode0"));
        }

        [Fact]
        public void CommandsReachTheServer()
        {
            TestBot bot = Join("Runner")[0];
            BotCommands commands = bot.Commands;
            UTNavPoint node = bot.Map.NavPoints[1];
            // The server finds PathNode1 at 1600,0,0 and moves the bot at most 200 units an
            // update, each step being 200/1600 of the gap. So x reads 200, 400 and so on, and the
            // eighth update, with 200 left, lands exactly on 1600 and clears the target, about
            // four seconds in and well within Until's 30 cycles.
            commands.RunTo(node);
            log.Until("Runner: runto {target DM-Deck16.PathNode1}");
            bot.Until(() => bot.Me.Location.X > 0);
            Assert.True(bot.Me.Location.X < 1600);
            bot.Until(() => bot.Me.Location.Equals(node.Location));

            commands.GetPathTo("p1", "DM-Deck16.PathNode2");
            // The library sends the node's location; the server answers with the nav point nearest
            // the bot, PathNode1 where it now stands, and the one nearest 1600,1600,0, and
            // PathReceieved records both.
            bot.UntilEvent("PTH p1 DM-Deck16.PathNode1 1600,0,0 DM-Deck16.PathNode2 1600,1600,0");
            commands.GetPathTo("p0", "DM-Deck16.Nowhere");

            UTVector spot = new UTVector(1, 2, 3);
            // Each pair is the exact line the server should log and the call that sends it; the
            // first line was already sent above, so its action is null. Angles become units of
            // 65535 a full turn, truncated: 90 degrees is 16383.75, logged as 16383.
            var sent = new (string, Action)[]
            {
                ("getpath {location 1600,1600,0} {id p1}", null),
                ("getpath {location 1,2,3} {id p2}", () => commands.GetPathTo("p2", spot)),
                ("getpath {location 1600,0,0} {id p3}", () => commands.GetPathTo("p3", node)),
                ("shoot {location 1,2,3} {alt False}", () => commands.Shoot(spot, false)),
                ("shoot {location 1,2,3} {target DM-Deck16.Bot9} {alt True}", () => commands.Shoot(spot, "DM-Deck16.Bot9", true)),
                ("shoot {location 1600,0,0} {target DM-Deck16.PathNode1} {alt False}", () => commands.Shoot(node, false)),
                ("runto {target DM-Deck16.PathNode2}", () => commands.RunTo("DM-Deck16.PathNode2")),
                ("runto {location 1,2,3}", () => commands.RunTo(spot)),
                ("strafe {location 1,2,3} {target DM-Deck16.Bot9}", () => commands.StrafeTo(spot, "DM-Deck16.Bot9")),
                ("strafe {location 1,2,3} {focus 1600,0,0}", () => commands.StrafeTo(spot, node.Location)),
                ("strafe {location 1600,0,0} {target DM-Deck16.PathNode1}", () => commands.StrafeTo(node, node)),
                ("stop", () => commands.StopMovement()),
                ("stopshoot", () => commands.StopShooting()),
                ("rotate {amount 16383}", () => commands.RotateBy(90)),
                ("turnto {target DM-Deck16.Bot9}", () => commands.RotateTo("DM-Deck16.Bot9")),
                ("turnto {rotation 0,8191,0}", () => commands.RotateTo(45)),
                ("turnto {Location 1,2,3}", () => commands.RotateTo(spot)),
                ("turnto {target DM-Deck16.PathNode1}", () => commands.RotateTo(node)),
                ("changeweapon {best}", () => commands.ChangeWeapon()),
                ("jump", () => commands.Jump()),
                ("victory", () => commands.PerformVictoryDance()),
                ("setwalk {walk True}", () => commands.SetWalk(true)),
            };
            foreach (var (line, command) in sent)
            {
                command?.Invoke();
                // The trailing newline makes the match a whole line, so "Runner: stop" cannot be
                // met by "Runner: stopshoot".
                log.Until("Runner: " + line + Environment.NewLine);
            }
            // Lines of one connection are logged in order, so once the last line above is logged,
            // any request sent for the unknown p0 would already be there.
            Assert.DoesNotContain("{id p0}", log.ToString());
        }

        [Fact]
        public void CommaDecimalCultureAndLongLinesKeepTheServersValues()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma; setting the default as well reaches threads
            // started afterwards, while the server formats with the invariant culture, so values
            // must still cross with points.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                TestBot bot = Join("Local")[0];
                string path = "", nodes = "";
                for (int i = 0; i < 30; i++)
                {
                    // Thirty entries such as "{0 DM-Deck16.PathNode0 0.5,2,3}" make one PTH line
                    // of over a thousand characters.
                    path += " {" + i + " DM-Deck16.PathNode" + i + " " + i + ".5,2,3}";
                    nodes += " DM-Deck16.PathNode" + i + " " + i + ".5,2,3";
                }
                server.Broadcast("PTH {Id far}" + path);
                bot.UntilEvent("PTH far" + nodes);
                bot.Commands.RunTo(new UTVector(1.5f, 2, 3));
                log.Until("Local: runto {location 1.5,2,3}" + Environment.NewLine);
                // 1.5,2,3 is within 200 units of the origin, so the server's first move lands on
                // it exactly.
                bot.Until(() => bot.Me.Location.Equals(new UTVector(1.5f, 2, 3)));
            }
            finally
            {
                // Null restores the default culture for threads that later tests start.
                CultureInfo.DefaultThreadCurrentCulture = null;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void PickedUpWeaponIsChangedToByItsId()
        {
            TestBot bot = Join("Picker")[0];
            // Before the rifle is held this sends nothing: the last assertion finds a single
            // changeweapon line.
            bot.Commands.ChangeWeapon(WeaponType.ShockRifle);
            server.Broadcast("AIN {Id DM-Deck16.ShockRifle0}");
            bot.UntilEvent("AIN True");
            Assert.True(bot.Me.HasWeapon(WeaponType.ShockRifle));
            bot.Commands.ChangeWeapon(WeaponType.ShockRifle);
            // Once held, the weapon is chosen by the picked-up item's id.
            log.Until("Picker: changeweapon {DM-Deck16.ShockRifle0}" + Environment.NewLine);
            Assert.Single(log.ToString().Split('\n'), line => line.Contains("changeweapon"));
        }

        [Fact]
        public void MapQueriesOnTheLoadedMap()
        {
            UTMap map = Join("Seeker")[0].Map;
            Assert.Equal(6, map.NavPoints.Count);
            Assert.Equal(4, map.InvItems.Count);
            UTNavPoint start = map.GetNearestNavPoint();
            Assert.Equal("DM-Deck16.PathNode0", start.ID);
            // A point passed in is skipped: from PathNode0 the nearest is PathNode1, not the node
            // itself.
            Assert.Equal("DM-Deck16.PathNode1", map.GetNearestNavPoint(start).ID);
            Assert.Equal("DM-Deck16.PathNode5", map.GetNearestNavPoint(new UTVector(2300, -1900, 0)).ID);

            UTItemPoint rifle = map.GetNearestItemPoint();
            Assert.Equal("DM-Deck16.ShockRifle0", rifle.ID);
            Assert.Equal("DM-Deck16.ShockCore0", map.GetNearestItemPoint(rifle).ID);
            Assert.Equal("DM-Deck16.MedBox0", map.GetNearestItem(ItemType.Health).ID);
            Assert.Same(rifle, map.GetNearestItem(WeaponType.ShockRifle));
            // With the rifle skipped no shock rifle is left, just as a minigun is found nowhere in
            // this world.
            Assert.Null(map.GetNearestItem(WeaponType.ShockRifle, rifle));
            Assert.Null(map.GetNearestItem(WeaponType.Minigun));
            Assert.Equal("DM-Deck16.ShockCore0", map.GetNearestItem(AmmoType.ShockRifle).ID);
            Assert.Equal("DM-Deck16.MedBox0", map.GetNearestItem(HealthType.MediBox, new UTVector(-2000, 2000, 0)).ID);
            UTItemPoint pads = map.GetNearestItem(ArmourType.ThighPads);
            Assert.Equal("DM-Deck16.ThighPads0", pads.ID);
            Assert.Null(map.GetNearestItem(ArmourType.ThighPads, new UTVector(0, 0, 0), pads));
        }

        [Fact]
        public void TypedEventsReachTheirCallbacks()
        {
            TestBot bot = Join("Listener")[0];
            // Each key is a line as the server would send it, and each value is what the matching
            // TestBot callback records; Instigator NONE arrives empty, shown as "[]".
            var events = new Dictionary<string, string>
            {
                { "WAL {Id DM-Deck16.Wall} {Location 1,2,3} {Normal 0,1,0}", "WAL 1,2,3 0,1,0" },
                { "FALL {Fell True} {Location 4,5,6}", "FALL 4,5,6 True" },
                { "BMP {Id DM-Deck16.Bot7} {Location 7,8,9}", "BMP DM-Deck16.Bot7 7,8,9" },
                { "HRP {Player DM-Deck16.Bot7} {Location 1,1,1}", "HRP DM-Deck16.Bot7 1,1,1" },
                { "HRN {Id DM-Deck16.Bot8} {Location 2,2,2}", "HRN DM-Deck16.Bot8 2,2,2" },
                { "PRJ {Time 0.5} {Location 3,3,3}", "PRJ 0.5 3,3,3" },
                { "KIL {Id DM-Deck16.Bot7} {Killer DM-Deck16.Bot8} {DamageType Shock}", "KIL DM-Deck16.Bot7 DM-Deck16.Bot8 Shock" },
                { "DIE {Killer DM-Deck16.Bot8} {DamageType Flak}", "DIE DM-Deck16.Bot8 Flak" },
                { "DAM {Damage 20} {DamageType Shock} {Instigator NONE} {Direction 1,0,0}", "DAM 20 Shock [] 1,0,0" },
                { "DAM {Damage 5} {DamageType Bio} {Instigator DM-Deck16.Bot8} {Direction 0,1,0}", "DAM 5 Bio [DM-Deck16.Bot8] 0,1,0" },
                { "HIT {Id DM-Deck16.Bot7} {Damage 30} {DamageType Shock}", "HIT DM-Deck16.Bot7 30 Shock" },
            };
            foreach (string line in events.Keys)
                server.Broadcast(line);
            // The server answers a message command with a VMS line to every bot, the sender
            // included.
            bot.Commands.SendChatMessage("hello all");
            foreach (string seen in events.Values)
                bot.UntilEvent(seen);
            bot.UntilEvent("VMS hello all");
        }

        [Fact]
        public void GameOverPrintsScoresHighestFirstAndDisconnects()
        {
            TestBot[] two = Join("Winner", "Loser");
            string winner = two[0].Me.ID, loser = two[1].Me.ID;
            server.Broadcast("FIN {PlayerScores {" + winner + " Winner 10} {" + loser + " Loser 3}}");
            log.Until("Winner left the game.");
            string text = two[0].Text.ToString();
            // Counting from the heading, the third line is the first row: the id lower-cased and
            // padded to 40, the name padded to 20, the score, and *YOU* on the bot's own row.
            string[] table = text.Substring(text.IndexOf("End Of Game Scores Were:")).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(winner.ToLower().PadRight(40) + " " + "Winner".PadRight(20) + " 10     *YOU*", table[2]);
            Assert.Equal(loser.ToLower().PadRight(40) + " " + "Loser".PadRight(20) + " 3", table[3]);
        }

        [Fact]
        public void NoServerShutsTheBotDown()
        {
            // Nothing listens on port 3000, so the constructor returns having printed the failure,
            // and the bot has no commands object.
            server.Stop();
            TestBot bot = new TestBot("Lonely");
            Assert.Contains("The Connection Could Not Be Established", bot.Text.ToString());
            Assert.Contains("Shutting Down Bot.", bot.Text.ToString());
            Assert.Null(bot.Commands);
        }
    }
}
