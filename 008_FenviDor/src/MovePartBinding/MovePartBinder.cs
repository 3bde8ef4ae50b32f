/*
 * Turns a move-part model's per-axis settings into runtime binding objects. The Create methods
 * return a single binding to an axis's read address. The Build methods return a BindingSet with
 * flag bits and upper/lower bound entries. ResolveScaleBinding supplies every bound, either as a
 * converted constant or as another address binding. Each public method casts model to
 * MovePartNormalModel and context to BuildContexts.ServiceContainer, so passing any other type
 * throws InvalidCastException.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;

namespace MovePartBinding
{
    internal static class MovePartBinder
    {
        /// <summary>
        /// Binds XReadAddress through the four services held by the context, giving the same kind
        /// of binding that ResolveScaleBinding builds for a variable bound.
        /// </summary>
        public static I9HdLWBuEOFpegLxgii.DataValue CreateXAxisBinding(this object model, object context)
        {
            // When the X axis is off, no services are touched, so the context is not cast and may
            // be anything.
            if (((MovePartNormalModel) model).IsUseXAxis)
            {
                return
                    (I9HdLWBuEOFpegLxgii.DataValue) ColorFactories.BindingFactory.TPL8A4pRay(
                        ((MovePartNormalModel) model).XReadAddress,
                        ((BuildContexts.ServiceContainer) context).Services.ChannelService,
                        ((BuildContexts.ServiceContainer) context).Services.DeviceService,
                        ((BuildContexts.ServiceContainer) context).Services.AddressLabelService,
                        ((BuildContexts.ServiceContainer) context).Services.LicenseService
                        );
            }
            // Callers get null for a disabled axis and must handle it rather than expect an empty
            // binding.
            return null;
        }

        /// <summary>
        /// Mirrors CreateXAxisBinding using IsUseYAxis and YReadAddress.
        /// </summary>
        public static I9HdLWBuEOFpegLxgii.DataValue CreateYAxisBinding(this object model, object context)
        {
            if (((MovePartNormalModel) model).IsUseYAxis)
            {
                return
                    (I9HdLWBuEOFpegLxgii.DataValue) ColorFactories.BindingFactory.TPL8A4pRay(
                        ((MovePartNormalModel) model).YReadAddress,
                        ((BuildContexts.ServiceContainer) context).Services.ChannelService,
                        ((BuildContexts.ServiceContainer) context).Services.DeviceService,
                        ((BuildContexts.ServiceContainer) context).Services.AddressLabelService,
                        ((BuildContexts.ServiceContainer) context).Services.LicenseService
                        );
            }
            return null;
        }

        /// <summary>
        /// Builds in a fixed order: create the set, add the ratio flag and input bounds, add the
        /// reverse flag, then always fill the axis bounds. Slot 0 holds the upper bound and slot 1
        /// the lower.
        /// </summary>
        public static MOsZp18uG2aoUk5Dfrf.BindingSet BuildXAxisBindings(this object model, object context)
        {
            if (((MovePartNormalModel) model).IsUseXAxis)
            {
                MOsZp18uG2aoUk5Dfrf.BindingSet result = new MOsZp18uG2aoUk5Dfrf.BindingSet();
                // Without ratio, Hn2bHNkH7W keeps whatever the BindingSet constructor put there,
                // and bit 8 stays clear.
                if (((MovePartNormalModel) model).IsUseXRatio)
                {
                    // The flag is ORed into any bits already set. For example, with both ratio and
                    // reverse on, the value gains 256 | 512 = 768. The casts and indexing below
                    // throw unless Hn2bHNkH7W holds an object[] with at least two elements.
                    result.lVbbtEO71Q |= (1u << 8);
                    ((object[]) result.Hn2bHNkH7W)[0] = ResolveScaleBinding(
                        ((MovePartNormalModel) model).XInputUpperValueType,
                        ((MovePartNormalModel) model).XReadAddress.DataType,
                        ((MovePartNormalModel) model).XInputUpperConstantValue,
                        ((MovePartNormalModel) model).XInputUpperVariablesValue,
                        context);

                    ((object[]) result.Hn2bHNkH7W)[1] = ResolveScaleBinding(
                        ((MovePartNormalModel) model).XInputLowerValueType,
                        ((MovePartNormalModel) model).XReadAddress.DataType,
                        ((MovePartNormalModel) model).XInputLowerConstantValue,
                        ((MovePartNormalModel) model).XInputLowerVariablesValue,
                        context);
                }

                // Reverse is checked separately from ratio, so bit 9 can be set alone.
                if (((MovePartNormalModel) model).IsUseXReverse)
                {
                    result.lVbbtEO71Q |= (1u << 9);
                }

                ((object[]) result.sqrbqGiAWs)[0] = ResolveScaleBinding(
                    ((MovePartNormalModel) model).XAxisUpperValueType,
                    ((MovePartNormalModel) model).XReadAddress.DataType,
                    ((MovePartNormalModel) model).XAxisUpperConstantValue,
                    ((MovePartNormalModel) model).XAxisUpperVariablesValue,
                    context);

                ((object[]) result.sqrbqGiAWs)[1] = ResolveScaleBinding(
                    ((MovePartNormalModel) model).XAxisLowerValueType,
                    ((MovePartNormalModel) model).XReadAddress.DataType,
                    ((MovePartNormalModel) model).XAxisLowerConstantValue,
                    ((MovePartNormalModel) model).XAxisLowerVariablesValue,
                    context);

                // Both sqrbqGiAWs slots are assigned on every enabled path. Every bound, input or
                // axis, is converted using XReadAddress.DataType.
                return result;
            }

            return null;
        }

        /// <summary>
        /// Mirrors BuildXAxisBindings field for field with the Y settings, using the same bits 8
        /// and 9 and the same slot order.
        /// </summary>
        public static MOsZp18uG2aoUk5Dfrf.BindingSet BuildYAxisBindings(this object model, object context)
        {
            if (((MovePartNormalModel) model).IsUseYAxis)
            {
                MOsZp18uG2aoUk5Dfrf.BindingSet result = new MOsZp18uG2aoUk5Dfrf.BindingSet();
                if (((MovePartNormalModel) model).IsUseYRatio)
                {
                    result.lVbbtEO71Q |= (1u << 8);
                    ((object[]) result.Hn2bHNkH7W)[0] = ResolveScaleBinding(
                        ((MovePartNormalModel) model).YInputUpperValueType,
                        ((MovePartNormalModel) model).YReadAddress.DataType,
                        ((MovePartNormalModel) model).YInputUpperConstantValue,
                        ((MovePartNormalModel) model).YInputUpperVariablesValue,
                        context);

                    ((object[]) result.Hn2bHNkH7W)[1] = ResolveScaleBinding(
                        ((MovePartNormalModel) model).YInputLowerValueType,
                        ((MovePartNormalModel) model).YReadAddress.DataType,
                        ((MovePartNormalModel) model).YInputLowerConstantValue,
                        ((MovePartNormalModel) model).YInputLowerVariablesValue,
                        context);
                }

                if (((MovePartNormalModel) model).IsUseYReverse)
                {
                    result.lVbbtEO71Q |= (1u << 9);
                }

                ((object[]) result.sqrbqGiAWs)[0] = ResolveScaleBinding(
                    ((MovePartNormalModel) model).YAxisUpperValueType,
                    ((MovePartNormalModel) model).YReadAddress.DataType,
                    ((MovePartNormalModel) model).YAxisUpperConstantValue,
                    ((MovePartNormalModel) model).YAxisUpperVariablesValue,
                    context);

                ((object[]) result.sqrbqGiAWs)[1] = ResolveScaleBinding(
                    ((MovePartNormalModel) model).YAxisLowerValueType,
                    ((MovePartNormalModel) model).YReadAddress.DataType,
                    ((MovePartNormalModel) model).YAxisLowerConstantValue,
                    ((MovePartNormalModel) model).YAxisLowerVariablesValue,
                    context);

                return result;
            }

            return null;
        }

        /// <summary>
        /// Resolves one bound from its value type. The unused argument is ignored: constantValue
        /// for Variable, and variableValue and context for Value.
        /// </summary>
        private static object ResolveScaleBinding(ScaleValueType valueType, DataType dataType, object constantValue, object variableValue, object context)
        {
            switch (valueType)
            {
                case ScaleValueType.Value:
                    // Converts the constant using the read address's data type, so the bound is
                    // typed like the value it scales.
                    return k2NQIVfj1eh4ZMrRbo.ValueConverter.Kwp1rg6xyk(dataType, constantValue);
                case ScaleValueType.Variable:
                    // Binds to the variable through the same four services as the axis read
                    // address, which requires context to be a ServiceContainer.
                    return ColorFactories.BindingFactory.TPL8A4pRay(variableValue
                        , ((BuildContexts.ServiceContainer) context).Services.ChannelService
                        , ((BuildContexts.ServiceContainer) context).Services.DeviceService
                        , ((BuildContexts.ServiceContainer) context).Services.AddressLabelService
                        , ((BuildContexts.ServiceContainer) context).Services.LicenseService);

                default:
                    // Any value type other than Value or Variable throws. The message includes the
                    // offending enum value, and the exception propagates out of the Build method,
                    // so no partial BindingSet is returned.
                    throw new InvalidOperationException
                        ("ScaleValueType数据异常" + valueType.ToString());
            }
        }
    }
}
