internal partial class CoreModule
{
    /// <summary>The character that stands between an installation code and a location code.</summary>
    internal static char GetInstLocSeparator()
    {
        return '+';
    }
}
