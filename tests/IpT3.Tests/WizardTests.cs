/*
 * Tests Wizard.RuleBuilder, which turns a service template and a layout into a filter chain named
 * after the service. That chain holds catching rules and ACCEPT rules between pairs of zones. Test
 * firewalls are built from a fixed set of zone names through ZoneFirewall, and each layout fixes a
 * placement and an access policy. Wizard.RetrieveDevices is checked for the loopback host.
 */
using System;
using System.Collections;
using System.Linq;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class WizardTests
    {
        static ZoneIpv4 Zone(string name, int last, int prefix)
        {
            ZoneIpv4 zone = new ZoneIpv4();
            zone.Name = name;
            zone.DigitIP = new[] { 10, 0, 0, last };
            zone.Prefix = prefix;
            return zone;
        }

        static Firewall ZoneFirewall(params string[] names)
        {
            Firewall fw = new Firewall();
            int last = 1;
            foreach (string name in names)
                fw.AddHost(Zone(name, last++, name.StartsWith("IF") ? 32 : 24));
            return fw;
        }

        static readonly string[] AllZones = { "LAN", "IFLAN", "IFLO", "DMZ", "IFDMZ", "INT", "IFINT" };

        static Wizard.SLayout Layout(Wizard.EPlacement placement, Wizard.EPolicy policy)
        {
            Wizard.SLayout layout = new Wizard.SLayout();
            layout.Placement = placement;
            layout.AccessPolicy = policy;
            // Starts with an empty client list; only the Protected test fills it.
            layout.ClientList = new Hashtable();
            return layout;
        }

        static string[] AcceptRules(Firewall fw, string chain)
        {
            return ((Chain)fw.FilterChains[chain]).MatchRules.Values.Cast<Rule>().Select(r => r.ToString()).ToArray();
        }

        static IService Template(string name)
        {
            // Templates are looked up by their display name in ServiceCompilation.getServices().
            return (IService)ServiceCompilation.getServices()[name];
        }

        [Theory]
        [InlineData(Wizard.EPlacement.Local, Wizard.EPolicy.Public, "LAN>IFLAN", "DMZ>IFDMZ", "ANY>IFINT", "IFLO>IFLO")]
        [InlineData(Wizard.EPlacement.Internal, Wizard.EPolicy.Public, "SRV>ANY", "DMZ>LAN", "ANY>IFINT", "IFLAN>SRV")]
        [InlineData(Wizard.EPlacement.External, Wizard.EPolicy.Public, "LAN>SRV", "DMZ>SRV")]
        [InlineData(Wizard.EPlacement.DMZ, Wizard.EPolicy.Public, "LAN>DMZ", "SRV>ANY", "ANY>IFINT", "IFDMZ>SRV")]
        [InlineData(Wizard.EPlacement.Local, Wizard.EPolicy.Private, "LAN>IFLAN")]
        public void RuleBuilderAcceptsEachClientBothWays(Wizard.EPlacement placement, Wizard.EPolicy policy, params string[] pairs)
        {
            Firewall fw = ZoneFirewall(AllZones);
            Wizard.RuleBuilder(fw, Template("SSH Service"), Layout(placement, policy), Zone("SRV", 9, 32), false);

            string[] rules = AcceptRules(fw, "SSH");
            // Each pair "X>Y" must appear as an ACCEPT from X to Y and from Y to X, and nothing
            // else may be in the chain. For Local and Public that is 4 pairs and 8 rules, and the
            // IFLO pair gives the same text twice.
            Assert.Equal(pairs.Length * 2, rules.Length);
            foreach (string[] pair in pairs.Select(p => p.Split('>')))
            {
                Assert.Contains("$IPTABLES -t filter -I SSH  -p all -s  $" + pair[0] + " -d  $" + pair[1] + " -j ACCEPT", rules);
                Assert.Contains("$IPTABLES -t filter -I SSH  -p all -s  $" + pair[1] + " -d  $" + pair[0] + " -j ACCEPT", rules);
            }
        }

        [Fact]
        public void ProtectedTakesOnlyTheClientsTheCallerLists()
        {
            Firewall fw = ZoneFirewall(AllZones);
            Wizard.SLayout layout = Layout(Wizard.EPlacement.Local, Wizard.EPolicy.Protected);
            Wizard.THEOneElement client = new Wizard.THEOneElement();
            client.host = (ZoneIpv4)fw.Hosts["DMZ"];
            client.Placement = Wizard.EPlacement.DMZ;
            layout.ClientList.Add("DMZ", client);

            // There is no server host here. The one listed DMZ client yields DMZ to IFDMZ in both
            // directions, hence two rules.
            Wizard.RuleBuilder(fw, Template("SSH Service"), layout, null, false);

            string[] rules = AcceptRules(fw, "SSH");
            Assert.Equal(2, rules.Length);
            Assert.Contains(rules, r => r.Contains("-s  $DMZ -d  $IFDMZ"));
        }

        [Theory]
        [InlineData("LAN", "IFLAN")]
        [InlineData("LAN", "IFLAN", "DMZ")]
        [InlineData("LAN", "IFLAN", "IFDMZ")]
        public void DmzPlacementWithoutDmzZonesThrows(params string[] zones)
        {
            // The cases have neither DMZ zone, only DMZ, and only IFDMZ, and DMZ placement throws
            // in each.
            Firewall fw = ZoneFirewall(zones);
            Assert.Throws<Exception>(() => Wizard.RuleBuilder(fw, Template("SSH Service"),
                Layout(Wizard.EPlacement.DMZ, Wizard.EPolicy.Public), Zone("SRV", 9, 32), false));
        }

        [Fact]
        public void EveryCatchingRuleOfTheHttpChainCarriesBothPorts()
        {
            Firewall fw = ZoneFirewall(AllZones);
            Wizard.RuleBuilder(fw, Template("Http/https/proxy service"), Layout(Wizard.EPlacement.Local, Wizard.EPolicy.Private), null, false);

            Rule[] catching = ((Chain)fw.FilterChains["HTTP"]).CatchRules.Values.Cast<Rule>().ToArray();
            // There are six jumps, and each lists 80 and 443 through multiport. The test allows
            // the two ports in either order.
            Assert.Equal(6, catching.Length);
            foreach (Rule rule in catching)
                Assert.Matches("-m multiport  --(source|destination)-port (80,443|443,80) +-j HTTP$", rule.ToString());

            clsService high = new clsService();
            high.ServiceName = "HIGH";
            // A custom service with two TCP ports in one comma-separated string gets its own chain
            // named after ServiceName, with multiport catching rules.
            high.Ports.Add(Protocol.TCP, "8080,40000");
            Wizard.RuleBuilder(fw, high, Layout(Wizard.EPlacement.Local, Wizard.EPolicy.Private), null, false);
            Assert.All(((Chain)fw.FilterChains["HIGH"]).CatchRules.Values.Cast<Rule>(),
                rule => Assert.Matches("-port (8080,40000|40000,8080) +-j HIGH$", rule.ToString()));
        }

        [Fact]
        public void BuiltScriptHoldsTheServiceChainItsJumpsAndAcceptRules()
        {
            Firewall fw = ZoneFirewall("LAN", "IFLAN");
            // Here IFLAN itself is passed as the server.
            Wizard.RuleBuilder(fw, Template("SSH Service"), Layout(Wizard.EPlacement.Local, Wizard.EPolicy.Public), (ZoneIpv4)fw.Hosts["IFLAN"], false);

            string script = FirewallJobTests.Script(fw);
            Assert.Contains("$IPTABLES -t filter -N SSH", script);
            // SSH is caught in INPUT by source port 22 and in FORWARD by destination port 22.
            Assert.Contains("$IPTABLES -t filter -A INPUT  -p tcp --source-port 22 -j SSH", script);
            Assert.Contains("$IPTABLES -t filter -A FORWARD  -p tcp --destination-port 22 -j SSH", script);
            Assert.Contains("$IPTABLES -t filter -I SSH  -p all -s  $LAN -d  $IFLAN -j ACCEPT", script);
            Assert.Contains("$IPTABLES -t filter -I SSH  -p all -s  $IFLAN -d  $LAN -j ACCEPT", script);
        }

        [Fact]
        public void RetrieveDevicesAddsLoopbackAsASingleHost()
        {
            Firewall fw = new Firewall();
            Wizard.RetrieveDevices(fw);

            Assert.Equal("127.0.0.1/32", ((ZoneIpv4)fw.Hosts["lo"]).ToStringIP());
            Assert.True(fw.Devices.Contains("lo"));
        }
    }
}
