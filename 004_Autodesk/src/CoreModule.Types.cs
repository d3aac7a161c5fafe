// The opaque native types that CoreModule's native half uses. In the original they are native C++
// types of the same module; managed code only passes pointers to them, so they carry no fields.
#pragma warning disable CS8981

internal struct yv { }
/// <summary>
/// None of these structs has fields, so C# still gives each a size of one byte. sizeof, or
/// arithmetic on a pointer to one, steps by one byte and tells nothing about the native object the
/// pointer refers to.
/// </summary>
internal struct yu { }
/// <summary>
/// DeleteCriticalSection and InitializeCriticalSectionEx take pointers to this type.
/// </summary>
internal struct _RTL_CRITICAL_SECTION { }
internal struct CAtlReleaseManagedClassFactories { }
internal struct CAtlStringMgr { }
internal struct CComBSTR { }
internal struct CComCriticalSection { }
internal struct CComVariant { }
internal struct CDumpContext { }
internal struct CFileTimeSpan { }
internal struct CHandle { }
internal struct CNilStringData { }
internal struct IAtlStringMgr { }
internal struct MechatronicsACEApplication { }
internal struct MechatronicsAppAutomation { }
/// <summary>
/// ell, elt and eqw take pointers to this type, and fhj returns one.
/// </summary>
internal struct WireInfo { }
internal struct _Container_base0 { }
internal struct _Exact_args_t { }
internal struct _Fake_allocator { }
internal struct _Fake_proxy_ptr_impl { }
internal struct _Iterator_base0 { }
internal struct _Iterator_base12 { }
internal struct _Ref_count_base { }
internal struct _Zero_then_variadic_args_t { }
internal struct cb { }
internal struct cd { }
internal struct cf { }
internal struct ch { }
internal struct cj { }
internal struct cl { }
internal struct cn { }
internal struct cq { }
internal struct cs { }
internal struct cu { }
internal struct cw { }
internal struct cy { }
internal struct da { }
internal struct dc { }
internal struct de { }
internal struct dh { }
internal struct dj { }
internal struct dl { }
internal struct dn { }
internal struct dq { }
internal struct ds { }
internal struct du { }
internal struct dw { }
internal struct exception_ptr { }
/// <summary>
/// This global gl and std.gl are two distinct types; code outside namespace std that names gl
/// without a qualifier gets this one.
/// </summary>
internal struct gl { }
internal struct piecewise_construct_t { }
/// <summary>
/// edr, eds, elj and etr take pointers to this type, and etu returns one.
/// </summary>
internal struct WideString { }
internal struct rg { }
/// <summary>
/// edo takes a pointer to this type; the nested _Bxty is a separate empty type with its own pointer
/// type.
/// </summary>
internal struct WideStringValue { internal struct _Bxty { } }
internal struct rm { }
internal struct WideCharAllocator { }
/// <summary>
/// erj, etm, fel and fen take pointers to this type.
/// </summary>
internal struct sz { }
internal struct ta { }
/// <summary>
/// VariantCopy takes pointers to this type for both its destination and its source.
/// </summary>
internal struct tagVARIANT { }
/// <summary>
/// etp, fep and feq take pointers to this type.
/// </summary>
internal struct tb { }
internal struct td { }
internal struct te { }
internal struct to { }
internal struct tt { }
internal struct tx { }
internal struct ty { }
internal struct type_info { }
internal struct ua { }
internal struct vj { }
internal struct vk { }
internal struct vl { }
internal struct vm { }
internal struct vv { }
internal struct vw { }
internal struct wk { }
/// <summary>
/// eqo, etb, fdv and fdx take pointers to this type.
/// </summary>
internal struct wl { }
internal struct wm { }
internal struct wn { }
internal struct wo { }
internal struct wp { }
internal struct wr { }
internal struct wt { }
internal struct wu { }
internal struct wv { }
internal struct ww { }
internal struct wx { }
internal struct wz { }
internal struct xa { }
internal struct xb { }
internal struct xc { }
internal struct xg { }
internal struct xh { }
internal struct xj { }
internal struct xk { }
internal struct xo { }
internal struct xp { }
internal struct xq { }
internal struct xr { }
internal struct xs { }
internal struct xt { }
internal struct xu { }
internal struct xw { }
internal struct xx { }
internal struct xy { }
internal struct yb { }
internal struct yc { }
internal struct yd { }
internal struct yh { }
internal struct yi { }
internal struct yk { }
internal struct yo { }
internal struct yp { }
internal struct yq { }
internal struct yr { }
internal struct ys { }
internal struct yt { }
internal struct yz { }
internal struct za { }
internal struct zd { }
internal struct zf { }
internal struct zg { }
internal struct zh { }
internal struct zi { }
internal struct zj { }

namespace ATL { internal struct gm { } }
namespace ATL.ATLImplementationDetails { internal struct CAtlStringMgrStaticInitializer { } }
namespace std { internal struct gl { } }
namespace msclr.interop.details { internal struct char_buffer { } }
namespace o { internal struct __clr_placement_new_t { } }
namespace q { internal struct __clr_placement_new_t { } }
namespace g { internal struct __clr_placement_new_t { } }
namespace d { internal struct __clr_placement_new_t { } }
