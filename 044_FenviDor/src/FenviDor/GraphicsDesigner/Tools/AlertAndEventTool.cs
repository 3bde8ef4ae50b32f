/*
 * Provides the single shared tool that creates alert-and-event components, each as a child model
 * with a newly generated id.
 */
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class AlertAndEventTool : SettingFirstCreateComponentTool < AlertAndEvent>
    {
        private static AlertAndEventTool instance;
        
        public static AlertAndEventTool Instance {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // The instance is built on the first read of the property, and every later read
                // returns that same object.
                if (instance == null) {
                    instance = new AlertAndEventTool();
                }
                return instance;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IGraphic CreateModel() {
            // The id comes from the model type, so ids are drawn per AlertAndEventInfo.
            return AlertAndEventInfo.CreateAsChild(GenerateComponentId(typeof (AlertAndEventInfo)));
        }
    }
}
