/*
 * Turns a MoveModel into a MoveRequest for a move part. BuildMoveResult first builds the part
 * position: the stored rectangle shifted by the move size, a location from the indicator, tag and
 * graph properties, and a display condition. It then sets the axis flags and four values resolved
 * from MovePartNormalInfo. GetGraphicPosition copies the model's rectangle and adds size limits
 * taken from the tag property.
 */
using System;
using System.Windows;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.MovePart;
using BuildContexts;

namespace MoveLocation
{
    internal static class MovePartLocationHelper
    {
        public static MoveRequest BuildMoveResult(this MoveModel target, IBuildContext context, Vector movesize)
        {
            try
            {
                var request = new MoveRequest();
                request.PartPosition = target.BuildPartPosition(context, movesize);

                ApplyMoveFlags(target, request);

                // Slots 0 and 1 are written directly, so MoveRequest must already provide at least
                // two entries in both PrimaryValues and SecondaryValues.
                request.PrimaryValues[0] = BindingResolver.GetBoundValue(target.MovePartNormalInfo, context);
                request.PrimaryValues[1] = BindingResolver.ResolveFirstValue(target.MovePartNormalInfo, context);
                request.SecondaryValues[0] = BindingResolver.ResolveSecondValue(target.MovePartNormalInfo, context);
                request.SecondaryValues[1] = BindingResolver.ResolveThirdValue(target.MovePartNormalInfo, context);

                return request;
            }
            catch (Exception)
            {
                BuildErrorInfo customEx = new BuildErrorInfo();
                customEx.AddLocationFrame(target.GetLocationFrame());

                customEx.AddTabItemLocationFrame(MoveLocationTable.MovePartNormalInfo);

                throw customEx;
            }
        }

        private static void ApplyMoveFlags(MoveModel target, MoveRequest request)
        {
            // UseXAxisがtrueの場合
            if (target.MovePartNormalInfo.IsUseXAxis)
            {
                // Flags are ORed in, so bits already set are kept; with both axes on, MoveFlags
                // gains 4096 | 8192 = 12288.
                request.MoveFlags |= 4096u;
            }

            // UseYAxisがtrueの場合
            if (target.MovePartNormalInfo.IsUseYAxis)
            {
                request.MoveFlags |= 8192u;
            }
        }

        /// <summary>
        /// With the default zero vector, the position is the stored rectangle unshifted.
        /// </summary>
        public static PartPositionData BuildPartPosition(this MoveModel target, IBuildContext context, Vector movesize = default(Vector))
        {
            PartPositionData moveInfo = new PartPositionData();

            FenviDor.GraphicsDesign.GraphicPosition graphicPosition = target.GetGraphicPosition(context);

            // GraphicPositionを生成
            moveInfo.Position = GeometryHelper.ApplyMoveSize(graphicPosition, movesize);

            // The location is computed from the unshifted rectangle, not from the moved Position
            // set above.
            moveInfo.Location = LocationProvider.GetLocation(target.IndicatorProperty, target.TagProperty, target.GraphProperty, GeometryHelper.ToRect(graphicPosition), context, null);

            moveInfo.Condition = ConditionFactory.Create(target.DisplaySettings.DisplaySettingInfo, context.Services.LanguageConfig, context.Services.TextLibrary, context.Services.UnitConfig, context.Services.DisplayConfig);

            return moveInfo;
        }

        private static FenviDor.GraphicsDesign.GraphicPosition GetGraphicPosition(this MoveModel target, IBuildContext context)
        {
            // The cast throws if Position is not a GraphicsPositionModel.
            var graphicPosition = (GraphicsPositionModel)target.DisplaySettings.Position;

            IComponentSizeLimt indicatorSettings = ComponentSizeLimtFactory.CreateForTag(target.TagProperty, context.Services.ReadonlyLanguageConfigService, context.Services.ReadonlyTextLibraryService);

            FenviDor.GraphicsDesign.GraphicPosition position = new FenviDor.GraphicsDesign.GraphicPosition();
            position.X = graphicPosition.X;
            position.Y = graphicPosition.Y;
            position.Width = graphicPosition.Width;
            position.Height = graphicPosition.Height;

            // The min and max limits come from the tag-based settings, not from the stored
            // position.
            position.MinWidth = indicatorSettings.MinWidth;
            position.MaxWidth = indicatorSettings.MaxWidth;
            position.MinHeight = indicatorSettings.MinHeight;
            position.MaxHeight = indicatorSettings.MaxHeight;

            return position;
        }
    }
}
