/*
 * Holds a whole iptables setup in memory and renders it as one shell script text. The constructor
 * fills three Hashtables keyed by chain name, one per table, with the built-in chains at the
 * default policy. It also adds a localhost host entry and sets tool paths and module flags. User
 * chains are created, renamed and removed by name per table. Catching rules add jumps from the
 * built-in chains into a user chain, and matching rules add ACCEPT rules inside it. ToString walks
 * every chain, printing all teardown and setup lines first and all rules after them.
 */
using System;

namespace IpTableFrontEnd
{

	#region firewall class

	/// <summary>
	/// [Serializable] lets the binary serializer write the whole object graph, chains, rules and
	/// hosts included, so every type reachable from here must carry the attribute as well.
	/// </summary>
	[Serializable]
	public class Firewall
	{
		//constructor

		public Firewall()
		{
			// Set first because every built-in chain below copies this value as its policy;
			// changing DefaultPolicy later updates none of those chains.
			this.DefaultPolicy = IpTableFrontEnd.Policy.DROP;

			_filterChains = new System.Collections.Hashtable();
			_natChains = new System.Collections.Hashtable();
			_mangleChains = new System.Collections.Hashtable();
			_hosts = new System.Collections.Hashtable();
			_devices = new System.Collections.Hashtable();

			// Each built-in chain is a new Chain object, and the one variable is reused only as a
			// handle. IsBuiltIN true turns the chain's setup and teardown commands into flushes
			// and makes ToString print its policy line.
			IpTableFrontEnd.Chain _defaultChains = new Chain(IpTableFrontEnd.Tables.FILTER);

			_defaultChains.Name = "INPUT";
			_defaultChains.Table = IpTableFrontEnd.Tables.FILTER;
			 _defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			// Keyed by chain name, so a name only has to be unique within one table; INPUT exists
			// in both filter and mangle.
			this._filterChains.Add(_defaultChains.Name,_defaultChains);


			_defaultChains = new Chain(IpTableFrontEnd.Tables.FILTER);

			_defaultChains.Name = "OUTPUT";
			_defaultChains.Table = IpTableFrontEnd.Tables.FILTER;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._filterChains.Add(_defaultChains.Name,_defaultChains);

			_defaultChains = new Chain(IpTableFrontEnd.Tables.FILTER);

			_defaultChains.Name = "FORWARD";
			_defaultChains.Table = IpTableFrontEnd.Tables.FILTER;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._filterChains.Add(_defaultChains.Name,_defaultChains);

			// Mangle gets INPUT, OUTPUT and FORWARD only.
			_defaultChains = new Chain(IpTableFrontEnd.Tables.MANGLE);

			_defaultChains.Name = "INPUT";
			_defaultChains.Table = IpTableFrontEnd.Tables.MANGLE;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._mangleChains.Add(_defaultChains.Name,_defaultChains);


			_defaultChains = new Chain(IpTableFrontEnd.Tables.MANGLE);

			_defaultChains.Name = "OUTPUT";
			_defaultChains.Table = IpTableFrontEnd.Tables.MANGLE;
			_defaultChains.IsBuiltIN = true;
			 _defaultChains.DefPolicy = this.DefaultPolicy;

			this._mangleChains.Add(_defaultChains.Name,_defaultChains);

			_defaultChains = new Chain(IpTableFrontEnd.Tables.MANGLE);

			_defaultChains.Name = "FORWARD";
			_defaultChains.Table = IpTableFrontEnd.Tables.MANGLE;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._mangleChains.Add(_defaultChains.Name,_defaultChains);

			// Nat gets POSTROUTING, PREROUTING and OUTPUT, also at DefaultPolicy.
			_defaultChains = new Chain(IpTableFrontEnd.Tables.NAT);

			_defaultChains.Name = "POSTROUTING";
			_defaultChains.Table = IpTableFrontEnd.Tables.NAT;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._natChains.Add(_defaultChains.Name,_defaultChains);


			_defaultChains = new Chain(IpTableFrontEnd.Tables.NAT);

			_defaultChains.Name = "PREROUTING";
			_defaultChains.Table = IpTableFrontEnd.Tables.NAT;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._natChains.Add(_defaultChains.Name,_defaultChains);

			_defaultChains = new Chain(IpTableFrontEnd.Tables.NAT);

			_defaultChains.Name = "OUTPUT";
			_defaultChains.Table = IpTableFrontEnd.Tables.NAT;
			_defaultChains.IsBuiltIN = true;
			_defaultChains.DefPolicy = this.DefaultPolicy;

			this._natChains.Add(_defaultChains.Name,_defaultChains);

			_defaultChains = null;

			// Set before the localhost entry, whose DnsName is built from it; with these values it
			// becomes localhost.domain.local.
			DefaultDomainName = "domain.local";

			ZoneIpv4 _localHost = new ZoneIpv4();

			// localhost stuff

			_localHost.IsHost = true;
			_localHost.Name = "localhost";
			_localHost.DnsName = _localHost.Name + "."+DefaultDomainName;
			_localHost.Prefix = 32;
			_localHost.DigitIP[0] = 127;
			_localHost.DigitIP[1] = 0;
			_localHost.DigitIP[2] = 0;
			_localHost.DigitIP[3] = 1;

			// Keyed by host name, so a later AddHost with the name localhost throws as a
			// duplicate.
			this._hosts.Add(_localHost.Name,_localHost);

			_localHost = null;

			// Default tool paths and output settings. The modprobe value carries its -v flag
			// inside the string, so it is a command line rather than a bare file path.
			this.IpTablesLocation = "/sbin/iptables";
			this.ModProbeLocation = "/sbin/modprobe -v";
			this.DepModLocation = "/sbin/depmod";
			this.BaseDir = "/usr/src/fwrules";
			this.OutputFilename = "";
			// Module and kernel option defaults; this class only stores them.
			this.probeIptables = true;
			this.probeIpConntrack = true;
			this.probeIpTableFilter = true;
			this.probeIpTableMangle = false;
			this.probeIpTableNat = true;
			this.probeIpTableLog = true;
			this.probeIpTableLimit = false;
			this.probeIpTableState = true;
			this.probeIpTableOwner = false;
			this.probeIpTableReject = true;
			this.probeIpTableMasquerade = false;
			this.probeIpTableConnTrackFTP = true;
			this.probeIpTableConnTrackIRC = true;
			this.probeIpTableNatFTP = true;
			this.probeIpTableNatIRC = true;
			this.enableIpForwarding = true;
			this.enableRpFiltering = false;
			this.enableProxyArp = false;
			this.enableDynAddr = false;
			this.disableLogMartians = true;
			this.AddLog=true;
		}

		//output whole firewall

		public override string ToString()
		{
			
			// Collects the teardown, setup and policy lines of every chain. Hashtable enumeration
			// does not follow insertion order, so neither chains within a table nor rules within a
			// chain are guaranteed to print in the order they were added.
			string _result="";
			// The rules follow the setup of every chain, so that no later flush of a built-in
			// chain removes the jumps into a user chain.
			string _rules="";
			
			//print the inizialization of the various chains

			foreach( System.Collections.Hashtable tableChains in new System.Collections.Hashtable[] { this._filterChains, this._natChains, this._mangleChains })
			foreach( Chain nativeChains in tableChains.Values)
			{
				// The teardown line comes before the chain is set up, so it removes none of the rules
				// written below.
				_result+= nativeChains.DestructionDefString;
				// (char)13 and (char)10 end each command with a CR LF pair.
				_result+= (char)13+""+(char)10+"";
				_result+= nativeChains.InitializationString;
				_result+= (char)13+""+(char)10+"";
				
				//if chain is built in then print the default policy

				if (nativeChains.IsBuiltIN == true)
				{
					// Only built-in chains get a policy line; user chains are printed without one.
					_result+= nativeChains.PolicyDefString;
					_result+= (char)13+""+(char)10+"";
				}

				//print the rules of the chain

				foreach (Rule definitions in nativeChains._ChainDefinitionRules.Values)
				{
					// Catching rules print before matching rules. A catching rule is stored in the
					// user chain but names a built-in chain, so the jump into the chain is printed
					// from here.
					_rules+= definitions.ToString();
					_rules+= (char)13+""+(char)10+"";
				}
				foreach (Rule definitions in nativeChains.MatchRules.Values)
				{
					_rules+= definitions.ToString();
					_rules+= (char)13+""+(char)10+"";
				}
			}
			
			// For a filter user chain X with one catching rule, X's delete and create lines come
			// in the first part, and the append to INPUT jumping to X comes after every chain has
			// been set up.
			return _result + _rules;
		}

		//Chain creation

		public void CreateUserChain(IpTableFrontEnd.Tables Table, string ChainName)
		{
			IpTableFrontEnd.Chain chain;

			// A name already in the table, built-in or user, keeps its existing chain and the new
			// one is dropped. A Tables value other than the three listed adds nothing.
			switch(Table)
			{
				case IpTableFrontEnd.Tables.FILTER:
					chain = new IpTableFrontEnd.Chain(IpTableFrontEnd.Tables.FILTER);
			
					chain.Name = ChainName;
					chain.Table = IpTableFrontEnd.Tables.FILTER;
					// User chains keep the Chain constructor's DROP policy rather than
					// DefaultPolicy, but ToString prints no policy line for them.
					chain.IsBuiltIN = false;

					if ( _filterChains.Contains(ChainName) == false)
					{
						this._filterChains.Add(ChainName,chain);
					}
					chain = null;
				break;

				case IpTableFrontEnd.Tables.MANGLE:
					chain = new IpTableFrontEnd.Chain(IpTableFrontEnd.Tables.MANGLE);
			
					chain.Name = ChainName;
					chain.Table = IpTableFrontEnd.Tables.MANGLE;
					chain.IsBuiltIN = false;

					if ( _mangleChains.Contains(ChainName) == false)
					{
						this._mangleChains.Add(ChainName,chain);
					}
					chain = null;
				break;

				case IpTableFrontEnd.Tables.NAT:
					chain = new IpTableFrontEnd.Chain(IpTableFrontEnd.Tables.NAT);
			
					chain.Name = ChainName;
					chain.Table = IpTableFrontEnd.Tables.NAT;
					chain.IsBuiltIN = false;

					if ( _natChains.Contains(ChainName) == false)
					{
						this._natChains.Add(ChainName,chain);
					}
					chain = null;
				break;
			}
		}

		//Chain removal

		public void DeleteUserChain(IpTableFrontEnd.Tables Table, string ChainName)
		{
			// Hashtable.Remove ignores an absent name, and built-in chains are removed the same
			// way. The catching rules that jump into the chain live inside the chain object, so
			// they go with it.
			switch(Table)
			{
				case IpTableFrontEnd.Tables.FILTER:
				
					this._filterChains.Remove(ChainName);
					break;

				case IpTableFrontEnd.Tables.MANGLE:
				
					this._mangleChains.Remove(ChainName);
					break;

				case IpTableFrontEnd.Tables.NAT:
				
					this._natChains.Remove(ChainName);
					break;
			}
		}


		//Chain rename

		public void RenameUserChain(IpTableFrontEnd.Tables Table, string ChainName, string NewName)
		{
			IpTableFrontEnd.Chain chain;

			switch(Table)
			{
				case IpTableFrontEnd.Tables.FILTER:
					// The name must exist; otherwise the cast yields null and setting its Name
					// throws. Renaming to a name already in use throws before the old entry is
					// removed, so the chain stays as it was.
					chain = (IpTableFrontEnd.Chain)this._filterChains[ChainName];
					if (NewName != ChainName && this._filterChains.Contains(NewName))
					{
						throw new System.Exception("Chain " + NewName + " already exists");
					}
					this._filterChains.Remove(ChainName);
					// Setting Name also renames the chain's setup, policy and teardown commands.
					// The catching rules stored in the chain keep their built-in chain names, and
					// their Destination still holds the old name.
					chain.Name = NewName;
					this._filterChains.Add(chain.Name,chain);
				
					break;

				case IpTableFrontEnd.Tables.MANGLE:
					chain = (IpTableFrontEnd.Chain)this._mangleChains[ChainName];
					if (NewName != ChainName && this._mangleChains.Contains(NewName))
					{
						throw new System.Exception("Chain " + NewName + " already exists");
					}
					this._mangleChains.Remove(ChainName);
					chain.Name = NewName;
					this._mangleChains.Add(chain.Name,chain);
				
					break;

				case IpTableFrontEnd.Tables.NAT:
					chain = (IpTableFrontEnd.Chain)this._natChains[ChainName];
					if (NewName != ChainName && this._natChains.Contains(NewName))
					{
						throw new System.Exception("Chain " + NewName + " already exists");
					}
					this._natChains.Remove(ChainName);
					chain.Name = NewName;
					this._natChains.Add(chain.Name,chain);
				
					break;
			}
		}

		//add default catching rules for user defined chains

		public void AddFilterCatchingRuleWithSpecificMatch(string ChainName, MatchCriteria  MatchCriteria)
		{
			// Adds three APPEND rules, from INPUT, OUTPUT and FORWARD, each jumping to ChainName
			// under the given match. They are stored in ChainName's own definition rules rather
			// than in the built-in chains. A missing chain throws and adds nothing.
			if (_filterChains.ContainsKey(ChainName)!=false)
			{
				Chain _addto;
				
				_addto = (Chain)_filterChains[ChainName];

				Rule _rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.FILTER;
				// BuiltInChainConversion maps the enum value to the name of the built-in chain the
				// rule is appended to.
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.INPUT].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				// Each rule takes its own copy, so later changes by the caller affect none of them.
				_rule.AddMatchCriteria(MatchCriteria.Clone());
				// AddChainDefinitionRule gives the rule the next ID in this chain and forces its
				// Table to the chain's table.
				_addto.AddChainDefinitionRule(_rule);

				// Looking the chain up again returns the same object.
				_addto = (Chain)_filterChains[ChainName];

				_rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.FILTER;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.OUTPUT].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_rule.AddMatchCriteria(MatchCriteria.Clone());
				_addto.AddChainDefinitionRule(_rule);
				
				_addto = (Chain)_filterChains[ChainName];

				_rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.FILTER;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.FORWARD].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_rule.AddMatchCriteria(MatchCriteria.Clone());
				_addto.AddChainDefinitionRule(_rule);
				
				_rule = null;
				
				_addto = null;
			}
			else
			{
				throw new  System.Exception("Chain " + ChainName + "doesn't exist");
			}

		}

		/// <summary>
		/// Adds the same three jumps as above with no match criteria, so each jump applies to every
		/// packet that reaches it. A rule without criteria prints as the chain followed directly by
		/// -j.
		/// </summary>
		public void AddFilterCatchingRule(string ChainName)
		{
			if (_filterChains.ContainsKey(ChainName)!=false)
			{
			Chain _addto;
				
			_addto = (Chain)_filterChains[ChainName];

			Rule _rule = new Rule();

			_rule.Table = IpTableFrontEnd.Tables.FILTER;
			_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.INPUT].ToString();
			_rule.CommandType = Command.APPEND;
			_rule.Destination = ChainName;
			_addto.AddChainDefinitionRule(_rule);

			_addto = (Chain)_filterChains[ChainName];

			_rule = new Rule();

			_rule.Table = IpTableFrontEnd.Tables.FILTER;
			_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.OUTPUT].ToString();
			_rule.CommandType = Command.APPEND;
			_rule.Destination = ChainName;
			_addto.AddChainDefinitionRule(_rule);
				
			_addto = (Chain)_filterChains[ChainName];

			_rule = new Rule();

			_rule.Table = IpTableFrontEnd.Tables.FILTER;
			_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.FORWARD].ToString();
			_rule.CommandType = Command.APPEND;
			_rule.Destination = ChainName;
			_addto.AddChainDefinitionRule(_rule);
				
			_rule = null;
				
			_addto = null;
			}
			else
			{
				throw new  System.Exception("Chain " + ChainName + "doesn't exist");
			}


		}

		/// <summary>
		/// The jumps come from nat OUTPUT, PREROUTING and POSTROUTING, the three nat chains the
		/// constructor creates.
		/// </summary>
		public void AddNATCatchingRule(string ChainName)
		{
			if (_natChains.ContainsKey(ChainName)!=false)
			{
				Chain _addto;
				
				_addto = (Chain)_natChains[ChainName];

				Rule _rule = new Rule();
				_rule.Table = IpTableFrontEnd.Tables.NAT;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.OUTPUT].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);

				_addto = (Chain)_natChains[ChainName];

				_rule = new Rule();
				_rule.Table = IpTableFrontEnd.Tables.NAT;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.PREROUTING].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);
				
				_addto = (Chain)_natChains[ChainName];

				_rule = new Rule();
				_rule.Table = IpTableFrontEnd.Tables.NAT;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.POSTROUTING].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);
				
				_rule = null;
			
				_addto = null;
			}
			else
			{
				throw new  System.Exception("Chain " + ChainName + "doesn't exist");
			}

		}
		

		/// <summary>
		/// The jumps come from mangle INPUT, OUTPUT and FORWARD, matching the mangle chains the
		/// constructor creates.
		/// </summary>
		public void AddMANGLECatchingRule(string ChainName)
		{
			if (_mangleChains.ContainsKey(ChainName)!=false)
			{
				Chain _addto;
				
				_addto = (Chain)_mangleChains[ChainName];
				
				Rule _rule = new Rule();
				
				_rule.Table = IpTableFrontEnd.Tables.MANGLE;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.INPUT].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);

				_addto = (Chain)_mangleChains[ChainName];

				_rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.MANGLE;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.OUTPUT].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);
				
				_addto = (Chain)_mangleChains[ChainName];

				_rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.MANGLE;
				_rule.ChainName = IpTableSyntax.BuiltInChainConversion[IpTableFrontEnd.BuiltInChain.FORWARD].ToString();
				_rule.CommandType = Command.APPEND;
				_rule.Destination = ChainName;
				_addto.AddChainDefinitionRule(_rule);
				
				_rule = null;
				
				_addto = null;
			}
			else
			{
				throw new  System.Exception("Chain " + ChainName + "doesn't exist");
			}
		}

		//host rule manipulation

		public void AddHost(ZoneIpv4 NewHost)
		{
			// Hashtable.Add throws on a name already present or on a null name.
			this._hosts.Add(NewHost.Name, NewHost);
		}
		public void DeleteHost(string HostName)
		{
			// An absent name is ignored.
			this._hosts.Remove(HostName);
		}

		/// <summary>
		/// The old entry is removed before the new one is added, so renaming a host works. If the
		/// new name belongs to another host, this throws before the old entry is removed.
		/// </summary>
		public void AlterHost(string HostName, ZoneIpv4 NewHost)
		{
			if (NewHost.Name != HostName && this._hosts.Contains(NewHost.Name))
			{
				throw new System.Exception("Host " + NewHost.Name + " already exists");
			}
			// If HostName is absent, Remove does nothing and NewHost is simply added.
			this._hosts.Remove(HostName);
			this._hosts.Add(NewHost.Name, NewHost);
		}
	
		//accepting rules creation

		public void AddFilterMatchingRule(string ChainName, MatchCriteria MatchCriteria)
		{
			// Inserts an ACCEPT rule into the named chain's matching rules, which ToString prints
			// after its catching rules. The criteria object is stored as given, while the catching
			// rules take clones.
			if (_filterChains.ContainsKey(ChainName)==true )
			{
				Chain _addto;
				
				_addto = (Chain)_filterChains[ChainName];

				Rule _rule = new Rule();

				_rule.Table = IpTableFrontEnd.Tables.FILTER;
				_rule.ChainName = ChainName;
				_rule.CommandType = Command.INSERT;
				_rule.Destination = "ACCEPT";
				_rule.AddMatchCriteria(MatchCriteria);
				_addto.AddChainMatchingRule(_rule);

				_rule = null;
				
				_addto = null;
			}
			else
			{
				throw new  System.Exception("Chain " + ChainName + "doesn't exist");
			}
		}

		//properties

		public System.Collections.Hashtable FilterChains
		{
			// Returns the live table, so callers can add or remove chains directly without going
			// through CreateUserChain or DeleteUserChain.
			get
			{
				return this._filterChains;
			}
		}
		
		public System.Collections.Hashtable NatChains
		{
			get
			{
				return this._natChains;
			}
		}

		public System.Collections.Hashtable MangleChains
		{
			get
			{
				return this._mangleChains;
			}
		}
		
		public System.Collections.Hashtable Hosts
		{
			get
			{
				return this._hosts;
			}
		}

		public System.Collections.Hashtable Devices
		{
			get
			{
				return this._devices;
			}
			set
			{
				// Replaces the whole device table; nothing else in this class reads it.
				this._devices = value;
			}
		}


		//modules

		public string OutputFilename;
		public string IpTablesLocation;
		public string DepModLocation;
		public string ModProbeLocation;
		public string BaseDir;
	
		public bool probeIptables;
		public bool probeIpConntrack;
		public bool probeIpTableFilter;
		public bool probeIpTableMangle;
		public bool probeIpTableNat;
		public bool probeIpTableLog;
		public bool probeIpTableLimit;
		public bool probeIpTableState;
		public bool probeIpTableOwner;
		public bool probeIpTableReject;
		public bool probeIpTableMasquerade;
		public bool probeIpTableConnTrackFTP;
		public bool probeIpTableConnTrackIRC;
		public bool probeIpTableNatFTP;
		public bool probeIpTableNatIRC;
		
		public bool enableIpForwarding;
		public bool enableRpFiltering;
		public bool enableProxyArp;
		public bool enableDynAddr;
		public bool disableLogMartians;

		/// <summary>
		/// Read only in the constructor, when the built-in chains copy it; later changes affect no
		/// existing chain.
		/// </summary>
		public IpTableFrontEnd.Policy DefaultPolicy;
		public bool AddLog;
		/// <summary>
		/// Used once in the constructor for the localhost DnsName; changing it later leaves that
		/// name as it was.
		/// </summary>
		public string DefaultDomainName;

		// members
		System.Collections.Hashtable _filterChains;
		System.Collections.Hashtable _natChains;
		System.Collections.Hashtable _mangleChains;
		/// <summary>
		/// Hosts keyed by ZoneIpv4.Name.
		/// </summary>
		System.Collections.Hashtable _hosts;
		System.Collections.Hashtable _devices;
		
	}

	#endregion

}
