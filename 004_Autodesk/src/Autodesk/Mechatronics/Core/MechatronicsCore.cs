using System;
using System.Runtime.InteropServices;

namespace Autodesk.Mechatronics.Core
{
	// ****************************************************************
	//                        Component class
	// ****************************************************************
	public partial class Component : DesignElement
    {

        private unsafe ElecDezn.ElecDevice* mpDevice;

        public unsafe Component(Design owningDesign, ElecDezn.ElecDevice* pDevice)
            : base(owningDesign)
        {
            mpDevice = pDevice;
        }

        /// <summary>
        /// Returns the 0-based position of compPin in Pins, compared with Equals. If several pins
        /// are equal, the first one wins. InvalidOperationException is thrown both when there are
        /// no pins and when compPin is not found, so callers cannot tell these apart. A null
        /// compPin throws NullReferenceException from Equals.
        /// </summary>
        public uint get_PinIndex(ComponentPin compPin)
        {
            ComponentPin[] pinsArray = Pins;
            if (null == pinsArray || pinsArray.Length <= 0)
                throw new InvalidOperationException();

            UInt32 numOfPins = (UInt32)pinsArray.Length, i = 0;
            for (i = 0; i < numOfPins; ++i)
            {
                if (compPin.Equals(pinsArray[(int)i]))
                {
                    return i;
                }

            }
            throw new InvalidOperationException();
        }

        /// <summary> Gets the overridden name of this Component. </summary>
        public virtual string OverriddenName
        {
            // The base always yields null; Terminal and TerminalAccessory override it to return
            // TagStrip.
            get { return null; }
        }

        /// <summary> Gets the overridden name of this Component's ComponentPin at a specified index. </summary>
        [System.Runtime.CompilerServices.IndexerName("OverriddenPinName")]
        public virtual string this[UInt32 index]
        {
            // Yields null for every index, including indices past the pin count.
            get { return null; }
        }

        /// <summary> Determines if this Component's is sync'ed with it's referenced peer components's. </summary>
        /// <returns> True if this Component is sync'ed with it's peer components's, false otherwise. </returns>
        public virtual unsafe bool IsInSync()
        {
            ElecDezn.ElectricalDesign* pElecDesign = null;
            CompositeElementId cid = Id;
            // Only a linked id has both a local and a peer side to compare. An unlinked id, a
            // missing owning design or a null native design all fall through to false, which
            // callers cannot tell apart from out of sync.
            if (cid.IsLinked && null != OwningDesign)
            {
                pElecDesign = OwningDesign.GetNativeObjectPtr();
                if (null != pElecDesign)
                {
                    UInt64 peerIdValue = ((UInt64)(cid.PeerId));
                    UInt64 localIdValue = ((UInt64)(cid.LocalId));
                    // Ids are passed local first, then peer, and widened to UInt64 for the native
                    // signature.
                    bool retVal = NativeMethods.ComponentIsInSync(pElecDesign, localIdValue, peerIdValue);
                    // Keeps this wrapper reachable until the native call has returned. Each path
                    // in these methods ends with the same call before returning.
                    GC.KeepAlive(this);
                    return retVal;
                }

            }

            GC.KeepAlive(this);
            return false;
        }
        /// <summary> Determines if the specified sub element of this Component is sync'ed with it's peer sub element. </summary>
        /// <param name="subElementType"> Must be ComponentPin.</param>
        /// <param name="localSubElemIndex"> The index of the component pin in this Component. </param>
        /// <param name="peerSubElemIndex"> The index of the peer component pin. </param>
        /// <returns> True if this Component is sync'ed with it's peer Component, false otherwise. </returns>
        public virtual unsafe bool IsSubElementInSync(Type subElementType, UInt32 localSubElemIndex, UInt32 peerSubElemIndex)
        {
            // The comparison is by exact type, so a type derived from ComponentPin is rejected and
            // returns false.
            if (subElementType != typeof(ComponentPin))
            {
                GC.KeepAlive(this);
                return false;
            }

            ElecDezn.ElectricalDesign* pElecDesign = null;
            CompositeElementId cid = Id;
            if (cid.IsLinked && null != OwningDesign)
            {
                pElecDesign = OwningDesign.GetNativeObjectPtr();
                if (null != pElecDesign)
                {
                    UInt64 peerCompntIdValue = ((UInt64)(cid.PeerId));
                    UInt64 localCompntIdValue = ((UInt64)(cid.LocalId));
                    // Each component id travels with its own pin index. The indices are passed
                    // through exactly as given.
                    bool retVal = NativeMethods.ComponentPinIsInSync(pElecDesign, localCompntIdValue, localSubElemIndex, peerCompntIdValue, peerSubElemIndex);
                    GC.KeepAlive(this);
                    return retVal;
                }

            }

            GC.KeepAlive(this);
            return false;
        }

        /// <summary> Uses this Component's and it's reference peer component's lists of sub-element Ids 
        ///           to determine if 'this' Component has the same connections as its peer does.
        /// </summary>
        public virtual unsafe bool IsMatchingWithPeer()
        {
            bool value;
            ElecDezn.ElecDevice* localComponentPtr = GetNativeObjectPtr();
            ElecDezn.ElecDevice* peerComponentPtr = GetPeerNativeObjectPtr();
            // Both native pointers must exist. If either side has none, the result is false rather
            // than an exception.
            if (localComponentPtr != null && peerComponentPtr != null)
            {
                bool retVal = NativeMethods.ComponentCompareWithPeer(localComponentPtr, peerComponentPtr);
                GC.KeepAlive(this);
                value = retVal;
            }
            else
            {
                GC.KeepAlive(this);
                value = false;
            }

            return value;
        }

        /// <summary> Determines if this component's "polarization">/> is 'jack'/'pin'/'none'. </summary>
        /// <returns> True if 'jack'; false if 'pin' or 'none'. </returns>
        public unsafe bool IsPairedJackConnector()
        {
            CheckNativeObjectPtr(mpDevice);
            bool retVal = NativeMethods.ComponentIsPairedJackConnector(mpDevice);
            GC.KeepAlive(this);
            return retVal;
        }

        // ****************************************************************
        //                        Component Protected class
        // ****************************************************************

        /// <summary>Internal and protected method.</summary>
        /// <remarks>This method must not be used outside the library. 
        ///          This is intended to be accessed by derived classes in this library.</remarks>
        internal unsafe ElecDezn.ElecDevice* GetNativeObjectPtr()
        {
            return mpDevice;
        }

        /// <summary>Internal and protected method.</summary>
        /// <remarks>This method must not be used outside the library. 
        ///          This is intended to be accessed by derived classes in this library.</remarks>
        protected virtual unsafe bool IsPeerSubElemMatching(Type subElemType, ElecDezn.ElecDevice* pLocalDevice, UInt32 localSubElemIndex,
                                                   ElecDezn.ElecDevice* pPeerDevice, UInt32 peerSubElemIndex)
        {
            bool value;
            // Dispatch is by exact type: the base handles only ComponentPin and Terminal's
            // override handles only TerminalLevel. Any other type, or a null device on either
            // side, gives false.
            if (subElemType == typeof(ComponentPin) && pLocalDevice != null && pPeerDevice != null)
            {
                bool retVal = NativeMethods.ComponentPinIsMatchingWithPeer(pLocalDevice, localSubElemIndex, pPeerDevice, peerSubElemIndex);
                GC.KeepAlive(this);
                value = retVal;
            }
            else
            {
                GC.KeepAlive(this);
                value = false;
            }

            return value;
        }
    }

	// ****************************************************************
	//                        Terminal class
	// ****************************************************************
	public partial class Terminal : Component
    {
        public unsafe Terminal(Design owningDesign, ElecDezn.ElecDevice* pDevice)
            : base(owningDesign, pDevice)
        {
            
        }

        /// <summary>Gets the number of terminal levels of this terminal.</summary>
        public unsafe UInt32 NumOfLevels
        {
            get
            {
                ElecDezn.TerminalBlock* pTermBlock = GetNativeTerminalBlockPtr();
                CheckNativeTerminalBlockPtr(pTermBlock);

                UInt32 retVal = NativeMethods.TerminalGetNumOfLevels(pTermBlock);
                GC.KeepAlive(this);
                return retVal;
            }
        }

        /// <summary>Gets all the terminal levels belonging to this terminal.</summary>
        public TerminalLevel[] Levels
        {
            get
            {
                UInt32 iterator, numOfLevels;
                TerminalLevel[] levelsArray = null;
                numOfLevels = this.NumOfLevels;

                // Zero levels gives null rather than an empty array, so callers must check for
                // null before iterating.
                if (0u == numOfLevels)
                {
                    return null;
                }

                // The array is sized from one NumOfLevels read, and slot i holds get_LevelAt(i).
                levelsArray = new TerminalLevel[numOfLevels];

                for (iterator = 0; iterator < numOfLevels; ++iterator)
                {
                    TerminalLevel termLevel = get_LevelAt(iterator);
                    levelsArray[(int)iterator] = termLevel;
                }
                return levelsArray;
            }
        }

       /// <summary>Gets the terminal level for this terminal given the pin pos for a particular level.</summary>
        /// <param name="pinPosition"> The 0-based pin position from the appropriate side of the terminal on
        ///      the docunent. </param>
        /// <exception cref="System.IndexOutOfRangeException">
        ///     Thrown when <paramref name="pinPosition"/> is unavailable.
        /// </exception>
        /// <returns> The terminal level corresponding to the pin pos. </returns>
        public unsafe TerminalLevel get_LevelAtPin(UInt32 pinPosition)
        {
            UInt32 level;
            ElecDezn.TerminalBlock* pTermBlock = GetNativeTerminalBlockPtr();
            level = NativeMethods.TerminalGetLevelFromPinPosition(pTermBlock, pinPosition);
            // Zero is the only value treated as missing. It surfaces as IndexOutOfRangeException,
            // as the summary documents.
            if (0u == level)
            {
                throw new IndexOutOfRangeException();
            }

            GC.KeepAlive(this);
            // The native lookup returns a 1-based level, with 0 meaning no level at that pin. Zero
            // is rejected above and every other value is shifted down by one, so a native result
            // of 3 becomes get_LevelAt(2).
            return get_LevelAt(level - 1);
        }

        /// <summary> Gets the overridden name of this Terminal. </summary>
        public override string OverriddenName
        {
            get { return TagStrip; }
        }

        /// <summary> Determines if the specified sub element of this Terminal is sync'ed with it's peer TerminalLevel. </summary>
        /// <param name="subElementType"> Must be TerminalLevel. </param>
        /// <param name="localSubElemIndex"> The index of the terminal level in this Terminal. </param>
        /// <param name="peerSubElemIndex"> The index of the peer terminal level in the referenced peer. </param>
        /// <returns> True if this TerminalLevel is sync'ed with it's peer TerminalLevel, false otherwise. </returns>
        public override unsafe bool IsSubElementInSync(Type subElementType, UInt32 localSubElemIndex, UInt32 peerSubElemIndex)
        {
            // This override accepts only TerminalLevel and does not call the base. A ComponentPin
            // query on a Terminal therefore returns false.
            if (subElementType == typeof(TerminalLevel))
            {
                ElecDezn.ElectricalDesign* pElecDesign = null;
                CompositeElementId cid = Id;
                if (cid.IsLinked && null != OwningDesign)
                {
                    pElecDesign = OwningDesign.GetNativeObjectPtr();
                    if (null != pElecDesign)
                    {
                        UInt64 peerTermIdValue = ((UInt64)(cid.PeerId));
                        UInt64 localTermIdValue = ((UInt64)(cid.LocalId));
                        bool retVal = NativeMethods.TerminalLevelIsInSync(pElecDesign, localTermIdValue, localSubElemIndex, peerTermIdValue, peerSubElemIndex);
                        GC.KeepAlive(this);
                        return retVal;
                    }

                }
            }

            GC.KeepAlive(this);
            return false;
        }

        // ****************************************************************
        //                        Terminal Protected class
        // ****************************************************************

        /// <summary>Internal and protected method.</summary>
        /// <remarks>This method must not be used outside the library. 
        ///          This is intended to be accessed by derived classes in this library.</remarks>
        protected override unsafe bool IsPeerSubElemMatching(Type subElemType, ElecDezn.ElecDevice* pLocalDevice, UInt32 localSubElemIndex,
                                                    ElecDezn.ElecDevice* pPeerDevice, UInt32 peerSubElemIndex)
        {
            bool value;
            if (subElemType == typeof(TerminalLevel) && pLocalDevice != null && pPeerDevice != null)
            {
                bool retVal = NativeMethods.TerminalLevelIsMatchingWithPeer(pLocalDevice, localSubElemIndex, pPeerDevice, peerSubElemIndex);
                GC.KeepAlive(this);
                value = retVal;
            }
            else
            {
                GC.KeepAlive(this);
                value = false;
            }

            return value;
        }
    }

	// ****************************************************************
	//                        Cable class
	// ****************************************************************
	public class Cable : Component
    {
        public unsafe Cable(Design owningDesign, ElecDezn.ElecDevice* pDevice)
            : base(owningDesign, pDevice)
        {
            
        }
    }

	// ****************************************************************
	//                        ComponentAccessory class
	// ****************************************************************
	public class ComponentAccessory : Component
    {
        protected unsafe ComponentAccessory(Design owningDesign, ElecDezn.ElecDevice* pDevice)
            : base(owningDesign, pDevice)
        {
            
        }
    }

	// ****************************************************************
	//                        TerminalAccessory class
	// ****************************************************************
	public class TerminalAccessory : ComponentAccessory
    {
        public unsafe TerminalAccessory(Design owningDesign, ElecDezn.ElecDevice* pDevice)
            : base(owningDesign, pDevice)
        {
            
        }

        /// <summary> Gets the overridden name of this TerminalAccessory. </summary>
        public override string OverriddenName
        {
            get { return TagStrip; }
        }

    }

    // ****************************************************************
    //                        DirectedWire class
    // ****************************************************************
    public sealed class DirectedWire : Connector
    {
        public unsafe DirectedWire(Design owningDesign, ElecDezn.ElecConnector* pWire)
            : base(owningDesign, pWire)
        {
            
        }

        public CompositeElementId ThisCompId
        {
            get{return mThisCompId;}
            set{mThisCompId = value;}
        }

        public CompositeElementId OtherCompId
        {
            get { return mOtherCompId; }
            set { mOtherCompId = value; }
        }

        /// <summary>
        /// Changing Direction after the ids are set swaps FromCompId and ToCompId; the stored ids
        /// themselves do not move.
        /// </summary>
        public WireDirection Direction
        {
            get { return mDirection; }
            set { mDirection = value; }
        }

        public override CompositeElementId FromCompId
        {
            get
            {
                CompositeElementId value;
                // Direction decides which end is the source. Out means from this component to the
                // other; any other value means the reverse. With this=A and other=B, Out gives
                // From=A, To=B, and anything else gives From=B, To=A.
                if (mDirection == WireDirection.Out)
                {
                    value = mThisCompId;
                }
                else
                {
                    value = mOtherCompId;
                }

                return value;
            }
        }
        /// <summary> Gets the "connected device" id where the wire is connected to, according to the wire's direction. </summary>
        public override CompositeElementId ToCompId
        {
            get
            {
                CompositeElementId value;
                // Mirror of FromCompId. Keep both branches in step so From and To always name
                // opposite ends.
                if (mDirection == WireDirection.Out)
                {
                    value = mOtherCompId;
                }
                else
                {
                    value = mThisCompId;
                }

                return value;
            }
        }

        private CompositeElementId mThisCompId;
        private CompositeElementId mOtherCompId;
        private WireDirection mDirection;
    }

    // ****************************************************************
    //                        UndirectedWire class
    // ****************************************************************
    public sealed class UndirectedWire : Connector
    {
        public unsafe UndirectedWire(Design owningDesign, ElecDezn.ElecConnector* pWire)
            : base(owningDesign, pWire)
        {
            
        }

        public CompositeElementId FirstCompId
        {
            get {return mCompId1;}
            set {mCompId1 = value;}
        }

        public CompositeElementId SecondCompId
        {
            get { return mCompId2; }
            set { mCompId2 = value; }
        }

        /// <summary> Gets the "connected device" id where the wire is connected from, according to the wire's direction. </summary>
        public override CompositeElementId FromCompId
        {
            // From and To follow storage order, First then Second, and carry no direction.
            // Swapping the two setters swaps From and To.
            get { return mCompId1; }
        }

        /// <summary> Gets the "connected device" id where the wire is connected to, according to the wire's direction. </summary>
        public override CompositeElementId ToCompId
        {
            get { return mCompId2; }
        }

        private CompositeElementId mCompId1;
        private CompositeElementId mCompId2;
    }

    // ****************************************************************
    //                        Design class
    // ****************************************************************
    /// <summary>
    /// Abstract class representing a complete design and all content that is part of a design.
    /// It is the base class for electrical and pneumatic designs.
    /// </summary>
    public class Design
    {
        public unsafe Design(ElecDezn.ElectricalDesign* pDesign)
        {
            // Only the pointer is stored, and nothing in Design releases it. The native design
            // must outlive this wrapper and every element that reads it through
            // GetNativeObjectPtr.
            mpDesign = pDesign;
        }

        /// <summary>Internal and protected method.</summary>
        /// <remarks>This method must not be used outside the library. 
        ///          This is intended to be accessed by derived classes in this library.</remarks>
        internal unsafe ElecDezn.ElectricalDesign* GetNativeObjectPtr()
        {
            return mpDesign;
        }

        /// <summary>
        /// Gets the component that the id names: by its local id, or by its peer id when only that
        /// is set. A terminal comes back as a Terminal; null when the design holds no such component.
        /// </summary>
        public unsafe Component GetComponent(CompositeElementId id)
        {
            bool isNativeId;
            ulong rawId = GetRawId(id, false, &isNativeId);
            ElecDezn.ElecDevice* pDevice = NativeMethods.DesignFindDevice(mpDesign, rawId, isNativeId);
            Component value = null;
            if (pDevice != null)
            {
                value = NativeMethods.DeviceGetTerminalBlock(pDevice) != null ? new Terminal(this, pDevice) : new Component(this, pDevice);
            }
            GC.KeepAlive(this);
            return value;
        }

        /// <summary>Gets the time of the last successful sync with the shared snapshot.</summary>
        public unsafe DateTime GetLastSynchronizedTime()
        {
            DateTime value = DateTime.FromBinary(NativeMethods.DesignGetLastSynchronizedTime(mpDesign));
            GC.KeepAlive(this);
            return value;
        }

        /// <summary>Takes the last synchronized time of a design that was synced in the background.</summary>
        public unsafe void SetTempNativeLastSynchronizedTime(DateTime time)
        {
            NativeMethods.DesignSetLastSynchronizedTime(mpDesign, time.ToBinary());
            GC.KeepAlive(this);
        }

        /// <summary>Internal and protected method.</summary>
        /// <remarks>This method must not be used outside the library. 
        ///          This is intended to be accessed by derived classes in this library.</remarks>
        private unsafe ulong GetRawId(CompositeElementId id, bool bGetPeerId, bool* isNativeId)
        {
            ulong value = 0;
            *isNativeId = true;
            // isNativeId is written before any check, so it must point to writable memory. A
            // linked id is picked by bGetPeerId. A local-only id gives LocalId with the flag true.
            // A peer-only id gives PeerId with the flag false. An id that is none of these yields
            // 0 with the flag left true.
            if (id.IsLinked)
            {
                if (bGetPeerId)
                {
                    value = ((ulong)(id.PeerId));
                    *isNativeId = false;
                }
                else
                {
                    value = ((ulong)(id.LocalId));
                }
            }
            else if (id.IsLocal)
            {
                value = ((ulong)(id.LocalId));
            }
            else if (id.IsPeer)
            {
                value = ((ulong)(id.PeerId));
                *isNativeId = false;
            }
            GC.KeepAlive(this);
            return value;
        }

        private unsafe ElecDezn.ElectricalDesign* mpDesign;
    }

	public partial class ApplicationStream : IDisposable
    {
        private void Free()
        {
            this.DisposeNative();
        }
		
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches end in DisposeNative, because Free only forwards to it, so the flag
			// changes nothing here.
			if (disposing)
			{
                this.Free();
			}
			else
			{
				this.DisposeNative();
			}
		}
				
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
            GC.KeepAlive(this);
		}

        protected unsafe std.tc* m_ppAppStream;
    }

    /// <summary>
    /// Owns one native EMXVersion and destroys it when disposed.
    /// </summary>
    public class EMXVersionMgd : IDisposable
    {
        public unsafe EMXVersionMgd(EMXVersion** pEmxVer)
        {
            // Takes ownership by clearing the caller's pointer, so only this wrapper destroys the
            // version. The caller must not use or free it afterwards.
            mpVersion = *pEmxVer;
            *pEmxVer = null;
        }

        /// <summary>Makes a version object for the current version.</summary>
        public unsafe EMXVersionMgd()
        {
            mpVersion = NativeMethods.CreateVersion();
        }

        public string getCurrentVersionStr()
        {
            return getCurrentVersion().ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void Free()
        {
            this.DisposeNative();
        }

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Both branches reach DisposeNative, so disposal behaves the same whatever the flag.
			if (disposing)
			{
                this.Free();
			}
			else
			{
				this.DisposeNative();
			}
		}
				
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
            GC.KeepAlive(this);
		}

        public unsafe uint getCurrentVersion()
        {
            uint value;
            // After Dispose, or when built from a null pointer, this returns 0 without calling
            // native code, so 0 also means there is no version object.
            if (mpVersion != null)
            {
                uint retVal = NativeMethods.GetCurrentVersion(mpVersion);
                value = retVal;
            }
            else
            {
                value = 0;
            }
            GC.KeepAlive(this);
            return value;
        }

        private unsafe void DisposeNative()
        {
            EMXVersion* pPointer = mpVersion;
            if (pPointer != null)
            {
                // Teardown runs before the memory is released; the reverse order would run it on
                // freed memory.
                NativeMethods.DestroyVersion(pPointer);
                NativeMethods.delete((void*)pPointer, 8ul);
            }
            // Cleared so a second Dispose finds null and frees nothing twice.
            mpVersion = null;
        }

        private unsafe EMXVersion* mpVersion;
    }
}
