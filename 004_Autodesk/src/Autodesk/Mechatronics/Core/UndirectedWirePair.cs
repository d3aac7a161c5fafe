/*
 * Pairs a local wire index with a peer wire index and one flag for whether their wire properties
 * match, with no direction or to-component flag.
 */
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public struct UndirectedWirePair : WirePair
	{
		private int _localIndex;
		private int _peerIndex;
		private bool _matchingWireProperties;

		/// <summary>
		/// Sets all three fields; both indexes are stored as given, with no range check.
		/// </summary>
		public UndirectedWirePair(int localIndex, int peerIndex, bool bMatchingWireProperties)
		{
			_localIndex = localIndex;
			_peerIndex = peerIndex;
			_matchingWireProperties = bMatchingWireProperties;
		}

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
	}
}
