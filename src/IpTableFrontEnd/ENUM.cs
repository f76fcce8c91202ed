/*
 * Names the iptables building blocks the front end works with: built-in chains, commands, ICMP
 * type names, rule targets, protocols and tables. No explicit values are given, so each member's
 * number is its position from 0 and default(T) is the first member.
 */
namespace IpTableFrontEnd
{
    public enum BuiltInChain
    {
        INPUT,
        OUTPUT,
        FORWARD,
        PREROUTING,
        POSTROUTING
    }

    /// <summary>
    /// e.g. (int)Command.INSERT is 3; inserting or reordering members shifts every later number.
    /// </summary>
    public enum Command
    {
        APPEND,
        DELETE,
        REPLACE,
        INSERT,
        FLUSH,
        LIST,
        ZERO,
        NEWCHAIN,
        DELETECHAIN,
        POLICY,
        RENAMECHAIN
    }

    /// <summary>
    /// Member names follow iptables ICMP type names with hyphens written as underscores, e.g.
    /// echo_request for echo-request; ANY comes first and is the default value.
    /// </summary>
    public enum ICMPType
    {
        ANY,
        echo_reply,
        destination_unreachable,
        network_unreachable,
        host_unreachable,
        protocol_unreachable,
        port_unreachable,
        fragmentation_needed,
        source_route_failed,
        network_unknown,
        host_unknown,
        network_prohibited,
        host_prohibited,
        TOS_network_unreachable,
        TOS_host_unreachable,
        communication_prohibited,
        host_precedence_violation,
        precedence_cutoff,
        source_quench,
        redirect,
        network_redirect,
        host_redirect,
        TOS_network_redirect,
        TOS_host_redirect,
        echo_request,
        router_advertisement,
        router_solicitation,
        time_exceeded,
        ttl_zero_during_transit,
        ttl_zero_during_reassembly,
        parameter_problem,
        ip_header_bad,
        required_option_missing,
        timestamp_request,
        timestamp_reply,
        address_mask_request,
        address_mask_reply
    }

    /// <summary>
    /// default(Policy) is ACCEPT, since it is member 0.
    /// </summary>
    public enum Policy
    {
        ACCEPT,
        DROP,
        REJECT
    }

    public enum Protocol
    {
        ALL,
        TCP,
        UDP,
        ICMP,
        GRE
    }

    public enum Tables
    {
        NAT,
        MANGLE,
        FILTER
    }

}
