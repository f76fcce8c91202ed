/*
 * Builds the common iptables match text (protocol, source and destination zones, input and output
 * interfaces, fragment test) that the ICMP, TCP and UDP criteria extend. Settings live in
 * protected fields that subclasses read directly. Each negation is kept as a string, either "!" or
 * empty: the Not properties translate it to and from bool, and ToString puts it straight in front
 * of the option's value. ToString rebuilds the inherited _MatchString from scratch on every call,
 * and subclasses call it first and then append their own options. Clone and CloneInverted both go
 * through CopyNegations, which subclasses reuse so their copies carry the same negations.
 */
using System;

namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for GenericMatch.
    /// </summary>

    #region Generic Criteria
    [System.Serializable]
    public class GenericMatch : MatchCriteria
    {
        /// <summary>
        /// Defaults to Protocol.ALL; ToString writes a -p option whatever the value, since that
        /// line has no condition.
        /// </summary>
        protected Protocol _Protocol;
        /// <summary>
        /// A null zone leaves out -s or -d entirely. A set zone is written as its ToStringVAR text,
        /// which for ZoneIpv4 is $ plus its name rather than an address.
        /// </summary>
        protected IZone _Src;
        protected IZone _Dst;
        /// <summary>
        /// An empty string leaves out the -i or -o option in ToString.
        /// </summary>
        protected string _InterfaceIN;
        protected string _InterfaceOUT;
        protected bool _FragmentFlag;
        /// <summary>
        /// Each of these holds "!" when its test is negated and "" otherwise, so ToString can
        /// concatenate it without a branch.
        /// </summary>
        protected string _InvertProto;
        protected string _InvertSrc;
        protected string _InvertDst;
        protected string _InvertInterfaceIn;
        protected string _InvertInterfaceOut;
        protected string _InvertFragment;

        /// <summary>
        /// Starts as a match on every protocol with no zones, interfaces, fragment test or
        /// negation, so ToString yields only the -p option.
        /// </summary>
        public GenericMatch() : base()
        {
            _Protocol = Protocol.ALL;
            _Src = null;
            _Dst = null;
            _InterfaceIN = "";
            _InterfaceOUT = "";
            _FragmentFlag = false;
            _InvertDst = "";
            _InvertSrc = "";
            _InvertProto = "";
            _InvertInterfaceIn = "";
            _InvertInterfaceOut = "";
            _InvertFragment = "";
        }
        public Protocol Proto
        {
            get
            {
                return (_Protocol);
            }
            set
            {
                _Protocol = value;
            }
        }
        public IZone Source
        {
            get
            {
                return (_Src);
            }
            set
            {
                _Src = value;
            }
        }
        public IZone Destination
        {
            get
            {
                return (_Dst);
            }
            set
            {
                _Dst = value;
            }
        }
        /// <summary>
        /// Options come out in the fixed order -p, -s, -d, -i, -o, -f. For example, with NotSource
        /// set and a ZoneIpv4 source named LAN, the source part reads " -s  !$LAN".
        /// </summary>
        public override string ToString()
        {
            // Reset first, so repeated calls, and subclasses that append after base.ToString(),
            // never see text from an earlier call.
            this._MatchString = "";
            // The protocol name is looked up in IpTableSyntax.ProtocolConversion, and the negation
            // goes between the option and that name.
            this._MatchString += " -p " + this._InvertProto + IpTableSyntax.ProtocolConversion[this._Protocol].ToString();
            if (this._Src != null)
            {
                this._MatchString += " -s  " + this._InvertSrc + this._Src.ToStringVAR();
            }
            if (this._Dst != null)
            {
                this._MatchString += " -d  " + this._InvertDst + this._Dst.ToStringVAR();
            }
            if (this._InterfaceIN != "")
            {
                this._MatchString += " -i  " + this._InvertInterfaceIn + this._InterfaceIN;
            }
            if (this._InterfaceOUT != "")
            {
                this._MatchString += " -o  " + this._InvertInterfaceOut + this._InterfaceOUT;
            }
            if (this._FragmentFlag)
            {
                // Unlike the other options, the fragment negation comes before the option: negated
                // it yields " ! -f  ", otherwise "  -f  ".
                this._MatchString += " " + this._InvertFragment + " -f  ";
            }
            return this._MatchString;
        }

        public string InterfaceIn
        {
            get
            {
                return (_InterfaceIN);
            }
            set
            {
                _InterfaceIN = value;
            }
        }
        public string InterfaceOut
        {
            get
            {
                return (_InterfaceOUT);
            }
            set
            {
                _InterfaceOUT = value;
            }
        }
        public bool FragmentFlag
        {
            get
            {
                return (_FragmentFlag);
            }
            set
            {
                _FragmentFlag = value;
            }
        }
        /// <summary>
        /// Reads true for any non-empty _InvertDst; setting it stores "!" or "". The other Not
        /// properties below follow the same pattern, each for its own string.
        /// </summary>
        public bool NotDestination
        {
            get
            {
                if (this._InvertDst == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertDst = "!";
                }
                else
                {
                    this._InvertDst = "";
                }
            }
        }
        public bool NotSource
        {
            get
            {
                if (this._InvertSrc == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertSrc = "!";
                }
                else
                {
                    this._InvertSrc = "";
                }
            }
        }
        public bool NotProtocol
        {
            get
            {
                if (this._InvertProto == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertProto = "!";
                }
                else
                {
                    this._InvertProto = "";
                }
            }
        }
        public bool NotInterfaceIn
        {
            get
            {
                if (this._InvertInterfaceIn == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertInterfaceIn = "!";
                }
                else
                {
                    this._InvertInterfaceIn = "";
                }
            }
        }
        public bool NotInterfaceOut
        {
            get
            {
                if (this._InvertInterfaceOut == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertInterfaceOut = "!";
                }
                else
                {
                    this._InvertInterfaceOut = "";
                }
            }
        }
        public bool NotFragment
        {
            get
            {
                if (this._InvertFragment == "")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)
                {
                    this._InvertFragment = "!";
                }
                else
                {
                    this._InvertFragment = "";
                }
            }
        }

        /// <summary>
        /// The copy shares the same zone objects rather than copying them. The Not flags are copied
        /// too.
        /// </summary>
        public override MatchCriteria Clone()
        {
            GenericMatch t = new GenericMatch();
            t.Destination = _Dst;
            t.Source = _Src;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceIN;
            t.InterfaceOut = _InterfaceOUT;
            // The negation strings are copied field to field here rather than through the Not
            // properties, so the copy holds exactly the same strings.
            CopyNegations(t, false);
            return t;
        }
        /// <summary>
        /// Swaps source with destination and input with output interface, with their Not flags, so
        /// a rule written for outgoing traffic can be reused for the reply.
        /// </summary>
        public override MatchCriteria CloneInverted()
        {
            GenericMatch t = new GenericMatch();
            t.Destination = _Src;
            t.Source = _Dst;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceOUT;
            t.InterfaceOut = _InterfaceIN;
            // Passing true keeps each negation with its value as it moves. For example, a rule
            // with source A, destination B and NotSource gives a copy with source B, destination A
            // and NotDestination.
            CopyNegations(t, true);
            return t;
        }
        /// <summary>
        /// Gives a copy this criterion's Not flags; inverted, the source and destination flags
        /// trade places, as do the input and output interface flags.
        /// </summary>
        protected void CopyNegations(GenericMatch t, bool inverted)
        {
            // The protocol and fragment negations are copied unchanged in both modes, since
            // neither test has a direction.
            t._InvertProto = _InvertProto;
            t._InvertFragment = _InvertFragment;
            t._InvertSrc = inverted ? _InvertDst : _InvertSrc;
            t._InvertDst = inverted ? _InvertSrc : _InvertDst;
            t._InvertInterfaceIn = inverted ? _InvertInterfaceOut : _InvertInterfaceIn;
            t._InvertInterfaceOut = inverted ? _InvertInterfaceIn : _InvertInterfaceOut;
        }
    }
    #endregion
}
