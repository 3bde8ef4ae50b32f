/*
 * Converts a pipeline HMI model into the TCmpPipe build structure. It fills in geometry, colors,
 * flow animation, condition control, dynamic graph and elbow rotation, taking values from the
 * model's settings and from the build context's services. BuildPipeStruct is an extension method
 * that builds the whole object inside one try block. ToDirectionCode supplies the flow direction
 * code that seeds the pipe flag word, and later steps set extra bits in that word. Any exception
 * thrown while building is replaced by a LocationFrames exception that points at the component and
 * its flow-block settings tab.
 */
using System;
using System.ComponentModel;
using System.Windows;
using AddressCompiler;
using BuildContexts;
using ConditionControls;
using ConditionFactory;
using DynaGraphs;
using Torvoto.Annotations;
using Torvoto.Encoding.Conversion;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
using GraphicsFillBrushes;
using GraphicsLayout;
using LocationState;
using SwitchGraphShadow;

namespace PipelineBuild
{
    internal static class PipelineBuilder
    {
        /// <summary>
        /// パイプを作成します。
        /// </summary>
        /// <returns>
        ///		<see cref="TCmpPipe"/>
        /// </returns>
        public static TCmpPipe BuildPipeStruct([NotNull] this PipelineModel obj, [NotNull] IBuildContext buildContext, Vector vector)
        {
            // These checks run before the try, so a null model or context reaches the caller as
            // ArgumentNullException and is not turned into a location frame.
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // The device is fetched outside the try, so a failure here is not wrapped. Its
            // ColorBits drive both the fill brush and the border color conversion below.
            var device = buildContext.Services.HmiProjectService().GetLocalDevice();
            try
            {
                // The flag word starts as the flow direction code (0 to 3), and bits 16 and 31 are
                // set on top of it later, so this initializer has to come first. The bounds are
                // the model position shifted by vector. The rotation object starts at its default
                // so the elbow step can OR the angle into its flag.
                var cmpPart = new TCmpPipe
                {
                    _pipeFlg = ToDirectionCode(obj.FlowBlockSettings.FlowBlockDirection),
                    //Rect
                    _graph = new TCloseGraph()
                    {
                        _graph = new TCmpGraph()
                        {
                            _rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, vector),
                            _dsp = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings,
                                            buildContext.Services.RegisterTableService(),
                                            buildContext.Services.HmiProjectService(),
                                            buildContext.Services.AddressLabelService(),
                                            buildContext.Services.DeviceTagLibraryService(),
                                            buildContext.Services.SessionCache()),
                            _rot = new TRotate()
                        }
                    }
                };

                //フロー色
                if (obj.PipelineSettings.Fill.UseFill)
                    cmpPart._graph._brh = BrushConverter.CreateBuildBrush(obj.PipelineSettings.Fill, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel(), null);

                //パイプの向き
                switch (obj.PipelineSettings.PipeDirection)
                {
                    case PipelineDirectionType.Vertical:
                        // A vertical pipe takes the flow block width as the block height and the
                        // flow area width as the block width. Its diameter comes from the position
                        // width, so a pipe 20 wide gets diameter 20. Convert.ToInt16 and ToUInt16
                        // throw OverflowException for values out of range, including negatives for
                        // the unsigned fields, and the catch below turns that into a location
                        // frame.
                        cmpPart._szFlow._ht = Convert.ToInt16(obj.FlowBlockSettings.FlowBlockWidth);
                        cmpPart._szFlow._wd = Convert.ToInt16(obj.FlowBlockSettings.FlowAreaWidth);
                        cmpPart._diameter = Convert.ToUInt16(obj.DisplaySettings.Position.Width);
                        break;

                    case PipelineDirectionType.Horizontal:
                    case PipelineDirectionType.UpperLeft:
                    case PipelineDirectionType.UpperRight:
                    case PipelineDirectionType.BottomRight:
                    case PipelineDirectionType.BottomLeft:
                        // Horizontal pipes and all four elbows swap the two flow sizes and take
                        // the diameter from the position height instead. A direction matching
                        // neither branch leaves the sizes and diameter at their defaults.
                        cmpPart._szFlow._ht = Convert.ToInt16(obj.FlowBlockSettings.FlowAreaWidth);
                        cmpPart._szFlow._wd = Convert.ToInt16(obj.FlowBlockSettings.FlowBlockWidth);
                        cmpPart._diameter = Convert.ToUInt16(obj.DisplaySettings.Position.Height);
                        break;
                }
                cmpPart._lenFlow = Convert.ToUInt16(obj.FlowBlockSettings.FlowAreaLength);
                cmpPart._spaceFlow = Convert.ToUInt16(obj.FlowBlockSettings.FlowBlockSpace);

                //パイプ地本体
                cmpPart._frmWid = Convert.ToUInt16(obj.PipelineSettings.PipeTickness);
                cmpPart._frmColor = Torvoto.Presentation.ColorHelper.ToColor(obj.PipelineSettings.PipeBorderColor, device.ColorBits, BuildService.Instance.UseBgrForCurrentModel());

                if (obj.GraphicsesProperty.UseGraph)
                {
                    cmpPart._gId = GraphShadowExtensions.ResolveBuildId(obj.GraphicsesProperty, obj.DisplaySettings.Position.GetSize(), buildContext.Services.MacroManager());
                    cmpPart._shd = GraphShadowExtensions.ComputeShadow(obj.GraphicsesProperty, 0, buildContext);
                }

                //流れの表示
                switch (obj.FlowBlockSettings.SpeedTypes)
                {
                    //固定速度
                    case ValuesType.Constant:
                        // A constant speed is stored as a variable value. If SpeedTypes is neither
                        // Constant nor Variables, _read keeps its default.
                        cmpPart._read = VarFactory.IntToVar(obj.FlowBlockSettings.ConstantSpeed);
                        break;
                    //速度アドレス指定
                    case ValuesType.Variables:
                        // With address-based speed, _read is compiled from FlowDirAddress through
                        // the same five services used for the display condition.
                        cmpPart._read = RegisterCompiler.BuildAddressValue(obj.FlowBlockSettings.FlowDirAddress,
                            buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(),
                            buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                        break;
                }

                //条件による流れの制御
                if (obj.FlowBlockSettings.IsUseConditionFlow)
                {
                    // Bit 16 of the flag word marks that the flow is gated by the trigger
                    // conditions compiled into _flowCtrl.
                    Torvoto.BitHelper.SetBitOn(ref cmpPart._pipeFlg, 16);
                    var tc = obj.FlowBlockSettings.TriggerConditions;
                    cmpPart._flowCtrl = new CondCtrl()
                    {
                        _logic = ConditionLogicExtensions.ToCondLogicOffsTab(tc, buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(),
                            buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache()),
                    };
                }

                //dynamic graph
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    // Bit 31 marks the dynamic graph. Its data is attached to the inner graph
                    // rather than to the pipe itself.
                    Torvoto.BitHelper.SetBitOn(ref cmpPart._pipeFlg, 31);
                    cmpPart._graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(obj.DynamicGraphInfo,
                        buildContext.Services.RegisterTableService(), buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(),
                        buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache());
                }

                //角の回転
                switch (obj.PipelineSettings.PipeDirection)
                {
                    // The elbow angle is ORed into the upper 16 bits of the rotate flag, so a
                    // UpperLeft elbow adds 135 << 16 = 8847360. Straight and vertical pipes leave
                    // the flag at its default.
                    case PipelineDirectionType.UpperLeft:
                        cmpPart._graph._graph._rot._flag |= 135u << 16;
                        break;
                    // For the other elbows, UpperRight adds 45 << 16 = 2949120, BottomRight adds
                    // 225 << 16 = 14745600, and BottomLeft adds 315 << 16 = 20643840.
                    case PipelineDirectionType.UpperRight:
                        cmpPart._graph._graph._rot._flag |= 45u << 16;
                        break;
                    case PipelineDirectionType.BottomRight:
                        cmpPart._graph._graph._rot._flag |= 225u << 16;
                        break;
                    case PipelineDirectionType.BottomLeft:
                        cmpPart._graph._graph._rot._flag |= 315u << 16;
                        break;
                }
                return cmpPart;
            }catch (Exception)
            { 
                // Whichever step failed, the frame always points to the FlowBlockSettings tab. It
                // carries only the component location and that tab.
                var locationFrame = new LocationFrames();
                locationFrame.ComponentLocationFrame = obj.GetLocationFrame();
                locationFrame.TabItemLocationFrame = PipelineLocationTable.FlowBlockSettings;
                throw locationFrame;
            }
        }

        /// <summary>
        /// Maps the four flow directions to the codes 0 to 3 that form the low bits of _pipeFlg.
        /// Any other value throws InvalidEnumArgumentException, and inside BuildPipeStruct that
        /// exception becomes a location frame.
        /// </summary>
        private static uint ToDirectionCode(FlowBlockDirectionType direction)
        {
            switch (direction)
            {
                case FlowBlockDirectionType.Right:
                    return 0u;
                case FlowBlockDirectionType.Down:
                    return 1u;
                case FlowBlockDirectionType.Left:
                    return 2u;
                case FlowBlockDirectionType.Up:
                    return 3u;
                default:
                    throw new InvalidEnumArgumentException(string.Format("unknown type:{0}.{1}", direction.GetType(), direction));
            }
        }
    }
}
