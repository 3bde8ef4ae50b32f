/*
 * Turns a pipeline component model into the runtime record that drives its flow-block animation.
 * BuildPipelinePart reads the flow-block, display and pipeline sections of the model. It converts
 * sizes and colors into fixed-width integers for the local device, and attaches bindings for
 * position, display settings, speed, trigger conditions and the dynamic graph. GetDirectionCode
 * supplies the low value of a packed flag word, and optional features turn on higher bits of that
 * word. Any failure after the argument checks is reported as a location exception that points at
 * the component's flow-block settings tab.
 */
namespace PipelinePartBuilding
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using ConditionConversion;
    using DeviceRegisterMapping;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.PipelinePart;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.PipelinePart;
    using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
    using FenviDor.Hmi.Models.Components.Parts.PipelinePart.Normal;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
    using FenviDor.Locating;
    using ServiceAccess;

    internal static class PipelinePartBuilder
    {
        /// <summary>
        /// Extension method on PipelineModel; startPoint is handed to the layout builder together
        /// with the display position. The casts below expect the normal-style concrete model for
        /// each section; any other concrete type raises InvalidCastException inside the try and is
        /// rewrapped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static v22DQnKoRScoWh4Hu0H.buqjgxKQQawo49d0djV BuildPipelinePart(
            [NotNull]this PipelineModel obj,
            [NotNull]lyI22noo9JAaBVeBdf.BuildContext buildContext,
            Vector startPoint)
        {
            // These null checks sit outside the try block, so they surface as plain
            // ArgumentNullException rather than as a location exception.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }

            var services = (ServiceLocator)buildContext.Services;

            // The local device supplies the color bits and reverse-color flag used by the fill and
            // border color conversions below; this lookup is also outside the try, so its failures
            // are not rewrapped.
            var localDevice =
                (ILocalDevice)((IReadonlyDeviceService)services.TagStore)
                    .GetLocalDevice();

            try
            {
                var flowBlockSettings = (FlowBlockNormalModel)obj.FlowBlockSettings;
                var displaySettings = (DisplaySettingsWithConditionModel)obj.DisplaySettings;
                var position = displaySettings.Position;
                var pipelineSettings = (PipelineNormalModel)obj.PipelineSettings;

                // rotateFlags starts empty and is placed in the binding set now; the diagonal pipe
                // directions add their rotation bits to it at the end of the method.
                var rotateFlags = new zHD0Hsxdx5UjbWjDJos.RotateFlagSet();

                var bindingSet = new REB1KqKtyYMT9YwX7pC.BindingSet
                                     {
                                         JSbw7Gwqyl =
                                             FqCYpPJhxLZ7nH9pEck.DisplayLayoutBuilder
                                                 .GFTdivrLpO(
                                                     position,
                                                     startPoint),
                                         alkwd7GBue =
                                             qrfwnShVwtkrfas6Tbk.BindingFactory
                                                 .aDlLF6hTtt(
                                                     displaySettings.Settings,
                                                     services.ScreenStore,
                                                     services.TagStore,
                                                     services.AddressLabelService,
                                                     services.ReportStore),
                                         dkfwLcFZn2 = rotateFlags
                                     };

                var payload = new ocJf9YGusHEADOTEpMr.ComponentPayload
                                  {
                                      yOUkth9EpV = bindingSet
                                  };

                // The direction code from GetDirectionCode is the starting value of the packed
                // word ySPF0WlJFS; bits 16 and 31 may be turned on further down.
                var result = new v22DQnKoRScoWh4Hu0H.buqjgxKQQawo49d0djV
                                 {
                                     ySPF0WlJFS =
                                         GetDirectionCode(
                                             flowBlockSettings.FlowBlockDirection),
                                     UOgFe2EJMn = payload
                                 };

                // The fill is converted only when it is enabled; otherwise kDRkNKkZHa keeps
                // whatever the payload was created with.
                if (((GraphicsFillModel)pipelineSettings.Fill).UseFill)
                {
                    payload.kDRkNKkZHa =
                        iAHs74JljHOLXr0xkNT.bII8deJaFoguYyUnHSt
                            .DbEdy1SMVw(
                                pipelineSettings.Fill,
                                localDevice.ColorBits,
                                localDevice.ReverseColor,
                                null);
                }

                var flowArea = (qoupl5Gtd0geDTbq065.DvLBXyG1vcConZNmtV0)result.qobFjdR0wk;

                // Horizontal pipes take the flow block width as the first flow-area value and the
                // flow area width as the second, and use the shape width as the run length.
                // Vertical and diagonal pipes swap the two widths and use the shape height. A
                // direction outside these six cases sets none of the three.
                switch (pipelineSettings.PipeDirection)
                {
                    case PipelineDirectionType.Horizontal:
                        // Convert.ToInt16 throws OverflowException for values outside -32768 to
                        // 32767, which the catch below turns into a location exception.
                        flowArea.lCfE4KrVMQ =
                            Convert.ToInt16(flowBlockSettings.FlowBlockWidth);
                        flowArea.h8UEqCCjg9 =
                            Convert.ToInt16(flowBlockSettings.FlowAreaWidth);
                        // Convert.ToUInt16 rejects negative values as well as values above 65535,
                        // here and in the conversions that follow.
                        result.tFAFaGkgNk =
                            Convert.ToUInt16(((GraphicsPositionBaseModel)position).Width);
                        break;
                    case PipelineDirectionType.Vertical:
                    case PipelineDirectionType.LeftBottom:
                    case PipelineDirectionType.RightBottom:
                    case PipelineDirectionType.LeftTop:
                    case PipelineDirectionType.RightTop:
                        flowArea.lCfE4KrVMQ =
                            Convert.ToInt16(flowBlockSettings.FlowAreaWidth);
                        flowArea.h8UEqCCjg9 =
                            Convert.ToInt16(flowBlockSettings.FlowBlockWidth);
                        result.tFAFaGkgNk =
                            Convert.ToUInt16(((GraphicsPositionBaseModel)position).Height);
                        break;
                }

                result.GtjFSgtO4u =
                    Convert.ToUInt16(flowBlockSettings.FlowAreaLength);

                result.Ub8FhNewgE =
                    Convert.ToUInt16(flowBlockSettings.FlowBlockSpace);

                result.zUMFn9Qwlk =
                    Convert.ToUInt16(pipelineSettings.PipeTickness);

                // The border color is converted with the device's color bits and reverse setting
                // before being stored as an unsigned 32-bit value.
                result.BiQFcRWnkC =
                    Convert.ToUInt32(
                        ColorHelper.ToColor(
                            pipelineSettings.PipeBorderColor,
                            localDevice.ColorBits,
                            localDevice.ReverseColor));

                var graphicses = obj.GraphicsesProperty;

                if (((GraphPropertyModel)graphicses).UseGraph)
                {
                    // The graph helper hands back its result through the callback, which stores it
                    // in uHqFKejALA; the size passed in is taken from the display position.
                    PpdSeYJ2VcgqwKFtuOb.aCqfCiJxWA0ek27MoUy.vjidjINgty(
                        graphicses,
                        GraphicsPositionExtensions.GetSize((IReadonlyGraphicPosition)position),
                        services.LanguageStore,
                        value => result.uHqFKejALA = value);

                    result.G84FYRnd9w =
                        PpdSeYJ2VcgqwKFtuOb.aCqfCiJxWA0ek27MoUy
                            .HccdSnql8Q(graphicses, 0, buildContext);
                }

                var speedType = flowBlockSettings.SpeedTypes;

                // Constant speed stores the converted constant value, and Variable speed stores an
                // address mapped from FlowDirAddress. Any other speed type leaves OcdFsLhZkG
                // unset.
                if (speedType == ValuesType.Constant)
                {
                    result.OcdFsLhZkG =
                        SHbRl8SXlQjEga4hJp.DataValueConverter
                            .y6DoS1q9Xp(flowBlockSettings.ConstantSpeed);
                }
                else if (speedType == ValuesType.Variable)
                {
                    result.OcdFsLhZkG =
                        AddressMapper
                            .Fpn7w7eJ8y(
                                flowBlockSettings.FlowDirAddress,
                                services.ScreenStore,
                                services.TagStore,
                                services.AddressLabelService,
                                services.ReportStore);
                }

                if (flowBlockSettings.IsUseConditionFlow)
                {
                    // Bit 16 is turned on alongside the trigger condition filter. Example:
                    // direction Right (1) with condition flow gives 1 + 65536 = 65537.
                    BitHelper.SetBitOn(ref result.ySPF0WlJFS, 16);

                    result.rt7FlnYLbI = new Dv9QC9y70VK79Xp1AY6.TriggerConditionFilter
                    {
                        Q5PDISQ6Jj =
                            ConditionListExtensions
                                .ToConditionList(
                                    flowBlockSettings.TriggerConditions,
                                    services.ScreenStore,
                                    services.TagStore,
                                    services.AddressLabelService,
                                    services.ReportStore)
                    };
                }

                var dynamicGraph = obj.DynamicGraphInfo;

                if (((DynamicGraphModel)dynamicGraph).UseDynamicGraph)
                {
                    // Bit 31 is turned on alongside the dynamic graph binding. With direction Left
                    // (0) and both options on, the word becomes 65536 + 2147483648 = 2147549184.
                    BitHelper.SetBitOn(ref result.ySPF0WlJFS, 31);

                    // The condition bindings go into the same binding set that already holds the
                    // layout and display bindings.
                    bindingSet.U2PwiD5tXY =
                        CTO1RUhCG1aSKDgs8Q1.ConditionBindingFactory
                            .WClLRQlyqC(
                                dynamicGraph,
                                services.ScreenStore,
                                services.TagStore,
                                services.AddressLabelService,
                                services.ReportStore);
                }

                // Only the four diagonal directions add a value, and it is shifted into bit 16 and
                // above, so this step leaves the lower 16 bits of the flag untouched. Horizontal
                // and vertical pipes add nothing. For LeftBottom, 135u << 16 is 8847360.
                switch (pipelineSettings.PipeDirection)
                {
                    case PipelineDirectionType.LeftBottom:
                        rotateFlags.EJ0eMPydyq |= 135u << 16;
                        break;
                    case PipelineDirectionType.RightBottom:
                        rotateFlags.EJ0eMPydyq |= 45u << 16;
                        break;
                    case PipelineDirectionType.LeftTop:
                        rotateFlags.EJ0eMPydyq |= 225u << 16;
                        break;
                    case PipelineDirectionType.RightTop:
                        rotateFlags.EJ0eMPydyq |= 315u << 16;
                        break;
                }

                return result;
            }
            catch (Exception)
            {
                // Every exception from the body, including cast, overflow and enum errors, is
                // replaced by a location exception that carries the component's location frame and
                // the flow-block settings tab.
                var exception = new zrfGgJ1O8MrBxoo7N0Q.LocationException();

                exception.LGurljfF5l(
                    (ComponentLocationFrame)((ComponentBaseModel)obj).GetLocationFrame());

                exception.RR6rKYb9eR(
                    (TabItemLocationFrame)PipelineLocationTable.FlowBlockSettings);

                throw exception;
            }
        }

        /// <summary>
        /// Maps the four flow block directions to 0 to 3. Any other value throws
        /// InvalidEnumArgumentException, whose message names the enum type and value; since the
        /// call happens inside BuildPipelinePart's try, that error is reported as a location
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetDirectionCode(FlowBlockDirectionType direction)
        {
            switch (direction)
            {
                case FlowBlockDirectionType.Left:
                    return 0;
                case FlowBlockDirectionType.Right:
                    return 1;
                case FlowBlockDirectionType.FrontApart:
                    return 2;
                case FlowBlockDirectionType.BackApart:
                    return 3;
                default:
                    throw new InvalidEnumArgumentException(
                        $"unknown type:{direction.GetType()}.{direction}");
            }
        }
    }
}
