/*
 * Represents a design element that keeps a native connector pointer and compares the components at
 * its two ends with those of a peer connector by installation and location codes.
 */
using System;

namespace Autodesk.Mechatronics.Core
{
	public abstract partial class Connector : DesignElement
	{
		/// <summary>
		/// Native connector passed to the constructor, kept as given and handed back unchanged by
		/// GetNativeObjectPtr.
		/// </summary>
		private unsafe ElecDezn.ElecConnector* mpWire;
		public abstract CompositeElementId FromCompId { get; }
		public abstract CompositeElementId ToCompId { get; }

		public unsafe Connector(Design owningDesign, ElecDezn.ElecConnector* pWire)
			: base(owningDesign)
		{
			mpWire = pWire;
		}

		/// <summary>
		/// Returns true only when installation and location match at both ends, compared ordinally
		/// and ignoring case, so "A1" equals "a1". Every lookup, the peer's included, goes through
		/// this connector's OwningDesign, and a null peer or null owning design throws
		/// NullReferenceException.
		/// </summary>
		public bool IsPeerFromToCompInsLocMatching(Connector peerConnector)
		{
			bool value;
			string fromInst = null;
			string fromLoc = null;
			string toInst = null;
			string toLoc = null;
			string peerFromInst = null;
			string peerFromLoc = null;
			string peerToInst = null;
			string peerToLoc = null;
			if (null == peerConnector || null == OwningDesign)
			{
				throw new NullReferenceException();
			}
			fromInst = string.Empty;
			fromLoc = string.Empty;
			toInst = string.Empty;
			toLoc = string.Empty;
			CompositeElementId compositeElementId = FromCompId;
			CoreModule.GetCompInsLoc(OwningDesign, compositeElementId, ref fromInst, ref fromLoc);
			compositeElementId = ToCompId;
			CoreModule.GetCompInsLoc(OwningDesign, compositeElementId, ref toInst, ref toLoc);
			peerFromInst = string.Empty;
			peerFromLoc = string.Empty;
			peerToInst = string.Empty;
			peerToLoc = string.Empty;
			// When the peer runs the opposite way, its To end fills the From slots and its From
			// end fills the To slots, so each end is compared with the peer end it meets.
			if (IsPeerFromToCompSwapping(peerConnector))
			{
				CompositeElementId peerToId = peerConnector.ToCompId;
				CoreModule.GetCompInsLoc(OwningDesign, peerToId, ref peerFromInst, ref peerFromLoc);
				CompositeElementId peerFromId = peerConnector.FromCompId;
				CoreModule.GetCompInsLoc(OwningDesign, peerFromId, ref peerToInst, ref peerToLoc);
			}
			else
			{
				CompositeElementId peerFromId = peerConnector.FromCompId;
				CoreModule.GetCompInsLoc(OwningDesign, peerFromId, ref peerFromInst, ref peerFromLoc);
				CompositeElementId peerToId = peerConnector.ToCompId;
				CoreModule.GetCompInsLoc(OwningDesign, peerToId, ref peerToInst, ref peerToLoc);
			}
			if (!string.Equals(fromInst, peerFromInst, StringComparison.OrdinalIgnoreCase) || !string.Equals(fromLoc, peerFromLoc, StringComparison.OrdinalIgnoreCase) || !string.Equals(toInst, peerToInst, StringComparison.OrdinalIgnoreCase) || !string.Equals(toLoc, peerToLoc, StringComparison.OrdinalIgnoreCase))
			{
				GC.KeepAlive(this);
				value = false;
			}
			else
			{
				value = true;
			}
			return value;
		}

		internal unsafe ElecDezn.ElecConnector* GetNativeObjectPtr()
		{
			return mpWire;
		}
	}
}
