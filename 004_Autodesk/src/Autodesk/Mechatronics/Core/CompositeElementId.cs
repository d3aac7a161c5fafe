/*
 * Identifies an element by a local id and a peer id, where zero means unset, and optionally
 * refines each id with a sub-element id.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Mechatronics.Core
{
	public struct CompositeElementId
	{
		private nuint _localId;
		private nuint _peerId;
		private SubElementId? _localSubId;
		private SubElementId? _peerSubId;

		[DefaultValue(0)]
		public nuint LocalId
		{
			get
			{
				return _localId;
			}
			set
			{
				_localId = value;
			}
		}

		[DefaultValue(0)]
		public nuint PeerId
		{
			get
			{
				return _peerId;
			}
			set
			{
				_peerId = value;
			}
		}

		public SubElementId? LocalSubId
		{
			get
			{
				return _localSubId;
			}
			set
			{
				_localSubId = value;
			}
		}

		public SubElementId? PeerSubId
		{
			get
			{
				return _peerSubId;
			}
			set
			{
				_peerSubId = value;
			}
		}

		/// <summary>
		/// Only the two main ids are checked, so a value with just sub ids set still counts as
		/// null; exactly one of IsNull, IsLinked, IsLocal and IsPeer holds for any value.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return UIntPtr.Zero == _localId && UIntPtr.Zero == _peerId;
			}
		}

		/// <summary>Linked: both the local and the peer id are set.</summary>
		public bool IsLinked
		{
			get
			{
				return UIntPtr.Zero != _localId && UIntPtr.Zero != _peerId;
			}
		}

		/// <summary>Local: only the local id is set.</summary>
		public bool IsLocal
		{
			get
			{
				return UIntPtr.Zero != _localId && UIntPtr.Zero == _peerId;
			}
		}

		/// <summary>Peer: only the peer id is set.</summary>
		public bool IsPeer
		{
			get
			{
				return UIntPtr.Zero == _localId && UIntPtr.Zero != _peerId;
			}
		}

		/// <summary>
		/// Combines the parts by XOR and adds a sub id only when it has a value; XOR is symmetric,
		/// so local 5 with peer 7 hashes the same as local 7 with peer 5.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = _localId.GetHashCode() ^ _peerId.GetHashCode();
			if (_localSubId.HasValue)
			{
				hash ^= _localSubId.Value.GetHashCode();
			}
			if (_peerSubId.HasValue)
			{
				hash ^= _peerSubId.Value.GetHashCode();
			}
			return hash;
		}
	}
}
