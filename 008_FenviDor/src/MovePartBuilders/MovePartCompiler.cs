/*
 * Compiles a move-part model into a move command made of a button record, axis flags, per-axis
 * position variables and scale limits. CreateMoveCommand first calls CreateButtonCommand, which
 * gets its bounds from GetGraphicPosition, and then fills the move-specific fields from the part's
 * normal info. The object parameters are cast to MoveModel, TCmpMove and IBuildContext, so other
 * types fail with a cast exception. Any failure while building the move command is rethrown as a
 * LocationFrames exception.
 */
using System;
using System.Windows;
using BuildContexts;
using ConditionControls;
using FenviDor.Build.Adapter;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using GraphicsLayout;
using IndicatorBuilder;
using LocationState;
using MovePartScaling;

namespace MovePartBuilders
{
    internal static class MovePartCompiler
    {
        public static TCmpMove CreateMoveCommand(this object movePart, object buildContext, Vector location)
        {
            try
            {
                var m = new TCmpMove();
                // The caller's location is passed on as the offset for the button's bounds.
                m._button = CreateButtonCommand(movePart, buildContext, location);

                BuildMoveFlagWithDistAndAxis(movePart, m);

                var normalInfo = ((MoveModel) movePart).MovePartNormalInfo;

                // Index 0 of each array holds the X axis and index 1 holds the Y axis.
                m._posVals[0] = MovePartScaling.MovePartScaleExtensions.ToXAxisVar(normalInfo, buildContext);
                m._posVals[1] = MovePartScaling.MovePartScaleExtensions.ToYAxisVar(normalInfo, buildContext);

                m._lmts[0] = MovePartScaling.MovePartScaleExtensions.BuildScaleLimits(normalInfo, buildContext);
                m._lmts[1] = MovePartScaling.MovePartScaleExtensions.BuildScaleLimitsYFirst(normalInfo, buildContext);

                return m;
            }
            catch (Exception)
            {
                // The caught exception is discarded, and the thrown object carries the component's
                // own location frame plus the move part's normal-info tab frame.
                var ex = new LocationFrames();
                ex.ComponentLocationFrame = ((ComponentBaseModel) movePart).GetLocationFrame();
                ex.TabItemLocationFrame = MoveLocationTable.MovePartNormalInfo;
                throw ex;
            }
        }

        /// <summary>
        /// The bits are OR-ed in, so other bits already in _movFlg stay set: X alone adds 4096
        /// (0x1000), Y alone adds 8192 (0x2000), and both give 0x3000.
        /// </summary>
        private static void BuildMoveFlagWithDistAndAxis(object movePart, object cmpMove)
        {
            if (((MoveModel) movePart).MovePartNormalInfo.IsUseXAxis)
            {
                ((TCmpMove) cmpMove)._movFlg |= 4096u;
            }

            if (((MoveModel) movePart).MovePartNormalInfo.IsUseYAxis)
            {
                ((TCmpMove) cmpMove)._movFlg |= 8192u;
            }
        }

        public static TCmpButton CreateButtonCommand(this object movePart, object buildContext, Vector location = default(Vector))
        {
            var buttonLocation = GetGraphicPosition(movePart, buildContext);

            var tCmpButton = new TCmpButton
            {
                _rt = PositionExtensions.GetBoundsOffset(buttonLocation, location)
            };

            // The indicator is sized from the constrained size of the position computed above.
            tCmpButton._dspPrm = IndicatorBuildHelpers.BuildDisplayParams(((MoveModel) movePart).NewIndicator, new TagPropertyInfoBuildAdapter(((MoveModel) movePart).NewTag), ((MoveModel) movePart).GraphProperty, PositionExtensions.GetConstrainedSize(buttonLocation), buildContext, null);

            var services = ((IBuildContext) buildContext).Services;
            tCmpButton._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(((MoveModel) movePart).DisplaySettings.Settings, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());

            return tCmpButton;
        }

        /// <summary>
        /// Copies the stored position and size unchanged and attaches tag-based min/max limits,
        /// leaving any clamping to later callers.
        /// </summary>
        private static GraphicPosition GetGraphicPosition(this object movePart, object buildContext)
        {
            var first = ((MoveModel)movePart).DisplaySettings.Position;

            var services = ((IBuildContext) buildContext).Services;
            var sizeLimit = ComponentSizeLimtFactory.CreateForTag(new TagPropertyInfoBuildAdapter(((MoveModel) movePart).NewTag), services.LanguageService(), services.TextLibraryService());

            var graphicPosition = new GraphicPosition();

            graphicPosition.X = (first.X);
            graphicPosition.Y = (first.Y);
            graphicPosition.Width = (first.Width);
            graphicPosition.Height = (first.Height);
            graphicPosition.MinWidth = sizeLimit.MinWidth;
            graphicPosition.MaxWidth = sizeLimit.MaxWidth;
            graphicPosition.MinHeight = sizeLimit.MinHeight;
            graphicPosition.MaxHeight = sizeLimit.MaxHeight;

            return graphicPosition;
        }
    }
}
