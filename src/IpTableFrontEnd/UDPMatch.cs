/*
 * Adds UDP port options to the generic match, with the same port model as the TCP criterion but no
 * flags. Each direction holds either a start and end pair, ordered by the property setters, or a
 * Hashtable of up to 15 single ports for the multiport module. UseMultiPorts decides which of the
 * two ToString writes, after the generic options. Clone copies everything. CloneInverted exchanges
 * every source setting with its destination counterpart and uses CopyNegations to swap the Not
 * flags too.
 */
using System;
using System.Collections;
namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for UDPMatch.
    /// </summary>
    #region UDP Match
    [System.Serializable]

    public class UDPMatch : GenericMatch
    {
        /// <summary>
        /// A pair with both ends 0 writes no port; a start with end 0 writes that single port; an
        /// end above the start writes start:end.
        /// </summary>
        private ushort _minSrc;
        private ushort _minDst;
        private ushort _maxSrc;
        private ushort _maxDst;
        /// <summary>
        /// Chooses between the range fields (false, the default) and the port tables (true). The
        /// unused side keeps its values but is not written.
        /// </summary>
        public bool UseMultiPorts;
        Hashtable _SourcePorts;
        Hashtable _DestinationPorts;

        /// <summary>
        /// UDP is fixed here, so the generic -p option reads UDP unless Proto is changed later.
        /// </summary>
        public UDPMatch()
        {
            this.Proto = Protocol.UDP;
            _minSrc = 0;
            _minDst = 0;
            _maxSrc = 0;
            _maxDst = 0;
            this.UseMultiPorts = false;
            this._SourcePorts = new Hashtable();
            this._DestinationPorts = new Hashtable();
        }
        public Hashtable SourcePorts
        {
            get
            {
                return (_SourcePorts);
            }
        }
        public Hashtable DestinationPorts
        {
            get
            {
                return (_DestinationPorts);
            }
        }
        /// <summary>
        /// Example: adding 53 twice throws on the second call, and a sixteenth distinct port throws
        /// the too-many exception; both leave the table as it was.
        /// </summary>
        public void AddSourcePort(int port)
        {
            // al massimo 15 porte 
            if (_SourcePorts.Count < 15)
            {
                if (!_SourcePorts.ContainsKey(port))
                {
                    _SourcePorts.Add(port, port.ToString());
                }
                else
                {
                    throw (new Exception("I can't add, already exist"));
                }
            }
            else
            {
                throw (new Exception("Too many ports, sorry Iptables command doesn't support it"));
            }
        }
        /// <summary>
        /// A port that is not in the table is ignored.
        /// </summary>
        public void RemoveSourcePort(int port)
        {
            if (_SourcePorts.ContainsKey(port))
            {
                _SourcePorts.Remove(port);
            }
        }
        public void AddDestinationPort(int port)
        {
            // al massimo 15 porte 
            if (_DestinationPorts.Count < 15)
            {
                if (!_DestinationPorts.ContainsKey(port))
                {
                    _DestinationPorts.Add(port, port.ToString());
                }
                else
                {
                    throw (new Exception("I can't add, already exist"));
                }
            }
            else
            {
                throw (new Exception("Too many ports, sorry Iptables command doesn't support it"));
            }
        }
        public void RemoveDestinationPort(int port)
        {
            if (_DestinationPorts.ContainsKey(port))
            {
                _DestinationPorts.Remove(port);
            }
        }
        public ushort SourcePort
        {
            get
            {
                return (_minSrc);
            }
            // For example, with 100:200 set, a start of 150 keeps the end and gives 150:200, while
            // a start of 200 or more clears the end to 0.
            set
            {
                //se inseriscono porte vecchie in sequenza errata
                // cancella il valore 
                if (value >= this._maxSrc)
                {
                    this._maxSrc = 0;
                }
                this._minSrc = value;
            }
        }
        public ushort SourcePortEnd
        {
            get
            {
                return (_maxSrc);
            }
            // An end below the start is swapped with it, so the stored range stays ordered. For
            // example, start 500 then end 53 gives 53:500. An end equal to the start leaves a
            // single port.
            set
            {
                if (value == this._minSrc)
                {
                    this._maxSrc = 0;
                }
                else if (value < this._minSrc)
                {
                    this._maxSrc = this._minSrc;
                    this._minSrc = value;
                }
                else
                {
                    this._maxSrc = value;
                }
            }
        }
        public ushort DestinationPort
        {
            get
            {
                return (_minDst);
            }
            // As with SourcePort, a start at or above the current end clears that end. Through
            // these setters, a non-zero end therefore always stays above the start.
            set
            {
                //se inseriscono porte vecchie in sequenza errata
                // cancella il valore 
                if (value >= this._maxDst)
                {
                     this._maxDst = 0;
                }
                 this._minDst = value;
            }
        }
        public ushort DestinationPortEnd
        {
            get
            {
                return (_maxDst);
            }
            // Example: start 5000, then end 4000 stores 4000:5000. Setting end 4000 again then
            // equals the new start, which clears the end and leaves the single port 4000.
            set
            {
                if (value == this._minDst)
                {
                    this._maxDst = 0;
                }
                else if (value < this._minDst)
                {
                    this._maxDst = this._minDst;
                    this._minDst = value;
                }
                else
                {
                    this._maxDst = value;
                }
            }
        }
        /// <summary>
        /// Example: a destination range of 5060:5070 without multiport adds " --destination-port
        /// 5060:5070". With multiport and only source port 53, it adds " -m multiport
        /// --source-port 53 ".
        /// </summary>
        public override string ToString()
        {
            _MatchString = base.ToString();

            // crea la porta o le porte 
            if (!UseMultiPorts)
            {
                // Through the setters, equal ends happen only when both are 0, so this test skips
                // the option when no port is set.
                if (_minSrc != _maxSrc)
                {
                    if (_maxSrc > _minSrc)
                    {
                        _MatchString += " --source-port " + _minSrc +  ":" + _maxSrc ;
                    }
                    else
                    {
                        _MatchString += " --source-port " + _minSrc ;
                    }
                }
                if (_minDst != _maxDst)
                {
                    if (_maxDst > _minDst)
                    {
                        _MatchString += " --destination-port " + _minDst + ":" + _maxDst ;
                    }
                    else
                    {
                        _MatchString += " --destination-port " + _minDst ;
                    }
                }
            }
            else
            {
                if (_SourcePorts.Count > 0 || _DestinationPorts.Count > 0)
                {
                    _MatchString += " -m multiport ";
                    if (_SourcePorts.Count > 0)
                    {
                        _MatchString += " --source-port ";
                        foreach (string value in _SourcePorts.Values)
                        {
                            _MatchString += value + ",";
                        }
                        // Every entry leaves a trailing comma; removing the last character drops
                        // the final one before the closing space is added.
                        this._MatchString = _MatchString.Remove(this._MatchString.Length - 1, 1);
                        _MatchString += " ";
                    }
                    if (_DestinationPorts.Count > 0)
                    {
                        _MatchString += " --destination-port ";
                        foreach (string value in _DestinationPorts.Values)
                        {
                            _MatchString += value + ",";
                        }
                        _MatchString = _MatchString.Remove(_MatchString.Length - 1, 1);
                        _MatchString += " ";
                    }
                }
            }
            return _MatchString;
        }
        public override MatchCriteria Clone()
        {
            UDPMatch t = new UDPMatch();
            t.Destination = _Dst;
            t.Source = _Src;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceIN;
            t.InterfaceOut = _InterfaceOUT;
            t._minSrc = _minSrc;
            t._maxSrc = _maxSrc;
            t._minDst = _minDst;
            t._maxDst = _maxDst;
            t.UseMultiPorts = UseMultiPorts;
            // The cloned tables are new objects holding the same int keys and string values, so
            // later Add or Remove calls on either rule do not affect the other.
            t._SourcePorts = (Hashtable)_SourcePorts.Clone();
            t._DestinationPorts = (Hashtable)_DestinationPorts.Clone();
            CopyNegations(t, false);
            return t;
        }
        /// <summary>
        /// The reply direction: source and destination zones, interfaces, port ranges and port
        /// tables trade places.
        /// </summary>
        public override MatchCriteria CloneInverted()
        {
            UDPMatch t = new UDPMatch();
            t.Destination = _Src;
            t.Source = _Dst;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceOUT;
            t.InterfaceOut = _InterfaceIN;
            t._minSrc = _minDst;
            t._maxSrc = _maxDst;
            t._minDst = _minSrc;
            t._maxDst = _maxSrc;
            t.UseMultiPorts = UseMultiPorts;
            // Both the ranges and the tables are swapped, including whichever side UseMultiPorts
            // does not write, so switching UseMultiPorts on the copy still gives the reply
            // direction.
            t._SourcePorts = (Hashtable)_DestinationPorts.Clone();
            t._DestinationPorts = (Hashtable)_SourcePorts.Clone();
            CopyNegations(t, true);
            return t;
        }
    }
    #endregion
}
