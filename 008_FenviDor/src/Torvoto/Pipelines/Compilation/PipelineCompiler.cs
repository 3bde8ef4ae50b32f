/*
 * Turns a pipeline model into a TCmpPipe build structure for the device. ToStructure first builds
 * the nested graph with its bounds, display condition and an empty rotation, then fills the brush,
 * flow sizes, border, shadow, speed source, condition flow, dynamic graph and rotation angle as
 * each setting asks. The private helper supplies the flow-direction code that starts _pipeFlg, and
 * later steps set bits 16 and 31 on that same flag. Any failure inside the build is replaced by a
 * LocatedBuildException that points at the model and its flow-block tab.
 */
using System;
using System.ComponentModel;
using System.Windows;
using BuildContexts;
using BuildErrors;
using BrushFactories;
using ConditionControlBuild;
using ConditionConversion;
using VarConversion;
using DynamicGraphBuild;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using RectHelpers;
using SwitchShadowBuilding;
using VariableFactories;
using Rect = FenviDor.Build.Common.Structs.Rect;

namespace Torvoto.Pipelines.Compilation
{
    static internal class PipelineCompiler
    {
        /// <summary>
        /// 构造管道结构体
        /// </summary>
        public static TCmpPipe ToStructure([NotNull] this PipelineModel obj,
            [NotNull] BuildContext buildContext, Vector a)
        {
            // 如果对象为空, 抛异常
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            // 如果生成上下文为空, 抛异常
            if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));
            // The device is fetched before the try, so a failure here is not wrapped into a
            // located build exception; its ColorBits drives both the fill brush and the border
            // colour below.
            var device = (ILocalDevice) ((IReadonlyDeviceService) buildContext.Services.GetHmiProjectBuilder())
                .GetLocalDevice();
            // Everything from here on is guarded, so an enum error from the direction helper or an
            // OverflowException from any Convert call ends in the catch below.
            try
            {
                // 初始化结构体
                var structure = new TCmpPipe()
                {
                    _pipeFlg =
                        ConvertFlowBlockDirectionType(obj.FlowBlockSettings.FlowBlockDirection),
                    _graph = new TCloseGraph
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt =
                                (Rect) LayoutExtensions.GetBoundsWithOffset(obj.DisplaySettings.Position, a),
                            _dsp =
                                (CondCtrl) ConditionControlBuilder.BuildEffectiveCondition(
                                    obj.DisplaySettings.Settings,
                                    buildContext.Services.GetTempStore(),
                                    buildContext.Services.GetHmiProjectBuilder(),
                                    buildContext.Services.GetAddressLabelService(),
                                    buildContext.Services.GetRuntimeValueProvider(),
                                    buildContext.Services.GetTagLibraryUpdater()),
                            _rot = new TRotate()
                        },
                    }
                };

                // 填充画刷
                if (obj.PipelineSettings.Fill.UseFill)
                {
                    // _brh is set only when fill is enabled; otherwise it keeps its default value.
                    structure._graph._brh = BrushFactory.CreateFillBrush(obj.PipelineSettings.Fill,
                        device.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), null);
                }

                // 根据管道方向设置水流尺寸与管径
                switch (obj.PipelineSettings.PipeDirection)
                {
                    // For an upward pipe the flow block's width becomes the flow height and the
                    // area width becomes the flow width, and the diameter is the shape's width.
                    case PipelineDirectionType.Up:
                        structure._szFlow._ht = Convert.ToInt16(obj.FlowBlockSettings.FlowBlockWidth);
                        structure._szFlow._wd = Convert.ToInt16(obj.FlowBlockSettings.FlowAreaWidth);
                        structure._diameter = Convert.ToUInt16(obj.DisplaySettings.Position.Width);
                        break;
                    // All these directions swap the two flow sizes relative to Up and take the
                    // diameter from the shape's height. A direction not listed in either case
                    // leaves _szFlow and _diameter at their defaults.
                    case PipelineDirectionType.Left:
                    case PipelineDirectionType.DownToRight:
                    case PipelineDirectionType.RightToDown:
                    case PipelineDirectionType.UpToLeft:
                    case PipelineDirectionType.LocationHorizontal:
                        structure._szFlow._ht = Convert.ToInt16(obj.FlowBlockSettings.FlowAreaWidth);
                        structure._szFlow._wd = Convert.ToInt16(obj.FlowBlockSettings.FlowBlockWidth);
                        structure._diameter = Convert.ToUInt16(obj.DisplaySettings.Position.Height);
                        break;
                }

                // 管道水流部分
                structure._lenFlow = Convert.ToUInt16(obj.FlowBlockSettings.FlowAreaLength);
                // The unsigned conversions here throw on negative or too-large values, which sends
                // the build to the catch.
                structure._spaceFlow = Convert.ToUInt16(obj.FlowBlockSettings.FlowBlockSpace);
                // The border colour is converted with the same colour depth and BGR choice as the
                // fill brush, so both match the current device model.
                structure._frmWid = Convert.ToUInt16(obj.PipelineSettings.PipeTickness);
                structure._frmColor = Convert.ToUInt32(ColorHelper.ToColor(obj.PipelineSettings.PipeBorderColor,
                    device.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));

                // The graph id and shadow are resolved only when a graphic is in use; otherwise
                // _gId and _shd stay at their defaults.
                if (obj.GraphicsesProperty.UseGraph)
                {
                    // The shape's size is passed so the id can be resolved for the pipe's actual
                    // dimensions.
                    structure._gId = SwitchShadowExtensions.ResolveBuildId(obj.GraphicsesProperty,
                        obj.DisplaySettings.Position.GetSize(),
                        buildContext.Services.GetHmiSettingsService());
                    structure._shd = (TShadow) SwitchShadowExtensions.BuildShadow(obj.GraphicsesProperty, 0,
                        buildContext);
                }

                // 流速来源
                switch (obj.FlowBlockSettings.SpeedTypes)
                {
                    // A constant speed is stored directly as a variable built from the integer
                    // value.
                    case ValuesType.Const:
                        structure._read = (Var) ValueConverter2.ToVarFromInt32(obj.FlowBlockSettings.ConstantSpeed);
                        break;
                    // An address speed is read at run time from the configured register, built
                    // with the same services used for the display condition. Any other ValuesType
                    // leaves _read at its default.
                    case ValuesType.Address:
                        structure._read = (Var) RegisterAddressBuilder.BuildAddressVar(
                            obj.FlowBlockSettings.FlowDirAddress,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetRuntimeValueProvider(),
                            buildContext.Services.GetTagLibraryUpdater());
                        break;
                }

                // 条件流动
                if (obj.FlowBlockSettings.IsUseConditionFlow)
                {
                    // Bit 16 of _pipeFlg flags condition flow; it sits above the direction code
                    // from ConvertFlowBlockDirectionType, which only uses the values 0 to 3.
                    BitHelper.SetBitOn(ref structure._pipeFlg, 16);
                    structure._flowCtrl = new CondCtrl
                    {
                        _logic = ConditionConverter.ToCondLogicTable(
                            obj.FlowBlockSettings.TriggerConditions,
                            buildContext.Services.GetTempStore(),
                            buildContext.Services.GetHmiProjectBuilder(),
                            buildContext.Services.GetAddressLabelService(),
                            buildContext.Services.GetRuntimeValueProvider(),
                            buildContext.Services.GetTagLibraryUpdater())
                    };
                }

                // 动态图形
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    // Bit 31 of the same flag marks the dynamic graph, so the direction code,
                    // condition flow and dynamic graph can all be present at once.
                    BitHelper.SetBitOn(ref structure._pipeFlg, 31);
                    structure._graph._graph._dyna = (DynaGraphCtrl) DynamicGraphBuilder.BuildDynamicGraph(
                        obj.DynamicGraphInfo,
                        buildContext.Services.GetTempStore(),
                        buildContext.Services.GetHmiProjectBuilder(),
                        buildContext.Services.GetAddressLabelService(),
                        buildContext.Services.GetRuntimeValueProvider(),
                        buildContext.Services.GetTagLibraryUpdater());
                }

                // 旋转角度
                switch (obj.PipelineSettings.PipeDirection)
                {
                    // The angle is stored in the upper 16 bits of the rotation flag and ORed in,
                    // so the lower bits are kept. For example, DownToRight gives 135 × 65536 =
                    // 8847360. Up, Left and any other direction add no angle.
                    case PipelineDirectionType.DownToRight:
                        structure._graph._graph._rot._flag |= 135u << 16;
                        break;
                    case PipelineDirectionType.RightToDown:
                        structure._graph._graph._rot._flag |= 45u << 16;
                        break;
                    case PipelineDirectionType.UpToLeft:
                        structure._graph._graph._rot._flag |= 225u << 16;
                        break;
                    case PipelineDirectionType.LocationHorizontal:
                        structure._graph._graph._rot._flag |= 315u << 16;
                        break;
                }
                return structure;
            }
            catch (Exception)
            {
                // The original exception is dropped. The new one carries the model's location
                // frame and always points to the flow-block settings tab, whichever step failed.
                var ex1 = new LocatedBuildException();
                ex1.InitializeLocation(obj.GetLocationFrame());
                ex1.SetTabItemLocation(PipelineLocationTable.FlowBlockSettings);
                throw ex1;
            }
        }

        /// <summary>
        /// 转换方向类型。
        /// </summary>
        /// <param name="a">
        /// 方向类型。
        /// </param>
        /// <exception cref="InvalidEnumArgumentException">
        /// 未知的<see cref="FlowBlockDirectionType"/>枚举值。
        /// </exception>
        private static uint ConvertFlowBlockDirectionType(FlowBlockDirectionType a)
        {
            // Each of the four known directions maps to a fixed code from 0 to 3. Any other value
            // throws InvalidEnumArgumentException, and the message names the enum type and value;
            // inside ToStructure this surfaces as the located build exception.
            return a switch
            {
                FlowBlockDirectionType.PipeLeftToRight => (uint)0,
                FlowBlockDirectionType.PipeRightToLeft => (uint)1,
                FlowBlockDirectionType.PipeTopToBottom => (uint)2,
                FlowBlockDirectionType.PipeBottomToTop => (uint)3,
                _ => throw new InvalidEnumArgumentException($"unknown type:{a.GetType()}.{a}")
            };
        }
    }
}
