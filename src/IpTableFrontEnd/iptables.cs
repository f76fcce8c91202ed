/*
 * Models single iptables commands and the chains that group them. Rule turns its table, command,
 * chain, match criteria, target and optional NAT settings into one line that starts with
 * $IPTABLES. Chain owns two numbered rule tables and three control rules for its setup, default
 * policy and teardown. Its Name, Table, IsBuiltIN and DefPolicy setters keep those control rules
 * in step. The control rules are built before the name is known, so a Chain's Name has to be set
 * before its strings are read.
 */
using System;

namespace IpTableFrontEnd
{
	//global structures

	#region generic rule structure 
	[Serializable]
	public class Rule
	{
		
		public Rule()
		{
			_Table = Tables.FILTER;
			_Chain = "";
			_Command = Command.INSERT;
			_LogCriteria = null;
			_Destination = "";
			_Comment = "";
			_MatchTable = new System.Collections.Hashtable();
			_isNAT = false;
			_isPORTMAPPING = false;
			_toDESTINATION = null;
			_toDESTINATION_PORT = 0;
			_toSOURCE = null;
		}

		//methods

		public void AddMatchCriteria(MatchCriteria _match)
		{
			// Keyed by the criteria's runtime type name, so a rule holds at most one criteria of
			// each type. A second one of the same type throws, and AlterMatch replaces by the same
			// key.
			_MatchTable.Add( _match.GetType().ToString(), _match);
		}

		public void AlterMatch(string CriteriaType, MatchCriteria _match)
		{
			_MatchTable[CriteriaType] = _match;
		}

		public override string ToString()
		{
			string _output = "";

			// Chain-level commands print table, command and chain, then Destination as a bare word
			// that carries the policy target. With an empty Destination the line ends in a space.
			if ( this._Command == Command.POLICY || 
				 this._Command == Command.FLUSH || 
				 this._Command == Command.DELETECHAIN || 
				 this._Command == Command.NEWCHAIN)
			{
				_output =
					"$IPTABLES " + 
					IpTableFrontEnd.IpTableSyntax.TablesConversion[this._Table].ToString() + 
					" " +
					IpTableFrontEnd.IpTableSyntax.CommandConversion[this._Command].ToString() + 
					" " + 
					this._Chain + 
					" " +
					this._Destination;
			}
			else
			{
				if ( _MatchTable.Count == 0)
				{
					_output =
						"$IPTABLES " + 
						IpTableFrontEnd.IpTableSyntax.TablesConversion[this._Table].ToString() + 
						" " + 
						IpTableFrontEnd.IpTableSyntax.CommandConversion[this._Command].ToString() + 
						" " +
						this._Chain + 
						" -j " +
						this._Destination;

				}
				else
				{
					_output = 
						"$IPTABLES " + 
						IpTableFrontEnd.IpTableSyntax.TablesConversion[this._Table].ToString() + 
						" " + 
						IpTableFrontEnd.IpTableSyntax.CommandConversion[this._Command].ToString() + 
						" " +
						this._Chain + 
						" ";

					// Criteria strings are joined with no separator, so each must bring its own
					// spacing.
					foreach (IpTableFrontEnd.MatchCriteria j in _MatchTable.Values)
					{
						_output += j.ToString();
					}

					_output = _output + " -j " + this._Destination;
				}
			}
			
			//SNAT condition
			if (_isNAT == true &&  _toSOURCE != null)
			{
				// --to-source is appended only when IsNat is set and an address exists.
				_output = _output + " --to-source "  + _toSOURCE.ToStringVAR();
			}

			//DNAT condition
			if (_isPORTMAPPING == true && _toDESTINATION != null)
			{
				_output = _output + " --to-destination "  + _toDESTINATION.ToStringVAR();

				// A port of 0 or less means no port; with 8080 the line ends in the host's text
				// followed by :8080.
				if (_toDESTINATION_PORT > 0)
				{
					_output = _output + ":" +  _toDESTINATION_PORT.ToString();
				}
			}

			if (this._LogCriteria != null && _output != "")
			{
				_output = _output + this._LogCriteria.ToString();
			}
			
			return _output;
		}

		//properties

		public System.Collections.Hashtable MatchTable
		{
			get
			{
				return this._MatchTable;
			}
		}

		public IpTableFrontEnd.Tables Table
		{
			get
			{
				return this._Table;
			}
			set
			{
				this._Table = value;
			}
		}

		public string ChainName
		{
			get
			{
				return this._Chain;
			}
			set
			{
				this._Chain = value;
			}
		}

		public IpTableFrontEnd.Command CommandType
		{
			get
			{
				return this._Command;
			}
			set
			{
				this._Command = value;
			}
		}

		public string Destination
		{
			get
			{
				return this._Destination;
			}
			set
			{

				// The IsNat and IsPortMapping setters write SNAT or DNAT straight into the field,
				// so once either flag is set the target can no longer be changed through this
				// setter.
				if ( this._isNAT == false && this._isPORTMAPPING == false)
				{
					this._Destination = value;
				}
				else
				{
					throw new Exception("You can't assign the destination manually for NAT and portmapping ");
				}
			}
		}

		public int RuleID
		{
			get
			{
				return _RuleID;
			}
			set
			{
				this._RuleID = value;
			}
		}

		public Rule Clone()
		{
			Rule _return = new Rule();
			MatchCriteria _match;

			_return.RuleID = _RuleID;
			_return.Table = _Table;
			_return.ChainName = _Chain;
			// Destination is copied before IsNat and IsPortMapping; in the other order the setter
			// would throw for a NAT rule. The flags then overwrite it with SNAT or DNAT as the
			// source had.
			_return.Destination = _Destination;
			_return.IsNat = _isNAT;
			_return.IsPortMapping = _isPORTMAPPING;
			// The host objects are shared with the source and the match criteria are cloned.
			// Command, Comment and log criteria keep the new Rule's defaults.
			_return.DestinationHost  = _toDESTINATION;
			_return.DestinationPort = _toDESTINATION_PORT;
			_return.NatAddress = _toSOURCE;

			foreach(MatchCriteria matches in _MatchTable.Values)
			{
				_match = matches.Clone();
				_return.MatchTable.Add(matches.GetType().ToString(),_match);
			}

			return _return;
		}

		public string Comment
		{
			get
			{
				return this._Comment;
			}
			set
			{
				// A value not starting with # gets one, so allow ssh becomes #allow ssh; an empty
				// string clears the comment.
				if (value.Length > 0)
				{
					if (value.Substring(0,1) == "#")
					{
						this._Comment = value;
					}
					else
					{
						this._Comment = "#" + value;
					}
				}
				else
				{
					this._Comment = "";
				}
			}
		}

		public bool IsNat
		{
			get
			{
				return _isNAT;
			}
			set
			{
				_isNAT = value;
				if (value)
				{
					_Destination = "SNAT";
				}
			}
		}

		public bool IsPortMapping
		{
			get
			{
				return _isPORTMAPPING;
			}
			set
			{
				_isPORTMAPPING = value;
				if (value)
				{
					_Destination = "DNAT";
				}
			}
		}

		public ZoneIpv4 NatAddress
		{
			get
			{
				return _toSOURCE;
			}
			set
			{
				_toSOURCE = value;
			}
		}

		public int DestinationPort
		{
			get
			{
				return _toDESTINATION_PORT;
			}
			set
			{
				_toDESTINATION_PORT = value;
			}
		}

		public ZoneIpv4 DestinationHost
		{
			get
			{
				return _toDESTINATION;
			}
			set
			{
				_toDESTINATION = value;
			}
		}

		//members
		int _RuleID;
		Tables _Table;
		string _Chain;
		Command _Command;
		string _Destination;
		string _Comment;
		ZoneIpv4 _toSOURCE;
		ZoneIpv4 _toDESTINATION;
		int _toDESTINATION_PORT;
		bool _isNAT;
		bool _isPORTMAPPING;

		System.Collections.Hashtable _MatchTable;
		LogCriteria _LogCriteria;
		
	}

	#endregion

	#region Chain structure
	[Serializable]
	public class Chain
	{
		//constructor

		public Chain(Tables Table)
		{	
			// Counters for the next rule IDs; IDs start at 1 and are not reused after a delete.
			_maxDefinitionRules = 0;
			_maxMatchRules = 0;
			this._Table = Table;

			_ChainDefinitionRules = new System.Collections.Hashtable();
			_MatchRules = new System.Collections.Hashtable();

			_IsBuiltIN = false;
			_DefPolicy = IpTableFrontEnd.Policy.DROP;

			_InitializationRule = new IpTableFrontEnd.Rule();
			_InitializationRule.CommandType = IpTableFrontEnd.Command.NEWCHAIN;
			_InitializationRule.Table = this._Table;
			// _ChainName is still null here; the Name setter fills it into all three control rules
			// later.
			_InitializationRule.ChainName = this._ChainName;

			_PolicyRule = new IpTableFrontEnd.Rule();
			_PolicyRule.CommandType = IpTableFrontEnd.Command.POLICY;
			_PolicyRule.Table = this._Table;
			_PolicyRule.ChainName = this._ChainName;
			_PolicyRule.Destination = IpTableFrontEnd.IpTableSyntax.PolicyConversion[this._DefPolicy].ToString();

			_DestructionRule = new IpTableFrontEnd.Rule();
			_DestructionRule.CommandType = IpTableFrontEnd.Command.DELETECHAIN;
			_DestructionRule.Table = this._Table;
			_DestructionRule.ChainName = this._ChainName;
		}

		//properties

		public string InitializationString
		{
			get
			{
				return _InitializationRule.ToString();
			}
		}

		public string PolicyDefString
		{
			get
			{
				return _PolicyRule.ToString();
			}
		}

		public string DestructionDefString
		{
			get
			{
				return _DestructionRule.ToString();
			}
		}

		public string Name
		{ 
			get
			{
				return this._ChainName;
			}
			set
			{
				this._ChainName = value;
				this._InitializationRule.ChainName = this._ChainName;
				this._DestructionRule.ChainName = this._ChainName;
				this._PolicyRule.ChainName = this._ChainName;
			}
		}

		public IpTableFrontEnd.Tables Table
		{
			get
			{
				return this._Table;
			}
			// The chain's own commands and its rules move to the new table with it.
			set
			{
				this._Table = value;
				this._InitializationRule.Table = value;
				this._PolicyRule.Table = value;
				this._DestructionRule.Table = value;
				foreach (Rule rule in this._ChainDefinitionRules.Values)
				{
					rule.Table = value;
				}
				foreach (Rule rule in this._MatchRules.Values)
				{
					rule.Table = value;
				}
			}
		}

		public bool IsBuiltIN
		{
			get
			{
				return this._IsBuiltIN;
			}
			set
			{
				if ( value == true )
				{
					// iptables cannot create or delete a built-in chain, so both its setup and
					// teardown become flushes.
					this._InitializationRule.CommandType = IpTableFrontEnd.Command.FLUSH;
					this._DestructionRule.CommandType = IpTableFrontEnd.Command.FLUSH;
				}
				else
				{
					this._InitializationRule.CommandType = IpTableFrontEnd.Command.NEWCHAIN;
					this._DestructionRule.CommandType = IpTableFrontEnd.Command.DELETECHAIN;
				}

				this._IsBuiltIN = value;
			}
		}

		public IpTableFrontEnd.Policy DefPolicy
		{
			get
			{
				return _DefPolicy;
			}
			set
			{
				this._DefPolicy = value;
				// Keeps the policy line in step, mapped through PolicyConversion.
				this._PolicyRule.Destination = IpTableFrontEnd.IpTableSyntax.PolicyConversion[this._DefPolicy].ToString();
			}
		}	

		//methods

		public int AddChainDefinitionRule(Rule rule)
		{
			int result = -1;

			// Each list has its own ID counter; once it reaches Int32.MaxValue the next add throws
			// instead of wrapping.
			if (_maxDefinitionRules < Int32.MaxValue)
			{
				this._maxDefinitionRules = this._maxDefinitionRules  + 1;
				// The rule takes the chain's table, whatever it had before.
				rule.Table = _Table;
				rule.RuleID = _maxDefinitionRules;
				result = _maxDefinitionRules;

				_ChainDefinitionRules.Add(_maxDefinitionRules, rule);
			}
			else
			{
				throw new System.Exception("Max rule limit reached");
			}


			return result;
		}
		

		public int AddChainMatchingRule(Rule rule)
		{
			int result = -1;

			if (_maxMatchRules < Int32.MaxValue)
			{
				this._maxMatchRules = this._maxMatchRules + 1 ;
				rule.Table = _Table;
				rule.RuleID = this._maxMatchRules;
				result = _maxMatchRules;

				_MatchRules.Add(_maxMatchRules, rule);
			}
			else
			{
				throw new System.Exception("Max rule limit reached");
			}

			return result;
		}

		public void deleteDefinitionRule(int ruleID)
		{
			// An unknown ID is ignored.
			if ( _ChainDefinitionRules.ContainsKey(ruleID) )
			{
				_ChainDefinitionRules.Remove(ruleID);
			}
		}

		public void deleteMatchRule(int ruleID)
		{
			if ( _MatchRules.ContainsKey(ruleID) )
			{
				_MatchRules.Remove(ruleID);
			}
		}

		public System.Collections.Hashtable MatchRules
		{
			get
			{
				return _MatchRules;
			}
		}
		/// <summary>
		/// The same table as the public _ChainDefinitionRules field.
		/// </summary>
		public System.Collections.Hashtable CatchRules
		{
			get
			{
				return _ChainDefinitionRules;
			}
		}


		public override string ToString()
		{
			// Only the name is returned, which is null until Name is set.
			return _ChainName;
		}

		//members

		string _ChainName;
		IpTableFrontEnd.Tables _Table;
		bool _IsBuiltIN;
		int _maxDefinitionRules;
		int _maxMatchRules;

		public System.Collections.Hashtable _ChainDefinitionRules;
		System.Collections.Hashtable _MatchRules;

		Rule _InitializationRule;
		Rule _PolicyRule;
		IpTableFrontEnd.Policy _DefPolicy;
		Rule _DestructionRule;

	}

	#endregion

}
