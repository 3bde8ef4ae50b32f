/*
 * Converts an XY chart model into the ChartSeriesData used for building, as an extension on an
 * untyped chart and build context. ToChartPartData reads the mode, the data point, an optional
 * clean-control address, the channels and the scale range. It leaves the control state to
 * CreateControlState, which gathers the position, scale tag, condition, expression, an optional
 * pause address and optional output settings. Any failure during conversion is rethrown as a
 * location exception that points at the chart's normal-info tab.
 */
using System;
using System.Windows;
using BindingHelpers;
using ChannelHelpers;
using ChartModels;
using ControlModels;
using DataTypeHelpers;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
using LocationState;
using ConditionControls;
using OutputHelpers;
using PositionHelpers;
using RegisterAddressing;
using ScaleHelpers;
using ServiceHost;
using ValueHelpers;

namespace ChartPartBinding
{
    /// <summary>
    /// 座標軸・折れ線グラフコンポーネント用（読み取り（製品向け）のみ）
    /// </summary>
    internal static class XYChartDataMapper
    {
        /// <summary>
        /// モデルをビルド用データに変換
        /// </summary>
        public static ChartSeriesData ToChartPartData(this object chart, object buildContext, Vector dragOffset = default(Vector))
        {
            // Both casts and every read below are inside this try, so any failure surfaces as a
            // located error rather than the raw exception.
            try
            {
                var model = (XYChartModel)chart;
                var context = (BuildContext)buildContext;
                var normal = model.NormalInfo;
                var services = context.Services;

                // ModeIndex and Mode both come from the same mode box, one read as an unsigned
                // index and one resolved against the context; the data point is read as UInt16
                // through the four service bindings.
                var data = new ChartSeriesData
                {
                    ControlState = CreateControlState(model, context, dragOffset),
                    ModeIndex = ValueReader.ReadUnsigned(normal.ModeBoxInfo),
                    Mode = ValueReader.ReadValue(normal.ModeBoxInfo, context),
                    DataPoint = DataValueReader.Read(
                        normal.DataPoint,
                        DataType.UInt16,
                        services.FirstBinding,
                        services.SecondBinding,
                        services.ThirdBinding,
                        services.FourthBinding)
                };
                // The clean-control address is built only when clean control is enabled; otherwise
                // it stays null.
                data.CleanAddress = normal.UseCleanControl
                    ? AddressRegisterBuilder.Build(
                        normal.CleanControlAddress,
                        services.FirstBinding,
                        services.SecondBinding,
                        services.ThirdBinding,
                        services.FourthBinding)
                    : null;
                data.Channels = ChannelReader.ReadChannels(model.ChannelInfo, context);
                data.ChannelOptions = ChannelReader.ReadOptions(model.ChannelInfo, context);
                // Index 0 of ScaleRange holds the scale minimum and index 1 holds the maximum.
                data.ScaleRange[0] = ScaleReader.ReadMin(model.ScaleInfo, context);
                data.ScaleRange[1] = ScaleReader.ReadMax(model.ScaleInfo, context);
                return data;
            }
            catch (Exception)
            {
                // The thrown error carries the chart's location frame plus the normal-info tab
                // frame.
                var error = new ComponentLocationException();
                error.SetComponentFrame(((ComponentBaseModel)chart).GetLocationFrame());
                error.SetTabItemFrame(XYChartLocationTable.NormalInfo);
                throw error;
            }
        }

        /// <summary>
        /// コントロールの状態を作成
        /// </summary>
        private static ControlStateData CreateControlState(XYChartModel model, BuildContext context, Vector dragOffset)
        {
            var normal = model.NormalInfo;
            var state = new ControlStateData();
            // UsePauseControl sets both flag bit 18 and the pause address below, so the two are
            // set together or not at all.
            if (normal.UsePauseControl)
            {
                BitHelper.SetBitOn(ref state.Flags, 18);
            }
            // With the default argument the drag offset is the zero vector.
            state.Position = PositionHelper.Offset(model.DisplaySettings.Position, dragOffset);
            state.ScaleTag = ScaleReader.ReadTag(model.ScaleInfo, context);
            state.Condition = BindingReader.ReadCondition(normal, context);

            var settings = model.DisplaySettings.Settings;
            var services = context.Services;
            state.Expression = ExpressionBuilder.BuildIfEffective(
                settings,
                services.FirstBinding,
                services.SecondBinding,
                services.ThirdBinding,
                services.FourthBinding);
            state.PauseAddress = normal.UsePauseControl
                ? AddressRegisterBuilder.Build(
                    normal.PauseControlAddress,
                    services.FirstBinding,
                    services.SecondBinding,
                    services.ThirdBinding,
                    services.FourthBinding)
                : null;

            // Output is mapped only when output is allowed, the settings object exists and output
            // is on; the null check must come before UseOutput is read. Otherwise bit 30 stays
            // clear and Output keeps its default.
            if (settings.CanOutputSettings && settings.OutputSettings != null && settings.OutputSettings.UseOutput)
            {
                BitHelper.SetBitOn(ref state.Flags, 30);
                state.Output = OutputSettingsMapper.Map(settings.OutputSettings, context);
            }
            return state;
        }
    }
}
