/*
 * Tests how Firewall manages user chains in its filter, nat and mangle tables, and the rule text
 * those chains produce. The helpers build a match from a host named LAN and turn a Hashtable of
 * rules into a sorted array, so no assertion depends on hashtable order. Together the tests cover
 * creating, renaming and deleting chains, catching rules that jump into a chain, ACCEPT rules
 * inside it, and the order of lines in Firewall.ToString().
 */
using System;
using System.Linq;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class ChainTests
    {
        static string[] Lines(System.Collections.Hashtable rules)
        {
            // Hashtable enumeration order is unspecified, so the text of each rule is sorted
            // before comparing.
            return rules.Values.Cast<Rule>().Select(r => r.ToString()).OrderBy(s => s).ToArray();
        }

        static GenericMatch FromLan()
        {
            GenericMatch match = new GenericMatch();
            // A host with only a name prints as $LAN in rule text.
            match.Source = MatchTests.Host("LAN");
            return match;
        }

        [Fact]
        public void UserChainsAreCreatedInEachTableAndARepeatedNameKeepsTheFirst()
        {
            Firewall fw = new Firewall();
            fw.CreateUserChain(Tables.FILTER, "A");
            fw.AddFilterMatchingRule("A", FromLan());
            fw.CreateUserChain(Tables.FILTER, "A");
            fw.CreateUserChain(Tables.MANGLE, "B");
            fw.CreateUserChain(Tables.NAT, "C");

            // The count is the three built-in filter chains plus A. The second CreateUserChain
            // call left the first A in place, and that chain still holds its one matching rule.
            Assert.Equal(4, fw.FilterChains.Count);
            Assert.Single(((Chain)fw.FilterChains["A"]).MatchRules);
            Assert.Equal("$IPTABLES -t mangle -N B ", ((Chain)fw.MangleChains["B"]).InitializationString);
            Assert.Equal("$IPTABLES -t nat -X C ", ((Chain)fw.NatChains["C"]).DestructionDefString);
        }

        [Fact]
        public void RenameCarriesTheRulesAndDeleteRemovesTheChain()
        {
            Firewall fw = new Firewall();
            fw.CreateUserChain(Tables.FILTER, "A");
            fw.AddFilterMatchingRule("A", FromLan());

            fw.RenameUserChain(Tables.FILTER, "A", "B");
            Chain renamed = (Chain)fw.FilterChains["B"];
            Assert.False(fw.FilterChains.Contains("A"));
            Assert.Equal("$IPTABLES -t filter -N B ", renamed.InitializationString);
            Assert.Single(renamed.MatchRules);

            fw.DeleteUserChain(Tables.FILTER, "B");
            Assert.False(fw.FilterChains.Contains("B"));
        }

        [Fact]
        public void CatchingRulesJumpFromTheBuiltInChainsOfTheirTable()
        {
            Firewall fw = new Firewall();
            fw.CreateUserChain(Tables.FILTER, "F");
            fw.CreateUserChain(Tables.FILTER, "M");
            fw.CreateUserChain(Tables.NAT, "N");
            fw.CreateUserChain(Tables.MANGLE, "G");
            fw.AddFilterCatchingRule("F");
            fw.AddFilterCatchingRuleWithSpecificMatch("M", FromLan());
            fw.AddNATCatchingRule("N");
            fw.AddMANGLECatchingRule("G");

            // A catching rule adds one jump per built-in chain of its table: FORWARD, INPUT and
            // OUTPUT for filter and mangle, and OUTPUT, POSTROUTING and PREROUTING for nat. A
            // specific match puts its criteria before -j.
            Assert.Equal(new[] { "$IPTABLES -t filter -A FORWARD -j F", "$IPTABLES -t filter -A INPUT -j F", "$IPTABLES -t filter -A OUTPUT -j F" },
                Lines(((Chain)fw.FilterChains["F"]).CatchRules));
            Assert.Equal(new[] { "$IPTABLES -t filter -A FORWARD  -p all -s  $LAN -j M", "$IPTABLES -t filter -A INPUT  -p all -s  $LAN -j M", "$IPTABLES -t filter -A OUTPUT  -p all -s  $LAN -j M" },
                Lines(((Chain)fw.FilterChains["M"]).CatchRules));
            Assert.Equal(new[] { "$IPTABLES -t nat -A OUTPUT -j N", "$IPTABLES -t nat -A POSTROUTING -j N", "$IPTABLES -t nat -A PREROUTING -j N" },
                Lines(((Chain)fw.NatChains["N"]).CatchRules));
            Assert.Equal(new[] { "$IPTABLES -t mangle -A FORWARD -j G", "$IPTABLES -t mangle -A INPUT -j G", "$IPTABLES -t mangle -A OUTPUT -j G" },
                Lines(((Chain)fw.MangleChains["G"]).CatchRules));
        }

        [Fact]
        public void MatchingRuleInsertsAnAcceptAndMissingChainsThrow()
        {
            Firewall fw = new Firewall();
            fw.CreateUserChain(Tables.FILTER, "A");
            fw.AddFilterMatchingRule("A", FromLan());

            Assert.Equal(new[] { "$IPTABLES -t filter -I A  -p all -s  $LAN -j ACCEPT" }, Lines(((Chain)fw.FilterChains["A"]).MatchRules));
            // Assert.Throws checks the exact type, so each call on a missing chain must throw a
            // plain Exception and not a subclass.
            Assert.Throws<Exception>(() => fw.AddFilterMatchingRule("X", FromLan()));
            Assert.Throws<Exception>(() => fw.AddFilterCatchingRule("X"));
            Assert.Throws<Exception>(() => fw.AddFilterCatchingRuleWithSpecificMatch("X", FromLan()));
            Assert.Throws<Exception>(() => fw.AddNATCatchingRule("X"));
            Assert.Throws<Exception>(() => fw.AddMANGLECatchingRule("X"));
        }

        [Fact]
        public void FirewallToStringSetsUpTheChainsOfEveryTableBeforeTheirRules()
        {
            Firewall fw = new Firewall();
            fw.CreateUserChain(Tables.FILTER, "A");
            fw.AddFilterCatchingRule("A");
            fw.AddFilterMatchingRule("A", FromLan());
            fw.CreateUserChain(Tables.NAT, "N");
            // Lines are CRLF-separated, and empty lines are dropped before any position is
            // counted.
            string[] lines = fw.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string chain in new[] { "filter INPUT", "filter OUTPUT", "filter FORWARD", "nat PREROUTING", "nat POSTROUTING", "nat OUTPUT", "mangle INPUT", "mangle OUTPUT", "mangle FORWARD" })
            {
                string[] tableAndName = chain.Split(' ');
                // For each built-in chain the flush line appears twice in a row, followed by the
                // chain's DROP policy.
                int at = Array.IndexOf(lines, "$IPTABLES -t " + tableAndName[0] + " -F " + tableAndName[1] + " ");
                Assert.Equal(lines[at], lines[at + 1]);
                Assert.Equal("$IPTABLES -t " + chain.Replace(" ", " -P ") + " DROP", lines[at + 2]);
            }
            // A user chain is deleted with -X and created again with -N on the very next line.
            Assert.Equal("$IPTABLES -t filter -N A ", lines[Array.IndexOf(lines, "$IPTABLES -t filter -X A ") + 1]);
            Assert.Equal("$IPTABLES -t nat -N N ", lines[Array.IndexOf(lines, "$IPTABLES -t nat -X N ") + 1]);
            // The nine built-in chains give three lines each, which is 27. The two user chains
            // give two lines each, which is 4. So the first 31 lines are setup. The four rules of
            // A follow, sorted ordinally so the -A lines come before -I.
            Assert.Equal(new[] { "$IPTABLES -t filter -A FORWARD -j A", "$IPTABLES -t filter -A INPUT -j A", "$IPTABLES -t filter -A OUTPUT -j A", "$IPTABLES -t filter -I A  -p all -s  $LAN -j ACCEPT" },
                lines.Skip(31).OrderBy(l => l, StringComparer.Ordinal).ToArray());
            // 31 setup lines, plus 3 catching rules and 1 matching rule; nat chain N adds no
            // rules.
            Assert.Equal(35, lines.Length);
        }
    }
}
