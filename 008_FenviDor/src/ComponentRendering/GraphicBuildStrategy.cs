namespace ComponentRendering
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components;

    using FontItems;
    using BuildContexts;
    using MetadataResolution;
    using ZIndexOrdering;
    using Hmi.SwitchTagBridge;
    using HmiWindowItems;
    using SwitchChangeTexts;
    using NumericCharPartProviders;
    using ScaleGraphicData;
    using MoveTags;
    using Locus.Behaviors;
    using PopupTitleBar;
    using App.UserRightsBrowser;
    using OperateLogTexts;
    using HistoryDataExport;
    using AlertEventRendering;
    using App.Graphics.BarParts;
    using MeterLabels;
    using StaticTextGraphicData;
    using TrendChartParts;
    using XYChartLabels;
    using DataBlockScaleHelpers;
    using SlidingGraphicData;
    using SingleSelectorData;
    using FileBrowserRendering;
    using EmptyGraphicDataSources;
    using App.Graphics.CalendarParts;
    using DiskCurveRendering;
    using RecipeDisplayBuilders;
    using PieChartParts;
    using GraphicFontSequences;
    #endregion

    /// <summary>
    /// The base of the strategies that build the output items of a graphic.
    /// </summary>
    internal abstract class GraphicBuildStrategy
    {
        #region Static Fields

        /// <summary>
        /// The strategies by graphic type.
        /// </summary>
        private static readonly Dictionary<Type, GraphicBuildStrategy> Strategies = new Dictionary
            <Type, GraphicBuildStrategy>
                {
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777687)), new SwitchTagPropertyProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777615)), new WindowItemProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777619)), new ZIndexGraphicStrategy() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777699)), new SwitchChangeTextBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777420)), new NumericCharSegmentProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777692)), new ScaleDataProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777691)), new MoveTagPropertyBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777693)), new LocusTagDataSource() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777694)), new PopupTitleBarProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777697)), new UserRightsBrowserBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777696)), new OperateLogTextBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777689)), new HistoryDataPartRenderer() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777695)), new AlertEventTextRenderer() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777688)), new BarPartRenderer() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777690)), new MeterLabelBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777686)), new StaticTextDataProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777700)), new TrendChartPartGenerator() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777701)), new XYChartLabelProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777702)), new ScaleLabelProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777703)), new SlidingDataProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777704)), new SingleSelectorItemProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777705)), new FileBrowserLabelProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777707)), new EmptyGraphicDataProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777711)), new CalendarPartRenderer() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777710)), new DiskCurveLabelProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777714)), new RecipeItemBuilder() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777717)), new PieChartTextProvider() },
                    { Type.GetTypeFromHandle(MetadataTokenResolver.GetTypeHandle(16777719)), new GraphicFontProvider() },
                };
        #endregion

        #region Methods

        /// <summary>
        /// Builds the output items of a graphic.
        /// </summary>
        /// <param name="graphic">
        /// The graphic.
        /// </param>
        /// <param name="buildContext">
        /// The build context.
        /// </param>
        /// <returns>
        /// The built items.
        /// </returns>
        [NotNull]
        public abstract IEnumerable<FontText> BuildGraphics(
            [NotNull] IGraphicModel graphic, [NotNull] IBuildContext buildContext);

        /// <summary>
        /// Gets the 128 ASCII characters in code order.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetAsciiCharset()
        {
            // One slot per code point 0 through 127, so the result always has exactly 128
            // characters.
            var bytes = new byte[128];
            // The bound stays below byte's maximum of 255, so the byte counter cannot wrap around
            // and the loop ends after index 127.
            for (byte i = 0; i < 128; ++i)
            {
                // Each byte holds its own index, so character n of the string is the character
                // whose code is n.
                bytes[i] = i;
            }

            // Every value here is in ASCII's 7-bit range, so each byte decodes to one character
            // with none replaced, and control characters are kept.
            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// Gets the strategy for the type of a graphic.
        /// </summary>
        /// <param name="graphic">
        /// The graphic.
        /// </param>
        /// <returns>
        /// The <see cref="GraphicBuildStrategy"/>, or null if the type has none.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The graphic is null.
        /// </exception>
        [CanBeNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicBuildStrategy GetStrategyFor([NotNull] IGraphicModel graphic)
        {
            // Checked before the lookup because GetType on a null reference would throw a
            // NullReferenceException instead of naming the argument.
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }

            // The lookup uses the exact runtime type, so a subclass of a registered type finds no
            // strategy unless it is registered itself.
            var graphicType = graphic.GetType();
            // An unregistered type gives null instead of throwing, so callers can skip graphics
            // that have no builder.
            if (Strategies.ContainsKey(graphicType))
            {
                // The same shared instance is returned for every graphic of a type, so a strategy
                // must keep no per-graphic state between calls.
                return Strategies[graphicType];
            }

            // Callers must check for null; BuildChildGraphics drops such graphics without
            // producing any output for them.
            return null;
        }

        /// <summary>
        /// Builds the output items of the graphics that have a strategy.
        /// </summary>
        /// <param name="graphics">
        /// The graphics.
        /// </param>
        /// <param name="buildContext">
        /// The build context.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        [NotNull]
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected IEnumerable<FontText> BuildChildGraphics([NotNull]IEnumerable<IGraphicModel> graphics, IBuildContext buildContext)
        {
            // Children come out in the order of the input sequence, with each child's items kept
            // together, so callers set the output order by ordering the input. The query is lazy:
            // strategies are looked up and run only when the result is enumerated, and again on
            // every enumeration.
            return graphics.Select(n => new { orderedGraphic = n, strategy = GraphicBuildStrategy.GetStrategyFor(n) })
                .Where(a => a.strategy != null).SelectMany(a =>  a.strategy.BuildGraphics(a.orderedGraphic, buildContext), (a, graphic) => graphic );
        }

        #endregion
    }
}
