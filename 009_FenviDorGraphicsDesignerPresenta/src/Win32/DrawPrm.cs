// The drawing parameters of the native drawing library FGL.dll: pen, brush, shadow, rotation.
namespace FenviDor.GraphicsDesigner.Presentation.Win32
{
    /// <summary>
    /// _flag bits 0-4 say which parts are in use (pen, brush, shadow, rotation, anti-aliasing);
    /// bits 8-21 hold the corner radius and bits 22-26 the arrows (see MediaHelper).
    /// </summary>
    public struct DrawPrm
    {
        private const uint PenBit = 0x1;
        private const uint BrushBit = 0x2;
        private const uint ShadowBit = 0x4;
        private const uint RotateBit = 0x8;
        private const uint AntiAliasingBit = 0x10;

        public uint _flag;
        public TPen _pen;
        public TBrush _brh;
        public TShadow _shd;
        public TRotate _rot;

        public void UsePen()
        {
            _flag |= PenBit;
        }

        public void UnUsePen()
        {
            _flag &= ~PenBit;
        }

        public void UseBrush()
        {
            _flag |= BrushBit;
        }

        public void UseShadow()
        {
            _flag |= ShadowBit;
        }

        public void UseRotate()
        {
            _flag |= RotateBit;
        }

        public void UseAntiAliasing()
        {
            _flag |= AntiAliasingBit;
        }

        public bool IsUseBrush()
        {
            return (_flag & BrushBit) != 0;
        }
    }
}
