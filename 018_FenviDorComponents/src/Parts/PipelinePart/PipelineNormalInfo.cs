/*
 * Holds a pipeline's basic appearance: pipe width, thickness, border colour, direction and a
 * gradient fill child. Child_Create sets fixed defaults and picks the gradient orientation from
 * the direction. Child_Fetch and Save copy the fields to and from a PipelineNormalInfoDto,
 * converting the direction with FromDto/ToDto. A remembered previous direction lets
 * PropertyHasChanged spot a switch to a direction that shares no flag bits with the last one. On
 * such a switch it swaps width and height on the parent PipelineInfo's position and re-runs the
 * parent's flow-area rule.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Model;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.PipelinePart
{
    [Serializable]
    public class PipelineNormalInfo : XmlModelBase<PipelineNormalInfo>, IPipelineNormalModel
    {
        /// <summary>
        /// Width is stored as an int, so fractional widths are dropped on creation.
        /// </summary>
        public static readonly PropertyInfo<int> PipeWidthProperty = RegisterProperty<int>(c => c.PipeWidth);
        public int PipeWidth
        {
            get { return GetProperty(PipeWidthProperty); }
            set { SetProperty(PipeWidthProperty, value); }
        }

        public static readonly PropertyInfo<int> PipeTicknessProperty = RegisterProperty<int>(c => c.PipeTickness);
        public int PipeTickness
        {
            get { return GetProperty(PipeTicknessProperty); }
            set { SetProperty(PipeTicknessProperty, value); }
        }

        public static readonly PropertyInfo<string> PipeBorderColorProperty = RegisterProperty<string>(c => c.PipeBorderColor);
        public string PipeBorderColor
        {
            get { return GetProperty(PipeBorderColorProperty); }
            set { SetProperty(PipeBorderColorProperty, value); }
        }

        public static readonly PropertyInfo<PipelineDirectionType> PipeDirectionProperty =
            RegisterProperty<PipelineDirectionType>(c => c.PipeDirection);
        public PipelineDirectionType PipeDirection
        {
            get { return GetProperty(PipeDirectionProperty); }
            set { SetProperty(PipeDirectionProperty, value); }
        }

        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

        [NotNull]
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        #region Data Access

        private PipelineNormalInfo()
        { }

        [NotNull]
        public static PipelineNormalInfo CreateAsChild(PipelineDirectionType dirType, double defaultPipeWidth)
        {
            return DataPortal.CreateChild<PipelineNormalInfo>(dirType, defaultPipeWidth);
        }

        protected void Child_Create(PipelineDirectionType dirType, double defaultPipeWidth)
        {
            using (BypassPropertyChecks)
            {
                // The cast truncates, for example a default width of 12.7 becomes 12.
                PipeWidth = (int) defaultPipeWidth;
                PipeTickness = 1;
                PipeBorderColor = "#C0C0C0";
                PipeDirection = dirType;

                Fill = GraphicsFill.CreateAsChild();
                Fill.UseFill = true;
                Fill.ForegroundFillColor = "White";
                Fill.BackgroundFillColor = "#8D99B2";
                // The fill defaults to a white-to-#8D99B2 gradient with sharp four-round-corner
                // shading.
                Fill.FillType = GraphicsDesigner.Presentation.Media.BackgroundFillType.Gradient;

                // A vertical pipe gets a horizontal gradient (across its width); the straight
                // horizontal pipe and the elbows fall through to vertical (across their height).
                switch (dirType)
                {
                    case PipelineDirectionType.Vertical:
                        Fill.GradientOrientation = GraphicsDesigner.Presentation.Media.GradientOrientationType.Horizontal;
                        break;
                    default:
                        Fill.GradientOrientation = GraphicsDesigner.Presentation.Media.GradientOrientationType.Vertical;
                        break;
                }

                Fill.GradientType = GraphicsDesigner.Presentation.Media.GradientType.SharpFourRoundCorners;
            }
            // Records the starting direction after the property is set, so the first later change
            // has something to compare against.
            _lastDirectionType = dirType;
            base.Child_Create();
        }

        [NotNull]
        public static PipelineNormalInfo FetchAsChild([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
        {
            // Null is rejected both here and again in Child_Fetch.
            if (pipelineNormalInfoDto == null) throw new ArgumentNullException("pipelineNormalInfoDto");
            return DataPortal.FetchChild<PipelineNormalInfo>(pipelineNormalInfoDto);
        }

        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
        {
            if (pipelineNormalInfoDto == null) throw new ArgumentNullException("pipelineNormalInfoDto");

            using (BypassPropertyChecks)
            {
                PipeWidth = pipelineNormalInfoDto.PipeWidth;
                PipeTickness = pipelineNormalInfoDto.PipeTickness;
                PipeBorderColor = pipelineNormalInfoDto.PipeBorderColor;
                PipeDirection = pipelineNormalInfoDto.PipeDirection.FromDto();
                // The fill is rebuilt from the DTO's Fill section without a null check here.
                Fill = GraphicsFill.FetchAsChild(pipelineNormalInfoDto.Fill);
            }
            // Re-syncs the remembered direction to the loaded value, so loading alone never looks
            // like a direction change.
            _lastDirectionType = PipeDirection;
        }

        public void Save([NotNull] PipelineNormalInfoDto pipelineNormalInfoDto)
        {
            if (pipelineNormalInfoDto == null) throw new ArgumentNullException("pipelineNormalInfoDto");
            // A missing Fill section is created empty so Fill.Save always has a target.
            if (pipelineNormalInfoDto.Fill == null) pipelineNormalInfoDto.Fill = new GraphicsFillDto();
            Fill.Save(pipelineNormalInfoDto.Fill);

            pipelineNormalInfoDto.PipeWidth = PipeWidth;
            pipelineNormalInfoDto.PipeTickness = PipeTickness;
            pipelineNormalInfoDto.PipeBorderColor = PipeBorderColor;
            pipelineNormalInfoDto.PipeDirection = PipeDirection.ToDto();
        }

        #endregion

        /// <summary>
        /// NonSerialized means this falls back to the enum default (0) after deserialization. Since
        /// 0 AND anything is 0, the next direction change would then trigger the swap unless
        /// InitLastPipelineDirection is called first.
        /// </summary>
        [NonSerialized]
        private PipelineDirectionType _lastDirectionType;

        /// <summary>
        /// The base handler runs first; the direction logic below reacts only to PipeDirection
        /// changes.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == PipeDirectionProperty)
            {
                // Directions are compared as bit flags: a swap happens only when the old and new
                // values share no bits. For example, a 200×20 position whose new direction shares
                // no bits with the old one becomes 20×200.
                if ((_lastDirectionType & PipeDirection) == 0)
                {
                    // Parent is cast to PipelineInfo, so this throws if the object sits under any
                    // other parent or has none.
                    var flowBlockNormalInfo = ((PipelineInfo) Parent).FlowBlockSettings;
                    var displaySettingsWithConditionModelInfo = ((PipelineInfo) Parent).DisplaySettings;
                    var temp = displaySettingsWithConditionModelInfo.Position.Width;
                    displaySettingsWithConditionModelInfo.Position.Width = displaySettingsWithConditionModelInfo.Position.Height;
                    displaySettingsWithConditionModelInfo.Position.Height = temp;
                    // The flow-area rule is checked after the swap so it sees the new dimensions.
                    flowBlockNormalInfo.CheckFlowAreaRule();
                }
                // Updated whether or not a swap happened, so the next change is compared against
                // the current direction.
                _lastDirectionType = PipeDirection;
            }
        }

        /// <summary>
        /// Lets the owner set the remembered direction directly, for example to restore it when the
        /// NonSerialized field has been reset.
        /// </summary>
        public void InitLastPipelineDirection(PipelineDirectionType lastDirectionType)
        {
            _lastDirectionType = lastDirectionType;
        }
    }
}
