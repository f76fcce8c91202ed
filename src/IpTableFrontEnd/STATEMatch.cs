/*
 * Builds the iptables state-match option from four independent bool fields, one per connection
 * state. ToString writes the chosen states in a fixed order, INVALID, ESTABLISHED, NEW, RELATED,
 * whatever order they were set in. Clone copies the four fields to a new object.
 */
using System;

namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for STATEMatch.
    /// </summary>
    #region STATE
    [System.Serializable]
    public class STATEMatch : MatchCriteria
    {

        public bool stateINVALID;
        public bool stateESTABLISHED;
        public bool stateNEW;
        public bool stateRELATED;


        public STATEMatch():base()
        {
            // add -m state --state INVALID | ESTABLISHED |NEW |RELATED
            stateINVALID = false;
            stateESTABLISHED = false;
            stateNEW = false;
            stateRELATED = false;

        }
        /// <summary>
        /// Returns an empty string when no state is selected. Otherwise it joins the chosen states
        /// with commas, for example " -m state --state ESTABLISHED,RELATED".
        /// </summary>
        public override string ToString()
        {
            _MatchString = "";
            // The prefix is added only inside this test, so when nothing is chosen the Substring
            // below never cuts into it.
            if (stateINVALID || stateESTABLISHED || stateNEW || stateRELATED)
            {
                _MatchString = " -m state --state ";
                if (stateINVALID)
                {
                    _MatchString += "INVALID,";
                }
                if (stateESTABLISHED)
                {
                    _MatchString += "ESTABLISHED,";
                }
                if (stateNEW)
                {
                    _MatchString += "NEW,";
                }
                if (stateRELATED)
                {
                    _MatchString += "RELATED,";
                }
                // Each chosen state adds a trailing comma, so the last character here is always a
                // comma. Substring drops it; for example, "NEW,RELATED," becomes "NEW,RELATED".
                this._MatchString = this._MatchString.Substring(0, this._MatchString.Length - 1);
            }
            return _MatchString;
        }

        public override MatchCriteria Clone()
        {
            STATEMatch t = new STATEMatch();
            t.stateINVALID = this.stateINVALID ;
            t.stateESTABLISHED =this.stateESTABLISHED;
            t.stateNEW = this.stateNEW ;
            t.stateRELATED = this.stateRELATED;
            return t;
        }

        public override MatchCriteria CloneInverted()
        {
            STATEMatch t = new STATEMatch();
            t.stateINVALID = ! this.stateINVALID;
            t.stateESTABLISHED = ! this.stateESTABLISHED;
            t.stateNEW = ! this.stateNEW;
            t.stateRELATED = ! this.stateRELATED;
            return t;
        }
    }
    #endregion
}
