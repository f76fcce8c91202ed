/*
 * Tests the generated shell script, and a save-and-load round trip of a Firewall through
 * BinaryFormatter with FirewallBinder.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class FirewallJobTests
    {
        internal static string Script(Firewall fw)
        {
            // Builder.BuildFirewall writes to a path, so the script goes through a temporary file
            // that is read back and then deleted.
            string file = Path.GetTempFileName();
            Builder.BuildFirewall(fw, file);
            string text = File.ReadAllText(file);
            File.Delete(file);
            return text;
        }

        [Fact]
        public void BlankFirewallScriptDropsEveryBuiltInFilterChainAndLabelsLocalhost()
        {
            string script = Script(new Firewall());

            Assert.Contains("DEFPOLICY=\"DROP\"", script);
            foreach (string chain in new[] { "INPUT", "OUTPUT", "FORWARD" })
                Assert.Contains("$IPTABLES -t filter -P " + chain + " DROP", script);
            Assert.Contains("localhost=\"127.0.0.1/32\"", script);
        }

        [Fact]
        public void SavedFirewallLoadsBackWithTheSameRulesAndScript()
        {
            Firewall fw = new Firewall();
            ZoneIpv4 lan = new ZoneIpv4();
            lan.Name = "LAN";
            lan.DigitIP[0] = 192;
            lan.DigitIP[1] = 168;
            lan.DigitIP[2] = 1;
            lan.Prefix = 24;
            fw.AddHost(lan);
            fw.CreateUserChain(Tables.FILTER, "SSH");
            TCPMatch ssh = new TCPMatch();
            ssh.DestinationPort = 22;
            fw.AddFilterCatchingRuleWithSpecificMatch("SSH", ssh);
            GenericMatch fromLan = new GenericMatch();
            fromLan.Source = lan;
            fw.AddFilterMatchingRule("SSH", fromLan);

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, fw);
            stream.Position = 0;
            formatter.Binder = new FirewallBinder();
            // The binder is set only after serializing. It applies to Deserialize and lets through
            // the firewall library's types and Hashtables.
            Firewall loaded = (Firewall)formatter.Deserialize(stream);

            Assert.Equal(fw.ToString(), loaded.ToString());
            Assert.Contains("-N SSH", loaded.ToString());
            // Both the rule text and the whole built script must match, not just the chain list.
            Assert.Equal(Script(fw), Script(loaded));

            stream = new MemoryStream();
            formatter.Serialize(stream, new System.Collections.ArrayList());
            stream.Position = 0;
            // The formatter keeps its binder, so an ArrayList, which is neither a Hashtable nor a
            // type in the firewall library's assembly, is refused with SerializationException.
            Assert.Throws<SerializationException>(() => formatter.Deserialize(stream));
        }
    }
}
