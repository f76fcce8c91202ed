/*
 * Base of every match criterion: subclasses rebuild the shared _MatchString in ToString and supply
 * a plain copy and a direction-swapped copy.
 */
namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for MatchCriteria.
    /// </summary>

    [System.Serializable]
    public abstract class MatchCriteria
    {
        protected string _MatchString;
        public MatchCriteria()
        {
            _MatchString = "";
        }
        public abstract MatchCriteria Clone();
        public abstract MatchCriteria CloneInverted();
        public override string ToString()
        {
            return (_MatchString);
        }
    }
}
