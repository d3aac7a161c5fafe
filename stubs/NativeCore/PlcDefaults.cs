// Stand-in for the host's native PLC category defaults (C++ in the original). The program that
// plays the host sets them.
using System.Collections.Generic;

public enum PlcSettingStrType
{
    IntputStr,
    OutputStr,
    ComboStr,
}

public static partial class NativeMethods
{
    public static readonly Dictionary<PlcSettingStrType, string> PlcDefaultSettings = new Dictionary<PlcSettingStrType, string>();

    public static string GetPlcDefaultSettingString(PlcSettingStrType type)
    {
        return PlcDefaultSettings.TryGetValue(type, out string value) ? value : string.Empty;
    }
}
