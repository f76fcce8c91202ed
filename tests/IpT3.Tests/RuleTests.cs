/*
 * Tests the text of a Rule and of a Chain: the command, table, criteria, jump target, NAT targets,
 * comments and cloning.
 */
using System;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ChainCommandsTakeTheTargetAsAnArgument()
        {
            Chain chain = new Chain(Tables.FILTER);
            chain.Name = "PREROUTING";
            chain.IsBuiltIN = true;
            chain.DefPolicy = Policy.ACCEPT;
            Rule rule = new Rule();
            rule.ChainName = "PREROUTING";
            rule.Destination = "ACCEPT";
            chain.AddChainMatchingRule(rule);
            // The table is changed after the rule is added, and the rule's text follows it to nat.
            chain.Table = Tables.NAT;

            // With no command set, the rule inserts with -I.
            Assert.Equal("$IPTABLES -t nat -I PREROUTING -j ACCEPT", rule.ToString());
            // A built-in chain is flushed with -F on both setup and teardown, rather than created
            // or deleted.
            Assert.Equal("$IPTABLES -t nat -F PREROUTING ", chain.InitializationString);
            Assert.Equal("$IPTABLES -t nat -P PREROUTING ACCEPT", chain.PolicyDefString);
            Assert.Equal("$IPTABLES -t nat -F PREROUTING ", chain.DestructionDefString);
        }

        [Fact]
        public void RuleWritesItsCriteriaBeforeTheJumpAndTakesOneOfEachType()
        {
            Rule rule = new Rule();
            rule.ChainName = "INPUT";
            rule.CommandType = Command.APPEND;
            rule.Destination = "DROP";
            TCPMatch ssh = new TCPMatch();
            ssh.DestinationPort = 22;
            rule.AddMatchCriteria(ssh);

            Assert.Equal("$IPTABLES -t filter -A INPUT  -p tcp --destination-port 22 -j DROP", rule.ToString());
            // A rule takes one criterion per match type, so a second TCPMatch throws
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => rule.AddMatchCriteria(new TCPMatch()));

            STATEMatch state = new STATEMatch();
            state.stateNEW = true;
            rule.AddMatchCriteria(state);
            // The regex accepts the two criteria in either order.
            Assert.Matches("^\\$IPTABLES -t filter -A INPUT ( -p tcp --destination-port 22 +-m state --state NEW| +-m state --state NEW +-p tcp --destination-port 22) -j DROP$", rule.ToString());
        }

        [Fact]
        public void NatRulesWriteTheirAddressesAndRefuseAnotherTarget()
        {
            Rule snat = new Rule();
            snat.ChainName = "POSTROUTING";
            snat.IsNat = true;
            // IsNat makes the target SNAT. --to-source appears only once NatAddress is set, and
            // after that setting Destination throws.
            Assert.EndsWith("-j SNAT", snat.ToString());
            snat.NatAddress = MatchTests.Host("PUB");
            Assert.EndsWith("-j SNAT --to-source $PUB", snat.ToString());
            Assert.Throws<Exception>(() => snat.Destination = "ACCEPT");

            Rule dnat = new Rule();
            dnat.ChainName = "PREROUTING";
            dnat.IsPortMapping = true;
            dnat.DestinationHost = MatchTests.Host("SRV");
            Assert.EndsWith("-j DNAT --to-destination $SRV", dnat.ToString());
            dnat.DestinationPort = 8080;
            // A destination port is added to the DNAT address after a colon.
            Assert.EndsWith("-j DNAT --to-destination $SRV:8080", dnat.ToString());
        }

        [Fact]
        public void CommentGetsOneHashPrefix()
        {
            Rule rule = new Rule();
            rule.Comment = "ssh";
            // The setter adds one '#' when it is missing, leaves an existing one alone, and keeps
            // an empty comment empty.
            Assert.Equal("#ssh", rule.Comment);
            rule.Comment = "#ssh";
            Assert.Equal("#ssh", rule.Comment);
            rule.Comment = "";
            Assert.Equal("", rule.Comment);
        }

        [Fact]
        public void CloneKeepsItsOwnCopyOfTheCriteria()
        {
            Rule rule = new Rule();
            rule.Table = Tables.MANGLE;
            rule.ChainName = "A";
            rule.Destination = "ACCEPT";
            TCPMatch match = new TCPMatch();
            match.SourcePort = 80;
            rule.AddMatchCriteria(match);

            Rule copy = rule.Clone();
            // Changing the original match after Clone leaves the copy's port at 80.
            match.SourcePort = 443;

            Assert.Equal("$IPTABLES -t mangle -I A  -p tcp --source-port 80 -j ACCEPT", copy.ToString());
        }
    }
}
