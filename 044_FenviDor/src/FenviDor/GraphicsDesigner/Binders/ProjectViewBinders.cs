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

    using ProjectViewBinders2;

    using RecipeDisplayBinding;

    using ScaleBinders;

    using SingleSelectorBinding;

    using SlidingBinders;

    using StaticTextBinders;

    using SwitchBinding;

    using SwitchChangeBindings;

    using TableBinders;

    using TrendChartBinding;

    using UserRightsBrowserBinders;

    using XYChartBinding2;

    #endregion

    /// <summary>
    ///     视图绑定器集合
    /// </summary>
    public static class ProjectViewBinders
    {
        /// <summary>
        /// Built on first use through Lazy, which by default is thread-safe and runs the
        /// initializer once, so every caller shares one binder per graphic type. A type listed
        /// twice would make the initializer throw, and Lazy would then rethrow that exception on
        /// every later access.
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
        /// Returns the shared dictionary itself, not a copy, so changes made by a caller are seen
        /// by all later callers.
        /// </summary>
        public static Dictionary<Type, IProjectViewBinder> GetBinders()
        {
            return BindInstance.Value;
        }
    }
}
