// A stand-in for the game server, not the real server. It serves the level of a world file to map
// clients on port 3001 and plays the bots that join on port 3000, answering from its own state and
// from what the bots send; the game's own events are typed on its standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace Stubs
{
    /// <summary>
    /// A stand-in for the game server: the world of one level, the bots in it, and their connections.
    /// </summary>
    public class GameServer
    {
        /// <summary>
        /// A nav point or item of the world, or a bot: its id, location and the line that shows it
        /// in each update (NAV as in the world, an item's SINV sent as INV).
        /// </summary>
        class Point
        {
            public string Id, Line;
            public double[] Location;
        }

        /// <summary>
        /// A bot that has joined with INIT, and where it runs to.
        /// </summary>
        class Bot : Point
        {
            public string Name;
            public int Team;
            public double Yaw;
            public double[] Target, Velocity = new double[3];
            public StreamWriter Output;
        }

        string level;
        string[] world;
        List<Point> navs = new List<Point>(), items = new List<Point>();
        /// <summary>
        /// The bots in the game; every change of state is made under its lock.
        /// </summary>
        List<Bot> bots = new List<Bot>();
        List<TcpClient> clients = new List<TcpClient>();
        TextWriter log;
        TcpListener mapListener, gameListener;
        int joined;
        bool running = true;
        DateTime start = DateTime.Now;

        /// <summary>
        /// Loads the world: one NAV or SINV line per point; the level is the file's name.
        /// </summary>
        public GameServer(string worldFile, TextWriter log)
        {
            level = Path.GetFileNameWithoutExtension(worldFile);
            world = File.ReadAllLines(worldFile);
            foreach (string line in world)
                (line.StartsWith("NAV") ? navs : items).Add(new Point { Id = Get(line, "Id"), Location = Vector(Get(line, "Location")),
                    Line = line.StartsWith("SINV") ? "INV" + line.Substring(4) : line });
            this.log = log;
        }

        /// <summary>
        /// Starts the stand-in from the world file beside it; each line typed is sent to every bot.
        /// </summary>
        public static void Main(string[] args)
        {
            GameServer server = new GameServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DM-Deck16.txt"), Console.Out);
            server.Start();
            Console.WriteLine("Game server stand-in: " + server.level + " on ports 3001 (map) and 3000 (game). Lines typed here go to every bot.");
            for (string line; (line = Console.ReadLine()) != null; )
                server.Broadcast(line);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            mapListener = Listen(3001, MapClient);
            gameListener = Listen(3000, GameClient);
        }

        /// <summary>
        /// Closes the ports and every connection.
        /// </summary>
        public void Stop()
        {
            running = false;
            mapListener.Stop();
            gameListener.Stop();
            lock (bots)
                foreach (TcpClient client in clients)
                    client.Close();
        }

        /// <summary>
        /// Sends a line, as it is, to every bot in the game.
        /// </summary>
        public void Broadcast(string line)
        {
            lock (bots)
                foreach (Bot bot in bots)
                    Send(bot, line);
        }

        TcpListener Listen(int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(IPAddress.Any, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Run(() =>
            {
                while (running)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (bots)
                        clients.Add(client);
                    Run(() => serve(client));
                }
            });
            return listener;
        }

        /// <summary>
        /// Port 3001: the level and its world, then a snapshot of the players and items every half second.
        /// </summary>
        void MapClient(TcpClient client)
        {
            StreamWriter output = Writer(client);
            output.WriteLine("NFO {Gametype BotDeathMatch} {Level " + level + "}");
            foreach (string line in world)
                output.WriteLine(line);
            output.WriteLine("END {Time " + Time() + "}");
            while (running)
            {
                Thread.Sleep(500);
                List<string> lines = new List<string> { "BEG {Time " + Time() + "}" };
                lock (bots)
                {
                    foreach (Bot bot in bots)
                        lines.Add("PLR" + Player(bot));
                    foreach (Point item in items)
                        lines.Add(item.Line);
                }
                lines.Add("END {Time " + Time() + "}");
                // Throws once the client has gone, which ends this thread.
                output.WriteLine(string.Join("\r\n", lines));
            }
        }

        /// <summary>
        /// Port 3000: one bot, which joins with INIT; every line it sends is printed and answered.
        /// </summary>
        void GameClient(TcpClient client)
        {
            StreamWriter output = Writer(client);
            output.WriteLine("NFO {Gametype BotDeathMatch} {Level " + level + "} {FragLimit 10}");
            StreamReader input = new StreamReader(client.GetStream());
            Bot bot = null;
            try
            {
                for (string line; (line = input.ReadLine()) != null; )
                    lock (bots)
                    {
                        if (bot == null && line.StartsWith("INIT"))
                        {
                            bot = new Bot { Id = level + ".Bot" + joined++, Name = Get(line, "NAME"), Team = int.Parse(Get(line, "TEAM")),
                                Location = (double[])navs[0].Location.Clone(), Output = output };
                            bots.Add(bot);
                            Run(() => Play(bot));
                        }
                        log.WriteLine((bot == null ? "?" : bot.Name) + ": " + line);
                        if (bot != null)
                            Command(bot, line);
                    }
            }
            finally
            {
                lock (bots)
                    bots.Remove(bot);
                client.Close();
                if (bot != null)
                    log.WriteLine(bot.Name + " left the game.");
            }
        }

        /// <summary>
        /// Every half second: moves the bot and sends it what it sees, until it leaves.
        /// </summary>
        void Play(Bot self)
        {
            while (true)
            {
                Thread.Sleep(500);
                lock (bots)
                {
                    if (!bots.Contains(self))
                        return;
                    Move(self);
                    List<string> lines = new List<string> { "BEG {Time " + Time() + "}",
                        "SLF" + Player(self) + " {Health 100} {CurrentAmmo 30} {Armor 0} {Firing 0}" };
                    // Damage, pickups and frags are not modelled: they are typed at the console.
                    string scores = "GAM {PlayerScores";
                    foreach (Bot bot in bots)
                    {
                        if (bot != self)
                            lines.Add("PLR" + Player(bot) + " {Reachable True}");
                        scores += " {" + bot.Id + " " + bot.Name + " 0}";
                    }
                    foreach (Point nav in navs)
                        lines.Add(nav.Line);
                    foreach (Point item in items)
                        lines.Add(item.Line);
                    lines.Add(scores + "}");
                    lines.Add("END {Time " + Time() + "}");
                    Send(self, string.Join("\r\n", lines));
                }
            }
        }

        /// <summary>
        /// Answers the commands that change the game; the others are only printed.
        /// </summary>
        void Command(Bot bot, string line)
        {
            string command = line.Split(' ')[0].ToLowerInvariant();
            if (command == "runto" || command == "strafe")
                bot.Target = Get(line, "location") != null ? Vector(Get(line, "location")) : Find(Get(line, "target"));
            else if (command == "stop")
                bot.Target = null;
            else if (command == "getpath")
            {
                Point from = Nearest(bot.Location), to = Nearest(Vector(Get(line, "location")));
                string path = "PTH {Id " + Get(line, "id") + "} {0 " + from.Id + " " + Vector(from.Location) + "}";
                if (to != from)
                    path += " {1 " + to.Id + " " + Vector(to.Location) + "}";
                Send(bot, path);
            }
            else if (command == "message")
                foreach (Bot other in bots)
                    Send(other, "VMS {String " + Get(line, "text") + "}");
        }

        /// <summary>
        /// Moves the bot toward its target, at most 200 units a half second, and faces it that way.
        /// </summary>
        static void Move(Bot bot)
        {
            bot.Velocity = new double[3];
            if (bot.Target == null)
                return;
            double step = Math.Min(1, 200 / Distance(bot.Location, bot.Target));
            for (int i = 0; i < 3; i++)
            {
                bot.Velocity[i] = (bot.Target[i] - bot.Location[i]) * step * 2;
                bot.Location[i] += bot.Velocity[i] / 2;
            }
            if (bot.Velocity[0] != 0 || bot.Velocity[1] != 0)
                bot.Yaw = Math.Atan2(bot.Velocity[1], bot.Velocity[0]) / (2 * Math.PI) * 65535;
            if (step == 1)
                bot.Target = null;
        }

        /// <summary>
        /// The location of the nav point, item or bot with this id, or null if there is none.
        /// </summary>
        double[] Find(string id)
        {
            foreach (List<Point> points in new[] { navs, items, bots.ConvertAll(b => (Point)b) })
                foreach (Point point in points)
                    if (string.Equals(point.Id, id, StringComparison.OrdinalIgnoreCase))
                        return (double[])point.Location.Clone();
            return null;
        }

        Point Nearest(double[] location)
        {
            Point nearest = navs[0];
            foreach (Point nav in navs)
                if (Distance(nav.Location, location) < Distance(nearest.Location, location))
                    nearest = nav;
            return nearest;
        }

        static string Player(Bot bot)
        {
            return " {Id " + bot.Id + "} {Name " + bot.Name + "} {Team " + bot.Team + "} {Location " + Vector(bot.Location)
                + "} {Rotation 0," + (int)bot.Yaw + ",0} {Velocity " + Vector(bot.Velocity) + "} {Weapon Enforcer}";
        }

        /// <summary>
        /// The value of "{key value}" in a line, ignoring the key's case, or null.
        /// </summary>
        static string Get(string line, string key)
        {
            Match match = Regex.Match(line, @"\{" + key + @" ([^}]*)\}", RegexOptions.IgnoreCase);
            return match.Success ? match.Groups[1].Value : null;
        }

        static double[] Vector(string text)
        {
            return Array.ConvertAll(text.Split(','), x => double.Parse(x, CultureInfo.InvariantCulture));
        }

        static string Vector(double[] v)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", v[0], v[1], v[2]);
        }

        static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));
        }

        string Time()
        {
            return (DateTime.Now - start).TotalSeconds.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static StreamWriter Writer(TcpClient client)
        {
            StreamWriter output = new StreamWriter(client.GetStream());
            output.NewLine = "\r\n";
            output.AutoFlush = true;
            return output;
        }

        /// <summary>
        /// Sends a line to a bot; one that has gone is dropped by its own connection's thread.
        /// </summary>
        static void Send(Bot bot, string line)
        {
            try
            {
                bot.Output.WriteLine(line);
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Runs work on a background thread, which a closed connection or a stopped server ends.
        /// </summary>
        static void Run(ThreadStart work)
        {
            Thread thread = new Thread(() =>
            {
                try { work(); }
                catch (IOException) { }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                catch (InvalidOperationException) { }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
