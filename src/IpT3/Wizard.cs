/*
 * Turns a service template and a chosen layout into iptables filter rules on a Firewall object,
 * and loads the machine's IPv4 addresses into it. RuleBuilder calls ChainBuilder to make sure a
 * chain named after ServiceName exists and holds TCP catching rules. It then makes sure an ANY
 * network exists and fills Layout.ClientList with host and placement pairs. Each pair becomes a
 * matching rule plus its inverted copy. Hosts are fetched from _fw.Hosts by fixed names such as
 * LAN, IFLAN, IFINT, IFLO and IFDMZ, so these must exist before RuleBuilder runs; RetrieveDevices
 * adds one host per address reported by the ip command.
 */
using System;
using System.Linq;
using System.Collections;
using IpTableFrontEnd;
using System.Runtime.Serialization.Formatters.Soap ;
using System.Diagnostics ;
using System.Windows.Forms;

namespace IpT3
{
    static public class Wizard
    {
        /// <summary>
        /// EPlacement has two roles: in SLayout it says where the service provider sits, and in
        /// THEOneElement it chooses which destination the rule loop pairs with a client host.
        /// </summary>
        public enum EPlacement : int { Local, Internal, External, DMZ } ;
        public enum EPolicy : int { Public, Private, Protected }


        /// <summary>
        /// A struct passed by value, but ClientList is a Hashtable reference, so entries
        /// RuleBuilder adds remain in the caller's table. The caller must supply a non-null
        /// ClientList, and reusing one that already holds a key such as "LAN" makes Hashtable.Add
        /// throw.
        /// </summary>
        public struct SLayout 
        {
            public EPlacement Placement;
            public EPolicy AccessPolicy;
            public Hashtable ServerList;
            public Hashtable ClientList;
        }

        /// <summary>
        /// One client entry: host becomes the rule's Source, and Placement picks the rule's
        /// Destination inside RuleBuilder's loops.
        /// </summary>
        public struct THEOneElement 
        {
            public ZoneIpv4 host;
            public EPlacement Placement ;
        }

        #region Service Builder

        /// <summary>
        /// This builds a user chain containing the required matching rule
        ///  This chain is used as a container for all the filter relative to a connection authorized on a given port
        /// </summary>
        /// <param name="_fw">the firewall where the chain take place </param>
        /// <param name="Service">the service wanted the user has to enter a port or multi port concerned by the service</param>
        /// <param name="Layout">Not used here</param>
        /// <param name="CascadeService">Not used here</param>
        static private void ChainBuilder(Firewall _fw, IService Service, SLayout Layout, bool CascadeService)
        {
            // The chain is created only once per ServiceName, but the catching rules below are
            // added on every call, so two services sharing a name, such as POP, add theirs to the
            // same chain.
            if (_fw.FilterChains.Contains(Service.ServiceName))
            {
                /* Nothing to do */
            }
            else
                _fw.CreateUserChain(Tables.FILTER, Service.ServiceName);

            foreach (Protocol p in Service.Ports.Keys)
            {
                string[] sPorts;
               
                // The port string is split on commas, e.g. "80,443" gives "80" and "443". An empty
                // element, as in "80,", or a value above 65535 makes Convert.ToUInt16 throw.
                sPorts = ((string)Service.Ports[p]).Split(',');

                MatchCriteria m;

                // only TCP ports produce catching rules for now
                // GenericMatch is used in the following cases : GRE or ALL
                switch (p)
                {
                    case Protocol.TCP:
                        m = new TCPMatch();

                        // Example: "80,443" sets multi-port mode and adds 80 and 443 as source
                        // ports; "25" takes the else branch and sets SourcePort to 25.
                        if (((string)Service.Ports[p]).Contains(","))
                        {
                            ((TCPMatch)m).UseMultiPorts = true;
                            foreach (string s in sPorts)  // if ever more than one port is listed     
                                ((TCPMatch)m).AddSourcePort(Convert.ToUInt16(s));
                        }
                        else
                        {
                            ((TCPMatch)m).UseMultiPorts = false;
                            if ((string)Service.Ports[p] != "")  // empty port = all ports
                                ((TCPMatch)m).SourcePort = Convert.ToUInt16(sPorts[0]);
                        }

                        // Both the match and the copy returned by CloneInverted go into the
                        // service chain as catching rules.
                        _fw.AddFilterCatchingRuleWithSpecificMatch(Service.ServiceName, m);
                        _fw.AddFilterCatchingRuleWithSpecificMatch(Service.ServiceName, m.CloneInverted());
                        break;
                    case Protocol.UDP:
                        m = new UDPMatch();
                        break;
                    case Protocol.ICMP:
                        m = new ICMPMatch();
                        break;
                    case Protocol.GRE:
                        m = new GenericMatch();
                        break;
                    case Protocol.ALL:
                        m = new GenericMatch();
                        break;

                }
            }
        }

        /// <summary>
        /// Fills the service chain with matching rules for Layout. Each host name it looks up must
        /// exist in _fw.Hosts, since a missing key returns null from the Hashtable indexer. Rules
        /// are built for every entry in ClientList, including entries the caller added beforehand.
        /// </summary>
        static public void RuleBuilder(Firewall _fw, IService Service, SLayout Layout, ZoneIpv4 ServiceProvider,
        bool CascadeService)
        {
            ChainBuilder(_fw, Service, Layout, CascadeService);

            GenericMatch Rule ;
            THEOneElement WorkingRule ;

            if (!_fw.Hosts.Contains("ANY")) // For building our working net it's allways built 
            {
                ZoneIpv4 AnyDest = new ZoneIpv4();
                AnyDest.IsHost = false;
                AnyDest.Name = "ANY";
                AnyDest.DigitIP[0] = 0;
                AnyDest.DigitIP[1] = 0;
                AnyDest.DigitIP[2] = 0;
                AnyDest.DigitIP[3] = 0;
                AnyDest.Mask[0] = 0;
                AnyDest.Mask[1] = 0;
                AnyDest.Mask[2] = 0;
                AnyDest.Mask[3] = 0;
                AnyDest.Prefix = 0;
                _fw.AddHost(AnyDest);
            }

            // This throws when DMZ or IFDMZ is not defined.
            if (Layout.Placement == EPlacement.DMZ && (!_fw.Hosts.Contains("DMZ") || !_fw.Hosts.Contains("IFDMZ")))
                throw new Exception("Dmz needs DMZ and IFDMZ");

            switch (Layout.Placement)
            {
                // Local placement. With the Public policy the pairs are LAN to IFLAN, DMZ to IFDMZ
                // when DMZ exists, ANY to IFINT only when an INT host exists, and IFLO to itself.
                case EPlacement.Local :
                    switch (Layout.AccessPolicy)
                    { 
                        case EPolicy.Public:
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add("LAN", WorkingRule);

                            if (_fw.Hosts.Contains("DMZ"))
                            {
                                WorkingRule = new THEOneElement();
                                WorkingRule.host = (ZoneIpv4)_fw.Hosts["DMZ"];
                                WorkingRule.Placement = EPlacement.DMZ;

                                Layout.ClientList.Add("DMZ", WorkingRule);
                            }

                            if (_fw.Hosts.Contains("INT"))
                            {
                                WorkingRule = new THEOneElement();
                                WorkingRule.host = (ZoneIpv4)_fw.Hosts["ANY"];
                                WorkingRule.Placement = EPlacement.External;

                                Layout.ClientList.Add("ANY",  WorkingRule);

                            }
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["IFLO"];
                            WorkingRule.Placement = EPlacement.Local;

                            Layout.ClientList.Add("IFLO", WorkingRule);
                            
                                break;
                        case EPolicy.Private:
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add("LAN",  WorkingRule);
                            break;
                        // Protected adds no entries, so the loop below only processes entries that
                        // ClientList already held.
                        case EPolicy.Protected:
                            break;
                    }

                    // For every entry this adds two matching rules to the chain named ServiceName:
                    // the rule and its inverted clone.
                    foreach (THEOneElement T in Layout.ClientList.Values)
                    {
                        Rule = new GenericMatch();
                        Rule.Source = T.host ;

                        switch (T.Placement)
                        {
                            case EPlacement.Local:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFLO"];
                                break;
                            case EPlacement.Internal:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFLAN"];
                                break;
                            case EPlacement.External:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFINT"];
                                break;
                            case EPlacement.DMZ:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFDMZ"];
                                break;
                        }

                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule);
                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule.CloneInverted());

                    }

                    break;

                // Internal placement. With the Public policy, ServiceProvider is keyed by its own
                // Name, so a provider whose Name is DMZ, ANY or IFLAN collides with a later Add
                // and throws.
                case EPlacement.Internal :
                    switch (Layout.AccessPolicy)
                    {
                        case EPolicy.Public:
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = ServiceProvider;
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add(ServiceProvider.Name, WorkingRule);

                            if (_fw.Hosts.Contains("DMZ"))
                            {
                                WorkingRule = new THEOneElement();
                                WorkingRule.host = (ZoneIpv4)_fw.Hosts["DMZ"];
                                WorkingRule.Placement = EPlacement.DMZ;

                                Layout.ClientList.Add("DMZ", WorkingRule);
                            }

                            if (_fw.Hosts.Contains("INT"))
                            {
                                WorkingRule = new THEOneElement();
                                WorkingRule.host = (ZoneIpv4)_fw.Hosts["ANY"];
                                WorkingRule.Placement = EPlacement.External;

                                Layout.ClientList.Add("ANY",  WorkingRule);

                            }
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["IFLAN"];
                            WorkingRule.Placement = EPlacement.Local;

                            Layout.ClientList.Add("IFLAN", WorkingRule);
                                break;
                        case EPolicy.Private:
                            break;
                        case EPolicy.Protected:
                            break;
                    }
                    foreach (THEOneElement T in Layout.ClientList.Values)
                    {
                        Rule = new GenericMatch();
                        Rule.Source = T.host;


                        // In this branch the provider entry (Internal) goes to ANY, DMZ goes to
                        // LAN, ANY goes to IFINT, and the IFLAN entry (Local) goes to
                        // ServiceProvider.
                        switch (T.Placement)
                        {
                            case EPlacement.Local:
                                Rule.Destination =  ServiceProvider; //our working net
                                break;
                            case EPlacement.Internal:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["ANY"];
                                break;
                            case EPlacement.External:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFINT"];
                                break;
                            case EPlacement.DMZ:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["LAN"];
                                break;
                        }

                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule);
                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule.CloneInverted());

                    }
                    break;
                // External placement adds only LAN and DMZ entries, so the External case in the
                // loop below is reached only by entries the caller placed in ClientList.
                case EPlacement.External :
                    switch (Layout.AccessPolicy)
                    {
                        case EPolicy.Public:

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add("LAN", WorkingRule);

                            if (_fw.Hosts.Contains("DMZ"))
                            {
                                WorkingRule = new THEOneElement();
                                WorkingRule.host = (ZoneIpv4)_fw.Hosts["DMZ"];
                                WorkingRule.Placement = EPlacement.DMZ;

                                Layout.ClientList.Add("DMZ", WorkingRule);
                            }
                            break;
                        case EPolicy.Private:
                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add("LAN", WorkingRule);
                            break;
                        case EPolicy.Protected:
                            break;
                    }
                    foreach (THEOneElement T in Layout.ClientList.Values)
                    {
                        Rule = new GenericMatch();
                        Rule.Source = T.host;

                        switch (T.Placement)
                        {
                            case EPlacement.Local:
                                Rule.Destination = ServiceProvider;
                                break;
                            case EPlacement.Internal:
                                Rule.Destination = ServiceProvider;
                                break;
                            // Destination is left as GenericMatch's default here.
                            case EPlacement.External:
                                break;
                            case EPlacement.DMZ:
                                Rule.Destination = ServiceProvider;
                                break;
                        }

                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule);
                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule.CloneInverted());

                    }
                    break;
                // DMZ placement. The check above guarantees that both DMZ and IFDMZ exist here.
                // With the Public policy the pairs are LAN to DMZ, the provider to ANY, ANY to
                // IFINT, and IFDMZ to ServiceProvider.
                case EPlacement.DMZ :
                    switch (Layout.AccessPolicy)
                    {
                        case EPolicy.Public:

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;
                            Layout.ClientList.Add("LAN", WorkingRule);

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = ServiceProvider;
                            WorkingRule.Placement = EPlacement.DMZ;
                            Layout.ClientList.Add(ServiceProvider.Name, WorkingRule);

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["ANY"];
                            WorkingRule.Placement = EPlacement.External;
                            Layout.ClientList.Add("ANY", WorkingRule);

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["IFDMZ"];
                            WorkingRule.Placement = EPlacement.Local;

                            Layout.ClientList.Add("IFDMZ", WorkingRule);
                            break;
                        case EPolicy.Private:

                            WorkingRule = new THEOneElement();
                            WorkingRule.host = (ZoneIpv4)_fw.Hosts["LAN"];
                            WorkingRule.Placement = EPlacement.Internal;

                            Layout.ClientList.Add("LAN", WorkingRule);
                            break;
                        case EPolicy.Protected:
                            break;
                    }
                    foreach (THEOneElement T in Layout.ClientList.Values)
                    {
                        Rule = new GenericMatch();
                        Rule.Source = T.host;

                        switch (T.Placement)
                        {
                            case EPlacement.Local:
                                Rule.Destination = ServiceProvider;
                                break;
                            case EPlacement.Internal:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["DMZ"];
                                break;
                            case EPlacement.External:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["IFINT"];
                                break;
                            case EPlacement.DMZ:
                                Rule.Destination = (ZoneIpv4)_fw.Hosts["ANY"];
                                break;
                        }

                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule);
                        _fw.AddFilterMatchingRule(Service.ServiceName, Rule.CloneInverted());

                    }
                    break;
            }
        }

        /// <summary>
        /// Runs "ip addr sh", which is short for "ip address show", and registers each IPv4 address
        /// as a host and as a device named after its interface.
        /// </summary>
        static public void RetrieveDevices(Firewall _fw)
        {
            Process p =new Process();
            string line;
            ZoneIpv4 data;

            ProcessStartInfo startInfo = new ProcessStartInfo("ip");
            startInfo.WindowStyle = ProcessWindowStyle.Minimized;
            startInfo.Arguments ="addr sh";
            // .NET can redirect standard output only when UseShellExecute is false, so these two
            // settings go together.
            startInfo.RedirectStandardOutput = true;
            startInfo.UseShellExecute = false;

            p.StartInfo = startInfo;
            p.Start();
            // Reads until the process output ends; an exception while parsing a line stops the
            // loop. Either way the process is disposed, which closes its output.
            using (p)
            while (!p.StandardOutput.EndOfStream)
            {
                line = p.StandardOutput.ReadLine().Trim();

                // inet6 lines are excluded, so only IPv4 addresses are parsed.
                if (line.Contains("inet") && !line.Contains("inet6"))
                {

                    line = line.Substring(4, line.Length - 4).Trim();
                    data = new ZoneIpv4();
                    // The /24 or other prefix printed by ip is ignored: every address is stored as
                    // a single /32 host with mask 255.255.255.255.
                    data.Prefix = 32;
                    data.Mask[0]=255;
                    data.Mask[1] =255;
                    data.Mask[2] = 255;
                    data.Mask[3] = 255;
                    data.DigitIP[0] = Convert.ToUInt16(line.Substring(0, line.IndexOf('.')));
                    line = line.Substring(line.IndexOf('.') + 1, line.Length - line.IndexOf('.') - 1);

                    data.DigitIP[1] = Convert.ToUInt16(line.Substring(0 , line.IndexOf('.')));
                    line = line.Substring(line.IndexOf('.') + 1, line.Length - line.IndexOf('.') - 1);
                    
                    data.DigitIP[2] = Convert.ToUInt16(line.Substring(0 , line.IndexOf('.')));
                    line = line.Substring(line.IndexOf('.') + 1, line.Length - line.IndexOf('.') - 1);
                
                    data.DigitIP[3] = Convert.ToUInt16(line.Substring(0 ,line.IndexOf('/')));
                    data.Name = line.Substring(line.LastIndexOf(" "), line.Length - line.LastIndexOf(" ")).Trim();
                    data.IsHost = true;

                    _fw.AddHost(data);
                    
                    // The interface name serves as both key and value in Devices.
                    _fw.Devices.Add(data.Name, data.Name);
                }
            }
    }
        #endregion
    }

    

}
