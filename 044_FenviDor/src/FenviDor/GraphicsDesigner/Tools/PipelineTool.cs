/*
 * Builds pipeline components in the designer from one shared tool, using its PipeType property to
 * pick the shape. CreateModel reads PipeType on each call and maps it to a PipelineInfo child part
 * with a direction value and two numbers. BeforeShowSetting runs the base setup and then gives the
 * settings view model's graph its default under the name "Pipeline". Instance hands out one
 * object, so a PipeType set before one creation stays in force for every later creation until it
 * is set again.
 */
using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// PipelineTool
    /// </summary>
    public class PipelineTool : SettingFirstCreateComponentTool<Pipeline>
    {
        #region Private Fields

        /// <summary>
        /// Holds the one shared tool, so its PipeType value carries over between uses.
        /// </summary>
        private static PipelineTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// PipeType
        /// </summary>
        public PipeType PipeType { get; set; }

        /// <summary>
        /// Instance
        /// </summary>
        [NotNull]
        public static PipelineTool Instance
        {
            // The ?? operator assigns a new tool only while the field is null, so the getter never
            // returns null, which matches the NotNull mark.
            get { return _instance ?? (_instance = new PipelineTool()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// CreateModel
        /// </summary>
        /// <returns>Graphic</returns>
        [NotNull]
        protected override GraphicsDesign.IGraphic CreateModel()
        {
            // Each case that reaches break assigns part, and the default case throws, so the
            // return below only ever sees a built part.
            PipelineInfo part;
            // PineNS is the only case that passes 15, 200 and the only vertical one. Every other
            // case, the horizontal PineEW included, passes 200, 15. The four Arrow cases differ only
            // in the corner their compass name gives.
            switch (PipeType)
            {
                // Each case asks GenerateComponentId for an id keyed on the PipelineInfo type
                // before it builds the part, whatever the shape.
                case PipeType.ArrowNET:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.UpperRight, 200, 15);
                    break;
                case PipeType.ArrowNWT:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.UpperLeft, 200, 15);
                    break;
                case PipeType.ArrowSET:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.BottomRight, 200, 15);
                    break;
                case PipeType.ArrowSWT:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.BottomLeft, 200, 15);
                    break;
                case PipeType.PineNS:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.Vertical, 15, 200);
                    break;
                case PipeType.PineEW:
                    part = PipelineInfo.CreateAsChild(GenerateComponentId(typeof(PipelineInfo)), Hmi.Components.Parts.PipelinePart.PipelineDirectionType.Horizontal, 200, 15);
                    break;
                default:
                    // A PipeType outside the six handled members ends here and no part is built.
                    // For example, an undefined value 7 cast to the enum throws with the message
                    // "Invalid PipeType:7".
                    throw new InvalidEnumArgumentException(string.Format("Invalid PipeType:{0}", PipeType));
            }
            return part;
        }

        /// <summary>
        /// BeforeShowSetting
        /// </summary>
        /// <param name="viewModel">Object</param>
        protected override void BeforeShowSetting(object viewModel)
        {
            // The base setup runs first and the view model is cast after it. A view model of
            // another type throws InvalidCastException at the cast. A null one throws
            // NullReferenceException when its GraphPropertyViewModel is read.
            base.BeforeShowSetting(viewModel);
            ((PipelineInfoViewModel)viewModel).GraphPropertyViewModel.InitDefaultGraph("Pipeline");
        }

        #endregion Protected Methods
    }
}
