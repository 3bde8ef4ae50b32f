/*
 * Holds the address of an unmanaged block together with a GraphicsType and a uint size, read
 * through three getters. The explicit Dispose frees the block with FreeHGlobal at most once and
 * resets the pointer, after which GetPtr returns IntPtr.Zero.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System;
    using System.Runtime.InteropServices;
    using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.NeuRunningUnit;

    public partial class GraphParam : IDisposable
    {
        private IntPtr _ptr;
        private GraphicsType _type;
        private uint _size;
        private string _filepath;

        public IntPtr GetPtr()
        {
            return this._ptr;
        }

        public GraphicsType GetGraphType()
        {
            return this._type;
        }

        public uint GetSize()
        {
            return this._size;
        }

        #region Implement IDispose

        void IDisposable.Dispose()
        {
            if (this._ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this._ptr);
                this._ptr = IntPtr.Zero;
            }
        }

        #endregion
    }
}
