/*
 * Adds TCP port and flag options to the generic match. UseMultiPorts chooses one of two ways to
 * give ports. The first is a start and end pair per direction, kept ordered by the property
 * setters. The second is a Hashtable per direction holding up to 15 listed ports, written through
 * the multiport module. ToString writes the generic options first, then any --tcp-flags list, then
 * ports from just one of the two sources; the other is kept but ignored. Setting All or None true
 * clears the individual flags and the other of the two. CloneInverted swaps every directional
 * setting, as GenericMatch.CloneInverted does.
 */
using System;
using System.Collections;

namespace IpTableFrontEnd
{
    #region TCP
    [System.Serializable]

    public class TCPMatch : GenericMatch
    {
        /// <summary>
        /// A pair with both ends 0 writes no port option. A start with end 0 is a single port, and
        /// an end above the start is a range.
        /// </summary>
        private ushort _minSrc;
        private ushort _minDst;
        private ushort _maxSrc;
        private ushort _maxDst;
        /// <summary>
        /// The individual flags are public fields, so setting one leaves All and None as they are;
        /// only the All and None setters clear the others.
        /// </summary>
        public bool Syn;
        public bool Ack;
        public bool Fin;
        public bool Rst;
        public bool Urg;
        public bool Psh;
        public bool AckSyn;
        public bool InvertFlags;
        public bool UseMultiPorts;
        /// <summary>
        /// Keyed by the int port number, with its decimal text as the value; ToString writes the
        /// values.
        /// </summary>
        Hashtable _SourcePorts;
        Hashtable _DestinationPorts;
        private bool _All;
        private bool _None;
        
        public TCPMatch()  : base()
        {
            this.Proto = Protocol.TCP;
            _minSrc = 0;
            _minDst = 0;
            _maxSrc = 0;
            _maxDst = 0;
            // Every flag, InvertFlags, _All and _None start false, so a new criterion writes no
            // --tcp-flags option.
            this.ClearAllFlag();
            this._All = false;
            this._None = false;
            this.UseMultiPorts = false;
            this._SourcePorts = new Hashtable();
            this._DestinationPorts = new Hashtable();
        }
        private void ClearAllFlag()
        {
            this.Syn = false;
            this.Ack = false;
            this.Fin = false;
            this.Rst = false;
            this.Urg = false;
            this.Psh = false;
            this.AckSyn = false;
            this.InvertFlags	= false;
        }

        public ushort SourcePort
        {
            get
            {
                return (_minSrc);
            }
            // For example, with a range of 1000:2000, a start of 1500 gives 1500:2000, while 3000
            // clears the end and leaves the single port 3000. While the end is 0, any start keeps
            // it 0.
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
            // An end below the start swaps the two. For example, start 1000 then end 20 gives
            // 20:1000. An end equal to the start drops the end to 0, leaving that single port.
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
            // As for the source, a start at or above the current end drops the end to 0, leaving a
            // single port.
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
            // Example: start 443, then end 80 stores 80:443. An end of 443 with start 443 clears
            // the end, leaving the single port.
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
        public bool All
        {
            get
            {
                return (_All);
            }
            // Setting All true clears the individual flags, InvertFlags and None; setting it false
            // clears only All itself. The None setter mirrors this.
            set
            {
                if (value)
                {
                    this._None = false;
                    this.ClearAllFlag();
                }
                this._All = value;
            }
        }
        public bool None
        {
            get
            {
                return (_None);
            }
            set
            {
                if (value)
                {
                    this._All = false;
                    this.ClearAllFlag();
                }
                this._None = value;
            }
        }
        /// <summary>
        /// Returns the table itself rather than a copy, so changes made through it show up in the
        /// next ToString.
        /// </summary>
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
        /// Throws when 15 ports are already present. That check runs before the duplicate test, so
        /// a duplicate on a full table gets the too-many message. Otherwise a port already present
        /// throws rather than being ignored.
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
        /// Removing a port that is not in the table does nothing.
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
        /// <summary>
        /// Example: Syn and Ack with InvertFlags give " --tcp-flags ! SYN,ACK ", and a source range
        /// of 1024:65535 then adds " --source-port 1024:65535".
        /// </summary>
        public override string ToString()
        {
            _MatchString = base.ToString();
            // crea il flags
            if (Syn || Ack || Fin || Rst || Urg || Psh || AckSyn || _All || _None)
            {
                _MatchString += " --tcp-flags ";
                if (InvertFlags)
                {
                    _MatchString += "! ";
                }
                if (Syn)
                {
                    _MatchString += "SYN,";
                }
                if (Ack)
                {
                    _MatchString += "ACK,";
                }
                if (Fin)
                {
                    _MatchString += "FIN,";
                }
                if (Rst)
                {
                    _MatchString += "RST,";
                }
                if (Urg)
                {
                    _MatchString += "URG,";
                }
                if (Psh)
                {
                    _MatchString += "PSH,";
                }
                if (AckSyn)
                {
                    // Unlike the other entries this one holds a space, so with AckSyn alone the
                    // text is " --tcp-flags ACK SYN ".
                    _MatchString += "ACK SYN,";

                }
                if (_All)
                {
                    _MatchString += "ALL,";
                }
                if (_None)
                {
                    _MatchString += "NONE,";
                }
                // Drops the comma that the last flag entry left.
                _MatchString = _MatchString.Remove(_MatchString.Length - 1, 1);
                _MatchString += " ";
            }
            // crea la porta o le porte 
            if (!UseMultiPorts)
            {
                // With _minSrc 22 and _maxSrc 0, the else branch writes " --source-port 22". With
                // both at 0 nothing is written.
                if (_minSrc != _maxSrc)
                {
                    if (_maxSrc > _minSrc)
                    {
                        _MatchString += " --source-port " + _minSrc +  ":" + _maxSrc;
                    }
                    else
                    {
                        _MatchString += " --source-port " + _minSrc;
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
                // The multiport module is added once for both directions, and only if at least one
                // table has ports.
                if (_SourcePorts.Count > 0 || _DestinationPorts.Count > 0)
                {
                    _MatchString += " -m multiport ";
                    if (_SourcePorts.Count > 0)
                    {
                        _MatchString += " --source-port ";
                        // Port order follows the Hashtable's enumeration, not the order the ports
                        // were added. For example, ports 80 and 443 may come out as 80,443 or
                        // 443,80.
                        foreach (string value in _SourcePorts.Values)
                        {
                            _MatchString += value + ",";
                        }
                        _MatchString = _MatchString.Remove(_MatchString.Length - 1, 1);
                        _MatchString += " ";
                    }
                    if(_DestinationPorts.Count > 0)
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
            TCPMatch t = new TCPMatch();
            t.Destination = _Dst;
            t.Source = _Src;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceIN;
            t.InterfaceOut = _InterfaceOUT;
            t._minSrc = this._minSrc;
            t._maxSrc = this._maxSrc;
            t._minDst = this._minDst;
            t._maxDst = this._maxDst;
            t.Syn = this.Syn;
            t.Ack = this.Ack;
            t.Fin = this.Fin;
            t.Rst = this.Rst;
            t.Urg = this.Urg;
            t.Psh = this.Psh;
            t.AckSyn = this.AckSyn;
            t.InvertFlags = this.InvertFlags;
            t.All = this.All;
            t.None = this.None;
            t.UseMultiPorts = this.UseMultiPorts;
            // Hashtable.Clone makes a new table with the same int keys and string values, so
            // adding or removing ports on the copy leaves this rule's tables unchanged.
            t._SourcePorts = (Hashtable)this._SourcePorts.Clone();
            t._DestinationPorts = (Hashtable)this._DestinationPorts.Clone();
            CopyNegations(t, false);
            return t;
        }
        /// <summary>
        /// Swaps the zones, interfaces, port ranges and port tables. For example, a source range of
        /// 1024:65535 becomes the destination range. Flags start empty on the copy.
        /// </summary>
        public override MatchCriteria CloneInverted()
        {
            TCPMatch t = new TCPMatch();
            t.Destination = _Src;
            t.Source = _Dst;
            t.Proto = _Protocol;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceOUT;
            t.InterfaceOut = _InterfaceIN;
            // Ranges swap as whole pairs, so the start-below-end order kept by the setters still
            // holds on the copy.
            t._minSrc = this._minDst;
            t._maxSrc = this._maxDst;
            t._minDst = this._minSrc;
            t._maxDst = this._maxSrc;
            t.UseMultiPorts = this.UseMultiPorts;
            t._SourcePorts = (Hashtable)this._DestinationPorts.Clone();
            t._DestinationPorts = (Hashtable)this._SourcePorts.Clone();
            CopyNegations(t, true);
            return t;
        }
    }
    #endregion
}
