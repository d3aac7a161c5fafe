/*
 * Declares native entry points, without bodies, that CoreModule calls, all bound by DllImport to
 * the single library named by Native. The runtime resolves each one on its first call, so a
 * missing library or export shows up as DllNotFoundException or EntryPointNotFoundException at
 * that call, not when the class loads. Most arguments are raw pointers to the field-less structs
 * declared alongside, so managed code only carries these addresses from call to call. The unsafe
 * modifier is what allows the pointer and function-pointer signatures.
 */
using System.Runtime.InteropServices;
using ElecDezn;

/// <summary>
/// CoreModule's native half: the functions that CoreModule calls and does not hold. In the original
/// they are native code of the same module (the C++ runtime, ATL and the core's own helpers); here
/// they are only declared. No job of the managed library reaches them.
/// </summary>
internal unsafe partial class CoreModule
{
    /// <summary>
    /// No declaration sets EntryPoint, so each export is looked up by its C# method name in this
    /// library.
    /// </summary>
    private const string Native = "MechatronicsCore.Native";

    /// <summary>
    /// The @ lets the keyword new serve as a method name; the export looked up is called new.
    /// </summary>
    [DllImport(Native)] internal static extern void* @new(ulong _Size);
    /// <summary>
    /// Sizes are passed as ulong, which is 64 bits wide whatever the process bitness.
    /// </summary>
    [DllImport(Native)] internal static extern void* memset(void* _Dst, int _Val, ulong _Size);
    [DllImport(Native)] internal static extern void* memmove(void* _Dst, void* _Src, ulong _Size);
    [DllImport(Native)] internal static extern void* memcpy(void* _Dst, void* _Src, ulong _Size);
    [DllImport(Native)] internal static extern int _atexit_m(delegate*<void> _Function);
    [DllImport(Native)] internal static extern void __ExceptionPtrDestroy(void* _Ptr);
    [DllImport(Native)] internal static extern void AfxThrowMemoryException();
    [DllImport(Native)] internal static extern void AfxThrowOleException(int sc);
    [DllImport(Native)] internal static extern void DeleteCriticalSection(_RTL_CRITICAL_SECTION* lpCriticalSection);
    [DllImport(Native)] internal static extern int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION* lpCriticalSection, uint dwSpinCount, uint Flags);
    [DllImport(Native)] internal static extern uint GetLastError();
    /// <summary>
    /// char is a 2-byte UTF-16 unit in C#, so every char* in these declarations points to UTF-16
    /// data; len here is a byte count.
    /// </summary>
    [DllImport(Native)] internal static extern char* SysAllocStringByteLen(char* psz, uint len);
    [DllImport(Native)] internal static extern uint SysStringByteLen(char* bstr);
    [DllImport(Native)] internal static extern int VariantCopy(tagVARIANT* pvargDest, tagVARIANT* pvargSrc);
    [DllImport(Native)] internal static extern void dxh();
    [DllImport(Native)] internal static extern void dxp();
    [DllImport(Native)] internal static extern void dzi(ATL.gm* A_0);
    [DllImport(Native)] internal static extern void ecb();
    [DllImport(Native)] internal static extern void ece();
    [DllImport(Native)] internal static extern char* edo(WideStringValue* A_0);
    [DllImport(Native)] internal static extern void edr(WideString* A_0);
    [DllImport(Native)] internal static extern void eds(WideString* A_0, WideString* A_1);
    [DllImport(Native)] internal static extern ulong edt(char* A_0);
    [DllImport(Native)] internal static extern void* efc(ulong A_0);
    [DllImport(Native)] internal static extern void ehl();
    [DllImport(Native)] internal static extern void eih(tt* A_0);
    [DllImport(Native)] internal static extern void eld();
    /// <summary>
    /// For a string return, the marshaller copies the native characters into a new managed string
    /// and then frees the native buffer with CoTaskMemFree. With the default CharSet the data is
    /// read as single-byte characters, not UTF-16.
    /// </summary>
    [DllImport(Native)] internal static extern string elj(WideString* A_0);
    [DllImport(Native)] internal static extern void ell(WireInfo* A_0, WireInfo* A_1);
    [DllImport(Native)] internal static extern void elt(WireInfo* A_0);
    /// <summary>
    /// A bool return is marshalled as a 4-byte BOOL, so any nonzero value reads as true; this also
    /// holds for etr and gqm.
    /// </summary>
    [DllImport(Native)] internal static extern bool epy(te* A_0, te* A_1);
    [DllImport(Native)] internal static extern wz* eqh(xa* A_0, uint* A_1);
    [DllImport(Native)] internal static extern void eqi(xa* A_0, xg* A_1);
    [DllImport(Native)] internal static extern xb* eqj(xc* A_0, uint* A_1);
    [DllImport(Native)] internal static extern void eqk(xc* A_0, xh* A_1);
    [DllImport(Native)] internal static extern void eqo(wl* A_0, ElecDevice** A_1);
    [DllImport(Native)] internal static extern void eqw(wk* A_0, WireInfo* A_1);
    [DllImport(Native)] internal static extern void erd(ta* A_0, vm* A_1);
    [DllImport(Native)] internal static extern void erj(sz* A_0, vk* A_1);
    [DllImport(Native)] internal static extern void etb(wl* A_0);
    /// <summary>
    /// Both etb overloads bind to the same export; C# chooses between them by argument type,
    /// pointer or long, and the native side receives either one in the same 64-bit slot.
    /// </summary>
    [DllImport(Native)] internal static extern void etb(long A_0);
    [DllImport(Native)] internal static extern void etc(wk* A_0);
    [DllImport(Native)] internal static extern void eth(vj* A_0);
    [DllImport(Native)] internal static extern void eti(vl* A_0);
    [DllImport(Native)] internal static extern void etk(ta* A_0);
    [DllImport(Native)] internal static extern void etm(sz* A_0);
    /// <summary>
    /// The same pairing as etb: both etm overloads reach one export.
    /// </summary>
    [DllImport(Native)] internal static extern void etm(long A_0);
    [DllImport(Native)] internal static extern void etn(vw* A_0);
    [DllImport(Native)] internal static extern void etp(tb* A_0);
    /// <summary>
    /// The same pairing as etb: both etp overloads reach one export.
    /// </summary>
    [DllImport(Native)] internal static extern void etp(long A_0);
    [DllImport(Native)] internal static extern void etq(te* A_0);
    /// <summary>
    /// The two etr overloads differ only in their second argument and bind to the same export.
    /// </summary>
    [DllImport(Native)] internal static extern bool etr(WideString* A_0, char* A_1);
    [DllImport(Native)] internal static extern bool etr(WideString* A_0, WideString* A_1);
    [DllImport(Native)] internal static extern WideString* etu(WideString* A_0, char* A_1, ulong A_2);
    [DllImport(Native)] internal static extern void exh(xy* A_0);
    [DllImport(Native)] internal static extern int eyz(char* A_0, char* A_1, ulong A_2);
    [DllImport(Native)] internal static extern void fcr(yu* A_0);
    [DllImport(Native)] internal static extern void fct(yv* A_0);
    [DllImport(Native)] internal static extern void fdt();
    [DllImport(Native)] internal static extern void fdv(wl* A_0, ulong A_1);
    [DllImport(Native)] internal static extern ulong fdx(wl* A_0);
    [DllImport(Native)] internal static extern void fej();
    [DllImport(Native)] internal static extern void fel(sz* A_0, ulong A_1);
    [DllImport(Native)] internal static extern ulong fen(sz* A_0);
    [DllImport(Native)] internal static extern void feo();
    [DllImport(Native)] internal static extern void fep(tb* A_0, ulong A_1);
    [DllImport(Native)] internal static extern ulong feq(tb* A_0);
    [DllImport(Native)] internal static extern ElecDevice** fhh(xj* A_0, ulong A_1);
    [DllImport(Native)] internal static extern WireInfo* fhj(yo* A_0, ulong A_1);
    [DllImport(Native)] internal static extern vm* fhl(xo* A_0, ulong A_1);
    [DllImport(Native)] internal static extern vk* fhn(xr* A_0, ulong A_1);
    [DllImport(Native)] internal static extern void gpz(sbyte* A_0);
    [DllImport(Native)] internal static extern void* gqc(ulong A_0);
    /// <summary>
    /// A bool argument is passed as a 4-byte BOOL: 1 for true, 0 for false.
    /// </summary>
    [DllImport(Native)] internal static extern bool gqm(MechatronicsApplication* A_0, DesignType A_1, bool A_2);
    [DllImport(Native)] internal static extern void gre(DevicePin* A_0);
    [DllImport(Native)] internal static extern void gsa(Location* A_0);
}
