/*
 * Supplies the designer's meter-creation tool as one shared instance whose CreateModel builds a
 * new MeterInfo child with a freshly generated meter component id.
 */
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesignPresentation.Presentation;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class MeterTool : SettingFirstCreateComponentTool<Meter>
    {
        static MeterTool _instance;

        /// <summary>
        /// The instance is created on first read and then reused, so every caller shares one tool
        /// and its state.
        /// </summary>
        public static MeterTool Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MeterTool();
                }
                return _instance;
            }
        }

        protected override GraphicsDesign.IGraphic CreateModel()
        {
            MeterInfo result = MeterInfo.CreateAsChild(this.GenerateComponentId(typeof(ComponentType.Meter)));
 
            return result;
        }
    }
}
