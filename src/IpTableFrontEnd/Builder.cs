/*
 * Writes a shell script that sets up iptables from a Firewall object, in five passes that each
 * open the same output file. BuildFirewall stores the path in OutputFilename and calls
 * GeneraOptions, which deletes and recreates the file and writes tool variables, module loads,
 * /proc kernel switches, the default policy and host zones. InitMainRule, GeneraChain,
 * GeneraMainRule and GeneraNATPORTMRule then append in that order. The later passes open with
 * FileMode.Append, so they rely on GeneraOptions having started a fresh file, and their lines use
 * the $IPTABLES variable it defines.
 */
using System;
using System.IO;

namespace IpTableFrontEnd
{
	/// <summary>
	/// Summary description for Builder.
	/// </summary>
	public static class Builder
	{
		/// <summary>
		/// Starts the script by writing sections 1 to 4 and ends with a pause the operator can
		/// interrupt; it must run before the other passes, which only append.
		/// </summary>
		public static void GeneraOptions(
			Firewall _TheFirewall,
			String FileName)
		{
			string FName="";
			FName=FileName;
			FileStream OutFile;
			StreamWriter sw;
			// Deleting first guarantees an empty file; OpenOrCreate alone would overwrite from the
			// start but keep old trailing bytes whenever the previous script was longer.
			if (File.Exists(FName) == true)
			{
				File.Delete(FName);
			}
			OutFile   = new FileStream( FName, FileMode.OpenOrCreate , FileAccess.Write );	
			sw   = new StreamWriter(OutFile);
			sw.WriteLine("# This script has been automatically generated");
			sw.WriteLine("# with Iptable FrontEnd ");
			sw.WriteLine("#           mailto:author@mail.example");
			sw.WriteLine("# ---------------------- SECTION 1 --------------------");
			sw.WriteLine("#");
			// Each tool path becomes a shell variable that the rest of the script uses as
			// $IPTABLES, $DEPMOD or $MODPROBE; the value is placed between double quotes as it
			// stands.
			sw.WriteLine("IPTABLES=\"" + _TheFirewall.IpTablesLocation + "\"");
			sw.WriteLine("DEPMOD=\"" + _TheFirewall.DepModLocation + "\"");
			sw.WriteLine("MODPROBE=\"" + _TheFirewall.ModProbeLocation + "\"");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# ---------------------- SECTION 2 -------------------- ");
			sw.WriteLine("# Checks for properly configured module dependencies  ");
			sw.WriteLine( "$DEPMOD -a" );
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			// Each probe flag adds one modprobe line; a false flag omits only that module and
			// leaves the surrounding section comments in place.
			if ( _TheFirewall.probeIptables)
				sw.WriteLine("$MODPROBE ip_tables");
			if ( _TheFirewall.probeIpConntrack )
				sw.WriteLine( "$MODPROBE ip_conntrack" );
			if ( _TheFirewall.probeIpTableFilter )
				sw.WriteLine( "$MODPROBE iptable_filter" );
			if ( _TheFirewall.probeIpTableMangle )
				sw.WriteLine( "$MODPROBE iptable_mangle" );
			if ( _TheFirewall.probeIpTableNat)
				sw.WriteLine( "$MODPROBE iptable_nat" );
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			if ( _TheFirewall.probeIpTableLog)
				sw.WriteLine( "$MODPROBE ipt_LOG" );
			if ( _TheFirewall.probeIpTableLimit)
				sw.WriteLine( "$MODPROBE ipt_limit" );
			if ( _TheFirewall.probeIpTableState)
				sw.WriteLine( "$MODPROBE ipt_state" );
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# Questo modulo mi permette di filtrare pacchetti in base all'owner della");
			sw.WriteLine("# connessione");
			if ( _TheFirewall.probeIpTableOwner)
				sw.WriteLine( "$MODPROBE ipt_owner" );
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# L'opzione REJECT per il rifiuto di un pacchetto dev'essere abilitata");
			sw.WriteLine("# attivando il modulo seguente altrimenti posso solo eseguire un DROP");
			if ( _TheFirewall.probeIpTableReject)
				sw.WriteLine ("$MODPROBE ipt_REJECT");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# Il masquerade di differenzia dallo SNAT in quanto effettua il mascheramento");
			sw.WriteLine("# in base all'interfaccia e non all'ip. Quest'opzione puo' risultare utile");
			sw.WriteLine("# quando non si conosce a priori l'indirizzo dell'interfaccia di mascheramento.");
			sw.WriteLine("# Esempio: Provider internet con indirizzo pubblico non assegnato");
			if ( _TheFirewall.probeIpTableMasquerade)
				sw.WriteLine ("$MODPROBE ipt_MASQUERADE");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# Al fine di abilitare il nat al corretto uso dell'ftp e dell'irc occorre");
			sw.WriteLine("# abilitare anche i moduli ip_conntrack_*");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			if ( _TheFirewall.probeIpTableConnTrackFTP)
				sw.WriteLine( "$MODPROBE ip_conntrack_ftp" );
			if ( _TheFirewall.probeIpTableConnTrackIRC)
				sw.WriteLine( "$MODPROBE ip_conntrack_irc");
			if ( _TheFirewall.probeIpTableNatFTP )
				sw.WriteLine( "$MODPROBE ip_nat_ftp" );
			if ( _TheFirewall.probeIpTableNatIRC)
				sw.WriteLine( "$MODPROBE ip_nat_irc" );
			sw.WriteLine("# ---------------------- SECTION 3 --------------------");
			sw.WriteLine("# Abilita il forwarding. Per un maggior livello di sicurezza");
			sw.WriteLine("# dovrebbe essere eseguito dopo il build delle regole");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			// Kernel switches are written as echo into /proc/sys, and only a true flag emits a
			// line, so a false flag leaves the kernel's current value alone rather than writing 0.
			if ( _TheFirewall.enableIpForwarding )
				sw.WriteLine("echo \"1\" > /proc/sys/net/ipv4/ip_forward");
			if ( _TheFirewall.enableRpFiltering )
				sw.WriteLine("echo \"1\" > /proc/sys/net/ipv4/conf/all/rp_filter");
			if ( _TheFirewall.enableProxyArp)
				sw.WriteLine("echo \"1\" > /proc/sys/net/ipv4/conf/all/proxy_arp");
			if ( _TheFirewall.enableDynAddr )
				sw.WriteLine("echo \"1\" > /proc/sys/net/ipv4/ip_dynaddr");
			sw.WriteLine("# Per abilitare/disabilitare la segnalazione dei pacchetti \"martian\"");
			sw.WriteLine("# agire sui file poisionati nelle directory. Cercare per log_martians");
			sw.WriteLine("#/proc/sys/net/ipv4/conf/");
			// Unlike the switches above, this flag turns a setting off, by writing 0.
			if ( _TheFirewall.disableLogMartians)
				sw.WriteLine("echo \"0\" > /proc/sys/net/ipv4/conf/all/log_martians");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("# ---------------------- SECTION 4 --------------------");
			sw.WriteLine("# Default policy definition" );
			// Looks up the script text for DefaultPolicy in IpTableSyntax.PolicyConversion and
			// stores it in the script as DEFPOLICY.
			sw.WriteLine("DEFPOLICY=\"" + IpTableSyntax.PolicyConversion[_TheFirewall.DefaultPolicy] + "\"");
			sw.WriteLine("#");
			// Each host zone contributes the line returned by ToStringLabel followed by an export
			// of the zone's Name, one pair per entry in Hosts.
			foreach( ZoneIpv4 tmpZoneIpv4 in _TheFirewall.Hosts.Values )
			{
				sw.WriteLine ( tmpZoneIpv4.ToStringLabel() );
				sw.WriteLine ( "export " + tmpZoneIpv4.Name );
			}
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("echo \tLoading configuration ...");
			sw.WriteLine("LOCATION=\"" + _TheFirewall.BaseDir + "\"");
			sw.WriteLine("export LOCATION");
			sw.WriteLine("echo    Running location : $LOCATION");
			// The action call on the next line depends on the functions sourced here.
			sw.WriteLine(". /etc/init.d/functions");
			sw.WriteLine("action \"Premere '^C' seguito da [INVIO] per interrompere...\" echo \".\"");
			// read -t 10 waits up to ten seconds for input before the script goes on, giving the
			// operator time to press Ctrl-C as the prompt asks.
			sw.WriteLine("read -t 10 RISP");
			// Closing the StreamWriter flushes its buffer and closes the underlying stream, so the
			// appending passes see this whole section; the OutFile.Close after it has no further
			// effect.
			sw.Close();
			OutFile.Close();
		}

		/// <summary>
		/// Appends the user-defined chains of the filter table, then of the NAT table; each chain
		/// gets its initialization line, its CatchRules, its MatchRules and, when AddLog is set, a
		/// trailing LOG rule.
		/// </summary>
		public static void GeneraChain( 
			Firewall _TheFirewall,
			String FileName)
		{
			string FName="";
			FName=FileName;
			FileStream OutFile;
			// Append adds to what GeneraOptions and InitMainRule wrote; Append also creates a
			// missing file, so calling this method alone yields a script without its header.
			OutFile   = new FileStream( FName, FileMode.Append , FileAccess.Write );	
			StreamWriter sw   = new StreamWriter(OutFile);
			//****************************************************************************
			//****************************************************************************
			//	FILTER TABLE
			//
			foreach ( Chain tmpChain in _TheFirewall.FilterChains.Values )
			{
				// Built-in chains are skipped here; InitMainRule writes their setup and policy,
				// GeneraMainRule and GeneraNATPORTMRule their rules.
				if ( !tmpChain.IsBuiltIN )
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ######" );
					sw.WriteLine("#############################" );				
					sw.WriteLine("# CHAIN INITIALIZATION " );
					sw.WriteLine ( tmpChain.InitializationString);
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");				
					sw.WriteLine("# CHAIN DEFINITION RULE FOR :  " + tmpChain.Name );
					// Rules come out in the order the collection enumerates them, each preceded by
					// its Comment when that is not empty.
					foreach( Rule tmpRule in tmpChain.CatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
							{
								sw.WriteLine ( tmpRule.Comment );
							}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("# CHAIN POLICY RULE " );
					foreach( Rule tmpRule in tmpChain.MatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
						{
							sw.WriteLine ( tmpRule.Comment );
						}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					if ( _TheFirewall.AddLog )
					{
						sw.WriteLine("# LOG RULE" );
						// Added with -A after the chain's own rules, so it sees only packets that
						// fall through them; the prefix carries the chain name, e.g. chain FOO
						// gives "-ALERT-FOO-> ".
						sw.WriteLine("$IPTABLES -A " + tmpChain.Name + " -j LOG --log-prefix \"-ALERT-"+tmpChain.Name+"-> \"" );
					}
				}
			}

			//****************************************************************************
			//****************************************************************************
			//	NAT TABLE
			//
			foreach ( Chain tmpChain in _TheFirewall.NatChains.Values )
			{
				// Same layout as the filter loop above, applied to the NAT table's user-defined
				// chains.
				if ( !tmpChain.IsBuiltIN )
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ######" );
					sw.WriteLine("#############################" );				
					sw.WriteLine("# CHAIN INITIALIZATION " );
					sw.WriteLine ( tmpChain.InitializationString);
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");				
					sw.WriteLine("# CHAIN DEFINITION RULE FOR :  " + tmpChain.Name );
					foreach( Rule tmpRule in tmpChain.CatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
						{
							sw.WriteLine ( tmpRule.Comment );
						}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("# CHAIN POLICY RULE " );
					foreach( Rule tmpRule in tmpChain.MatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
						{
							sw.WriteLine ( tmpRule.Comment );
						}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					if ( _TheFirewall.AddLog )
					{
						sw.WriteLine("# LOG RULE" );
						sw.WriteLine("$IPTABLES -A " + tmpChain.Name + " -j LOG --log-prefix \"-ALERT-"+tmpChain.Name+"-> \"" );
					}
				}
			}
			sw.Close();
			OutFile.Close();
		}

		/// <summary>
		/// Appends the MatchRules of the built-in filter chains, then, when AddLog is set, LOG
		/// rules for tcp and udp on INPUT, OUTPUT and FORWARD.
		/// </summary>
		public static void GeneraMainRule(
			Firewall _TheFirewall,
			String FileName)
		{
			string FName;
			FName=FileName;
			FileStream OutFile;
			OutFile   = new FileStream( FName, FileMode.Append , FileAccess.Write );	
			StreamWriter sw   = new StreamWriter(OutFile);
			//****************************************************************************
			//****************************************************************************
			//	FILTER TABLE
			//
			foreach( Chain tmpChain in _TheFirewall.FilterChains.Values )
			{
				// Only MatchRules of built-in chains are written here; their CatchRules are not
				// written by any method in this class.
				if ( tmpChain.IsBuiltIN)
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ##### " );
					sw.WriteLine("# POLICY RULE" );
					foreach( Rule tmpRule in tmpChain.MatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
						{
							sw.WriteLine ( tmpRule.Comment );
						}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
				}//(tmpChain.IsBuiltIN)
			}
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			if ( _TheFirewall.AddLog )
			{
				sw.WriteLine("# MAIN LOG RULE" );
				// Each INPUT log rule uses ! to exclude the port range 67:139, on source in one
				// rule and destination in the other; a packet from port 80 to port 5000 fails the
				// first rule and matches the second.
				sw.WriteLine( "$IPTABLES -A INPUT -j LOG -p tcp  ! --source-port 67:139 --log-prefix \"ALERT-INPUT > \"");
				sw.WriteLine( "$IPTABLES -A INPUT -j LOG -p tcp  ! --destination-port 67:139 --log-prefix \"ALERT-INPUT > \"" );
				// OUTPUT and FORWARD log every tcp or udp packet that reaches them, with no port
				// exclusion.
				sw.WriteLine( "$IPTABLES -A OUTPUT -j LOG -p tcp --log-prefix \"ALERT-OUTPUT > \"" );
				sw.WriteLine( "$IPTABLES -A FORWARD -j LOG -p tcp --log-prefix \"ALERT-FORWARD > \"" );
				sw.WriteLine( "$IPTABLES -A INPUT -j LOG -p udp ! --source-port 67:139 --log-prefix \"ALERT-INPUT > \"" );
				sw.WriteLine( "$IPTABLES -A INPUT -j LOG -p udp ! --destination-port 67:139 --log-prefix \"ALERT-INPUT > \"" );
				sw.WriteLine( "$IPTABLES -A OUTPUT -j LOG -p udp  --log-prefix \"ALERT-OUTPUT > \"" );
				sw.WriteLine( "$IPTABLES -A FORWARD -j LOG -p udp --log-prefix \"ALERT-FORWARD > \"" );
			}

			sw.Close();
			OutFile.Close();
		}

		/// <summary>
		/// Appends each built-in chain's InitializationString followed by its PolicyDefString,
		/// first for the filter table and then for NAT; it runs right after GeneraOptions, so these
		/// lines come before any rule lines.
		/// </summary>
		public static void InitMainRule(
			Firewall _TheFirewall,
			String FileName)
		{
			string FName=FileName;
			FileStream OutFile;
			OutFile   = new FileStream( FName, FileMode.Append , FileAccess.Write );	
			StreamWriter sw   = new StreamWriter(OutFile);
			//****************************************************************************
			//****************************************************************************
			//	FILTER TABLE
			//
			foreach( Chain tmpChain in _TheFirewall.FilterChains.Values )
			{
				if ( tmpChain.IsBuiltIN)
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ##### " );
					sw.WriteLine("# INITIALIZATION" );
					sw.WriteLine ( tmpChain.InitializationString );
					sw.WriteLine ( tmpChain.PolicyDefString) ;
				}//(tmpChain.IsBuiltIN)
			}
			//****************************************************************************
			//****************************************************************************
			//	NAT TABLE
			//
			foreach( Chain tmpChain in _TheFirewall.NatChains.Values )
			{
				if ( tmpChain.IsBuiltIN)
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ##### " );
					sw.WriteLine("# INITIALIZATION" );
					sw.WriteLine ( tmpChain.InitializationString );
					sw.WriteLine ( tmpChain.PolicyDefString) ;
				}//(tmpChain.IsBuiltIN)
			}
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.WriteLine("#");
			sw.Close();
			OutFile.Close();
		}

		/// <summary>
		/// Appends the MatchRules of the built-in NAT chains, each after its Comment when that is
		/// not empty; this is the last pass, so NAT rules close the script.
		/// </summary>
		public static void GeneraNATPORTMRule(
			Firewall _TheFirewall,
			String FileName)
		{
			string FName;
			FName=FileName;
			FileStream OutFile;
			OutFile   = new FileStream( FName, FileMode.Append , FileAccess.Write );	
			StreamWriter sw   = new StreamWriter(OutFile);
			//****************************************************************************
			//****************************************************************************
			//	NAT TABLE
			//
			foreach( Chain tmpChain in _TheFirewall.NatChains.Values )
			{
				if ( tmpChain.IsBuiltIN)
				{
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("##### " + tmpChain.Name + " ##### " );
					sw.WriteLine("# REGOLE AUTOMATICAMENTE CREATE DA IpTablesFE" );
					sw.WriteLine("# REGOLE DI ACCETTAZIONE" );
					foreach( Rule tmpRule in tmpChain.MatchRules.Values )
					{
						if ( tmpRule.Comment.Length>0 ) 
						{
							sw.WriteLine ( tmpRule.Comment );
						}
						sw.WriteLine ( tmpRule.ToString() );
					}
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
					sw.WriteLine("#");
				}
			}
			sw.Close();
			OutFile.Close();
		}

		/// <summary>
		/// Fixes the pass order: options, built-in chain setup and policies, user chains, built-in
		/// filter rules with log rules, then built-in NAT rules.
		/// </summary>
		public static void BuildFirewall(
			Firewall _TheFirewall,
			String Filename)
		{
			// OutputFilename is set first and each pass reads the path back from it, so the stored
			// value names the file that is actually written.
			_TheFirewall.OutputFilename = Filename;
			Builder.GeneraOptions(
				_TheFirewall,
				_TheFirewall.OutputFilename);
			Builder.InitMainRule(
				_TheFirewall,
				_TheFirewall.OutputFilename);
			// Must come before the two rule passes, so each user chain's initialization line runs
			// in the script ahead of the built-in rules written after it.
			Builder.GeneraChain(_TheFirewall,_TheFirewall.OutputFilename);
			Builder.GeneraMainRule(_TheFirewall,_TheFirewall.OutputFilename);
			Builder.GeneraNATPORTMRule(_TheFirewall,_TheFirewall.OutputFilename);
		}
	}
}
