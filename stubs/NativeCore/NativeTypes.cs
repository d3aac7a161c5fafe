// Stand-in for the native core's types (C++ in the original, not to be had here). Managed code only
// holds pointers to them; each pointer is a block that NativeMethods allocates and maps to the data
// it keeps for it.
#pragma warning disable CS8981

namespace ElecDezn
{
    public struct ElectricalDesign { }
    public struct ElecDevice { }
    public struct TerminalBlock { }
    public struct ElecConnector { }
    public struct DevicePin { }
    public struct Location { }
    public struct WireDir { }
    public struct DesignType { }
}

namespace ElecDezn.DifferenceUtil
{
    public struct WirePair { }
    public struct NetAdjustment { }
}

namespace std
{
    /// <summary>The serialized application (project and design) that ApplicationStream holds.</summary>
    public struct tc { }
}

/// <summary>A version number, 8 bytes as the native one.</summary>
public struct EMXVersion
{
    public ulong Version;
}

public struct MechatronicsApplication { }
