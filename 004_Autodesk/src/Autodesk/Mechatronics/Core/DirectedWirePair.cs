/*
 * Pairs a local wire index with a peer wire index and records, as three flags, whether the to
 * component, the wire properties and the wire direction match.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public struct DirectedWirePair : WirePair
	{
		private int _localIndex;
		private int _peerIndex;
		private bool _matchingToComponent;
		private bool _matchingWireProperties;
		private bool _matchingWireDirection;

		/// <summary>
		/// Sets all five fields from the arguments; the properties can still change each part
		/// afterwards.
		/// </summary>
		public DirectedWirePair(int localIndex, int peerIndex, bool bMatchingToComponent, bool bMatchingWireProperties, bool bMatchingWireDirection)
		{
			_localIndex = localIndex;
			_peerIndex = peerIndex;
			_matchingToComponent = bMatchingToComponent;
			_matchingWireProperties = bMatchingWireProperties;
			_matchingWireDirection = bMatchingWireDirection;
		}

		/// <summary>
		/// DefaultValue only informs designers and serializers and does not initialize the field,
		/// which a default struct leaves at 0.
		/// </summary>
		[DefaultValue(-1)]
		public int LocalIndex
		{
			get
			{
				return _localIndex;
			}
			set
			{
				_localIndex = value;
			}
		}

		[DefaultValue(-1)]
		public int PeerIndex
		{
			get
			{
				return _peerIndex;
			}
			set
			{
				_peerIndex = value;
			}
		}

		[DefaultValue(false)]
		public bool MatchingToComponent
		{
			get
			{
				return _matchingToComponent;
			}
			set
			{
				_matchingToComponent = value;
			}
		}

		[DefaultValue(false)]
		public bool MatchingWireProperties
		{
			get
			{
				return _matchingWireProperties;
			}
			set
			{
				_matchingWireProperties = value;
			}
		}

		[DefaultValue(false)]
		public bool MatchingWireDirection
		{
			get
			{
				return _matchingWireDirection;
			}
			set
			{
				_matchingWireDirection = value;
			}
		}
	}
}
