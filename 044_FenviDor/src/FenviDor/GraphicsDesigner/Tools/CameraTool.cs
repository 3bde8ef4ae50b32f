using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class CameraTool : SettingFirstCreateComponentTool<Camera>
    {
        /// <summary>
        /// Lazily created on first access and never reset, so every caller shares one tool; the
        /// null check has no lock, so first access is assumed to be on the UI thread.
        /// </summary>
        static CameraTool s_instance = null;

        public static CameraTool Instance
        {
            get
            {
                if ( s_instance == null ) {
                    s_instance = new CameraTool();
                }
                return s_instance;
            }
        }

        protected override IGraphic CreateModel()
        {
            // The new camera's id comes from GenerateComponentId for the CameraInfo type, so ids stay
            // per component kind.
            return CameraInfo.CreateAsChild( GenerateComponentId( typeof( CameraInfo ) ) );
        }
    }
}
