/*
 * Checks both paths of JsonToDictionarySerializer by round trips: Json.NET into nested
 * dictionaries, and the typed Serialize/Deserialize pair. It also checks that
 * StringToLanterexVersionConverter parses version strings and prints them back unchanged.
 */
using System.Collections.Generic;
using Lanterex.GlobalMessaging.Base.Utility;
using Xunit;

namespace RENRILIA.Tests.Lanterex.GlobalMessaging.Base
{
    public class JsonAndVersionTests
    {
        [Fact]
        public void JsonDotNetRoundTripsNestedObjects()
        {
            var dictionary = JsonToDictionarySerializer.JsonDotNetDeserialize(
                "{\"Model\":\"IPL Pro\",\"Network\":{\"Port\":23,\"Dhcp\":true}}");

            Assert.Equal("IPL Pro", dictionary["Model"]);
            // The nested object comes back as a dictionary of its own, not as a Json.NET token.
            var network = Assert.IsAssignableFrom<IDictionary<string, object>>(dictionary["Network"]);
            // Json.NET reads whole numbers as Int64, so the port is 23L; comparing it with the int
            // 23 would fail.
            Assert.Equal(23L, network["Port"]);

            var json = JsonToDictionarySerializer.JsonDotNetSerialize(dictionary);
            // The output matches the input text exactly, so key order is kept and no whitespace is
            // added.
            Assert.Equal("{\"Model\":\"IPL Pro\",\"Network\":{\"Port\":23,\"Dhcp\":true}}", json);
        }

        [Fact]
        public void DataContractRoundTripsNestedDictionaries()
        {
            var value = new Dictionary<string, Dictionary<string, string>>
            {
                ["Network"] = new Dictionary<string, string> { ["Host"] = "127.0.0.1" }
            };

            var json = JsonToDictionarySerializer.Serialize(value);
            var back = JsonToDictionarySerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(json);

            Assert.Equal("127.0.0.1", back["Network"]["Host"]);
            // Text that is not JSON gives null rather than an exception.
            Assert.Null(JsonToDictionarySerializer.Deserialize<Dictionary<string, string>>("not json"));
        }

        [Fact]
        public void VersionStringRoundTrips()
        {
            // The trailing asterisk sets IsRunning, "1.02.0005" gives Version 1.2.5, and what
            // follows the first hyphen, "beta-Rev1", is the tag.
            var version = StringToLanterexVersionConverter.ToLanterexVersion("1.02.0005-beta-Rev1*");

            Assert.True(version.IsRunning);
            Assert.Equal(new System.Version(1, 2, 5), version.Version);
            Assert.Equal("beta-Rev1", version.VersionTag);
            // ToString gives the zero-padded text back here, while the four-part case below comes
            // back unpadded, so the printed form follows the shape of the version.
            Assert.Equal("1.02.0005-beta-Rev1*", version.ToString());
            // An empty string parses to null.
            Assert.Null(StringToLanterexVersionConverter.ToLanterexVersion(""));
        }

        [Fact]
        public void FourPartVersionStringRoundTrips()
        {
            var version = StringToLanterexVersionConverter.ToLanterexVersion("1.2.0.1-beta-Rev2");

            Assert.Equal(new System.Version(1, 2, 0, 1), version.Version);
            Assert.Equal("1.2.0.1-beta-Rev2", version.ToString());
        }

        [Fact]
        public void TaggedVersionWithMiscInfoButNoDateRoundTrips()
        {
            // The space and the parenthesised text go to MiscInfo; with no date among them,
            // InstalledDateTime stays null.
            var version = StringToLanterexVersionConverter.ToLanterexVersion("1.02.0005-beta (Custom Version)");

            Assert.Null(version.InstalledDateTime);
            Assert.Equal("(Custom Version)", version.MiscInfo);
            Assert.Equal("1.02.0005-beta (Custom Version)", version.ToString());
        }
    }
}
