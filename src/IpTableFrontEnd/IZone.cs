/*
 * Describes an IPv4 address or network entry: names, address numbers, mask and prefix, host flag,
 * and several string forms.
 */
namespace IpTableFrontEnd
{
    /// <summary>
    /// Interface set for ZoneIpv4 class
    /// </summary>
    public interface IZone
    {
        string Name
        {
            get;
            set;
        }

        string DnsName
        {
            get;
            set;
        }


        int[] DigitIP
        {
            get;
            set;
        }

        bool IsHost
        {
            get;
            set;
        }

        int[] Mask
        {
            get;
            set;
        }

        int Prefix
        {
            get;
            set;
        }

        string Network();

        string BroadCast();

        /// <summary>
        /// Object already supplies ToString, so any implementing class meets this member without
        /// declaring it.
        /// </summary>
        string ToString();

        string ToStringIP();

        string ToStringLabel();

        string ToStringVAR();
    }
}
