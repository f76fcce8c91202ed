namespace IpTableFrontEnd
{
    /// <summary>
    /// Summary description for LogCriteria.
    /// </summary>

    #region Log Criteria
    [System.Serializable]
    public class LogCriteria
    {

        /// <summary>
        /// Holds the log prefix text for a log criterion.
        /// </summary>
        private string _logPrefix;

        public LogCriteria()
        {
        }
    }
    #endregion
}
