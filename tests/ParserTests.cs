/*
 * Parses single server lines with UTMessage directly, with no connection. Keys come back
 * lower-cased, missing values read as "NONE" or -1, values of the wrong form throw, and a line
 * that cannot be parsed has the type "NONE".
 */
using Xunit;

namespace UTRemoteBot.Tests
{
    /// <summary>
    /// The library's parser of server lines, which every bot job rests on.
    /// </summary>
    public class ParserTests
    {
        [Fact]
        public void KeysAndValuesOfABracedMessage()
        {
            UTMessage message = new UTMessage("PLR {Id DM-Deck16.Bot1} {Name Other} {Team 2} {Health 87}");
            Assert.Equal("PLR", message.MessageType);
            // The first entry is null and the rest are lower-cased, yet lookups ignore case, as
            // "NAME" and "Health" show.
            Assert.Equal(new[] { null, "id", "name", "team", "health" }, message.Keys);
            Assert.Equal("Other", message.GetStringValue("NAME"));
            Assert.Equal(87, message.GetIntValue("Health"));
            Assert.Equal("NONE", message.GetStringValue("Weapon"));
            Assert.Equal(-1, message.GetIntValue("Armour"));
        }

        [Fact]
        public void SublistKeysRunToTheClosingBraceOrTheLastKey()
        {
            UTMessage scores = new UTMessage("GAM {TeamScores {0 1}} {PlayerScores {Bot1 3} {Bot2 1}}");
            // The sublist keys are the keys nested inside PlayerScores, lower-cased; a key holding
            // a plain value, like Bot2, has none.
            Assert.Equal(new[] { "bot1", "bot2" }, scores.GetSublistKeys("PlayerScores"));
            Assert.Empty(scores.GetSublistKeys("Bot2"));
        }

        [Fact]
        public void VectorValue()
        {
            UTMessage message = new UTMessage("SLF {Location 1.5,-20,300} {Rotation 7}");
            Assert.Equal(new UTVector(1.5f, -20, 300), message.GetVector3Value("location"));
            // A single number reads as -1,-1,-1, while three non-numbers throw, as the last test
            // shows.
            Assert.Equal(new UTVector(-1, -1, -1), message.GetVector3Value("Rotation"));
        }

        [Fact]
        public void SynchronousAndAsynchronousTypes()
        {
            // The lines of an update batch, BEG through END, count as synchronous; NFO, SINV,
            // pickups, damage and FIN do not.
            foreach (string line in new[] { "BEG {Time 1}", "SLF {Id a}", "PLR {Id a}", "NAV {Id a}", "INV {Id a}", "GAM {PlayerScores}", "END {Time 1}" })
                Assert.True(new UTMessage(line).IsSynchronous, line);
            foreach (string line in new[] { "NFO {Level DM-Deck16}", "SINV {Id a}", "AIN {Id a}", "DAM {Damage 1}", "FIN {Time 1}" })
                Assert.False(new UTMessage(line).IsSynchronous, line);
            Assert.Equal("NONE", new UTMessage("FIN").MessageType);
            // A line without braces, or with an unclosed one, parses to the type "NONE".
            Assert.Equal("NONE", new UTMessage("END {Time 1").MessageType);
        }

        [Fact]
        public void ValueOfTheWrongTypeThrows()
        {
            UTMessage message = new UTMessage("DAM {Damage lots} {Direction a,b,c} {Time soon} {Fell maybe}");
            Assert.Throws<UTAttributeTypeException>(() => message.GetIntValue("Damage"));
            Assert.Throws<UTAttributeTypeException>(() => message.GetVector3Value("Direction"));
            Assert.Throws<UTAttributeTypeException>(() => message.GetFloatValue("Time"));
            Assert.Throws<UTAttributeTypeException>(() => message.GetBoolValue("Fell"));
        }
    }
}
