using System.Collections;

namespace IpT3
{
    /// <summary>
    /// Describes a service as a name plus its protocol and port entries.
    /// </summary>
    public interface IService
    {
        string ServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// Port as Protocoll &amp; Dataport(s)
        /// </summary>
        Hashtable Ports
        {
            // Keys and values are untyped; callers must agree on the protocol and port layout.
            get;
            set;
        }

    }
}
