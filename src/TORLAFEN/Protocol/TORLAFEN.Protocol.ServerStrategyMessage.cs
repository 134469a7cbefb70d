/*
 * Declares the wire shapes for server-side strategies: a bulk ServerStrategyData holding
 * strategies, their parameters, links, state variables and client keys, and request and response
 * subtypes of ServerStrategyMessage. A request names an action and can carry a strategy, its root
 * order, parameters, state variables and links; a response carries an action, the strategy, stop
 * reason and comments, and may embed a full ServerStrategyData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TORLAFEN.Data;
using Proto = ProtoSharp.Core;



namespace TORLAFEN.Protocol
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyData
	{
		[Proto.Tag(1)]
		public List<ServerStrategy> Strategies;

		[Proto.Tag(2)]
		public List<ServerStrategyParams> StrategyParamsList;

		[Proto.Tag(3)]
		public List<ServerStrategyLink> StrategyLinks;

		/// <summary>
		/// Highest strategy id, sent alongside the lists; MaxStrategyChildID below does the same
		/// for child ids.
		/// </summary>
		[Proto.Tag(4)]
		public int MaxStrategyID;

		[Proto.Tag(5)]
		public List<ServerStrategyStateVar> StrategyStateVars;

		[Proto.Tag(6)]
		public int MaxStrategyChildID;

		[Proto.Tag(7)]
		public List<StrategyClientKey> StrategyClients;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ServerStrategyMessage
	{
		/// <summary>
		/// Subtype tag 1 of ServerStrategyMessage; SenderKey identifies the client that sent it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(1)]
		public class StrategyRequest : ServerStrategyMessage
		{
			[Proto.Tag(1)]
			public ServerStrategyRequestAction Action;

			[Proto.Tag(2)]
			public ServerStrategy Strategy;

			[Proto.Tag(3)]
			public OrderRequest RootOrder;

			[Proto.Tag(4)]
			public ServerStrategyParams Params;

			[Proto.Tag(5)]
			public ClientKey SenderKey;

			[Proto.Tag(6)]
			public List<ServerStrategyStateVar> StateVars;

			[Proto.Tag(7)]
			public List<ServerStrategyLink> Links;
		}

		/// <summary>
		/// Subtype tag 2; tag 3 is not used among its fields, and LocalID is carried as plain data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Proto.SubtypeTag(2)]
		public class StrategyResponse : ServerStrategyMessage
		{
			[Proto.Tag(1)]
			public ServerStrategyResponseAction Action;

			[Proto.Tag(2)]
			public ServerStrategy Strategy;

			[Proto.Tag(4)]
			public ServerStrategyStopReason StopReason;

			[Proto.Tag(5)]
			public int LocalID;

			[Proto.Tag(6)]
			public ClientKey SenderKey;

			[Proto.Tag(7)]
			public ServerStrategyData Data;

			[Proto.Tag(8)]
			public ServerStrategyParams Params;

			[Proto.Tag(9)]
			public string StopComments;
		}
	}
}
