/*
 * Checks that ZoneIpv4 keeps address, prefix and mask consistent through its setters, and that its
 * setters throw on a bad octet, wrong length or non-contiguous mask.
 */
using System;
using IpTableFrontEnd;
using Xunit;

namespace IpT3.Tests
{
    public class ZoneIpv4Tests
    {
        [Fact]
        public void PrefixGivesMaskNetworkAndBroadcastAndMaskGivesPrefix()
        {
            ZoneIpv4 zone = new ZoneIpv4();
            zone.DigitIP = new[] { 192, 168, 1, 77 };
            // A /20 mask has a third octet of 240, so the network is 1 AND 240 = 0 and the
            // broadcast is 1 OR 15 = 15.
            zone.Prefix = 20;

            Assert.Equal(new[] { 255, 255, 240, 0 }, zone.Mask);
            Assert.Equal("192.168.0.0", zone.Network());
            Assert.Equal("192.168.15.255", zone.BroadCast());

            zone.Mask = new[] { 255, 255, 255, 128 };
            // The extra bit in 128 gives 24 + 1 = 25, and 77 OR 127 gives the last octet 127.
            Assert.Equal(25, zone.Prefix);
            Assert.Equal("192.168.1.127", zone.BroadCast());
        }

        [Fact]
        public void SettersRefuseAnOctetOver255AndAMaskWithAHole()
        {
            ZoneIpv4 zone = new ZoneIpv4();

            // Assert.Throws passes only for exactly System.Exception, not a derived type.
            Assert.Throws<Exception>(() => zone.DigitIP = new[] { 300, 1, 1, 1 });
            Assert.Throws<Exception>(() => zone.DigitIP = new[] { 10, 1, 1 });
            Assert.Throws<Exception>(() => zone.Mask = new[] { 255, 0, 255, 0 });
            // 253 is 11111101, so a zero bit comes before a one bit.
            Assert.Throws<Exception>(() => zone.Mask = new[] { 255, 255, 253, 0 });
        }
    }
}
