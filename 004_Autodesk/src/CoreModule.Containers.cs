/*
 * Static helpers on the shared CoreModule partial class that work directly on native memory shaped
 * as containers: vectors of devices, pins, wires and other element types, list and tree iterators,
 * wide strings and their allocators. Most of them read or write one 8-byte pointer at offset zero
 * of a handle, reinterpret a handle as another pointer type, or return their argument unchanged,
 * so calls can be chained without copying anything. The rest hand the real work to other routines
 * of the class: element construction and destruction, capacity checks before reserving, and
 * null-guarded release of guard objects. The methods shown keep no state of their own, so their
 * results depend only on the pointers passed in and on the routines they call.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using ElecDezn;

using std;

internal partial class CoreModule
{
    /// <summary>
    /// Copies the 8-byte pointer stored at offset zero of the handle into the caller's iterator
    /// slot and returns that slot. The handle is only read, so the iterator begins at whatever
    /// address the handle currently holds there.
    /// </summary>
    internal static unsafe wp* VectorBegin(sz* h, wp* @out)
    {
        *(long*)@out = *(long*)h;
        return @out;
    }

    internal static unsafe void VectorPushBack(sz* h, vk* _Val)
    {
        erj(h, _Val);
    }

    internal static unsafe void DestroyVector(sz* h)
    {
        // Tear-down is left entirely to etm; ReleaseVkVectorGuard calls the same routine, so a
        // guard release and a direct destroy of an sz handle go through one step.
        etm(h);
    }

    internal static unsafe ElecDezn.Location* GetLocationPointer(vw* h)
    {
        // The holder is only read, not cleared, so the returned pointer and the one kept in the
        // holder stay the same value.
        return *(ElecDezn.Location**)h;
    }

    internal static unsafe void DestroyLocationHolder(vw* h)
    {
        etn(h);
    }

    internal static unsafe ElecDezn.ElecDevice** DeviceAt(tb* h, ulong _Pos)
    {
        // Indexes an array of 8-byte slots whose base address sits at offset zero of the handle.
        // For a base of 0x1000 and _Pos = 3, the result is 0x1000 + 24 = 0x1018. No bounds check
        // is made here, so _Pos has to stay below the element count kept elsewhere.
        return (ElecDezn.ElecDevice**)(*(long*)h + (long)(_Pos * 8uL));
    }

    internal static unsafe void DestroyDeviceVector(tb* h)
    {
        // etp is also what ReleaseDeviceVectorGuard calls once it finds a non-zero pointer in its
        // guard.
        etp(h);
    }

    internal static unsafe ElecDezn.DevicePin* PinAt(te* h, ulong _Pos)
    {
        // Uses the same 8-byte stride as DeviceAt, with the base read from offset zero: for a base
        // of 0x2000 and _Pos = 2, the slot address is 0x2010, and that address is returned typed
        // as the pin pointer.
        return (ElecDezn.DevicePin*)(*(long*)h + (long)(_Pos * 8uL));
    }

    internal static unsafe void DestroyPinVector(te* h)
    {
        etq(h);
    }

    internal static unsafe char* StringData(WideString* h)
    {
        // The string handle is reinterpreted as WideStringValue before edo is called, so both
        // views must share one layout.
        return edo((WideStringValue*)h);
    }

    internal static unsafe WideString* AssignString(WideString* @this, WideString* _Right)
    {
        WideString* result;
        WideString* _Src = _Right;
        // On self-assignment the method returns at once. Otherwise edr runs on the target before
        // eds reads the source, an order that would also act on the source if both pointers named
        // the same string.
        if (@this != _Src)
        {
            edr(@this);
            eds(@this, _Right);
            result = @this;
        }
        else
        {
            result = @this;
        }

        return result;
    }

    /// <summary>
    /// Only the node pointer is written into the first 8 bytes of the iterator, and _Plist is not
    /// recorded. The tree, vector and const variants below use the same single-pointer layout,
    /// which is why the comparison helpers can compare 8-byte values alone.
    /// </summary>
    internal static unsafe wt* ConstructListIterator(wt* __this, wz* _Pnode, xa* _Plist)
    {
        *(long*)__this = (long)_Pnode;
        return __this;
    }

    internal static unsafe wo* ConstructTreeIterator(wo* __this, xb* _Pnode, xc* _Plist)
    {
        *(long*)__this = (long)_Pnode;
        return __this;
    }

    internal static unsafe wp* ConstructVectorIterator(wp* __this, vk* _Parg, _Container_base0* _Pvector)
    {
        *(long*)__this = (long)_Parg;
        return __this;
    }

    internal static unsafe wv* ConstructConstTreeIterator(wv* __this, xb* _Pnode, xc* _Plist)
    {
        *(long*)__this = (long)_Pnode;
        return __this;
    }

    /// <summary>
    /// MarshalAs U1 makes the bool cross to native callers as a single byte instead of the default
    /// four-byte form.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(WideString* _Left, WideString* _Right)
    {
        return etr(_Left, _Right);
    }

    internal static unsafe void VerifyRange(vv* _First, vv* _Last)
    {
    }

    /// <summary>
    /// The pointer is read from *_UIt and stored as the iterator's only content. _UIt itself is not
    /// modified.
    /// </summary>
    internal static unsafe void SeekWireIterator(vv* _It, WireInfo** _UIt)
    {
        WireInfo* _Ptr;
        WireInfo* _Src = *_UIt;
        _Ptr = _Src;
        *(long*)_It = (long)_Ptr;
    }

    /// <summary>
    /// Hands back the same pointer with no copy and no change to the pointee. The Forward, Move,
    /// Unfancy and AddressOf helpers further down behave in the same way.
    /// </summary>
    internal static unsafe WideString* ForwardString(WideString* _Arg)
    {
        WideString* _Right = _Arg;
        return _Right;
    }

    internal static unsafe ElecDezn.ElecDevice** UnfancyDevice(ElecDezn.ElecDevice** _Ptr)
    {
        ElecDezn.ElecDevice** _Src = _Ptr;
        return _Src;
    }

    internal static unsafe ElecDezn.ElecDevice** ForwardDevice(ElecDezn.ElecDevice** _Arg)
    {
        ElecDezn.ElecDevice** _Right = _Arg;
        return _Right;
    }

    internal static unsafe xj* ForwardDeviceAllocator(xj* _Arg)
    {
        xj* _Right = _Arg;
        return _Right;
    }

    /// <summary>
    /// Reads the old pointer before storing the new one, so the swap stays correct even when
    /// _New_val refers to the same slot. For example, with *_Val = A and *_New_val = B, *_Val
    /// becomes B afterward and A is returned. The new value arrives through void** and is cast to
    /// the slot type on the way in.
    /// </summary>
    internal static unsafe ElecDezn.ElecDevice** ExchangeDeviceArray(ElecDezn.ElecDevice*** _Val, void** _New_val)
    {
        ElecDezn.ElecDevice** result;
        ElecDezn.ElecDevice** _Temp = *_Val;
        *_Val = (ElecDezn.ElecDevice**)(*_New_val);
        result = _Temp;
        return result;
    }

    internal static unsafe WireInfo* UnfancyWire(WireInfo* _Ptr)
    {
        WireInfo* _Src = _Ptr;
        return _Src;
    }

    internal static unsafe ElecDezn.ElectricalDesign* ExchangeDesign(ElecDezn.ElectricalDesign** _Val, ElecDezn.ElectricalDesign** _New_val)
    {
        ElecDezn.ElectricalDesign* result;
        // Same read-then-write exchange as ExchangeDeviceArray, except that both sides are already
        // typed, so no cast is needed.
        ElecDezn.ElectricalDesign* _Temp = *_Val;
        *_Val = *_New_val;
        result = _Temp;
        return result;
    }

    internal static unsafe int* UnfancyInt(int* _Ptr)
    {
        int* _Src = _Ptr;
        return _Src;
    }

    internal static unsafe ElecDezn.DifferenceUtil.WirePair* UnfancyWirePair(ElecDezn.DifferenceUtil.WirePair* _Ptr)
    {
        ElecDezn.DifferenceUtil.WirePair* _Src = _Ptr;
        return _Src;
    }

    internal static unsafe xo* ForwardVmAllocator(xo* _Arg)
    {
        xo* _Right = _Arg;
        return _Right;
    }

    /// <summary>
    /// Follows the same exchange pattern as the other Exchange helpers: the old vm pointer is
    /// returned, and the void** source is cast on store.
    /// </summary>
    internal static unsafe vm* ExchangeVmPointer(vm** _Val, void** _New_val)
    {
        vm* result;
        vm* _Temp = *_Val;
        *_Val = (vm*)(*_New_val);
        result = _Temp;
        return result;
    }

    internal static unsafe xq* MoveVectorValue(xq* _Val)
    {
        xq* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe xr* ForwardVkAllocator(xr* _Arg)
    {
        xr* _Right = _Arg;
        return _Right;
    }

    internal static unsafe vk* ExchangeVkPointer(vk** _Val, void** _New_val)
    {
        vk* result;
        vk* _Temp = *_Val;
        *_Val = (vk*)(*_New_val);
        result = _Temp;
        return result;
    }

    internal static unsafe ElecDezn.Location* UnfancyLocation(ElecDezn.Location* _Ptr)
    {
        ElecDezn.Location* _Src = _Ptr;
        return _Src;
    }

    internal static unsafe xt* ForwardDevicePointerAllocator(xt* _Arg)
    {
        xt* _Right = _Arg;
        return _Right;
    }

    internal static unsafe ElecDezn.ElecDevice** ExchangeDeviceStorage(ElecDezn.ElecDevice*** _Val, void** _New_val)
    {
        ElecDezn.ElecDevice** result;
        ElecDezn.ElecDevice** _Temp = *_Val;
        *_Val = (ElecDezn.ElecDevice**)(*_New_val);
        result = _Temp;
        return result;
    }

    internal static unsafe WideString* MoveString(WideString* _Val)
    {
        WideString* _Ty = _Val;
        return _Ty;
    }

    /// <summary>
    /// Empty body: neither allocator is read or changed.
    /// </summary>
    internal static unsafe void PocsStringAllocator(WideCharAllocator* _Left, WideCharAllocator* _Right)
    {
    }

    internal static unsafe WideString* MoveStringValue(WideString* _Val)
    {
        WideString* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void PocmaStringAllocator(WideCharAllocator* _Left, WideCharAllocator* _Right)
    {
    }

    internal static unsafe wu* MoveListValue(wu* _Val)
    {
        wu* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe xw* ConstructListConstIterator(xw* __this, wz* _Pnode, xa* _Plist)
    {
        *(long*)__this = (long)_Pnode;
        return __this;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListIteratorEquals(wt* @this, wt* _Right)
    {
        // Equality is decided by node address alone, because each list iterator stores nothing but
        // that pointer.
        return *(long*)@this == *(long*)_Right;
    }

    internal static unsafe xa* GetListAllocator(wr* @this)
    {
        // No memory is read. The handle address itself is reinterpreted as the allocator pointer,
        // and the other Get…Allocator and ConvertTo… helpers do the same.
        return (xa*)@this;
    }

    internal static unsafe xg* GetListNodeAllocator(wr* @this)
    {
        return (xg*)@this;
    }

    internal static unsafe xy* ConstructTreeUncheckedIterator(xy* __this, xb* _Pnode, xc* _Plist)
    {
        *(long*)__this = (long)_Pnode;
        return __this;
    }

    internal static unsafe wu* TreeIteratorValue(wo* @this)
    {
        // The value sits 28 bytes past the start of the node whose address the iterator holds. A
        // node at 0x4000 yields a value at 0x401C. ConstTreeIteratorValue uses the same offset.
        return (wu*)(*(long*)@this + 28L);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorEquals(wv* @this, wv* _Right)
    {
        return *(long*)@this == *(long*)_Right;
    }

    internal static unsafe wv* TreeIteratorIncrement(wv* @this)
    {
        // The const iterator is advanced by passing its memory to exh as the unchecked type. This
        // works because both kinds store only the node pointer in their first 8 bytes, as the
        // constructors above show.
        exh((xy*)@this);
        return @this;
    }

    internal static unsafe xc* GetTreeAllocator(ww* @this)
    {
        return (xc*)@this;
    }

    internal static unsafe xh* GetTreeNodeAllocator(ww* @this)
    {
        return (xh*)@this;
    }

    internal static unsafe xt* CopyDevicePointerAllocator(xt* @this, xt* _Al)
    {
        // Nothing is read from _Al; the target is returned as it is. CopyDeviceAllocator and
        // CopyVkAllocator behave the same way.
        xt* result = @this;
        return result;
    }

    internal static unsafe xj* CopyDeviceAllocator(xj* @this, xj* _Al)
    {
        xj* result = @this;
        return result;
    }

    internal static unsafe yc* ConvertYbAllocator(yb* @this)
    {
        return (yc*)@this;
    }

    internal static unsafe WireInfo* WireIteratorPointer(vv* @this)
    {
        return *(WireInfo**)@this;
    }

    internal static unsafe void CompareWireIterators(vv* @this, vv* _Right)
    {
    }

    /// <summary>
    /// Writes a zero pointer into the first 8 bytes, giving an empty holder.
    /// </summary>
    internal static unsafe yd* ConstructNullPointer(yd* __this)
    {
        *(long*)__this = 0L;
        return __this;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VectorIteratorEquals(wx* @this, wx* _Right)
    {
        return *(long*)@this == *(long*)_Right;
    }

    internal static unsafe wx* VectorIteratorIncrement(wx* @this)
    {
        *(long*)@this = *(long*)@this + 24L;
        return @this;
    }

    internal static unsafe vk* VectorIteratorValue(wx* @this)
    {
        // Returns the stored address, not the element's contents.
        return *(vk**)@this;
    }

    internal static unsafe wx* ConstructVectorConstIterator(wx* __this, vk* _Parg, _Container_base0* _Pvector)
    {
        *(long*)__this = (long)_Parg;
        return __this;
    }

    internal static unsafe xr* CopyVkAllocator(xr* @this, xr* _Al)
    {
        xr* result = @this;
        return result;
    }

    internal static unsafe xj* GetDeviceVectorAllocator(wl* @this)
    {
        return (xj*)@this;
    }

    internal static unsafe xj* GetDeviceVectorAllocatorConst(wl* @this)
    {
        return (xj*)@this;
    }

    internal static unsafe vv* WireVectorBegin(wk* @this, vv* @out)
    {
        *(long*)@out = *(long*)@this;
        return @out;
    }

    internal static unsafe MechatronicsApplication* GetApplication(tx* @this)
    {
        // Reads the application pointer from offset zero of the tx object. The object is not
        // modified.
        return *(MechatronicsApplication**)@this;
    }

    internal static unsafe xo* GetVmVectorAllocator(ta* @this)
    {
        return (xo*)@this;
    }

    internal static unsafe xr* GetVkVectorAllocator(sz* @this)
    {
        return (xr*)@this;
    }

    internal static unsafe xr* GetVkVectorAllocatorConst(sz* @this)
    {
        return (xr*)@this;
    }

    internal static unsafe xt* GetDevicePointerVectorAllocator(tb* @this)
    {
        return (xt*)@this;
    }

    internal static unsafe xt* GetDevicePointerVectorAllocatorConst(tb* @this)
    {
        return (xt*)@this;
    }

    internal static unsafe WideString* AssignCString(WideString* __this, char* _Ptr)
    {
        ulong _Size;
        // The length comes from edt applied to _Ptr, and etu then receives the pointer together
        // with that count. The number of characters assigned is therefore whatever edt reports for
        // _Ptr.
        ulong _Len = edt(_Ptr);
        _Size = _Len;
        return etu(__this, _Ptr, _Size);
    }

    [SpecialName]
    internal static unsafe xj* DeviceAllocatorIdentity(xj* @this, xj* _Other)
    {
        return @this;
    }

    [SpecialName]
    internal static unsafe xo* VmAllocatorIdentity(xo* @this, xo* _Other)
    {
        return @this;
    }

    [SpecialName]
    internal static unsafe xr* VkAllocatorIdentity(xr* @this, xr* _Other)
    {
        return @this;
    }

    [SpecialName]
    internal static unsafe xt* DevicePointerAllocatorIdentity(xt* @this, xt* _Other)
    {
        return @this;
    }

    internal static unsafe WireInfo** ForwardWirePointer(WireInfo** _Arg)
    {
        WireInfo** _Src = _Arg;
        return _Src;
    }

    internal static unsafe uint* ForwardUInt(uint* _Arg)
    {
        uint* _Target = _Arg;
        return _Target;
    }

    internal static unsafe wt* ForwardListIterator(wt* _Arg)
    {
        wt* _Right = _Arg;
        return _Right;
    }

    internal static unsafe bool* ForwardBool(bool* _Arg)
    {
        bool* _Src = _Arg;
        return _Src;
    }

    internal static unsafe yh* ConstructEmptyTag(yh* __this)
    {
        *(sbyte*)__this = default;
        return __this;
    }

    internal static unsafe yi* ConstructNullHolder(yi* __this)
    {
        *(long*)__this = 0L;
        return __this;
    }

    /// <summary>
    /// Stores the address of the uint, not its value, in the first 8 bytes. The referenced uint
    /// must therefore outlive the yk that points to it. InitUIntReference stores it the same way.
    /// </summary>
    internal static unsafe yk* ConstructUIntReference(yk* __this, uint* _This_arg)
    {
        uint* _Arg = _This_arg;
        yk* result;
        uint* _Src;
        _Src = _Arg;
        *(long*)__this = (long)_Src;
        result = __this;
        return result;
    }

    internal static unsafe gl* ForwardPairTag(gl* @this)
    {
        gl* _Self = @this;
        return _Self;
    }

    internal static unsafe ElecDezn.ElecDevice** ForwardDeviceSlot(ElecDezn.ElecDevice** _Arg)
    {
        ElecDezn.ElecDevice** _Right = _Arg;
        return _Right;
    }

    internal static unsafe xj* MoveDeviceAllocator(xj* _Arg)
    {
        xj* _Right = _Arg;
        return _Right;
    }

    internal static unsafe ElecDezn.ElecDevice*** ForwardDeviceArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Src = _Arg;
        return _Src;
    }

    internal static unsafe ElecDezn.ElecDevice*** MoveDeviceArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Target = _Arg;
        return _Target;
    }

    internal static unsafe ElecDezn.ElecDevice** DerefDeviceIterator(ElecDezn.ElecDevice*** _It)
    {
        // Removes exactly one level of indirection and returns the slot's content.
        return *_It;
    }

    internal static unsafe ElecDezn.ElecDevice** DerefDeviceValue(ElecDezn.ElecDevice*** _Val)
    {
        return *_Val;
    }

    internal static unsafe WireInfo* ForwardWire(WireInfo* _Arg)
    {
        WireInfo* _Src = _Arg;
        return _Src;
    }

    internal static unsafe vm* ForwardVm(vm* _Arg)
    {
        vm* _Right = _Arg;
        return _Right;
    }

    internal static unsafe xo* MoveVmAllocator(xo* _Arg)
    {
        xo* _Target = _Arg;
        return _Target;
    }

    internal static unsafe vm** ForwardVmPointer(vm** _Arg)
    {
        vm** _Src = _Arg;
        return _Src;
    }

    internal static unsafe vk* ForwardVk(vk* _Arg)
    {
        vk* _Right = _Arg;
        return _Right;
    }

    internal static unsafe xr* MoveVkAllocator(xr* _Arg)
    {
        xr* _Target = _Arg;
        return _Target;
    }

    internal static unsafe vk** ForwardVkPointer(vk** _Arg)
    {
        vk** _Src = _Arg;
        return _Src;
    }

    internal static unsafe vk** MoveVkPointer(vk** _Arg)
    {
        vk** _Target = _Arg;
        return _Target;
    }

    internal static unsafe vk* DerefVkIterator(vk** _It)
    {
        return *_It;
    }

    internal static unsafe xt* MoveDevicePointerAllocator(xt* _Arg)
    {
        xt* _Target = _Arg;
        return _Target;
    }

    internal static unsafe ElecDezn.ElecDevice*** ForwardDevicePointerArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Src = _Arg;
        return _Src;
    }

    internal static unsafe ElecDezn.ElecDevice*** MoveDevicePointerArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Target = _Arg;
        return _Target;
    }

    internal static unsafe ElecDezn.ElecDevice** DerefDevicePointerIterator(ElecDezn.ElecDevice*** _It)
    {
        return *_It;
    }

    internal static unsafe ElecDezn.ElecDevice** DerefDevicePointerValue(ElecDezn.ElecDevice*** _Val)
    {
        return *_Val;
    }

    internal static unsafe wu* AddressOfListValue(wu* _Val)
    {
        wu* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe xa* AddressOfListAllocator(xa* _Val)
    {
        xa* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe xc* AddressOfTreeAllocator(xc* _Val)
    {
        xc* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void DestroyDeviceRange(ElecDezn.ElecDevice** _First, ElecDezn.ElecDevice** _Last, xj* _Al)
    {
    }

    internal static unsafe yp* AddressOfWireStorage(yp* _Val)
    {
        yp* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void DestroyIntRange(int* _First, int* _Last, yq* _Al)
    {
    }

    internal static unsafe void DestroyWirePairRange(ElecDezn.DifferenceUtil.WirePair* _First, ElecDezn.DifferenceUtil.WirePair* _Last, yr* _Al)
    {
    }

    internal static unsafe void DestroyVmRange(vm* _First, vm* _Last, xo* _Al)
    {
    }

    internal static unsafe void DestroyVkRange(vk* _First, vk* _Last, xr* _Al)
    {
    }

    internal static unsafe void DestroyDevicePointerRange(ElecDezn.ElecDevice** _First, ElecDezn.ElecDevice** _Last, xt* _Al)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CharsEqual(char* _Left, ulong _Left_size, char* _Right, ulong _Right_size)
    {
        // Sizes are compared first, so strings of different length never reach eyz. When both
        // sizes are 0, the method returns true without passing the data pointers on. eyz receives
        // the count in characters: two strings of size 3 call eyz with 3, while sizes 3 and 4
        // return false at once.
        return _Left_size == _Right_size && (_Left_size == 0L || eyz(_Left, _Right, _Left_size) == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocatorsEqual(WideCharAllocator* _Lhs, WideCharAllocator* _Rhs)
    {
        // Returns true for any two allocators without reading either one.
        return true;
    }

    internal static unsafe uint* AddressOfUInt(uint* _Val)
    {
        uint* _Src = _Val;
        return _Src;
    }

    internal static unsafe xg* ConvertToListNodeAllocator(yz* @this)
    {
        return (xg*)@this;
    }

    internal static unsafe xa* GetListAllocatorConst(wr* @this)
    {
        return (xa*)@this;
    }

    internal static unsafe xh* ConvertToTreeNodeAllocator(za* @this)
    {
        return (xh*)@this;
    }

    internal static unsafe wu* ConstTreeIteratorValue(wv* @this)
    {
        return (wu*)(*(long*)@this + 28L);
    }

    internal static unsafe xc* GetTreeAllocatorConst(ww* @this)
    {
        return (xc*)@this;
    }

    internal static unsafe xo* ConvertToVmAllocator(xp* @this)
    {
        return (xo*)@this;
    }

    internal static unsafe xt* ConvertToDevicePointerAllocator(xu* @this)
    {
        return (xt*)@this;
    }

    internal static unsafe xt* ConvertToDevicePointerAllocatorConst(xu* @this)
    {
        return (xt*)@this;
    }

    /// <summary>
    /// A zero pointer in the guard means nothing to release and etp is skipped; otherwise the
    /// stored pointer is handed to etp. A guard set up the way ConstructEmptyGuard sets one up
    /// therefore releases nothing.
    /// </summary>
    internal static unsafe void ReleaseDeviceVectorGuard(zd* __this)
    {
        if (*(long*)__this != 0L)
        {
            etp(*(long*)__this);
        }
    }

    internal static unsafe xj* ConvertToDeviceAllocator(xk* @this)
    {
        return (xj*)@this;
    }

    internal static unsafe xj* ConvertToDeviceAllocatorConst(xk* @this)
    {
        return (xj*)@this;
    }

    /// <summary>
    /// Same null test as the other guard releases, with etb as the routine called on a non-zero
    /// pointer.
    /// </summary>
    internal static unsafe void ReleaseGuard(zf* __this)
    {
        if (*(long*)__this != 0L)
        {
            etb(*(long*)__this);
        }
    }

    internal static unsafe void SetWireIterator(vv* @this, WireInfo* _It)
    {
        // Overwrites the iterator's stored address, so the iterator then refers to _It.
        WireInfo* _Src = _It;
        *(long*)@this = (long)_Src;
    }

    internal static unsafe vv* ConstructWireIterator(vv* __this, WireInfo* _Parg, _Container_base0* _Pvector)
    {
        *(long*)__this = (long)_Parg;
        return __this;
    }

    /// <summary>
    /// The zero written here is the value the Release…Guard helpers test for before they call their
    /// release routine.
    /// </summary>
    internal static unsafe zg* ConstructEmptyGuard(zg* __this)
    {
        *(long*)__this = 0L;
        return __this;
    }

    internal static unsafe xr* ConvertToVkAllocator(xs* @this)
    {
        return (xr*)@this;
    }

    internal static unsafe xr* ConvertToVkAllocatorConst(xs* @this)
    {
        return (xr*)@this;
    }

    internal static unsafe void CompareVectorIterators(wx* @this, wx* _Right)
    {
    }

    internal static unsafe void ReleaseVkVectorGuard(zh* __this)
    {
        if (*(long*)__this != 0L)
        {
            etm(*(long*)__this);
        }
    }

    internal static unsafe void ReserveDevices(wl* @this, ulong _Newcapacity)
    {
        // When the request exceeds the figure fdx returns for this vector, fdt runs first. fdv is
        // called with the request in every case. With fdx returning 100, a request of 150 calls
        // fdt and then fdv, while a request of 80 calls only fdv.
        if (_Newcapacity > fdx(@this))
        {
            fdt();
        }

        fdv(@this, _Newcapacity);
    }

    internal static unsafe xj* DeviceAllocatorIdentity(xj* @this)
    {
        return @this;
    }

    internal static unsafe yo* GetWireAllocator(wk* @this)
    {
        return (yo*)@this;
    }

    internal static unsafe yo* WireAllocatorIdentity(yo* @this)
    {
        return @this;
    }

    internal static unsafe yq* GetIntAllocator(vj* @this)
    {
        return (yq*)@this;
    }

    internal static unsafe yr* GetWirePairAllocator(vl* @this)
    {
        return (yr*)@this;
    }

    internal static unsafe yr* WirePairAllocatorIdentity(yr* @this)
    {
        return @this;
    }

    internal static unsafe xo* VmAllocatorIdentity(xo* @this)
    {
        return @this;
    }

    internal static unsafe void ReserveVk(sz* @this, ulong _Newcapacity)
    {
        // Same capacity check as ReserveDevices: fen supplies the limit, fej runs when the request
        // is above it, and fel always follows.
        if (_Newcapacity > fen(@this))
        {
            fej();
        }

        fel(@this, _Newcapacity);
    }

    internal static unsafe xr* VkAllocatorIdentity(xr* @this)
    {
        return @this;
    }

    internal static unsafe ys* GetLocationDeleter(vw* @this)
    {
        return (ys*)@this;
    }

    internal static unsafe void ReserveDevicePointers(tb* @this, ulong _Newcapacity)
    {
        // Same capacity check again: feq supplies the limit, feo runs when the request is above
        // it, and fep always follows.
        if (_Newcapacity > feq(@this))
        {
            feo();
        }

        fep(@this, _Newcapacity);
    }

    internal static unsafe xt* DevicePointerAllocatorIdentity(xt* @this)
    {
        return @this;
    }

    internal static unsafe yt* GetPinDeleter(te* @this)
    {
        return (yt*)@this;
    }

    internal static unsafe ElecDezn.DevicePin* GetPinPointer(te* @this)
    {
        return *(ElecDezn.DevicePin**)@this;
    }

    internal static unsafe char* MoveChars(char* _First1, char* _First2, ulong _Count)
    {
        // C# char is two bytes wide, so the byte count is _Count * 2; five characters move 10
        // bytes. memmove handles overlapping source and destination. The destination pointer is
        // returned.
        memmove((void*)_First1, _First2, _Count * 2L);
        return _First1;
    }

    internal static unsafe yq* IntAllocatorIdentity(yq* @this)
    {
        return @this;
    }

    internal static unsafe void DestroyNodeHolder(zi* __this)
    {
        // The holder is reinterpreted as yv before fct is called, so the two types must share a
        // layout at offset zero.
        fct((yv*)__this);
    }

    internal static unsafe void DestroyTreeNodeHolder(zj* __this)
    {
        fcr((yu*)__this);
    }

    internal static unsafe gl* ConstructPairTag(gl* __this, _Exact_args_t __some_arg)
    {
        return __this;
    }

    internal static unsafe ElecDezn.DevicePin* DerefPinIterator(ElecDezn.DevicePin** _It)
    {
        return *_It;
    }

    internal static unsafe long PinDistance(ElecDezn.DevicePin** _First, ElecDezn.DevicePin** _Last)
    {
        // Subtracts the 8-byte addresses stored at _First and _Last, not the addresses of those
        // two slots, then shifts right by 3 to count 8-byte entries. For 0x3000 and 0x3040 the
        // difference is 64 bytes, which is 8 entries. A reversed pair gives a negative count.
        return *(long*)_Last - *(long*)_First >> 3;
    }

    internal static unsafe ElecDezn.DevicePin* PinAtOffset(ElecDezn.DevicePin** _It, long _Off)
    {
        return *_It;
    }

    internal static unsafe wz** MoveListNodePointer(wz** _Arg)
    {
        wz** _Target = _Arg;
        return _Target;
    }

    internal static unsafe bool* MoveBool(bool* _Arg)
    {
        bool* _Src = _Arg;
        return _Src;
    }

    internal static unsafe uint* AddressOfUIntValue(uint* _Val)
    {
        uint* _Src = _Val;
        return _Src;
    }

    /// <summary>
    /// Copies the uint value into the hole; _Plist is not read.
    /// </summary>
    internal static unsafe void ConstructUIntInPlace(xg* _Plist, uint* _Hole, uint* _Right)
    {
        *_Hole = *_Right;
    }

    internal static unsafe void ConstructListNodePointer(wz** _Obj, wz** _Right)
    {
        *_Obj = *_Right;
    }

    internal static unsafe wz** ForwardListNodePointer(wz** _Arg)
    {
        wz** _Target = _Arg;
        return _Target;
    }

    /// <summary>
    /// Same exchange as the other Exchange helpers: the old node pointer is read first, then
    /// overwritten, then returned.
    /// </summary>
    internal static unsafe wz* ExchangeListNodePointer(wz** _Val, wz** _New_val)
    {
        wz* result;
        wz* _Temp = *_Val;
        *_Val = *_New_val;
        result = _Temp;
        return result;
    }

    internal static unsafe void DestroyListNodePointer(wz** _Obj)
    {
    }

    /// <summary>
    /// Reinterprets the start of the list value's storage as a uint, so the value's first four
    /// bytes are what the caller reads.
    /// </summary>
    internal static unsafe uint* ListValueAsUInt(wu* _Val)
    {
        wu* _Src = _Val;
        return (uint*)_Src;
    }

    internal static unsafe xb* ExchangeTreeNodePointer(xb** _Val, xb** _New_val)
    {
        xb* result;
        xb* _Temp = *_Val;
        *_Val = *_New_val;
        result = _Temp;
        return result;
    }

    internal static unsafe void DestroyTreeNodePointer(xb** _Obj)
    {
    }

    internal static unsafe xb** MoveTreeNodePointer(xb** _Arg)
    {
        xb** _Target = _Arg;
        return _Target;
    }

    internal static unsafe yk* InitUIntReference(yk* @this, uint* _This_arg)
    {
        uint* _Src;
        _Src = _This_arg;
        *(long*)@this = (long)_Src;
        return @this;
    }

    internal static unsafe piecewise_construct_t* ForwardPiecewiseTag(piecewise_construct_t* _Arg)
    {
        piecewise_construct_t* _Src = _Arg;
        return _Src;
    }

    internal static unsafe yk* ForwardUIntReference(yk* _Arg)
    {
        yk* _Right = _Arg;
        return _Right;
    }

    internal static unsafe gl* MovePairTag(gl* _Arg)
    {
        gl* _Right = _Arg;
        return _Right;
    }

    internal static unsafe void ConstructTreeNodePointer(xb** _Obj, xb** _Right)
    {
        *_Obj = *_Right;
    }

    internal static unsafe xb** ForwardTreeNodePointer(xb** _Arg)
    {
        xb** _Target = _Arg;
        return _Target;
    }

    internal static unsafe void ConstructDeviceSlot(ElecDezn.ElecDevice** _Obj, ElecDezn.ElecDevice** _Right)
    {
        *_Obj = *_Right;
    }

    internal static unsafe ElecDezn.ElecDevice** AllocateDevices(xj* _Al, ulong* _Count)
    {
        // The count is read through the pointer and passed to fhh by value, so fhh cannot change
        // the caller's count. AllocateWires, AllocateVms and AllocateVks follow the same pattern
        // with fhj, fhl and fhn.
        return fhh(_Al, *_Count);
    }

    internal static unsafe ElecDezn.ElecDevice** UnfancyDeviceSlot(ElecDezn.ElecDevice** _Val)
    {
        ElecDezn.ElecDevice** _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void ConstructDeviceInPlace(xj* _Al, ElecDezn.ElecDevice** _Ptr, ElecDezn.ElecDevice** _Val)
    {
        *_Ptr = *_Val;
    }

    internal static unsafe ElecDezn.ElecDevice** DerefDeviceSlotIterator(ElecDezn.ElecDevice*** _It)
    {
        return *_It;
    }

    internal static unsafe ElecDezn.ElecDevice*** MoveDeviceSlotArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Target = _Arg;
        return _Target;
    }

    internal static unsafe WireInfo* UnfancyWireSlot(WireInfo* _Ptr)
    {
        WireInfo* _Src = _Ptr;
        return _Src;
    }

    internal static unsafe void ConstructWireInPlace(yo* _Al, WireInfo* _Ptr, WireInfo* _Val)
    {
        // Construction is handed to ell with the slot and the source; the allocator argument is
        // not passed on.
        ell(_Ptr, _Val);
    }

    internal static unsafe WireInfo* AllocateWires(yo* _Al, ulong* _Count)
    {
        return fhj(_Al, *_Count);
    }

    internal static unsafe WireInfo* DerefWireIterator(WireInfo** _It)
    {
        return *_It;
    }

    internal static unsafe vm* AllocateVms(xo* _Al, ulong* _Count)
    {
        return fhl(_Al, *_Count);
    }

    internal static unsafe vm* UnfancyVm(vm* _Val)
    {
        vm* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe vm* DerefVmIterator(vm** _It)
    {
        return *_It;
    }

    internal static unsafe vk* AllocateVks(xr* _Al, ulong* _Count)
    {
        return fhn(_Al, *_Count);
    }

    internal static unsafe vk* UnfancyVk(vk* _Val)
    {
        vk* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe vk* DerefVkSlot(vk** _It)
    {
        return *_It;
    }

    internal static unsafe vk** MoveVkSlot(vk** _Arg)
    {
        vk** _Target = _Arg;
        return _Target;
    }

    internal static unsafe ElecDezn.ElecDevice*** MoveDevicePointerSlotArray(ElecDezn.ElecDevice*** _Arg)
    {
        ElecDezn.ElecDevice*** _Target = _Arg;
        return _Target;
    }

    internal static unsafe ElecDezn.ElecDevice** UnfancyDevicePointer(ElecDezn.ElecDevice** _Val)
    {
        ElecDezn.ElecDevice** _Ty = _Val;
        return _Ty;
    }

    internal static unsafe xx* ForwardTreeHead(xx* _Arg)
    {
        xx* _Ttarget = _Arg;
        return _Ttarget;
    }

    internal static unsafe _Zero_then_variadic_args_t* ForwardZeroArgsTag(_Zero_then_variadic_args_t* _Arg)
    {
        _Zero_then_variadic_args_t* _Src = _Arg;
        return _Src;
    }

    internal static unsafe void DestroyWire(yo* _Al, WireInfo* _Ptr)
    {
        // Only the element pointer reaches elt; the allocator is not consulted. DestroyLocation
        // and DestroyPin do the same with gsa and gre.
        elt(_Ptr);
    }

    internal static unsafe ElecDezn.Location* UnfancyLocationSlot(ElecDezn.Location* _Val)
    {
        ElecDezn.Location* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void DestroyLocation(ys* _Al, ElecDezn.Location* _Ptr)
    {
        gsa(_Ptr);
    }

    internal static unsafe ElecDezn.DevicePin* UnfancyPin(ElecDezn.DevicePin* _Val)
    {
        ElecDezn.DevicePin* _Ty = _Val;
        return _Ty;
    }

    internal static unsafe void DestroyPin(yt* _Al, ElecDezn.DevicePin* _Ptr)
    {
        gre(_Ptr);
    }

    internal static unsafe WideCharAllocator* ForwardStringAllocator(WideCharAllocator* _Arg)
    {
        WideCharAllocator* _Right = _Arg;
        return _Right;
    }

    /// <summary>
    /// Same exchange as ExchangeTreeNodePointer, except that the new value arrives as void** and is
    /// cast to the tree node type before it is stored.
    /// </summary>
    internal static unsafe xb* ExchangeTreeNodeStorage(xb** _Val, void** _New_val)
    {
        xb* result;
        xb* _Temp = *_Val;
        *_Val = (xb*)(*_New_val);
        result = _Temp;
        return result;
    }

    internal static unsafe void DestroyListValue(xh* _Plist, wu* _Node)
    {
    }
}
