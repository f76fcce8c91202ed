/*
 * Holds the lookup tables that turn the front end's enum values into iptables command-line text:
 * tables, built-in chains, commands, protocols, policies and ICMP types. The static constructor
 * fills each table once. Other code then reads an entry by its enum key to get the text to place
 * in a command.
 */
using System;
using System.Collections;

namespace IpTableFrontEnd
{
    [Serializable]
	public static class IpTableSyntax
	{
		/// <summary>
		/// Public static fields, so any code can read or replace these tables. Each key is an enum
		/// value and each value is a string.
		/// </summary>
		public static Hashtable TablesConversion;
		public static Hashtable BuiltInChainConversion;
		public static Hashtable CommandConversion;
		public static Hashtable ProtocolConversion;
		public static Hashtable PolicyConversion;
		public static Hashtable ICMPTypeConversion;

        /// <summary>
        /// Runs once, before the first use of IpTableSyntax. Hashtable.Add throws on a duplicate
        /// key, so two enum members with the same underlying value in one table would make type
        /// initialization fail.
        /// </summary>
        static IpTableSyntax()
        {
            TablesConversion = new Hashtable();
            // Table entries include the "-t" option itself, e.g. Tables.NAT gives "-t nat", so the
            // value can be placed into a command without adding a flag.
            TablesConversion.Add(Tables.NAT, "-t nat");
            TablesConversion.Add(Tables.MANGLE, "-t mangle");
            TablesConversion.Add(Tables.FILTER, "-t filter");

            BuiltInChainConversion = new Hashtable();
            BuiltInChainConversion.Add(BuiltInChain.INPUT, "INPUT");
            BuiltInChainConversion.Add(BuiltInChain.OUTPUT, "OUTPUT");
            BuiltInChainConversion.Add(BuiltInChain.FORWARD, "FORWARD");
            BuiltInChainConversion.Add(BuiltInChain.PREROUTING, "PREROUTING");
            BuiltInChainConversion.Add(BuiltInChain.POSTROUTING, "POSTROUTING");

            CommandConversion = new Hashtable();
            // Each command maps to the single-letter iptables option, e.g. APPEND to "-A" and
            // NEWCHAIN to "-N", which is the option CreateUserChain-style operations need.
            CommandConversion.Add(Command.APPEND, "-A");
            CommandConversion.Add(Command.DELETE, "-D");
            CommandConversion.Add(Command.REPLACE, "-R");
            CommandConversion.Add(Command.INSERT, "-I");
            CommandConversion.Add(Command.LIST, "-L");
            CommandConversion.Add(Command.FLUSH, "-F");
            CommandConversion.Add(Command.ZERO, "-Z");
            CommandConversion.Add(Command.NEWCHAIN, "-N");
            CommandConversion.Add(Command.DELETECHAIN, "-X");
            CommandConversion.Add(Command.POLICY, "-P");
            CommandConversion.Add(Command.RENAMECHAIN, "-E");

            ProtocolConversion = new Hashtable();
            // Protocol names are lower case as iptables expects after "-p", e.g. Protocol.TCP
            // gives "tcp".
            ProtocolConversion.Add(Protocol.TCP, "tcp");
            ProtocolConversion.Add(Protocol.UDP, "udp");
            ProtocolConversion.Add(Protocol.ALL, "all");
            ProtocolConversion.Add(Protocol.ICMP, "icmp");
            ProtocolConversion.Add(Protocol.GRE, "gre");

            PolicyConversion = new Hashtable();
            // Policy values are upper-case targets, e.g. Policy.DROP gives "DROP".
            PolicyConversion.Add(Policy.ACCEPT, "ACCEPT");
            PolicyConversion.Add(Policy.REJECT, "REJECT");
            PolicyConversion.Add(Policy.DROP, "DROP");

            ICMPTypeConversion = new Hashtable();
            // Enum members use underscores where the iptables ICMP type names use hyphens. For
            // example, ICMPType.echo_request gives "echo-request", and ICMPType.ANY gives "any".
            ICMPTypeConversion.Add(ICMPType.ANY, "any");
            ICMPTypeConversion.Add(ICMPType.echo_reply, "echo-reply");
            ICMPTypeConversion.Add(ICMPType.destination_unreachable, "destination-unreachable");
            ICMPTypeConversion.Add(ICMPType.network_unreachable, "network-unreachable");
            ICMPTypeConversion.Add(ICMPType.host_unreachable, "host-unreachable");
            ICMPTypeConversion.Add(ICMPType.protocol_unreachable, "protocol-unreachable");
            ICMPTypeConversion.Add(ICMPType.port_unreachable, "port-unreachable");
            ICMPTypeConversion.Add(ICMPType.fragmentation_needed, "fragmentation-needed");
            ICMPTypeConversion.Add(ICMPType.source_route_failed, "source-route-failed");
            ICMPTypeConversion.Add(ICMPType.network_unknown, "network-unknown");
            ICMPTypeConversion.Add(ICMPType.host_unknown, "host-unknown");
            ICMPTypeConversion.Add(ICMPType.network_prohibited, "network-prohibited");
            ICMPTypeConversion.Add(ICMPType.host_prohibited, "host-prohibited");
            ICMPTypeConversion.Add(ICMPType.TOS_network_unreachable, "TOS-network-unreachable");
            ICMPTypeConversion.Add(ICMPType.TOS_host_unreachable, "TOS-host-unreachable");
            ICMPTypeConversion.Add(ICMPType.communication_prohibited, "communication-prohibited");
            ICMPTypeConversion.Add(ICMPType.host_precedence_violation, "host-precedence-violation");
            ICMPTypeConversion.Add(ICMPType.precedence_cutoff, "precedence-cutoff");
            ICMPTypeConversion.Add(ICMPType.source_quench, "source-quench");
            ICMPTypeConversion.Add(ICMPType.redirect, "redirect");
            ICMPTypeConversion.Add(ICMPType.network_redirect, "network-redirect");
            ICMPTypeConversion.Add(ICMPType.host_redirect, "host-redirect");
            ICMPTypeConversion.Add(ICMPType.TOS_network_redirect, "TOS-network-redirect");
            ICMPTypeConversion.Add(ICMPType.TOS_host_redirect, "TOS-host-redirect");
            ICMPTypeConversion.Add(ICMPType.echo_request, "echo-request");
            ICMPTypeConversion.Add(ICMPType.router_advertisement, "router-advertisement");
            ICMPTypeConversion.Add(ICMPType.router_solicitation, "router-solicitation");
            ICMPTypeConversion.Add(ICMPType.time_exceeded, "time-exceeded");
            ICMPTypeConversion.Add(ICMPType.ttl_zero_during_transit, "ttl-zero-during-transit");
            ICMPTypeConversion.Add(ICMPType.ttl_zero_during_reassembly, "ttl-zero-during-reassembly");
            ICMPTypeConversion.Add(ICMPType.parameter_problem, "parameter-problem");
            ICMPTypeConversion.Add(ICMPType.ip_header_bad, "ip-header-bad");
            ICMPTypeConversion.Add(ICMPType.required_option_missing, "required-option-missing");
            ICMPTypeConversion.Add(ICMPType.timestamp_request, "timestamp-request");
            ICMPTypeConversion.Add(ICMPType.timestamp_reply, "timestamp-reply");
            ICMPTypeConversion.Add(ICMPType.address_mask_request, "address-mask-request");
            ICMPTypeConversion.Add(ICMPType.address_mask_reply, "address-mask-reply");
        }
	}
}
