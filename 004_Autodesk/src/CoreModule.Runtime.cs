using System;
using System.Runtime.InteropServices;
using ATL;
using std;
using ElecDezn;
using ElecDezn.DifferenceUtil;

internal partial class CoreModule
{
    internal unsafe static void* @new(ulong __unnamed000, void* _Where, o.__clr_placement_new_t __unnamed002)
    {
        void* return_value = _Where;
        return return_value;
    }

    internal static int HRESULT_FROM_WIN32(uint x)
    {
        // Mirrors the Win32-to-HRESULT mapping. Values that are zero or negative as an int pass
        // through unchanged, so 0 stays success and an existing HRESULT is not wrapped twice. Any
        // other code keeps only its low 16 bits and gets facility 7 (458752 is 7 << 16) plus the
        // failure bit. For example, 5 becomes 0x80070005.
        uint x2 = ((int)(x) <= 0) ? x : ((x & 65535) | 458752 | 0x80000000);

        int return_ = (int)(x2);
        return return_;
    }

    /// <summary>
    /// Multiplies two 32-bit values in 64 bits, so the true product is known before it is narrowed.
    /// On overflow it returns a failure HRESULT and leaves *piResult untouched.
    /// </summary>
    internal unsafe static int UIntMultiply(uint* piResult, uint iLeft, uint iRight)
    {
        int hr = 534;
        int return_;
        ulong ullTemp = (iLeft) * ((ulong)(iRight));
        // Any product above uint.MaxValue cannot fit in *piResult. For example, 65536 * 65536 =
        // 4294967296 is rejected.
        if (ullTemp > 4294967295L)
        {

            // Applies the same Win32-to-HRESULT mapping as HRESULT_FROM_WIN32 to the fixed code in
            // hr.
            return_ = ((int)(hr) <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *(uint*)(piResult) = (uint)(ullTemp);
            return_ = 0;
        }

        return return_;
    }

    internal unsafe static cb* dsq(cb* return_, char* A_0)
    {
        return return_;
    }

    internal static void dsr()
    {
        return;
    }

    internal unsafe static cd* dss(cd* return_, char* A_0)
    {
        return return_;
    }

    internal static void dst()
    {
        return;
    }

    internal unsafe static cf* dsu(cf* return_, char* A_0)
    {
        return return_;
    }

    internal static void dsv()
    {
        return;
    }

    internal unsafe static ch* dsw(ch* return_, char* A_0)
    {
        return return_;
    }

    internal static void dsx()
    {
        return;
    }

    internal unsafe static cj* dsy(cj* return_, char* A_0)
    {
        return return_;
    }

    internal static void dsz()
    {
        return;
    }

    internal unsafe static cl* dta(cl* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtb()
    {
        return;
    }

    internal unsafe static cn* dtc(cn* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtd()
    {
        return;
    }

    internal unsafe static cq* dte(cq* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtf()
    {
        return;
    }

    internal unsafe static cs* dtg(cs* return_, char* A_0)
    {
        return return_;
    }

    internal static void dth()
    {
        return;
    }

    internal unsafe static cu* dti(cu* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtj()
    {
        return;
    }

    internal unsafe static cw* dtk(cw* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtl()
    {
        return;
    }

    internal unsafe static cy* dtm(cy* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtn()
    {
        return;
    }

    internal unsafe static da* dto(da* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtp()
    {
        return;
    }

    internal unsafe static dc* dtq(dc* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtr()
    {
        return;
    }

    internal unsafe static de* dts(de* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtt()
    {
        return;
    }

    internal unsafe static dh* dtu(dh* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtv()
    {
        return;
    }

    internal unsafe static dj* dtw(dj* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtx()
    {
        return;
    }

    internal unsafe static dl* dty(dl* return_, char* A_0)
    {
        return return_;
    }

    internal static void dtz()
    {
        return;
    }

    internal unsafe static dn* dua(dn* return_, char* A_0)
    {
        return return_;
    }

    internal static void dub()
    {
        return;
    }

    internal unsafe static dq* duc(dq* return_, char* A_0)
    {
        return return_;
    }

    internal static void dud()
    {
        return;
    }

    internal unsafe static ds* due(ds* return_, char* A_0)
    {
        return return_;
    }

    internal static void duf()
    {
        return;
    }

    internal unsafe static du* dug(du* return_, char* A_0)
    {
        return return_;
    }

    internal static void duh()
    {
        return;
    }

    internal unsafe static dw* dui(dw* return_, char* A_0)
    {
        return return_;
    }

    internal static void duj()
    {
        return;
    }

    /// <summary>
    /// Turns a failing HRESULT into an MFC exception. The code -2147024882 becomes a memory
    /// exception, and every other code becomes an OLE exception carrying hr.
    /// </summary>
    internal static void ThrowHResult(int hr)
    {
        if (hr == -2147024882)
        {

            AfxThrowMemoryException();

            return;
        }
        else
        {
            AfxThrowOleException(hr);
            return;
        }
    }

    /// <summary>
    /// Zero-fills the 40-byte block that backs the critical section before it is initialized.
    /// </summary>
    internal static unsafe CComCriticalSection* ConstructCriticalSection(CComCriticalSection* return_)
    { memset(return_, 0, 40ul);
        return return_;
    }

    internal unsafe static void dum(CComCriticalSection* return_)
    {
    }

    /// <summary>
    /// Initializes the critical section. On failure it returns the last Win32 error as an HRESULT.
    /// On success it returns 0.
    /// </summary>
    internal unsafe static int InitCriticalSection(CComCriticalSection* return_)
    {
        int result = 0;
        if (gpu((_RTL_CRITICAL_SECTION*)(return_), 0, 0) == 0)
        {
            uint dwErr = GetLastError();
            result = ((int)(dwErr) <= 0) ? (int)(dwErr) : (int)((dwErr & 65535) | 458752 | 0x80000000);
        }

        return result;
    }

    /// <summary>
    /// Deletes the critical section and always reports success. It must not be called twice, or on
    /// a section that was never initialized.
    /// </summary>
    internal unsafe static int TermCriticalSection(CComCriticalSection* return_)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(return_));
        int return_1 = 0;

        return return_1;
    }

    /// <summary>
    /// Copies a BSTR into return_. A null source gives a null copy and is not an error. A non-null
    /// source that yields a null copy means the allocation failed, and that raises a memory
    /// exception.
    /// </summary>
    internal unsafe static CComBSTR* CopyConstructBstr(CComBSTR* return_, CComBSTR* src)
    {
         *(char**)(return_) = CopyBstr(src);

        if (*(char**)(src) != null && *(char**)(return_) == null)
        {
            ThrowHResult(-2147024882);
        }

        return return_;
    }

    /// <summary>
    /// Duplicates a BSTR by its byte length, so embedded nulls and an odd byte count are kept. A
    /// null BSTR gives null.
    /// </summary>
    internal unsafe static char* CopyBstr(CComBSTR* return_)
    {
        char* return_1;
        if (*(char**)(return_) == null)
        {
            return_1 = null;
        }
        else
        {
            uint len = SysStringByteLen(*(char**)(return_));
            return_1 = SysAllocStringByteLen(*(char**)(return_), len);
        }

        return return_1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBstrNull(CComBSTR* return_) => *(char**)(return_) == null;

    /// <summary>
    /// VariantCopy releases whatever return_ already holds before it copies, so return_ must be a
    /// valid, initialized VARIANT.
    /// </summary>
    internal unsafe static int CopyVariant(CComVariant* return_, tagVARIANT* pSrc)
    {
        int return_2 = VariantCopy((tagVARIANT*)(return_), pSrc);
        return return_2;
    }

    internal unsafe static void ConstructNilStringData(CNilStringData* return_, IAtlStringMgr* pMgr)
    {
        *(IAtlStringMgr**)(return_) = pMgr;
        return;
    }

    internal unsafe static CFileTimeSpan* CopyFileTimeSpan(CFileTimeSpan* return_, CFileTimeSpan* span)
    {
        *(long*)(return_) = *(long*)(span);

        return return_;
    }

    internal static int _AfxInitManaged()
    {

        int return_ = 0;
        return return_;
    }

    internal unsafe static CDumpContext* dwr(CDumpContext* return_, CDumpContext* dcSrc)
    {
        return return_;
    }

    /// <summary>
    /// Move construction. Ownership of the handle passes to return_ and h is cleared, so only one
    /// object closes it.
    /// </summary>
    internal unsafe static CHandle* MoveConstructHandle(CHandle* return_, CHandle* h)
    {
        *(void**)(return_) = (void*)(0);
        *(void**)(return_) = *(void**)(h);
        *(void**)(h) = (void*)(0);
        return return_;
    }

    internal unsafe static void ConstructHandle(CHandle* return_, void* h)
    {
        *(void**)(return_) = h;
    }

    /// <summary>
    /// Detaches the handle. The caller becomes the owner, and return_ no longer refers to it.
    /// </summary>
    internal unsafe static void* DetachHandle(CHandle* return_)
    {
        void* return_1 = *(void**)(return_);
        *(void**)(return_) = (void*)(0);

        return return_1;
    }

    internal unsafe static CAtlReleaseManagedClassFactories* dxe(CAtlReleaseManagedClassFactories* return_)
    {
        return return_;
    }

    /// <summary>
    /// Registers dxh to run at managed process exit.
    /// </summary>
    internal unsafe static void dxg()
    {
        _atexit_m((delegate*<void>)(&dxh));
    }

    internal unsafe static IAtlStringMgr* dxu(CAtlStringMgr* return_) => (IAtlStringMgr*)(return_);

    internal unsafe static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* dya(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* return_)
    {
        dxp();
        
        return return_;
    }

    internal unsafe static void* dyb(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* return_) => (void*)(return_);

    internal unsafe static void dyc()
    {
        dxp();

        return;
    }

    internal unsafe static void DestroyExceptionPtr(exception_ptr* return_)
    {
        __ExceptionPtrDestroy((void*)(return_));
    }

    internal unsafe static _Iterator_base12* CopyIteratorBase(_Iterator_base12* return_, _Iterator_base12* _Right)
    {
        *(long*)(return_) = *(long*)(_Right);
        return return_;
    }

    internal unsafe static std.gl* dyy(std.gl* return_, std.gl* A_0)
    {
        return return_;
    }

    /// <summary>
    /// Adds two 64-bit values with an overflow check. On failure *ptResult is not written and a
    /// failure HRESULT is returned.
    /// </summary>
    internal unsafe static int ULongAdd(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        int hr = 534;
        int return_;
        // The check is written as a subtraction so it cannot wrap. tLeft + tRight would wrap
        // silently, but MaxValue - tLeft never does.
        if (18446744073709551615L - tLeft < tRight)
        {

            return_ = ((int)(hr) <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *(ulong*)(ptResult) = tLeft + tRight;
            return_ = 0;
        }

        return return_;
    }

    /// <summary>
    /// Multiplies two 64-bit values with an overflow check. On failure *ptResult is left unchanged.
    /// </summary>
    internal unsafe static int ULongMultiply(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        int hr = 534;
        int return_;
        // A zero left operand is handled first. The division test below would otherwise divide by
        // zero, and the product is 0 for any tRight.
        if (tLeft == 0)
        {

            *(ulong*)(ptResult) = 0;
            return_ = 0;
        }
        else if (18446744073709551615L / tLeft < tRight)
        {

            return_ = ((int)(hr) <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {

            *(ulong*)(ptResult) = tLeft * tRight;
            return_ = 0;
        }

        return return_;
    }

    /// <summary>
    /// Signed add check that only guards the upper bound. With a negative tLeft, 2147483647 - tLeft
    /// itself overflows int.
    /// </summary>
    internal unsafe static int IntAdd(int* ptResult, int tLeft, int tRight)
    {
        int hr = 534;
        int return_;
        if (2147483647 - tLeft < tRight)
        {

            return_ = ((int)(hr) <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {

            *(int*)(ptResult) = tLeft + tRight;
            return_ = 0;
        }

        return return_;
    }

    /// <summary>
    /// Rounds n up to the next multiple of nAlign, which must be a power of two for the mask to
    /// work. For example, n = 13 and nAlign = 8 give 16. nAlign = 0 makes the mask 0, so the result
    /// is 0.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        int return_ = n + (int)((nAlign - 1)) & ~(int)((nAlign - 1));
        return return_;
    }

    /// <summary>
    /// 32-bit add check. The uint operands are widened against the long constant, so the
    /// subtraction cannot wrap.
    /// </summary>
    internal unsafe static int UIntAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        int hr = 534;
        int return_;
        if (4294967295L - tLeft < tRight)
        {

            return_ = ((int)(hr) <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *(uint*)(ptResult) = (uint)(tLeft + tRight);
            return_ = 0;
        }

        return return_;
    }

    internal unsafe static void dze(ATL.gm* return_)
    {
        dzi(return_);
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, d.__clr_placement_new_t __unnamed002)
    {
        void* return_value = _Where;
        return return_value;
    }

    internal unsafe static void* @new(ulong _Size, void* _Where)
    {
        void* return_value = _Where;
        return return_value;
    }

    internal static void dzs()
    {
        
    }

    internal static void dzt()
    {
        
    }

    internal static void dzu()
    {
        
    }

    internal static void dzv()
    {
        
    }

    internal static void dzw()
    {
        
    }

    internal static void dzx()
    {
        
    }

    internal static void dzy()
    {
        
    }

    internal static void dzz()
    {
        
    }

    internal static void eaa()
    {
        
    }

    internal static void eab()
    {
        
    }

    internal static void eac()
    {
        
    }

    internal static void ead()
    {
        
    }

    internal static void eae()
    {
        
    }

    internal static void eaf()
    {
        
    }

    internal static void eag()
    {
        
    }

    internal static void eah()
    {
        
    }

    internal static void eai()
    {
        
    }

    internal static void eaj()
    {
        
    }

    internal static void eak()
    {
        
    }

    internal static void eal()
    {
        
    }

    internal static void eam()
    {
        
    }

    internal static void ean()
    {
        
    }

    internal static void eao()
    {
        
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eap() => false;

    /// <summary>
    /// Registers ecb to run at managed process exit.
    /// </summary>
    internal unsafe static void eca()
    {
        _atexit_m((delegate*<void>)(&ecb));
    }

    internal unsafe static void ecc()
    {
        dxp();
        
        return;
    }

    internal unsafe static void* ecf(ulong _Bytes) => @new(_Bytes);

    internal unsafe static void ech(_Container_base0* return_)
    {
       
    }

    internal unsafe static void eci(_Container_base0* return_, _Container_base0* A_0)
    {
       
    }

    internal unsafe static void ecj(_Container_base0* return_, _Fake_allocator* A_0)
    {
       
    }

    internal unsafe static _Fake_proxy_ptr_impl* eck(_Fake_proxy_ptr_impl* return_, _Fake_allocator* A_0, _Container_base0* A_1)
    {
        return return_;
    }

    internal unsafe static void ecl(_Fake_proxy_ptr_impl* return_)
    {
       
    }

    /// <summary>
    /// Releases the held buffer to the caller and clears the holder, so the holder will not free
    /// it.
    /// </summary>
    internal unsafe static sbyte* ReleaseCharBuffer(msclr.interop.details.char_buffer* return_)
    {
        sbyte* return_2 = *(sbyte**)(return_);
        *(sbyte**)(return_) = (sbyte*)(0);

        return return_2;
    }

    /// <summary>
    /// Returns the held buffer without giving up ownership.
    /// </summary>
    internal unsafe static sbyte* GetCharBuffer(msclr.interop.details.char_buffer* return_)
    {
        sbyte* return_1 = *(sbyte**)(return_);
        return return_1;
    }

    internal unsafe static void FreeCharBuffer(msclr.interop.details.char_buffer* return_) => gpz(*(sbyte**)(return_));

    /// <summary>
    /// The buffer comes from gqc and is freed by gpz in FreeCharBuffer, so the two calls must stay
    /// paired.
    /// </summary>
    internal unsafe static msclr.interop.details.char_buffer* AllocateCharBuffer(msclr.interop.details.char_buffer* return_, ulong _size)
    {
        *(sbyte**)(return_) = (sbyte*)(gqc(_size));
        return return_;
    }

    internal unsafe static void edf(rg* return_)
    {
       
    }

    internal unsafe static void edg(WideStringValue* return_)
    {
       
    }

    internal unsafe static WideCharAllocator* edh(WideCharAllocator* _Arg)
    {
        WideCharAllocator* return_ = _Arg;
        return return_;
    }

    internal static ulong edk(ulong _Len)
    {
        ulong return_ = _Len;
        return return_;
    }

    internal unsafe static void edn(WideStringValue._Bxty* return_)
    {
       
    }

    internal unsafe static WideCharAllocator* edp(WideCharAllocator* return_, WideCharAllocator* _Al) 
    {
    WideCharAllocator* return_2 = return_;
        return return_2;
    }

    internal unsafe static WideCharAllocator* edq(WideString* return_) => (WideCharAllocator*)(return_);

    internal unsafe static WideCharAllocator* ixe(WideString* A_0) => (WideCharAllocator*)(A_0);

    internal unsafe static WideCharAllocator* edu(WideCharAllocator* return_)
    {
        return return_;
    }

    internal unsafe static WideCharAllocator* edu(WideCharAllocator* return_, WideCharAllocator* A_0) => return_;

    internal unsafe static rm* edv(rm* return_, rm* A_0) => return_;

    internal unsafe static WideCharAllocator* edw(WideCharAllocator* _Arg)
    {
        WideCharAllocator* return_ = _Arg;
        return return_;
    }

    /// <summary>
    /// The capacity is raised by one around the allocation to make room for the terminating
    /// character. It is then lowered again, so the caller still sees the usable length.
    /// </summary>
    internal unsafe static char* AllocateForCapacity(WideCharAllocator* _Al, ulong* _Capacity)
    {
      *(ulong*)(_Capacity) = *(ulong*)(_Capacity) + 1;
       char* return_ = (char*)(0);
        return_ = AllocateChars(_Al, *(ulong*)(_Capacity));
        *(ulong*)(_Capacity) = *(ulong*)(_Capacity) - 1;
       char* return_1 = return_;
        return return_1;
    }

    internal unsafe static void edy(char** _Obj, char** return_)
    {
        *(char**)(_Obj) = *(char**)(return_);
    }

    internal unsafe static char* edz(char* _Ptr)
    {
       char* return_ = _Ptr;
        return return_;
    }

    internal unsafe static WideStringValue* eea(WideStringValue* _Val) 
    {
    WideStringValue* return_ = _Val;
        return return_;
    }

    internal unsafe static void eeb(char** _Obj, char** return_)
    {
        *(char**)(_Obj) = *(char**)(return_);
    }

    internal unsafe static WideCharAllocator* eec(rg* return_) => (WideCharAllocator*)(return_);

    internal unsafe static WideCharAllocator* ixf(rg* A_0) => (WideCharAllocator*)(A_0);

    internal unsafe static void eed(WideStringValue._Bxty* return_)
    {
       
    }

    internal unsafe static void eee(WideStringValue* return_)
    {
       
    }

    /// <summary>
    /// Returns the pointer to the larger value. When the two are equal it returns _Left.
    /// </summary>
    internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
    {
       ulong* return_ = (*(ulong*)(_Left) < *(ulong*)(_Right)) ?

            _Right : _Left;

        return return_;
    }

    internal unsafe static void eei(WideString* return_, WideString* _Right)
    {
       
    }

    /// <summary>
    /// _Count is in characters, so the byte count is twice it. The ranges must not overlap, because
    /// memcpy is used.
    /// </summary>
    internal unsafe static char* CopyChars(char* _First1, char* _First2, ulong _Count)
    {
        memcpy(_First1, _First2, _Count * 2);
       char* return_ = _First1;
        return return_;
    }

    internal unsafe static void AssignChar(char* _Left, char* _Right) => *(Char*)(_Left) = *(Char*)(_Right);

    internal unsafe static char* eeo(WideCharAllocator* _Al, ulong* _Count) => AllocateChars(_Al, *(ulong*)(_Count));

    internal unsafe static char** eep(char** _Val)
    {
      char** return_ = _Val;
        return return_;
    }

    internal unsafe static char** eeq(char** _Arg)
    {
      char** return_ = _Arg;
        return return_;
    }

    internal unsafe static char** eer(char** _Arg)
    {
      char** return_ = _Arg;
        return return_;
    }

    internal unsafe static void ees(char** _Obj)
    {
       
    }

    internal static long eet()
    {

        long return_ = 9223372036854775807;
        return return_;
    }

    /// <summary>
    /// Returns the pointer to the smaller value. When the two are equal it returns _Left.
    /// </summary>
    internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
    {
        ulong* return_ = (*(ulong*)(_Right) < *(ulong*)(_Left)) ? _Right : _Left;

        return return_;
    }

    internal unsafe static ulong eew(WideCharAllocator* return_)
    {
        ulong return_2 = 9223372036854775807;
        return return_2;
    }

    /// <summary>
    /// Allocates storage for _Count 2-byte characters. Counts above long.MaxValue go to ece before
    /// the byte size is computed, because _Count * 2 would wrap.
    /// </summary>
    internal unsafe static char* AllocateChars(WideCharAllocator* return_, ulong _Count)
    {
        if (_Count > 9223372036854775807L)
        {
            ece();
        }
        ulong num2 = _Count * 2;

        void* ptr;
        // A zero size gives null rather than a zero-byte block, so callers must accept null for an
        // empty buffer.
        if (num2 == 0)
        {
            ptr = null;
        }
        else if (num2 >= 4096)
        {
            ptr = efc(num2);
        }
        else
        {
            ptr = @new(num2);
        }

        char* return_2 = (char*)(ptr);
        return return_2;
    }

    /// <summary>
    /// The same size split as AllocateChars, applied to a byte count that has already been computed.
    /// </summary>
    internal unsafe static void* AllocateBytes(ulong _Bytes)
    {
        void* return_;
        if (_Bytes == 0)
        {
            return_ = null;
        }
        else if (_Bytes >= 4096)
        {
            return_ = efc(_Bytes);
        }
        else
        {
            return_ = @new(_Bytes);
        }
        

        return return_;
    }

    /// <summary>
    /// Converts a character count to a byte count. The same limit as AllocateChars applies, so the
    /// doubling cannot wrap.
    /// </summary>
    internal static ulong CharsToBytes(ulong _Count)
    {
        if (_Count > 9223372036854775807L)
        {
            ece();
        }
        ulong return_2 = _Count * 2;

        return return_2;
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, g.__clr_placement_new_t __unnamed002)
    {
        void* return_value = _Where;
        return return_value;
    }

    internal static void efd()
    {
        
    }

    internal static void efe()
    {
        
    }

    internal static void eff()
    {
        
    }

    internal static void efg()
    {
        
    }

    internal static void efh()
    {
        
    }

    internal static void efi()
    {
        
    }

    internal static void efj()
    {
        
    }

    internal static void efk()
    {
        
    }

    internal static void efl()
    {
        
    }

    internal static void efm()
    {
        
    }

    internal static void efn()
    {
        
    }

    internal static void efo()
    {
        
    }

    internal static void efp()
    {
        
    }

    internal static void efq()
    {
        
    }

    internal static void efr()
    {
        
    }

    internal static void efs()
    {
        
    }

    internal static void eft()
    {
        
    }

    internal static void efu()
    {
        
    }

    internal static void efv()
    {
        
    }

    internal static void efw()
    {
        
    }

    internal static void efx()
    {
        
    }

    internal static void efy()
    {
        
    }

    internal static void efz()
    {
        
    }

    /// <summary>
    /// Registers ehl to run at managed process exit.
    /// </summary>
    internal unsafe static void ehk()
    {
        _atexit_m((delegate*<void>)(&ehl));
    }

    internal unsafe static void ehm()
    {
        dxp();
        return;
    }

    internal unsafe static void eho(_Ref_count_base* return_)
    {
    }

    internal unsafe static void* ehr(_Ref_count_base* return_, type_info* A_0)
    {
        void* return_2 = (void*)(0);
        return return_2;
    }

    internal unsafe static void eht(to* return_) => eih((tt*)(return_)) ;

    internal unsafe static void ehv(tt* return_) => eih(return_) ;

    internal unsafe static to* eib(to* _Arg)
    {
      to* return_ = _Arg;
        return return_;
    }

    internal unsafe static ua* eig(ua* return_, MechatronicsACEApplication* _Ptr_)
    {
        *(MechatronicsACEApplication**)(return_) = _Ptr_;
        return return_;
    }

    internal unsafe static void eim(ty* return_)
    {
        return;
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, q.__clr_placement_new_t __unnamed002)
    {
        void* return_value = _Where;
        return return_value;
    }

    internal static void eiv()
    {
        
    }

    internal static void eiw()
    {
        
    }

    internal static void eix()
    {
        
    }

    internal static void eiy()
    {
        
    }

    internal static void eiz()
    {
        
    }

    internal static void eja()
    {
        
    }

    internal static void ejb()
    {
        
    }

    internal static void ejc()
    {
        
    }

    internal static void ejd()
    {
        
    }

    internal static void eje()
    {
        
    }

    internal static void ejf()
    {
        
    }

    internal static void ejg()
    {
        
    }

    internal static void ejh()
    {
        
    }

    internal static void eji()
    {
        
    }

    internal static void ejj()
    {
        
    }

    internal static void ejk()
    {
        
    }

    internal static void ejl()
    {
        
    }

    internal static void ejm()
    {
        
    }

    internal static void ejn()
    {
        
    }

    internal static void ejo()
    {
        
    }

    internal static void ejp()
    {
        
    }

    internal static void ejq()
    {
        
    }

    internal static void ejr()
    {
        
    }

    /// <summary>
    /// Registers eld to run at managed process exit.
    /// </summary>
    internal unsafe static void elc()
    {
        _atexit_m((delegate*<void>)(&eld));
    }

    internal unsafe static void ele()
    {
        dxp();
        return;
    }

    internal unsafe static void elg(_Iterator_base0* return_, void* A_0)
    {
    }

    /// <summary>
    /// Builds a managed string from a native character buffer. new string takes an int length, so
    /// counts above int.MaxValue are refused with an exception instead of being truncated.
    /// </summary>
    internal unsafe static string StringFromChars(char* _src, ulong _count) 
    {
        if (_count > 2147483647)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        string return_ = new string(_src, 0, (int)(_count));

        return return_;
    }

    internal unsafe static string ToManagedString(WideString* _from_obj)
    {
        string return_ = elj(_from_obj);
        return return_;
    }

    /// <summary>
    /// Returns false when spApp holds no application. Otherwise the design-type check is passed on
    /// to gqm.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDesignOfType(MechatronicsAppAutomation* return_, td* spApp, ElecDezn.DesignType designType) 
    {
        bool return_2;
        if (IsApplicationNull(spApp, null))
        {

            return_2 = false;
        }
        else
        {

            return_2 = gqm(*(MechatronicsApplication**)(spApp), designType, false);
        }

        return return_2;
    }

    internal unsafe static void emb(wm* return_)
    {
        enn((ww*)(return_));
    }

    internal unsafe static void emd(wn* return_)
    {
        enf((wr*)(return_));
    }

    /// <summary>
    /// strIns and strLoc are written only when the design is present, the id is not null and the
    /// component is found. Otherwise the caller's values are left as they were.
    /// </summary>
    internal static void GetCompInsLoc(Autodesk.Mechatronics.Core.Design design, Autodesk.Mechatronics.Core.CompositeElementId compId, ref string strIns, ref string strLoc)
    {
        Autodesk.Mechatronics.Core.Component component = null;

        if (null != design && !compId.IsNull)
        {
            component = design.GetComponent(compId);

            if (component != null)
            {
                strIns = component.Location.InstallationCode;
                strLoc = component.Location.LocationCode;
            }
        }
    }

    internal unsafe static MechatronicsApplication* GetHeldApplication(td* return_) => *(MechatronicsApplication**)(return_);

    internal unsafe static ElecDezn.WireDir* emo(vk* _Tuple) => (ElecDezn.WireDir*)(_Tuple);

    /// <summary>
    /// True when the held application pointer is null. The second argument is ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsApplicationNull(td* _Left, void* __unnamed001) 
    {
        bool return_ = *(MechatronicsApplication**)(_Left) == null;

        return return_;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringEqualsChars(WideString* _Left, char* _Right) => etr(_Left, _Right);

    /// <summary>
    /// The negation of etr, so it is true when the two values differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringNotEquals(WideString* _Left, WideString* _Right)
    {
        bool return_ = !etr(_Left, _Right);

        return return_;
    }

    /// <summary>
    /// The negation of epy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PinVectorsDiffer(te* _Left, te* _Right)
    {
        bool return_ = !epy(_Left, _Right);

        return return_;
    }

    internal unsafe static WireInfo* emt(vv* _It) => *(WireInfo**)(_It);

    internal unsafe static WireInfo* emu(vv* _It) => *(WireInfo**)(_It);

    internal unsafe static ulong* ena(vm* _Tuple) => (ulong*)(_Tuple);

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ListIteratorsDiffer(wt* _Left, wt* _Right)
    {
        bool return_ = *(ElecDezn.DifferenceUtil.NetAdjustment**)(_Left) != *(ElecDezn.DifferenceUtil.NetAdjustment**)(_Right);

        return return_;
    }

    /// <summary>
    /// Looks up _Keyval and stores the resulting node in _Result, which is returned so calls can be
    /// chained.
    /// </summary>
    internal unsafe static wt* ListFind(wr* return_, wt* _Result, uint* _Keyval) 
    {
        *(wz**)(_Result) = eqh((xa*)(return_), _Keyval);
        wt* return_2 = _Result;
        return return_2;
    }

    internal unsafe static wt* ene(wr* return_, wt* _Result)
    {
        wt* return_3 = _Result;

        *(wz**)(return_3) = *(wz**)(return_);

        return return_3;
    }

    internal unsafe static void enf(wr* return_)
    {
        eqi((xa*)(return_), (xg*)(return_));
        
    }

    internal unsafe static wo* enh(wo* return_)
    {
        exh((xy*)(return_));
        return return_;
    }

    /// <summary>
    /// Points 28 bytes into the node referenced by return_. That is where the node's value is
    /// stored.
    /// </summary>
    internal unsafe static wu* eni(wo* return_) => (wu*)(*(byte**)(return_) + 28);

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TreeIteratorsDiffer(wv* _Left, wv* _Right)
    {
        bool return_ = *(long*)(_Left) != *(long*)(_Right);

        return return_;
    }

    /// <summary>
    /// Looks up _Keyval and stores the resulting node in _Result, which is returned so calls can be
    /// chained.
    /// </summary>
    internal unsafe static wo* TreeFind(ww* return_, wo* _Result, uint* _Keyval) 
    {
        *(xb**)(_Result) = eqj((xc*)(return_), _Keyval);
        wo* return_2 = _Result;
        return return_2;
    }

    internal unsafe static wo* enl(ww* return_, wo* _Result)
    {
        wo* return_3 = _Result;

        *(xb**)(return_3) = *(xb**)(return_);

        return return_3;
    }

    internal unsafe static void enn(ww* return_)
    {
        eqk((xc*)(return_), (xh*)(return_));
        
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WireIteratorsEqual(vv* _Left, vv* _Right)
    {
        bool return_ = *(WireInfo**)(_Left) == *(WireInfo**)(_Right);

        return return_;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool VectorIteratorsDiffer(wx* _Left, wx* _Right)
    {
        bool return_ = *(long*)(_Left) != *(long*)(_Right);

        return return_;
    }

    /// <summary>
    /// Moves to the next element, with elements 24 bytes apart. There is no bounds check.
    /// </summary>
    internal unsafe static wp* AdvanceVectorIterator(wp* return_)
    {
      *(byte**)(return_) = *(byte**)(return_) + 24;
        wp* return_1 = return_;
        return return_1;
    }

    internal unsafe static vk* ent(wp* return_) => *(vk**)(return_);

    internal unsafe static ElecDezn.ElecDevice** enw(wl* return_) => *(ElecDezn.ElecDevice***)(return_);

    internal unsafe static void enx(wl* return_, ElecDezn.ElecDevice** _Val)
    {
        eqo(return_, _Val);
        
    }

    internal unsafe static void eny(wl* return_)
    {
        etb(return_);
        
    }

    internal unsafe static WireInfo* eoc(wk* return_) => *(WireInfo**)(return_);

    internal unsafe static vv* eoe(wk* return_, vv* _Result)
    {
        vv* return_2 = _Result;

        *(WireInfo**)(return_2) = *(WireInfo**)(return_);

        return return_2;
    }

    internal unsafe static void eof(wk* return_, WireInfo* _Val)
    {
        eqw(return_, _Val);
        
    }

    internal unsafe static void eog(wk* return_)
    {
        etc(return_);
        
    }

    internal unsafe static int* eok(vj* return_) => *(int**)(return_);

    internal unsafe static void eol(vj* return_)
    {
        eth(return_);
        
    }

    internal unsafe static WirePair* eoo(vl* return_) => *(WirePair**)(return_);

    internal unsafe static void eop(vl* return_)
    {
        eti(return_);
        
    }

    /// <summary>
    /// Indexes the array with a 24-byte stride. _Pos is not range checked.
    /// </summary>
    internal unsafe static vm* VmAt(ta* return_, ulong _Pos) => (vm*)(*(byte**)(return_) + (long)(_Pos * 24));

    internal unsafe static void eou(ta* return_, vm* _Val)
    {
        erd(return_, _Val);
        
    }

    internal unsafe static void eov(ta* return_)
    {
        etk(return_);
        
    }

    /// <summary>
    /// Indexes the array with a 24-byte stride. _Pos is not range checked.
    /// </summary>
    internal unsafe static vk* VkAt(sz* return_, ulong _Pos) => (vk*)(*(byte**)(return_) + (long)(_Pos * 24));
}
