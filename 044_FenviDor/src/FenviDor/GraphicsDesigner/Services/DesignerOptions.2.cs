/*
 * Holds one settable flag, IsGraphDesigner, which is false until assigned.
 */
namespace FenviDor.GraphicsDesigner.Services
{
    public class DesignerOptions
    {
        private bool _isGraphDesigner = false;
        public bool IsGraphDesigner
        {
            get
            {
                return _isGraphDesigner;
            }
            set
            {
                _isGraphDesigner = value;
            }
        }
    }
}
