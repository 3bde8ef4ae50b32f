/*
 * Supplies the designer tool that places pipeline components, using one shared instance that is
 * configured through PipeType before a model is built. CreateModel maps each PipeType to a
 * PipelineDirectionType and a pair of size arguments. The settings step then sets up the view
 * model's default graph before it is shown.
 */
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class PipelineTool : SettingFirstCreateComponentTool<Pipeline>
    {
        private static PipelineTool _instance;
        
        /// <summary>
        /// Selects which pipeline variant the next CreateModel call builds. Because it lives on the
        /// shared instance, the value stays in place between uses until it is changed.
        /// </summary>
        public PipeType PipeType { get; set; }

        #region Overrides of Tool

        [NotNull]
        public static PipelineTool Instance
        {
            get { return _instance ?? (_instance = new PipelineTool()); }
        }

        [NotNull]
        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            PipelineInfo info;
            // Every listed case passes 200 then 15, except Pipe, which passes 15 then 200.
            switch (PipeType)
            {
                case PipeType.Tube:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                        PipelineDirectionType.TubeR, 200, 15);
                    break;
                case PipeType.Pipe:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                        PipelineDirectionType.Straight, 15, 200);
                    break;
                case PipeType.Default:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                        PipelineDirectionType.Default, 200, 15);
                    break;
                case PipeType.JarLocation:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                       PipelineDirectionType.JarLocation, 200, 15);
                    break;
                case PipeType.CuvetteLocation:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                      PipelineDirectionType.CuvetteLocation, 200, 15);
                    break;
                case PipeType.PumpLocation:
                    info = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(Pipeline)),
                      PipelineDirectionType.PumpLocation, 200, 15);
                    break;
                // A value outside the listed cases, such as an integer cast to PipeType, throws
                // InvalidEnumArgumentException naming that value instead of returning a model.
                default:
                    throw new InvalidEnumArgumentException(string.Format("Invalid PipeType:{0}", PipeType));
            }
            return info;
        }
        protected override void BeforeShowSetting(object viewModel)
        {
            // The base step runs first. The view model must be a PipelineInfoViewModel, or the
            // cast below throws InvalidCastException.
            base.BeforeShowSetting(viewModel);
            ((PipelineInfoViewModel) viewModel).GraphPropertyViewModel.InitDefaultGraph("Pipeline");
        }
        #endregion
    }
}
