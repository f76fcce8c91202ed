using System;
using System.Runtime.Serialization;

namespace IpT3
{
	/// <summary>
	/// A loaded .FwBOX file may hold only the firewall library's own types and the Hashtables
	/// that keep them; any other type named in the file is refused before it is made.
	/// </summary>
	public class FirewallBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName == typeof(System.Collections.Hashtable).FullName)
			{
				return typeof(System.Collections.Hashtable);
			}
			Type type = typeof(IpTableFrontEnd.Firewall).Assembly.GetType(typeName);
			if (type == null)
			{
				throw new SerializationException(typeName + " is not part of a firewall");
			}
			return type;
		}
	}
}
