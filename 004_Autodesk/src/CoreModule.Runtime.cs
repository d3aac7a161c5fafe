/*
 * Holds low-level helpers for native interop code: HRESULT building and checked integer
 * arithmetic, wrappers over critical sections, BSTRs, VARIANTs and handles, wide-character buffer
 * allocation, and small accessors over iterators and containers reached through raw pointers. The
 * checked arithmetic helpers (UIntMultiply, UIntAdd, ULongAdd, ULongMultiply, IntAdd) share one
 * pattern. On success they write the output and return 0. On failure they leave the output
 * untouched and return an error built from 534 by the HRESULT_FROM_WIN32 formula. Character
 * allocation runs from AllocateForCapacity and eeo into AllocateChars, which doubles a count into
 * bytes and splits by size between @new and efc. Several functions register exit callbacks through
 * _atexit_m, and several others call dxp.
 */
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
        return _Where;
    }

    /// <summary>
    /// A value that reads as zero or negative once cast to int is returned unchanged. Any other
    /// value keeps its low 16 bits, with 458752 and the sign bit ORed in. Example: x = 5 gives
    /// 0x80070005, which is -2147024891 as an int, while x = 0 stays 0.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint x2 = ((int)(x) <= 0) ? x : ((x & 65535) | 458752 | 0x80000000);

        return (int)(x2);
    }

    /// <summary>
    /// Multiplies in 64 bits so the true product is known, then fails if it does not fit in 32
    /// bits. Example: 65536 * 65536 = 4294967296, which exceeds uint.MaxValue, so the error comes
    /// back and *piResult keeps its old value.
    /// </summary>
    internal unsafe static int UIntMultiply(uint* piResult, uint iLeft, uint iRight)
    {
        int hr = 534;
        int result;
        ulong ullTemp = (iLeft) * ((ulong)(iRight));
        if (ullTemp > uint.MaxValue)
        {

            // The error is 534 run through the HRESULT_FROM_WIN32 formula, giving 0x80070216. The
            // hr <= 0 branch can never be taken, because hr is fixed at 534.
            result = (hr <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *piResult = (uint)(ullTemp);
            result = 0;
        }

        return result;
    }

    internal unsafe static cb* dsq(cb* @this, char* A_0)
    {
        return @this;
    }

    internal static void dsr()
    {
        return;
    }

    internal unsafe static cd* dss(cd* @this, char* A_0)
    {
        return @this;
    }

    internal static void dst()
    {
        return;
    }

    internal unsafe static cf* dsu(cf* @this, char* A_0)
    {
        return @this;
    }

    internal static void dsv()
    {
        return;
    }

    internal unsafe static ch* dsw(ch* @this, char* A_0)
    {
        return @this;
    }

    internal static void dsx()
    {
        return;
    }

    internal unsafe static cj* dsy(cj* @this, char* A_0)
    {
        return @this;
    }

    internal static void dsz()
    {
        return;
    }

    internal unsafe static cl* dta(cl* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtb()
    {
        return;
    }

    internal unsafe static cn* dtc(cn* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtd()
    {
        return;
    }

    internal unsafe static cq* dte(cq* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtf()
    {
        return;
    }

    internal unsafe static cs* dtg(cs* @this, char* A_0)
    {
        return @this;
    }

    internal static void dth()
    {
        return;
    }

    internal unsafe static cu* dti(cu* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtj()
    {
        return;
    }

    internal unsafe static cw* dtk(cw* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtl()
    {
        return;
    }

    internal unsafe static cy* dtm(cy* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtn()
    {
        return;
    }

    internal unsafe static da* dto(da* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtp()
    {
        return;
    }

    internal unsafe static dc* dtq(dc* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtr()
    {
        return;
    }

    internal unsafe static de* dts(de* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtt()
    {
        return;
    }

    internal unsafe static dh* dtu(dh* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtv()
    {
        return;
    }

    internal unsafe static dj* dtw(dj* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtx()
    {
        return;
    }

    internal unsafe static dl* dty(dl* @this, char* A_0)
    {
        return @this;
    }

    internal static void dtz()
    {
        return;
    }

    internal unsafe static dn* dua(dn* @this, char* A_0)
    {
        return @this;
    }

    internal static void dub()
    {
        return;
    }

    internal unsafe static dq* duc(dq* @this, char* A_0)
    {
        return @this;
    }

    internal static void dud()
    {
        return;
    }

    internal unsafe static ds* due(ds* @this, char* A_0)
    {
        return @this;
    }

    internal static void duf()
    {
        return;
    }

    internal unsafe static du* dug(du* @this, char* A_0)
    {
        return @this;
    }

    internal static void duh()
    {
        return;
    }

    internal unsafe static dw* dui(dw* @this, char* A_0)
    {
        return @this;
    }

    internal static void duj()
    {
        return;
    }

    /// <summary>
    /// Only -2147024882 goes to AfxThrowMemoryException. Every other value, including 0 and other
    /// success codes, goes to AfxThrowOleException, so this should be called only once a failure is
    /// known.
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
    /// Zeroes the first 40 bytes of the object and returns it. InitCriticalSection has to run
    /// before the section is entered, and TermCriticalSection after its last use.
    /// </summary>
    internal static unsafe CComCriticalSection* ConstructCriticalSection(CComCriticalSection* @this)
    { memset(@this, 0, 40ul);
        return @this;
    }

    internal unsafe static void dum(CComCriticalSection* @this)
    {
    }

    /// <summary>
    /// InitializeCriticalSectionEx, called with no spin count and no flags, returns zero on
    /// failure. The last error is then turned into an HRESULT by the same formula as
    /// HRESULT_FROM_WIN32, so error 8 becomes 0x80070008. Success returns 0.
    /// </summary>
    internal unsafe static int InitCriticalSection(CComCriticalSection* @this)
    {
        int result = 0;
        if (InitializeCriticalSectionEx((_RTL_CRITICAL_SECTION*)(@this), 0, 0) == 0)
        {
            uint dwErr = GetLastError();
            result = ((int)(dwErr) <= 0) ? (int)(dwErr) : (int)((dwErr & 65535) | 458752 | 0x80000000);
        }

        return result;
    }

    /// <summary>
    /// Deletes the section and returns 0 in every case, so the result carries no failure
    /// information. The object needs InitCriticalSection again before any further use.
    /// </summary>
    internal unsafe static int TermCriticalSection(CComCriticalSection* @this)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(@this));
        return 0;
    }

    /// <summary>
    /// Copies a BSTR into this one. A null source gives a null copy and is not an error. A non-null
    /// source that yields a null copy means the allocation failed, and that raises a memory
    /// exception.
    /// </summary>
    internal unsafe static CComBSTR* CopyConstructBstr(CComBSTR* @this, CComBSTR* src)
    {
         *(char**)(@this) = CopyBstr(src);

        // @this is written before this check, so when ThrowHResult raises, @this already holds the
        // null copy rather than any earlier value.
        if (*(char**)(src) != null && *(char**)(@this) == null)
        {
            ThrowHResult(-2147024882);
        }

        return @this;
    }

    /// <summary>
    /// Copies by byte length rather than by character count, so a string with an odd byte length or
    /// embedded null characters keeps every byte. The returned allocation belongs to the caller.
    /// </summary>
    internal unsafe static char* CopyBstr(CComBSTR* @this)
    {
        char* result;
        if (*(char**)(@this) == null)
        {
            result = null;
        }
        else
        {
            uint len = SysStringByteLen(*(char**)(@this));
            result = SysAllocStringByteLen(*(char**)(@this), len);
        }

        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBstrNull(CComBSTR* @this) => *(char**)(@this) == null;

    /// <summary>
    /// VariantCopy releases whatever this VARIANT already holds before it copies, so it must be a
    /// valid, initialized VARIANT.
    /// </summary>
    internal unsafe static int CopyVariant(CComVariant* @this, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)(@this), pSrc);
    }

    /// <summary>
    /// Stores pMgr in the first pointer-sized field and leaves the rest of the object as it was.
    /// </summary>
    internal unsafe static void ConstructNilStringData(CNilStringData* @this, IAtlStringMgr* pMgr)
    {
        *(IAtlStringMgr**)(@this) = pMgr;
        return;
    }

    /// <summary>
    /// Copies the single 64-bit value held by span. CopyIteratorBase copies its one 8-byte field
    /// the same way.
    /// </summary>
    internal unsafe static CFileTimeSpan* CopyFileTimeSpan(CFileTimeSpan* @this, CFileTimeSpan* span)
    {
        *(long*)(@this) = *(long*)(span);

        return @this;
    }

    internal static int _AfxInitManaged()
    {

        return 0;
    }

    internal unsafe static CDumpContext* dwr(CDumpContext* @this, CDumpContext* dcSrc)
    {
        return @this;
    }

    /// <summary>
    /// Move construction. Ownership of the handle passes to this one and h is cleared, so only one
    /// object closes it.
    /// </summary>
    internal unsafe static CHandle* MoveConstructHandle(CHandle* @this, CHandle* h)
    {
        *(void**)(@this) = null;
        *(void**)(@this) = *(void**)(h);
        *(void**)(h) = null;
        return @this;
    }

    internal unsafe static void ConstructHandle(CHandle* @this, void* h)
    {
        *(void**)(@this) = h;
    }

    /// <summary>
    /// Detaches the handle. The caller becomes the owner, and this handle no longer refers to it.
    /// </summary>
    internal unsafe static void* DetachHandle(CHandle* @this)
    {
        // A second call returns null, because the first call cleared the field.
        void* result = *(void**)(@this);
        *(void**)(@this) = null;

        return result;
    }

    internal unsafe static CAtlReleaseManagedClassFactories* dxe(CAtlReleaseManagedClassFactories* @this)
    {
        return @this;
    }

    /// <summary>
    /// Registers dxh through _atexit_m so that it runs at process exit. eca, ehk and elc do the
    /// same for ecb, ehl and eld.
    /// </summary>
    internal unsafe static void dxg()
    {
        _atexit_m((delegate*<void>)(&dxh));
    }

    /// <summary>
    /// Reinterprets the manager pointer as the interface pointer with no offset added, so the
    /// interface is read from the start of the object.
    /// </summary>
    internal unsafe static IAtlStringMgr* dxu(CAtlStringMgr* @this) => (IAtlStringMgr*)(@this);

    internal unsafe static ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* dya(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* @this)
    {
        dxp();
        
        return @this;
    }

    internal unsafe static void* dyb(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* @this) => (void*)(@this);

    internal unsafe static void dyc()
    {
        dxp();

        return;
    }

    /// <summary>
    /// Passes the raw storage of the exception_ptr to __ExceptionPtrDestroy.
    /// </summary>
    internal unsafe static void DestroyExceptionPtr(exception_ptr* @this)
    {
        __ExceptionPtrDestroy((void*)(@this));
    }

    internal unsafe static _Iterator_base12* CopyIteratorBase(_Iterator_base12* @this, _Iterator_base12* _Right)
    {
        *(long*)(@this) = *(long*)(_Right);
        return @this;
    }

    internal unsafe static std.gl* dyy(std.gl* @this, std.gl* A_0)
    {
        return @this;
    }

    /// <summary>
    /// Comparing ulong.MaxValue - tLeft with tRight detects overflow without ever forming the
    /// wrapped sum. Example: tLeft = ulong.MaxValue - 1 and tRight = 2 gives 1 &lt; 2, so the error
    /// returns and *ptResult is untouched.
    /// </summary>
    internal unsafe static int ULongAdd(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        int hr = 534;
        int result;
        if (ulong.MaxValue - tLeft < tRight)
        {

            result = (hr <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *ptResult = tLeft + tRight;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// ulong.MaxValue / tLeft is the largest factor that still fits. tLeft == 0 is handled first so
    /// that division never runs with a zero divisor, and that case always yields 0. Example: tLeft
    /// = tRight = 2^32 gives a limit of 2^32 - 1 &lt; 2^32, so overflow is reported.
    /// </summary>
    internal unsafe static int ULongMultiply(ulong* ptResult, ulong tLeft, ulong tRight)
    {
        int hr = 534;
        int result;
        if (tLeft == 0)
        {

            *ptResult = 0;
            result = 0;
        }
        else if (ulong.MaxValue / tLeft < tRight)
        {

            result = (hr <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {

            *ptResult = tLeft * tRight;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Signed add check that only guards the upper bound. With a negative tLeft,
    /// int.MaxValue - tLeft itself overflows int.
    /// </summary>
    internal unsafe static int IntAdd(int* ptResult, int tLeft, int tRight)
    {
        int hr = 534;
        int result;
        if (int.MaxValue - tLeft < tRight)
        {

            result = (hr <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {

            *ptResult = tLeft + tRight;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// + binds tighter than &amp;, so nAlign - 1 is added first and the sum is then masked,
    /// rounding n up. Example: n = 13, nAlign = 8 gives 20 &amp; ~7 = 16. The result is a multiple
    /// only when nAlign is a power of two; with nAlign = 6, n = 10 stays 10.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        return n + (int)((nAlign - 1)) & ~(int)((nAlign - 1));
    }

    /// <summary>
    /// The limit is computed as a long, so 4294967295 - tLeft cannot wrap. Example: tLeft =
    /// 4294967000 and tRight = 300 gives 295 &lt; 300, which is reported as overflow.
    /// </summary>
    internal unsafe static int UIntAdd(uint* ptResult, uint tLeft, uint tRight)
    {
        int hr = 534;
        int result;
        if (4294967295L - tLeft < tRight)
        {

            result = (hr <= 0) ? hr : ((hr & 65535) | 458752 | int.MinValue);
        }
        else
        {
            *ptResult = tLeft + tRight;
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Forwards the same pointer to dzi.
    /// </summary>
    internal unsafe static void dze(ATL.gm* @this)
    {
        dzi(@this);
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, d.__clr_placement_new_t __unnamed002)
    {
        return _Where;
    }

    internal unsafe static void* @new(ulong _Size, void* _Where)
    {
        return _Where;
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

    /// <summary>
    /// Returns false on every call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool eap() => false;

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

    internal unsafe static void ech(_Container_base0* @this)
    {
       
    }

    internal unsafe static void eci(_Container_base0* @this, _Container_base0* A_0)
    {
       
    }

    internal unsafe static void ecj(_Container_base0* @this, _Fake_allocator* A_0)
    {
       
    }

    internal unsafe static _Fake_proxy_ptr_impl* eck(_Fake_proxy_ptr_impl* @this, _Fake_allocator* A_0, _Container_base0* A_1)
    {
        return @this;
    }

    internal unsafe static void ecl(_Fake_proxy_ptr_impl* @this)
    {
       
    }

    /// <summary>
    /// Returns the buffer pointer and clears the field, so the caller takes ownership. A later
    /// FreeCharBuffer on this object then passes null to gpz rather than the released buffer.
    /// </summary>
    internal unsafe static sbyte* ReleaseCharBuffer(msclr.interop.details.char_buffer* @this)
    {
        sbyte* result = *(sbyte**)(@this);
        *(sbyte**)(@this) = null;

        return result;
    }

    internal unsafe static sbyte* GetCharBuffer(msclr.interop.details.char_buffer* @this)
    {
        return *(sbyte**)(@this);
    }

    /// <summary>
    /// The field keeps its value after gpz runs, so GetCharBuffer still returns the same pointer
    /// afterwards.
    /// </summary>
    internal unsafe static void FreeCharBuffer(msclr.interop.details.char_buffer* @this) => gpz(*(sbyte**)(@this));

    /// <summary>
    /// The buffer comes from gqc and is freed by gpz in FreeCharBuffer, so the two calls must stay
    /// paired.
    /// </summary>
    internal unsafe static msclr.interop.details.char_buffer* AllocateCharBuffer(msclr.interop.details.char_buffer* @this, ulong _size)
    {
        *(sbyte**)(@this) = (sbyte*)(gqc(_size));
        return @this;
    }

    internal unsafe static void edf(rg* @this)
    {
       
    }

    internal unsafe static void edg(WideStringValue* @this)
    {
       
    }

    internal unsafe static WideCharAllocator* edh(WideCharAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Len unchanged.
    /// </summary>
    internal static ulong edk(ulong _Len)
    {
        return _Len;
    }

    internal unsafe static void edn(WideStringValue._Bxty* @this)
    {
       
    }

    internal unsafe static WideCharAllocator* edp(WideCharAllocator* @this, WideCharAllocator* _Al) 
    {
        return @this;
    }

    /// <summary>
    /// edq and ixe both reinterpret the WideString as its allocator with no offset. eec and ixf
    /// below do the same for rg.
    /// </summary>
    internal unsafe static WideCharAllocator* edq(WideString* @this) => (WideCharAllocator*)(@this);

    internal unsafe static WideCharAllocator* ixe(WideString* A_0) => (WideCharAllocator*)(A_0);

    internal unsafe static WideCharAllocator* edu(WideCharAllocator* @this)
    {
        return @this;
    }

    internal unsafe static WideCharAllocator* edu(WideCharAllocator* @this, WideCharAllocator* A_0) => @this;

    internal unsafe static rm* edv(rm* @this, rm* A_0) => @this;

    internal unsafe static WideCharAllocator* edw(WideCharAllocator* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Requests one char more than *_Capacity from AllocateChars, then restores the count. The
    /// caller's capacity is unchanged, but the buffer holds capacity + 1 chars. Example: a capacity
    /// of 7 allocates 8 chars, or 16 bytes, and *_Capacity still reads 7 afterwards.
    /// </summary>
    internal unsafe static char* AllocateForCapacity(WideCharAllocator* _Al, ulong* _Capacity)
    {
      *_Capacity = *_Capacity + 1;
        char* result = AllocateChars(_Al, *_Capacity);
        *_Capacity = *_Capacity - 1;
        return result;
    }

    /// <summary>
    /// Copies the pointer value, not the chars it points to. eeb does the same.
    /// </summary>
    internal unsafe static void edy(char** _Obj, char** _Val)
    {
        *_Obj = *_Val;
    }

    internal unsafe static char* edz(char* _Ptr)
    {
        return _Ptr;
    }

    internal unsafe static WideStringValue* eea(WideStringValue* _Val) 
    {
        return _Val;
    }

    internal unsafe static void eeb(char** _Obj, char** _Val)
    {
        *_Obj = *_Val;
    }

    internal unsafe static WideCharAllocator* eec(rg* @this) => (WideCharAllocator*)(@this);

    internal unsafe static WideCharAllocator* ixf(rg* A_0) => (WideCharAllocator*)(A_0);

    internal unsafe static void eed(WideStringValue._Bxty* @this)
    {
       
    }

    internal unsafe static void eee(WideStringValue* @this)
    {
       
    }

    /// <summary>
    /// Returns a pointer to the larger value, and _Left on a tie. MinOf also returns _Left on a
    /// tie, because it tests *_Right &lt; *_Left.
    /// </summary>
    internal unsafe static ulong* MaxOf(ulong* _Left, ulong* _Right)
    {
       ulong* result = (*_Left < *_Right) ?

            _Right : _Left;

        return result;
    }

    internal unsafe static void eei(WideString* @this, WideString* _Right)
    {
       
    }

    /// <summary>
    /// _Count is in chars and is doubled to bytes for memcpy, so 5 chars copy 10 bytes. memcpy does
    /// not support overlapping ranges.
    /// </summary>
    internal unsafe static char* CopyChars(char* _First1, char* _First2, ulong _Count)
    {
        memcpy(_First1, _First2, _Count * 2);
        return _First1;
    }

    internal unsafe static void AssignChar(char* _Left, char* _Right) => *_Left = *_Right;

    /// <summary>
    /// Allocates exactly *_Count chars, without the extra char that AllocateForCapacity adds.
    /// </summary>
    internal unsafe static char* eeo(WideCharAllocator* _Al, ulong* _Count) => AllocateChars(_Al, *_Count);

    internal unsafe static char** eep(char** _Val)
    {
        return _Val;
    }

    internal unsafe static char** eeq(char** _Arg)
    {
        return _Arg;
    }

    internal unsafe static char** eer(char** _Arg)
    {
        return _Arg;
    }

    internal unsafe static void ees(char** _Obj)
    {
       
    }

    /// <summary>
    /// eet and eew both return long.MaxValue, the same limit that AllocateChars and CharsToBytes
    /// check before doubling.
    /// </summary>
    internal static long eet()
    {

        return long.MaxValue;
    }

    internal unsafe static ulong* MinOf(ulong* _Left, ulong* _Right)
    {
        return (*_Right < *_Left) ? _Right : _Left;
    }

    internal unsafe static ulong eew(WideCharAllocator* @this)
    {
        return long.MaxValue;
    }

    internal unsafe static char* AllocateChars(WideCharAllocator* @this, ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            ece();
        }
        ulong num2 = _Count * 2;

        void* ptr;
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

        return (char*)(ptr);
    }

    /// <summary>
    /// The same size split as AllocateChars, applied to a byte count that has already been computed.
    /// </summary>
    internal unsafe static void* AllocateBytes(ulong _Bytes)
    {
        void* result;
        if (_Bytes == 0)
        {
            result = null;
        }
        else if (_Bytes >= 4096)
        {
            result = efc(_Bytes);
        }
        else
        {
            result = @new(_Bytes);
        }
        

        return result;
    }

    /// <summary>
    /// Converts a character count to a byte count. The same limit as AllocateChars applies, so the
    /// doubling cannot wrap.
    /// </summary>
    internal static ulong CharsToBytes(ulong _Count)
    {
        if (_Count > long.MaxValue)
        {
            ece();
        }
        return _Count * 2;
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, g.__clr_placement_new_t __unnamed002)
    {
        return _Where;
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

    internal unsafe static void ehk()
    {
        _atexit_m((delegate*<void>)(&ehl));
    }

    internal unsafe static void ehm()
    {
        dxp();
        return;
    }

    internal unsafe static void eho(_Ref_count_base* @this)
    {
    }

    /// <summary>
    /// Returns null for every type_info.
    /// </summary>
    internal unsafe static void* ehr(_Ref_count_base* @this, type_info* A_0)
    {
        return null;
    }

    /// <summary>
    /// Casts to tt* and calls eih, the same call that ehv makes directly.
    /// </summary>
    internal unsafe static void eht(to* @this) => eih((tt*)(@this)) ;

    internal unsafe static void ehv(tt* @this) => eih(@this) ;

    internal unsafe static to* eib(to* _Arg)
    {
        return _Arg;
    }

    internal unsafe static ua* eig(ua* @this, MechatronicsACEApplication* _Ptr_)
    {
        *(MechatronicsACEApplication**)(@this) = _Ptr_;
        return @this;
    }

    internal unsafe static void eim(ty* @this)
    {
        return;
    }

    internal unsafe static void* @new(ulong __unnamed000, void* _Where, q.__clr_placement_new_t __unnamed002)
    {
        return _Where;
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

    internal unsafe static void elc()
    {
        _atexit_m((delegate*<void>)(&eld));
    }

    internal unsafe static void ele()
    {
        dxp();
        return;
    }

    internal unsafe static void elg(_Iterator_base0* @this, void* A_0)
    {
    }

    /// <summary>
    /// The string constructor takes an int length, so counts above int.MaxValue are rejected with
    /// ArgumentOutOfRangeException instead of being cut short by the cast. The chars are copied
    /// into the new string.
    /// </summary>
    internal unsafe static string StringFromChars(char* _src, ulong _count) 
    {
        if (_count > int.MaxValue)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        return new string(_src, 0, (int)(_count));
    }

    /// <summary>
    /// Delegates the whole conversion to elj.
    /// </summary>
    internal unsafe static string ToManagedString(WideString* _from_obj)
    {
        return elj(_from_obj);
    }

    /// <summary>
    /// When the held application pointer is null, the answer is false and gqm is never called.
    /// Otherwise gqm receives the held MechatronicsApplication pointer, designType and false, and
    /// its answer is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDesignOfType(MechatronicsAppAutomation* @this, td* spApp, ElecDezn.DesignType designType) 
    {
        bool result;
        if (IsApplicationNull(spApp, null))
        {

            result = false;
        }
        else
        {

            result = gqm(*(MechatronicsApplication**)(spApp), designType, false);
        }

        return result;
    }

    /// <summary>
    /// emb reaches eqk through enn, and emd reaches eqi through enf. At each step the same pointer
    /// is reinterpreted as the next type.
    /// </summary>
    internal unsafe static void emb(wm* @this)
    {
        enn((ww*)(@this));
    }

    internal unsafe static void emd(wn* @this)
    {
        enf((wr*)(@this));
    }

    /// <summary>
    /// strIns and strLoc keep the caller's values when design is null, compId is null or
    /// GetComponent returns null. They are only ever set together, both from the component's
    /// Location.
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

    internal unsafe static MechatronicsApplication* GetHeldApplication(td* @this) => *(MechatronicsApplication**)(@this);

    internal unsafe static ElecDezn.WireDir* emo(vk* _Tuple) => (ElecDezn.WireDir*)(_Tuple);

    /// <summary>
    /// Only the first field of _Left is tested; the second argument is ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsApplicationNull(td* _Left, void* __unnamed001) 
    {
        return *(MechatronicsApplication**)(_Left) == null;
    }

    /// <summary>
    /// StringEqualsChars returns etr directly, and StringNotEquals returns its negation.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringEqualsChars(WideString* _Left, char* _Right) => etr(_Left, _Right);

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StringNotEquals(WideString* _Left, WideString* _Right)
    {
        return !etr(_Left, _Right);
    }

    /// <summary>
    /// Returns the negation of epy.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PinVectorsDiffer(te* _Left, te* _Right)
    {
        return !epy(_Left, _Right);
    }

    internal unsafe static WireInfo* emt(vv* _It) => *(WireInfo**)(_It);

    internal unsafe static WireInfo* emu(vv* _It) => *(WireInfo**)(_It);

    internal unsafe static ulong* ena(vm* _Tuple) => (ulong*)(_Tuple);

    /// <summary>
    /// Two iterators differ exactly when the node pointers they hold differ; nothing else is
    /// compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool ListIteratorsDiffer(wt* _Left, wt* _Right)
    {
        return *(ElecDezn.DifferenceUtil.NetAdjustment**)(_Left) != *(ElecDezn.DifferenceUtil.NetAdjustment**)(_Right);
    }

    /// <summary>
    /// Writes the eqh result for the key into the caller's _Result and returns that same pointer.
    /// TreeFind does the same with eqj.
    /// </summary>
    internal unsafe static wt* ListFind(wr* @this, wt* _Result, uint* _Keyval) 
    {
        *(wz**)(_Result) = eqh((xa*)(@this), _Keyval);
        return _Result;
    }

    internal unsafe static wt* ene(wr* @this, wt* _Result)
    {
        *(wz**)(_Result) = *(wz**)(@this);
        return _Result;
    }

    internal unsafe static void enf(wr* @this)
    {
        eqi((xa*)(@this), (xg*)(@this));
        
    }

    internal unsafe static wo* enh(wo* @this)
    {
        exh((xy*)(@this));
        return @this;
    }

    /// <summary>
    /// Points 28 bytes into the node referenced by this iterator. That is where the node's value
    /// is stored.
    /// </summary>
    internal unsafe static wu* eni(wo* @this) => (wu*)(*(byte**)(@this) + 28);

    /// <summary>
    /// Compares only the first 8 bytes of each iterator, read as a long. VectorIteratorsDiffer
    /// compares in the same way.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TreeIteratorsDiffer(wv* _Left, wv* _Right)
    {
        return *(long*)(_Left) != *(long*)(_Right);
    }

    internal unsafe static wo* TreeFind(ww* @this, wo* _Result, uint* _Keyval) 
    {
        *(xb**)(_Result) = eqj((xc*)(@this), _Keyval);
        return _Result;
    }

    internal unsafe static wo* enl(ww* @this, wo* _Result)
    {
        *(xb**)(_Result) = *(xb**)(@this);
        return _Result;
    }

    internal unsafe static void enn(ww* @this)
    {
        eqk((xc*)(@this), (xh*)(@this));
        
    }

    /// <summary>
    /// Compares the held WireInfo pointers. emt, emu and eoc read that same first-field pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WireIteratorsEqual(vv* _Left, vv* _Right)
    {
        return *(WireInfo**)(_Left) == *(WireInfo**)(_Right);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool VectorIteratorsDiffer(wx* _Left, wx* _Right)
    {
        return *(long*)(_Left) != *(long*)(_Right);
    }

    /// <summary>
    /// Moves the held pointer forward 24 bytes. VkAt and VmAt use the same 24-byte stride, and none
    /// of the three checks bounds.
    /// </summary>
    internal unsafe static wp* AdvanceVectorIterator(wp* @this)
    {
      *(byte**)(@this) = *(byte**)(@this) + 24;
        return @this;
    }

    /// <summary>
    /// Reads the first field as a vk pointer, which is the position that AdvanceVectorIterator
    /// moves.
    /// </summary>
    internal unsafe static vk* ent(wp* @this) => *(vk**)(@this);

    internal unsafe static ElecDezn.ElecDevice** enw(wl* @this) => *(ElecDezn.ElecDevice***)(@this);

    /// <summary>
    /// enx, eof and eou forward their value to eqo, eqw and erd. eny, eog, eol, eop and eov forward
    /// to etb, etc, eth, eti and etk.
    /// </summary>
    internal unsafe static void enx(wl* @this, ElecDezn.ElecDevice** _Val)
    {
        eqo(@this, _Val);
        
    }

    internal unsafe static void eny(wl* @this)
    {
        etb(@this);
        
    }

    internal unsafe static WireInfo* eoc(wk* @this) => *(WireInfo**)(@this);

    internal unsafe static vv* eoe(wk* @this, vv* _Result)
    {
        *(WireInfo**)(_Result) = *(WireInfo**)(@this);
        return _Result;
    }

    internal unsafe static void eof(wk* @this, WireInfo* _Val)
    {
        eqw(@this, _Val);
        
    }

    internal unsafe static void eog(wk* @this)
    {
        etc(@this);
        
    }

    internal unsafe static int* eok(vj* @this) => *(int**)(@this);

    internal unsafe static void eol(vj* @this)
    {
        eth(@this);
        
    }

    internal unsafe static WirePair* eoo(vl* @this) => *(WirePair**)(@this);

    internal unsafe static void eop(vl* @this)
    {
        eti(@this);
        
    }

    /// <summary>
    /// Element _Pos lies _Pos * 24 bytes past the pointer in the first field, so _Pos = 3 is 72
    /// bytes in. _Pos is never checked against the container size.
    /// </summary>
    internal unsafe static vm* VmAt(ta* @this, ulong _Pos) => (vm*)(*(byte**)(@this) + (long)(_Pos * 24));

    internal unsafe static void eou(ta* @this, vm* _Val)
    {
        erd(@this, _Val);
        
    }

    internal unsafe static void eov(ta* @this)
    {
        etk(@this);
        
    }

    internal unsafe static vk* VkAt(sz* @this, ulong _Pos) => (vk*)(*(byte**)(@this) + (long)(_Pos * 24));
}
