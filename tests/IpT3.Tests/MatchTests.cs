using System;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class MatchTests
    {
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

            Assert.Equal(" -p !udp -s  !$A -d  !$B -i  !eth0 -o  !eth1 ! -f  ", match.ToString());
            Assert.Equal(" -p udp -s  $B -d  $A -i  eth1 -o  eth0  -f  ", match.CloneInverted().ToString());
        }

        [Fact]
        public void TcpMatchWritesFlagsRangesAndMultiport()
        {
            TCPMatch tcp = new TCPMatch();
            tcp.Syn = tcp.Ack = tcp.InvertFlags = true;
            tcp.SourcePort = 1024;
            tcp.SourcePortEnd = 65535;
            tcp.DestinationPort = 8080;
            tcp.DestinationPortEnd = 80;
            Assert.Equal(" -p tcp --tcp-flags ! SYN,ACK  --source-port 1024:65535 --destination-port 80:8080", tcp.ToString());

            tcp.None = true;
            Assert.Contains("--tcp-flags NONE ", tcp.ToString());

            TCPMatch multi = new TCPMatch();
            multi.UseMultiPorts = true;
            multi.SourcePort = 1;
            multi.AddDestinationPort(25);
            Assert.Equal(" -p tcp -m multiport  --destination-port 25 ", multi.ToString());
            Assert.Equal(" -p tcp -m multiport  --source-port 25 ", multi.CloneInverted().ToString());
            Assert.Throws<Exception>(() => multi.AddDestinationPort(25));
            for (int port = 1; port < 15; port++)
                multi.AddDestinationPort(port);
            Assert.Throws<Exception>(() => multi.AddDestinationPort(99));
        }

        [Fact]
        public void UdpMatchWritesRangesAndSwapsThemInverted()
        {
            UDPMatch udp = new UDPMatch();
            udp.SourcePort = 500;
            udp.SourcePortEnd = 53;
            udp.DestinationPort = 123;
            Assert.Equal(" -p udp --source-port 53:500 --destination-port 123", udp.ToString());
            Assert.Equal(" -p udp --source-port 123 --destination-port 53:500", udp.CloneInverted().ToString());

            udp.UseMultiPorts = true;
            udp.AddSourcePort(53);
            Assert.Equal(" -p udp -m multiport  --destination-port 53 ", udp.CloneInverted().ToString());
        }

        [Fact]
        public void IcmpMatchWritesItsTypeAndInvertedNegatesIt()
        {
            ICMPMatch icmp = new ICMPMatch();
            icmp.TypeOfICMP = ICMPType.echo_request;

            Assert.Equal(" -p icmp --icmp-type echo-request", icmp.ToString());
            Assert.Equal(" -p icmp --icmp-type !echo-request", icmp.CloneInverted().ToString());
        }

        [Fact]
        public void StateMatchListsItsStatesAndInvertedTheOthers()
        {
            STATEMatch state = new STATEMatch();
            Assert.Equal("", state.ToString());

            state.stateESTABLISHED = state.stateRELATED = true;
            Assert.Equal(" -m state --state ESTABLISHED,RELATED", state.ToString());
            Assert.Equal(" -m state --state INVALID,NEW", state.CloneInverted().ToString());
        }
    }
}
