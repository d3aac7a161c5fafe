namespace msclr.interop
{
    internal partial class wchar_context_node
    {
        /// <summary>Frees the string that the constructor copied; a second call frees nothing.</summary>
        private void ReleaseString()
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(_ip);
            _ip = System.IntPtr.Zero;
        }
    }
}
