/*
 * Extends the generic match with an ICMP type test. The constructor fixes the protocol to ICMP,
 * and ToString appends --icmp-type after the generic options, with the type name looked up in
 * IpTableSyntax.ICMPTypeConversion.
 */
namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for ICMPMatch.
    /// </summary>
    #region ICMP Criteria
    [System.Serializable]

    public class ICMPMatch : GenericMatch
    {


        /// <summary>
        /// Keeps its default value unless set; ToString writes it on every call, so every ICMP
        /// criterion emits --icmp-type.
        /// </summary>
        public ICMPType TypeOfICMP;
        public bool Invert;

        public ICMPMatch()
        {
            this.Invert = false;
            this.Proto = Protocol.ICMP ;
        }
        public override string ToString()
        {
            this._MatchString = base.ToString ();
            // When Invert is set, the "!" is placed straight after --icmp-type, before the type
            // name.
            if (this.Invert)
            {
                this._MatchString += " --icmp-type !" + IpTableSyntax.ICMPTypeConversion[this.TypeOfICMP ];
            }
            else
            {
                this._MatchString += " --icmp-type " + IpTableSyntax.ICMPTypeConversion[this.TypeOfICMP];
            }
            return this._MatchString;
        }

        /// <summary>
        /// Proto is not copied, because the new object's constructor already sets it to ICMP.
        /// </summary>
        public override MatchCriteria Clone()
        {
            ICMPMatch t = new ICMPMatch();
            t.Destination = _Dst;
            t.Source = _Src;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceIN;
            t.InterfaceOut = _InterfaceOUT;
            CopyNegations(t, false);
            t.TypeOfICMP = this.TypeOfICMP;
            t.Invert = this.Invert;
            return t;
        }

        /// <summary>
        /// Swaps the zones and interfaces like the other criteria, and negates the type test,
        /// because the ICMP type itself has no direction.
        /// </summary>
        public override MatchCriteria CloneInverted()
        {
            ICMPMatch t = new ICMPMatch();
            t.Destination = _Src;
            t.Source = _Dst;
            t.FragmentFlag = _FragmentFlag;
            t.InterfaceIn = _InterfaceOUT;
            t.InterfaceOut = _InterfaceIN;
            CopyNegations(t, true);
            t.TypeOfICMP = this.TypeOfICMP;
            t.Invert = ! this.Invert;
            return t;
        }

    }
    #endregion
}
