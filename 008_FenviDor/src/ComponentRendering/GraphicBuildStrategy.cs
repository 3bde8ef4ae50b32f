/*
 * Builds the output text items for a tree of HMI graphic models by sending each model to a build
 * strategy chosen by its runtime type. A static table maps each supported model type to one
 * strategy instance, and every lookup shares that instance. GetStrategyFor does the lookup and
 * returns null for unmapped types. BuildChildGraphics lets a strategy recurse into nested
 * graphics: it resolves a strategy for each child, drops children without one, and joins their
 * items in input order. The group strategy, for example, sorts its children by ZIndex and then
 * passes them through BuildChildGraphics.
 */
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
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchModel), new SwitchTagPropertyProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Window.HmiWindowModel), new WindowItemProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.GroupGraphicModel), new ZIndexGraphicStrategy() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeModel), new SwitchChangeTextBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericCharModel), new NumericCharSegmentProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Graphicses.Scale.ScaleModel), new ScaleDataProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.MovePart.MoveModel), new MoveTagPropertyBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.LocusPart.LocusModel), new LocusTagDataSource() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.PopupWindowModel), new PopupTitleBarProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserModel), new UserRightsBrowserBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.OperateLogPart.OperateLogModel), new OperateLogTextBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataModel), new HistoryDataPartRenderer() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart.AlertAndEventModel), new AlertEventTextRenderer() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.BarPart.BarModel), new BarPartRenderer() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.MeterPart.MeterModel), new MeterLabelBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Graphicses.StaticText.StaticTextModel), new StaticTextDataProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartModel), new TrendChartPartGenerator() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.XYChartPart.XYChartModel), new XYChartLabelProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.DataBlockPart.DataBlockModel), new ScaleLabelProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.SlidingPart.SlidingModel), new SlidingDataProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.SingleSelectorModel), new SingleSelectorItemProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel), new FileBrowserLabelProvider() },
                    // EmptyGraphicDataProvider casts to nothing, so no type keys it here; a graphic without an entry yields nothing, as it would.
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.HelpToolsPart.CalendarAndTimeModel), new CalendarPartRenderer() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel), new DiskCurveLabelProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.RecipePart.RecipeDisplayModel), new RecipeItemBuilder() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.PieChartPart.PieChartModel), new PieChartTextProvider() },
                    { typeof(global::FenviDor.Hmi.Models.Components.Parts.GCodeEditor.GCodeEditorModel), new GraphicFontProvider() },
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
            // One slot for each 7-bit code, 0 through 127.
            var bytes = new byte[128];
            // The counter is a byte, but the loop stops at 128, well below the byte maximum of
            // 255, so it cannot wrap around.
            for (byte i = 0; i < 128; ++i)
            {
                // Each slot holds its own index, so the array lists the codes in ascending order.
                bytes[i] = i;
            }

            // ASCII decoding maps each byte from 0 to 127 to the char with the same value. The
            // result is a 128-character string whose index equals the character code: for example,
            // s[65] is 'A' and s[0] is the NUL control character. A new array and string are built
            // on every call.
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
            // This check comes before GetType, so a null graphic raises an ArgumentNullException
            // naming the parameter instead of a NullReferenceException. Inside BuildChildGraphics,
            // a null child raises this error only when the lazy sequence reaches it.
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }

            // This is the runtime type, not a declared or interface type. The lookup therefore
            // only matches the exact model class: a subclass of a mapped model has no entry of its
            // own and gets null.
            var graphicType = graphic.GetType();
            // The dictionary holds a fixed set of keys and is never written after static
            // initialization, so the key is still present on the indexed read below.
            if (Strategies.ContainsKey(graphicType))
            {
                // The same strategy instance goes to every caller and every graphic of this type,
                // so strategies must not keep per-graphic state between calls.
                return Strategies[graphicType];
            }

            // Null means the graphic produces no output. Callers must check for it;
            // BuildChildGraphics does so by filtering these graphics out.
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
            // The query is deferred, so nothing is built until the result is enumerated, and
            // enumerating it twice builds everything twice. The input order is kept: for an input
            // of A (mapped), B (unmapped), C (mapped), the output is A's items followed by C's
            // items, so a sequence already sorted by ZIndex stays sorted. The SelectMany result
            // selector returns each built item unchanged and drops the pairing. buildContext is
            // passed to every child strategy without a null check here.
            return graphics.Select(n => new { orderedGraphic = n, strategy = GraphicBuildStrategy.GetStrategyFor(n) })
                .Where(a => a.strategy != null).SelectMany(a =>  a.strategy.BuildGraphics(a.orderedGraphic, buildContext), (a, graphic) => graphic );
        }

        #endregion
    }
}
