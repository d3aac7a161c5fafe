/*
 * Keeps native string memory made while marshaling managed strings, and frees it on disposal.
 * wchar_context_node copies a managed string into unmanaged UTF-16 memory and gives the caller the
 * address through a pointer argument. char_context_node frees its byte string through
 * NativeMethods.FreeNativeString. marshal_context holds nodes in _clean_up_list and disposes them
 * when it is disposed. A pointer given out by a node is meant for use only while that node, or the
 * context holding it, has not been disposed.
 */
namespace msclr.interop
{
    // ============================================================================
    //  context_node_base class
    // ============================================================================
    internal class context_node_base
    {
        public context_node_base() { }

        public static bool _Needs_Context = true;
    }

    // ============================================================================
    //  char_context_node class
    // ============================================================================
    internal class char_context_node : context_node_base, System.IDisposable
    {
        private unsafe void CleanUp()
        {
            NativeMethods.FreeNativeString((void*)_ptr);
            System.GC.KeepAlive(this);
        }
        private unsafe void Free()
        {
            NativeMethods.FreeNativeString((void*)_ptr);
            // Setting _ptr to null marks the string as released once FreeNativeString has run.
            _ptr = null;
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Both branches free the string and clear _ptr: the disposing branch does the same steps
        /// as Free, written inline.
        /// </summary>
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                NativeMethods.FreeNativeString((void*)_ptr);
                _ptr = null;
                System.GC.KeepAlive(this);
            }
            else
            {
                this.Free();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Native byte string owned by this node; it becomes null after Free or Dispose(true).
        /// </summary>
        private unsafe sbyte* _ptr;
    }

    // ============================================================================
    //  wchar_context_node class
    // ============================================================================
    internal partial class wchar_context_node : context_node_base, System.IDisposable
    {
        /// <summary>
        /// The string is copied with a null terminator, and its address is written to *_to_object;
        /// a null _from_object yields a zero handle and so a null pointer.
        /// </summary>
        public unsafe wchar_context_node(char** _to_object, string _from_object) : base()
        {
            var h = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            // The handle is kept in _ip so that ReleaseString can later release the same block.
            _ip = h;
            *_to_object = (char*)_ip.ToPointer();
            System.GC.KeepAlive(this);
        }

        private void CleanUp()
        {
            this.ReleaseString();
        }

        /// <summary>
        /// ReleaseString runs on both paths, so the string is released whether disposal is explicit
        /// or not.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseString();
            }
            else
            {
                this.ReleaseString();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        private System.IntPtr _ip;
    }

    // ============================================================================
    //  marshal_context class
    // ============================================================================
    internal class marshal_context : System.IDisposable
    {
        public marshal_context() { }

        /// <summary>
        /// Walks _clean_up_list in insertion order and disposes each entry that implements
        /// IDisposable; any other entries are skipped.
        /// </summary>
        private void Free()
        {
            System.IDisposable disposableHandle;
            object node = null;
            var iter = _clean_up_list.GetEnumerator();
            while (iter.MoveNext())
            {
                node = iter.Current;
                disposableHandle = node as System.IDisposable;
                if (disposableHandle != null)
                {
                    disposableHandle.Dispose();
                    continue;
                }
            }
        }

        /// <summary>
        /// Nodes are disposed only on an explicit Dispose, not on the other path.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Free();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nodes join this list from code elsewhere in the assembly; the field is readonly, but the
        /// list itself still changes.
        /// </summary>
        internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();
    }
}
