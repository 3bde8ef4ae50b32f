/*
 * Holds one fixed table that maps each graphic model class to the binder for that class, and
 * builds it only on first use. The using aliases give each model class the name the table uses,
 * and each of those classes is used as a key once. Because the binders are created once and
 * stored, every caller gets the same binder object for a given model type. GetBinders is the only
 * way to reach the table, and it hands out that one shared dictionary.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    #region

    using System;
    using System.Collections.Generic;

    using AlertAndEventBinding;

    using App.DiskCurveBinders;

    using BarBinding;

    using DataBlockBinding;

    using ElbowBinders;

    using FenviDor.GraphicsDesigner.Extensions;

    using HistoryDataBinding;

    using MeterBinders;

    using MoveBinders;

    using NumericCharBinding;

    using OperateLogBinders;

    using PieChartBinders;

    using PipelineBinders;

    using RecipeDisplayBinding;

    using ScaleBinders;

    using SingleSelectorBinding;

    using SlidingBinders;

    using StaticPictureBinding;

    using StaticTextBinders;

    using SwitchBinding;

    using SwitchChangeBindings;

    using TableBinders;

    using TrendChartBinding;

    using UserRightsBrowserBinders;

    using XYChartBinding;

    // The model types the binders bind (each binder's ProjectViewBinderBase<TModel, TView>), under the names this table uses.
    using SwitchGraphics = FenviDor.Components.Parts.SwitchPart.SwitchInfo;
    using NumericCharGraphics = FenviDor.Components.Parts.NumericCharPart.NumericCharInfo;
    using ProjectViewGraphics = FenviDor.Components.Graphicses.StaticPictureInfo;
    using BarGraphics = FenviDor.Components.Parts.BarPart.BarInfo;
    using MeterGraphics = FenviDor.Components.Parts.MeterPart.MeterInfo;
    using TableGraphics = FenviDor.Components.Graphicses.TableInfo;
    using StaticTextGraphics = FenviDor.Components.Graphicses.StaticTextInfo;
    using ScaleGraphics = FenviDor.Components.Graphicses.ScaleInfo;
    using SwitchChangeGraphics = FenviDor.Components.Parts.SwitchChangePart.SwitchChangeInfo;
    using TrendChartGraphics = FenviDor.Components.Parts.TrendChartPart.TrendChartInfo;
    using XYChartGraphics = FenviDor.Components.Parts.XYChartPart.XYChartInfo;
    using DataBlockGraphics = FenviDor.Components.Parts.DataBlockPart.DataBlockInfo;
    using AlertAndEventGraphics = FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventInfo;
    using HistoryDataGraphics = FenviDor.Components.Parts.HistoryDataPart.HistoryDataInfo;
    using SingleSelectorGraphics = FenviDor.Components.Parts.SingleSelectorPart.SingleSelectorInfo;
    using SlidingGraphics = FenviDor.Components.Parts.SlidingPart.SlidingInfo;
    using MoveGraphics = FenviDor.Components.Parts.MovePart.MoveInfo;
    using PipelineGraphics = FenviDor.Components.Parts.PipelinePart.PipelineInfo;
    using ElbowGraphics = FenviDor.Components.Parts.ElbowPart.ElbowComponentInfo;
    using CalendarAndTimeGraphics = FenviDor.Components.Parts.HelpToolsPart.CalendarAndTimeInfo;
    using UserRightsBrowserGraphics = FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsBrowserInfo;
    using OperateLogGraphics = FenviDor.Components.Parts.OperateLogPart.OperateLogInfo;
    using QRCodeGraphics = FenviDor.Components.Parts.QRCodePart.QRCodeInfo;
    using DiskCurveGraphics = FenviDor.Components.Parts.DiskCurvePart.DiskCurveInfo;
    using RecipeDisplayGraphics = FenviDor.Components.Parts.RecipePart.RecipeDisplayInfo;
    using PieChartGraphics = FenviDor.Components.Parts.PieChartPart.PieChartInfo;

    #endregion

    /// <summary>
    ///     视图绑定器集合
    /// </summary>
    public static class ProjectViewBinders
    {
        /// <summary>
        /// The Lazy wrapper runs this initializer the first time Value is read. In its default
        /// thread-safe mode only one thread runs it, and every thread then sees the same
        /// dictionary. Each key is the exact runtime type of a model, such as the StaticPictureInfo
        /// class under the alias ProjectViewGraphics. A lookup with a subclass or some other type
        /// finds no entry. A key repeated in this list makes the initializer throw on first access,
        /// and Lazy caches that exception, so every later call to GetBinders throws as well. Any
        /// state a binder keeps is shared by all graphics of its type.
        /// </summary>
        private static readonly Lazy<Dictionary<Type, IProjectViewBinder>> BindInstance =
            new Lazy<Dictionary<Type, IProjectViewBinder>>(
                () => new Dictionary<Type, IProjectViewBinder>
                          {
                              { typeof(SwitchGraphics), new SwitchBinder() },
                              { typeof(NumericCharGraphics), new NumericCharBinder() },
                              { typeof(ProjectViewGraphics), new ProjectViewBinder() },
                              { typeof(BarGraphics), new BarProjectViewBinder() },
                              { typeof(MeterGraphics), new MeterProjectViewBinder() },
                              { typeof(TableGraphics), new TableProjectViewBinder() },
                              { typeof(StaticTextGraphics), new StaticTextProjectBinder() },
                              { typeof(ScaleGraphics), new ScaleProjectBinder() },
                              { typeof(SwitchChangeGraphics), new SwitchChangeProjectBinder() },
                              { typeof(TrendChartGraphics), new TrendChartProjectViewBinder() },
                              { typeof(XYChartGraphics), new XYChartProjectViewBinder() },
                              { typeof(DataBlockGraphics), new DataBlockBinder() },
                              { typeof(AlertAndEventGraphics), new AlertAndEventBinder() },
                              { typeof(HistoryDataGraphics), new HistoryDataBinder() },
                              { typeof(SingleSelectorGraphics), new SingleSelectorBinder() },
                              { typeof(SlidingGraphics), new SlidingBinder() },
                              { typeof(MoveGraphics), new MoveBinder() },
                              { typeof(PipelineGraphics), new PipelineBinder() },
                              { typeof(ElbowGraphics), new ElbowBinder() },
                              { typeof(CalendarAndTimeGraphics), new Components.CalendarAndTimeBinder() },
                              { typeof(UserRightsBrowserGraphics), new UserRightsBrowserBinder() },
                              { typeof(OperateLogGraphics), new OperateLogBinder() },
                              { typeof(QRCodeGraphics), new Components.QRCodeBinder() },
                              { typeof(DiskCurveGraphics), new DiskCurveBinder() },
                              { typeof(RecipeDisplayGraphics), new RecipeDisplayBinder() },
                              { typeof(PieChartGraphics), new PieChartBinder() }
                          });

        /// <summary>
        /// Returns the dictionary itself, not a copy. A caller that adds or removes entries changes
        /// the table for every later caller.
        /// </summary>
        public static Dictionary<Type, IProjectViewBinder> GetBinders()
        {
            // The first call here builds every binder in the table. Later calls only return the
            // stored dictionary.
            return BindInstance.Value;
        }
    }
}
