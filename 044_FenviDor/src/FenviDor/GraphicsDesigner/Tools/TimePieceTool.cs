/*
 * Creates time-piece components through one shared instance. The model is a TimePieceInfo built
 * from a generated id with no other settings, and the base tool drives the creation steps.
 */
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class TimePieceTool : SettingFirstCreateComponentTool<TimePiece>
    {
        private static TimePieceTool _timePieceTool;

        public static TimePieceTool Instance
        {
            get { return _timePieceTool ?? (_timePieceTool = new TimePieceTool()); }
        }


        protected override IGraphic CreateModel()
        {
            return TimePieceInfo.CreateAsChild(GenerateComponentId(typeof(TimePieceInfo)));
        }
    }
}
