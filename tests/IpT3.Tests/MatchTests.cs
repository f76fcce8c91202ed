/*
 * Tests how each match type writes its iptables options. It also checks that Clone copies a match
 * and that CloneInverted gives the match for the reverse direction.
 */
using System;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class MatchTests
    {
        /// <summary>
        /// Only Name is set, and in rule text the host appears as $name.
        /// </summary>
        internal static ZoneIpv4 Host(string name)
        {
            ZoneIpv4 host = new ZoneIpv4();
            host.Name = name;
            return host;
        }

        [Fact]
        public void GenericMatchNegatesEachOptionAndInvertsDirection()
        {
            GenericMatch match = new GenericMatch();
            match.Proto = Protocol.UDP;
            match.Source = Host("A");
            match.Destination = Host("B");
            match.InterfaceIn = "eth0";
            match.InterfaceOut = "eth1";
            match.FragmentFlag = true;
            match.NotProtocol = match.NotSource = match.NotDestination = true;
            match.NotInterfaceIn = match.NotInterfaceOut = match.NotFragment = true;

            // Every Not flag writes '!' before its value, and NotFragment writes "! -f".
            Assert.Equal(" -p !udp -s  !$A -d  !$B -i  !eth0 -o  !eth1 ! -f  ", match.ToString());
            Assert.Equal(match.ToString(), match.Clone().ToString());
            // Inverting swaps source with destination and the in interface with the out one. Each
            // negation stays with its value.
            Assert.Equal(" -p !udp -s  !$B -d  !$A -i  !eth1 -o  !eth0 ! -f  ", match.CloneInverted().ToString());
        }

        [Fact]
        public void TcpMatchWritesFlagsRangesAndMultiport()
        {
            TCPMatch tcp = new TCPMatch();
            tcp.Syn = tcp.Ack = tcp.InvertFlags = true;
            tcp.SourcePort = 1024;
            tcp.SourcePortEnd = 65535;
            tcp.DestinationPort = 8080;
            // An end lower than the start is still written low:high, so 8080 with end 80 becomes
            // 80:8080.
            tcp.DestinationPortEnd = 80;
            Assert.Equal(" -p tcp --tcp-flags ! SYN,ACK  --source-port 1024:65535 --destination-port 80:8080", tcp.ToString());

            tcp.None = true;
            // None replaces the flag list with NONE.
            Assert.Contains("--tcp-flags NONE ", tcp.ToString());

            TCPMatch single = new TCPMatch();
            single.SourcePort = 1000;
            single.SourcePortEnd = 1000;
            single.DestinationPort = 20;
            single.DestinationPortEnd = 25;
            // When start and end are equal, only one port is written. Here the end of 25, set
            // before the start, still collapses to 25.
            single.DestinationPort = 25;
            Assert.Equal(" -p tcp --source-port 1000 --destination-port 25", single.ToString());
            single.DestinationPortEnd = 25;
            Assert.Equal(" -p tcp --source-port 1000 --destination-port 25", single.ToString());

            TCPMatch multi = new TCPMatch();
            // In multiport mode only the listed ports are written and SourcePort is ignored.
            // Inverting moves the list to the other side.
            multi.UseMultiPorts = true;
            multi.SourcePort = 1;
            multi.AddDestinationPort(25);
            Assert.Equal(" -p tcp -m multiport  --destination-port 25 ", multi.ToString());
            Assert.Equal(" -p tcp -m multiport  --source-port 25 ", multi.CloneInverted().ToString());
            Assert.Throws<Exception>(() => multi.AddDestinationPort(25));
            // Port 25 plus ports 1 to 14 fill fifteen slots, so the sixteenth port throws.
            for (int port = 1; port < 15; port++)
                multi.AddDestinationPort(port);
            Assert.Throws<Exception>(() => multi.AddDestinationPort(99));
        }

        [Fact]
        public void UdpMatchWritesRangesAndSwapsThemInverted()
        {
            UDPMatch udp = new UDPMatch();
            udp.SourcePort = 500;
            // 500 with an end of 53 is written 53:500. When inverted, the source and destination
            // values swap sides.
            udp.SourcePortEnd = 53;
            udp.DestinationPort = 123;
            Assert.Equal(" -p udp --source-port 53:500 --destination-port 123", udp.ToString());
            Assert.Equal(" -p udp --source-port 123 --destination-port 53:500", udp.CloneInverted().ToString());

            udp.DestinationPortEnd = 200;
            udp.DestinationPort = 200;
            Assert.Equal(" -p udp --source-port 53:500 --destination-port 200", udp.ToString());

            // With multiport on, the single ports and ranges set earlier are not written.
            udp.UseMultiPorts = true;
            udp.AddSourcePort(53);
            Assert.Equal(" -p udp -m multiport  --source-port 53 ", udp.Clone().ToString());
            Assert.Equal(" -p udp -m multiport  --destination-port 53 ", udp.CloneInverted().ToString());
        }

        [Fact]
        public void IcmpMatchWritesItsTypeAndInvertedNegatesIt()
        {
            ICMPMatch icmp = new ICMPMatch();
            icmp.TypeOfICMP = ICMPType.echo_request;
            icmp.Source = Host("A");
            icmp.NotSource = true;
            icmp.InterfaceIn = "eth0";

            Assert.Equal(" -p icmp -s  !$A -i  eth0 --icmp-type echo-request", icmp.ToString());
            Assert.Equal(icmp.ToString(), icmp.Clone().ToString());
            // Unlike GenericMatch, inversion also negates the ICMP type, and the type name is
            // written with a hyphen.
            Assert.Equal(" -p icmp -d  !$A -o  eth0 --icmp-type !echo-request", icmp.CloneInverted().ToString());
        }

        [Fact]
        public void StateMatchListsItsStatesAndInvertedTheOthers()
        {
            STATEMatch state = new STATEMatch();
            // With no state set, the match writes nothing.
            Assert.Equal("", state.ToString());

            state.stateESTABLISHED = state.stateRELATED = true;
            Assert.Equal(" -m state --state ESTABLISHED,RELATED", state.ToString());
            // The inverted match lists the states that were not set, here INVALID and NEW.
            Assert.Equal(" -m state --state INVALID,NEW", state.CloneInverted().ToString());
        }
    }
}
