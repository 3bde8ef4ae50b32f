/*
 * Supplies one shared, lazily built tool whose CreateModel returns a child disk curve model, using
 * an id generated for the DiskCurveInfo type.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class DiskCurveTool : SettingFirstCreateComponentTool<DiskCurve>
    {
        static DiskCurveTool s_instance = null;

        public static DiskCurveTool Instance {
            get {
                // The tool is created on the first read and reused on every later read.
                if ( s_instance == null ) {
                    s_instance = new DiskCurveTool();
                }
                return s_instance;
            }
        }

        protected override IGraphic CreateModel()
        {
            return DiskCurveInfo.CreateAsChild( GenerateComponentId( typeof( DiskCurveInfo ) ) );
        }
    }
}
