// The rotation of the native drawing library FGL.dll (same layout as the device image's TRotate).
namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// _flag bit 0 set, bits 8-9 the horizontal anchor, bits 12-13 the vertical anchor, bits
    /// 16-24 the angle in degrees.
    /// </summary>
    public struct TRotate
    {
        public uint _flag;
    }
}
