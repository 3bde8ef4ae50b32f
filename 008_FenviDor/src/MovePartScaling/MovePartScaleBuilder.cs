/*
 * Turns a move-part model's axis settings into runtime variables and scale-limit records for the
 * build. The two axis resolvers and the two limit builders cast their untyped arguments to the
 * move-part model and the build context, and return null when their axis is switched off. Each
 * limit value comes from CalculateVar, which either converts a constant to the axis read address's
 * data type or resolves a variable address through the context's services. The X path reads only
 * X-prefixed settings, and the Y path only Y-prefixed ones.
 */
using System;
using BuildContexts;
using VarConversion;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;
using VariableFactories;

namespace MovePartScaling
{
    internal static class MovePartScaleBuilder
    {
        /// <summary>
        /// Resolves the X read address through the build context's services. self must be a
        /// MovePartNormalModel and data a BuildContext, or the casts throw.
        /// </summary>
        public static Var ResolveXAxisVar(this object self, object data)
        {
            MovePartNormalModel m = (MovePartNormalModel)self;
            if (m.IsUseXAxis)
            {
                var services = ((BuildContext)data).Services;
                return RegisterAddressBuilder.CalculateVarValue(m.XReadAddress, services.GetTempStore(),
                    services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetVariables(),
                    services.GetTagLibraryUpdater());
            }

            // A disabled X axis yields no variable rather than an error, so callers must handle
            // null.
            return null;
        }

        public static Var ResolveYAxisVar(this object self, object data)
        {
            MovePartNormalModel m = (MovePartNormalModel)self;
            if (m.IsUseYAxis)
            {
                var services = ((BuildContext)data).Services;
                return RegisterAddressBuilder.CalculateVarValue(m.YReadAddress, services.GetTempStore(),
                    services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetVariables(),
                    services.GetTagLibraryUpdater());
            }

            return null;
        }

        /// <summary>
        /// Builds the X-axis limit record. _sclLmt (upper at index 0, lower at 1) is filled only
        /// when ratio scaling is on and otherwise keeps whatever a fresh ScaleLmt holds. _objLmt is
        /// filled whenever the X axis is used.
        /// </summary>
        public static ScaleLmt BuildScaleLimit(this object self, object data)
        {
            MovePartNormalModel m = (MovePartNormalModel)self;
            if (!m.IsUseXAxis)
                return null;

            ScaleLmt lmt = new ScaleLmt();
            if (m.IsUseXRatio)
            {
                // Bit 0x100 is set together with the input range below, and 0x200 with reversal.
                // Both can be set, giving 0x300.
                lmt._flag |= 0x100;
                lmt._sclLmt[0] = CalculateVar(m.XInputUpperValueType,
                    m.XReadAddress.DataType,
                    m.XInputUpperConstantValue,
                    m.XInputUpperVariablesValue,
                    data);
                lmt._sclLmt[1] = CalculateVar(m.XInputLowerValueType,
                    m.XReadAddress.DataType,
                    m.XInputLowerConstantValue,
                    m.XInputLowerVariablesValue,
                    data);
            }

            if (m.IsUseXReverse)
                lmt._flag |= 0x200;

            // Both object limits take the X read address's data type, so a constant such as 100
            // becomes a Var of the same type as the value being read.
            lmt._objLmt[0] = CalculateVar(m.XAxisUpperValueType,
                m.XReadAddress.DataType,
                m.XAxisUpperConstantValue,
                m.XAxisUpperVariablesValue,
                data);
            lmt._objLmt[1] = CalculateVar(m.XAxisLowerValueType,
                m.XReadAddress.DataType,
                m.XAxisLowerConstantValue,
                m.XAxisLowerVariablesValue,
                data);

            return lmt;
        }

        /// <summary>
        /// Mirrors BuildScaleLimit but reads only Y-axis settings and the Y read address. It
        /// returns null when the Y axis is unused.
        /// </summary>
        public static ScaleLmt BuildScaleLimitByState(this object self, object data)
        {
            MovePartNormalModel m = (MovePartNormalModel)self;
            if (!m.IsUseYAxis)
                return null;

            ScaleLmt lmt = new ScaleLmt();
            if (m.IsUseYRatio)
            {
                lmt._flag |= 0x100;
                lmt._sclLmt[0] = CalculateVar(m.YInputUpperValueType,
                    m.YReadAddress.DataType,
                    m.YInputUpperConstantValue,
                    m.YInputUpperVariablesValue,
                    data);
                lmt._sclLmt[1] = CalculateVar(m.YInputLowerValueType,
                    m.YReadAddress.DataType,
                    m.YInputLowerConstantValue,
                    m.YInputLowerVariablesValue,
                    data);
            }

            if (m.IsUseYReverse)
                lmt._flag |= 0x200;

            lmt._objLmt[0] = CalculateVar(m.YAxisUpperValueType,
                m.YReadAddress.DataType,
                m.YAxisUpperConstantValue,
                m.YAxisUpperVariablesValue,
                data);
            lmt._objLmt[1] = CalculateVar(m.YAxisLowerValueType,
                m.YReadAddress.DataType,
                m.YAxisLowerConstantValue,
                m.YAxisLowerVariablesValue,
                data);

            return lmt;
        }

        /// <summary>
        /// a is the constant and b the variable address; the value type decides which one is used.
        /// The first parameter's name mentions X upper, but it receives the type for every limit on
        /// both axes.
        /// </summary>
        private static Var CalculateVar(ScaleValueType xAxisUpperValueType, DataType dataType, object a, object b,
            object data)
        {
            switch (xAxisUpperValueType)
            {
                case ScaleValueType.ConstantValue:
                    return ValueConverter2.ConvertToVar(dataType, a);
                case ScaleValueType.VariableValue:
                    var services = ((BuildContext)data).Services;
                    return RegisterAddressBuilder.CalculateVarValue(b, services.GetTempStore(),
                        services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetVariables(),
                        services.GetTagLibraryUpdater());
                default:
                    // Any other enum value, including an undefined cast value, throws and aborts
                    // the whole limit build.
                    throw new InvalidOperationException($"ScaleValueType数据异常{xAxisUpperValueType}");
            }
        }
    }
}
