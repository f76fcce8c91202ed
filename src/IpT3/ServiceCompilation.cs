/*
 * Supplies the fixed list of service templates. Each call to getServices empties one shared
 * Hashtable and refills it with clsService entries keyed by their display Name. Each entry's Ports
 * table maps a protocol to a comma-separated port string. ServiceName becomes the firewall chain
 * name later, so several entries can share one, as Pop3 and IMAP both use POP.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;

namespace IpT3
{
    static public class ServiceCompilation
    {
        /// <summary>
        /// Shared by every call: getServices returns this same instance, so a table a caller kept
        /// from an earlier call is rebuilt in place by the next call.
        /// </summary>
        static private Hashtable _services = new Hashtable();

        static public Hashtable getServices()
        {
            // Clearing first keeps a second call from throwing, because Hashtable.Add rejects a
            // key such as "SMTP Service" that is already present.
            _services.Clear();

            clsService s = new clsService();
            s.ServiceName = "SMTP";
            s.Name = "SMTP Service";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "25");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "POP";
            s.Name = "Pop3 service";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "110");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "POP";
            s.Name = "IMAP service";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "143");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "HTTP";
            s.Name = "Http/https/proxy service";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "80,443");
            _services.Add(s.Name, s);

             s = new clsService();
            s.ServiceName = "HTTP";
            s.Name = "Proxy on 1080";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "1080");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "SQL";
            s.Name = "Sql Server";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "1433");
            _services.Add(s.Name, s);


            s = new clsService();
            s.ServiceName = "VNC";
            s.Name = "VNC Server";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "5900");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "VNC";
            s.Name = "VNC Server ( Listen mode )";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "5500");
            _services.Add(s.Name, s);

            s = new clsService();
            s.ServiceName = "SSH";
            s.Name = "SSH Service";
            s.Ports.Add(IpTableFrontEnd.Protocol.TCP, "22");
            _services.Add(s.Name, s);

            return _services;
        }
    }
}
