/*
 * Describes an IPv4 network or host zone as four address octets, a four-octet mask and a prefix
 * length. The Mask, Prefix and IsHost setters keep mask and prefix in step by converting one into
 * the other. Network and BroadCast derive the two ends of the block from the address and mask. For
 * rule text, ToStringVAR gives $ plus the name, and ToStringLabel gives name="address/prefix", in
 * the form of a shell variable assignment and its reference.
 */
namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for IPV4.
    /// </summary>
    [System.Serializable]
    public class ZoneIpv4 : IZone
    {
        private string _Name;
        private string _DnsName;

        /// <summary>
        /// Starts as all zeros, which ToStringLabel writes as any/0; the mask and prefix also start
        /// at zero.
        /// </summary>
        private int[] _DigitIP = new int[4];
        private bool _IsHost;
        /// <summary>
        /// Set together with _Mask by the Mask, Prefix and IsHost setters.
        /// </summary>
        private int _prefix;
        private int[] _Mask = new int[4];
        public ZoneIpv4()
        {
        }
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public string DnsName
        {
            get
            {
                return _DnsName;
            }
            set
            {
                _DnsName = value;
            }
        }
        /// <summary>
        /// The getter hands out the stored array itself, not a copy, and the setter stores the
        /// given array the same way.
        /// </summary>
        public int[] DigitIP
        {
            get
            {
                return _DigitIP;
            }
            set
            {
                // A null value throws NullReferenceException at this first test. A wrong length or
                // an octet outside 0–255 throws the Bad Ip exception and keeps the old address.
                if (value.Rank != 1)
                {
                    throw new System.Exception("Bad Ip specification");
                }
                if (value.Length != 4)
                {
                    throw new System.Exception("Bad Ip specification");
                }
                if (CheckIP(value))
                {
                    _DigitIP = value;
                }
                else
                {
                    throw new System.Exception("Bad Ip specification");
                }
            }
        }
        public bool IsHost
        {
            get
            {
                return _IsHost;
            }
            set
            {
                // Setting true forces prefix 32 and mask 255.255.255.255. Setting false changes
                // only the flag, leaving the mask and prefix as they were.
                if (value)
                {
                    _prefix = 32;
                    _Mask[0] = 255;
                    _Mask[1] = 255;
                    _Mask[2] = 255;
                    _Mask[3] = 255;
                }
                _IsHost = value;
            }
        }
        public int[] Mask
        {
            get
            {
                return _Mask;
            }
            set
            {
                if (value.Rank != 1)
                {
                    throw new System.Exception("Bad Ip specification");
                }
                if (value.Length != 4)
                {
                    throw new System.Exception("Bad Ip specification");
                }
                if (CheckMask(value))
                {
                    _Mask = value;
                    FromMaskToPrefix();
                }
                else
                {
                    throw new System.Exception("Bad Ip specification");
                }
            }
        }
        public int Prefix
        {
            get
            {
                return _prefix;
            }
            set
            {
                // Values from 3 to 31 set a network prefix and rebuild the mask; 32 also marks the
                // zone as a host.
                if (value == 32)
                {
                    _prefix = value;
                    _IsHost = true;
                    FromPrefixToMask();
                }
                else
                {
                    // A prefix of 2 or below clears both address and mask to zeros, the form that
                    // ToStringLabel writes as any/0.
                    if (value > 2)
                    {
                        _prefix = value;
                        _IsHost = false;
                        FromPrefixToMask();
                    }
                    else
                    {
                        _DigitIP[0] = 0;
                        _DigitIP[1] = 0;
                        _DigitIP[2] = 0;
                        _DigitIP[3] = 0;
                        _Mask[0] = 0;
                        _Mask[1] = 0;
                        _Mask[2] = 0;
                        _Mask[3] = 0;
                    }
                }
            }
        }
        public bool CheckIP(int[] IP)
        {
            if (IP.Length != 4)
            {
                return false;
            }
            foreach (int octet in IP)
            {
                if (octet < 0 || octet > 255)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// A netmask is four octets whose bits are all ones, then all zeros.
        /// </summary>
        public bool CheckMask(int[] MASK)
        {
            if (!CheckIP(MASK))
            {
                return false;
            }
            bool zeros = false;
            foreach (int octet in MASK)
            {
                for (int bit = 7; bit >= 0; bit--)
                {
                    if (((octet >> bit) & 1) == 0)
                    {
                        zeros = true;
                    }
                    else if (zeros)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Counts the set bits in all four octets. When called from the Mask setter, CheckMask has
        /// already required contiguous ones, so the count equals the prefix length.
        /// </summary>
        public void FromMaskToPrefix()
        {
            _prefix = 0;
            foreach (int octet in _Mask)
            {
                for (int bit = 7; bit >= 0; bit--)
                {
                    _prefix += (octet >> bit) & 1;
                }
            }
        }
        public void FromPrefixToMask()
        {
            for (int i = 0; i < 4; i++)
            {
                // Worked example for prefix 20: octets 0 and 1 get 8 ones (255); octet 2 gets 4
                // ones, and (255 << 4) & 255 = 240; octet 3 gets 0 ones, and (255 << 8) & 255 = 0.
                // The result is 255.255.240.0.
                int ones = System.Math.Min(System.Math.Max(_prefix - 8 * i, 0), 8);
                _Mask[i] = (255 << (8 - ones)) & 255;
            }
        }
        /// <summary>
        /// ANDs each octet with its mask octet; for example, an address octet of 77 under a mask
        /// octet of 240 gives 64.
        /// </summary>
        public string Network()
        {
            return (_DigitIP[0] & _Mask[0]) + "." + (_DigitIP[1] & _Mask[1]) + "." + (_DigitIP[2] & _Mask[2]) + "." + (_DigitIP[3] & _Mask[3]);
        }
        /// <summary>
        /// ORs each octet with the inverted mask octet, 255 minus it; for example, an octet of 77
        /// under a mask octet of 240 gives 77 | 15 = 79.
        /// </summary>
        public string BroadCast()
        {
            return (_DigitIP[0] | (255 - _Mask[0])) + "." + (_DigitIP[1] | (255 - _Mask[1])) + "." + (_DigitIP[2] | (255 - _Mask[2])) + "." + (_DigitIP[3] | (255 - _Mask[3]));
        }
        public override string ToString()
        {
            return _Name;
        }
        public string ToStringIP()
        {
            return _DigitIP[0] + "." + _DigitIP[1] + "." + _DigitIP[2] + "." + _DigitIP[3] + "/" + _prefix;
        }
        public string ToStringLabel()
        {
            string boh;
            // Any non-zero octet prints the address with its prefix in quotes; an all-zero address
            // prints any/0 whatever the prefix.
            if (_DigitIP[0] != 0 || _DigitIP[1] != 0 || _DigitIP[2] != 0 || _DigitIP[3] != 0)
            {
                boh = "\"" + _DigitIP[0] + "." + _DigitIP[1] + "." + _DigitIP[2] + "." + _DigitIP[3] + "/" + _prefix + "\"";
            }
            else
            {
                boh = "\"any/0\"";
            }
            return (_Name + "=" + boh);
        }
        public string ToStringVAR()
        {
            return ("$" + _Name);
        }
    }
}
