/*
 * Builds RemoteBots the way the program does, exposes their protected map, state, self and
 * commands, and records each event callback as a short string such as "WAL 1,2,3 0,1,0". Tests
 * synchronise on PerformActions: each call signals an event that Until waits on before checking
 * its condition. The assembly runs tests one at a time because each test's server binds the fixed
 * ports 3000 and 3001.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UTRemoteBot.Tests
{
    /// <summary>
    /// A bot made as Starter makes its own, which shows what it holds and records each callback.
    /// </summary>
    public class TestBot : RemoteBot
    {
        /// <summary>
        /// The bot's own console, where it prints its connection messages and score table.
        /// </summary>
        public readonly SafeWriter Text;
        List<string> events = new List<string>();
        /// <summary>
        /// Auto-reset, so each Set releases a single wait; Until calls Reset first so that a signal
        /// left over from an earlier cycle does not count.
        /// </summary>
        AutoResetEvent acted = new AutoResetEvent(false);

        /// <summary>
        /// Every bot gets the same skin, White colour, localhost and High output; the name is the
        /// only thing a test chooses.
        /// </summary>
        TestBot(string name, SafeWriter text)
            : base(name, BotSkin.MakuHuman, BotColour.White, "localhost", text, OutputLevel.High)
        {
            Text = text;
        }

        public TestBot(string name) : this(name, new SafeWriter()) { }

        public UTMap Map { get { return LevelMap; } }
        public GameState State { get { return CurrentGameState; } }
        public UTBotSelfState Me { get { return Self; } }
        public BotCommands Commands { get { return BotCommands; } }

        /// <summary>
        /// Waits, cycle after cycle, until the condition holds just after PerformActions, so that
        /// the state read then is whole until the next cycle.
        /// </summary>
        public void Until(Func<bool> condition)
        {
            // Up to 30 cycles, each allowed 5 seconds; the server updates every half second, so a
            // condition that comes true normally does so within about 15 seconds.
            for (int i = 0; i < 30; i++)
            {
                acted.Reset();
                Assert.True(acted.WaitOne(5000), "no message cycle");
                if (condition())
                    return;
            }
            // Checked once more so that a timeout fails the test instead of returning quietly.
            Assert.True(condition());
        }

        public void UntilEvent(string text)
        {
            // The list is locked here and in Add because callbacks add to it while the test reads
            // it.
            Until(() => { lock (events) return events.Contains(text); });
        }

        protected override void PerformActions()
        {
            acted.Set();
        }

        void Add(params object[] values)
        {
            lock (events)
                events.Add(string.Join(" ", values));
        }

        protected override void PickedUpItem(UTItem item) { Add("AIN", item.IsItem(WeaponType.ShockRifle)); }
        protected override void HitWall(UTVector location, UTVector normal) { Add("WAL", location, normal); }
        protected override void HitLedge(UTVector location, bool falling) { Add("FALL", location, falling); }
        protected override void BumpedActor(string id, UTVector location) { Add("BMP", id, location); }
        protected override void HeardPickup(string id, UTVector location) { Add("HRP", id, location); }
        protected override void HeardNoise(string id, UTVector location) { Add("HRN", id, location); }
        protected override void IncomingProjectile(float time, UTVector from) { Add("PRJ", time, from); }
        protected override void AnotherBotDied(string dead, string killer, string type) { Add("KIL", dead, killer, type); }
        protected override void WasKilled(string killer, string type) { Add("DIE", killer, type); }
        protected override void TookDamage(int amount, string type, string instigator, UTVector from) { Add("DAM", amount, type, "[" + instigator + "]", from); }
        protected override void ShotAnotherBot(string id, int amount, string type) { Add("HIT", id, amount, type); }
        protected override void NewGlobalChatMessage(string message) { Add("VMS", message); }
        /// <summary>
        /// Each path entry is written as its id and location, in the same form the tests build from
        /// the server's PTH line.
        /// </summary>
        protected override void PathReceieved(string id, UTNavPoint[] path) { Add("PTH", id, string.Join(" ", Array.ConvertAll(path, p => p.ID + " " + p.Location))); }
    }

    /// <summary>
    /// A console that a test reads while other threads write to it.
    /// </summary>
    public class SafeWriter : StringWriter
    {
        /// <summary>
        /// All three Write overloads and ToString take the same lock, so a read never sees half of
        /// a write.
        /// </summary>
        public override void Write(char value) { lock (this) base.Write(value); }
        public override void Write(string value) { lock (this) base.Write(value); }
        public override void Write(char[] buffer, int index, int count) { lock (this) base.Write(buffer, index, count); }
        public override string ToString() { lock (this) return base.ToString(); }

        public void Until(string text)
        {
            // Polls for the text, then asserts so that a timeout fails showing what was written.
            Wait(() => ToString().Contains(text));
            Assert.Contains(text, ToString());
        }

        /// <summary>
        /// Waits up to ten seconds for the condition; pause, if given, runs before each 100 ms sleep.
        /// </summary>
        public static void Wait(Func<bool> condition, Action pause = null)
        {
            for (int i = 0; i < 100 && !condition(); i++)
            {
                pause?.Invoke();
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }
    }
}
