/*
 * Turns a move part's settings into compiled build values: the variables its X and Y positions are
 * read from, and the scale limits for each axis. Every public method casts the part to
 * MovePartNormalModel and the context to IBuildContext. An axis that is switched off yields null.
 * Each limit comes from either a constant or an address, through ResolveScaleValueOf. Addresses
 * are compiled by CompileAddress, which passes the context's services to RegisterCompiler.
 */
using System;
using AddressCompiler;
using BuildContexts;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.MovePart.Normal;

namespace MovePartScaling {
    internal static class MovePartScaleExtensions {
        /// <summary>
        /// If the part is not a MovePartNormalModel, the cast throws InvalidCastException. A null
        /// result means the X axis is not used; it is not an error.
        /// </summary>
        public static Var ToXAxisVar(this object part, object context) {
            MovePartNormalModel model = (MovePartNormalModel)part;
            if (model.IsUseXAxis) {
                return CompileAddress(model.XReadAddress, context);
            }
            return null;
        }

        public static Var ToYAxisVar(this object part, object context) {
            MovePartNormalModel model = (MovePartNormalModel)part;
            if (model.IsUseYAxis) {
                return CompileAddress(model.YReadAddress, context);
            }
            return null;
        }

        /// <summary>
        /// Builds limits only for an enabled X axis. _objLmt is always filled. _sclLmt and flag bit
        /// 256 are set only when the input ratio is on. Bit 512 is set when the axis is reversed.
        /// </summary>
        public static ScaleLmt BuildScaleLimits(this object part, object context) {
            MovePartNormalModel model = (MovePartNormalModel)part;
            if (!model.IsUseXAxis) {
                return null;
            }
            // The read address's data type is used to convert every constant limit. For example,
            // the constant upper and lower values for a ratio are converted to the axis's own
            // type. Limits given as variables ignore it and compile their own addresses.
            DataType dataType = model.XReadAddress.DataType;
            ScaleLmt limits = new ScaleLmt();
            if (model.IsUseXRatio) {
                limits._flag |= 256u;
                // Index 0 holds the upper bound and index 1 the lower bound, here and in _objLmt.
                limits._sclLmt[0] = ResolveScaleValueOf(model.XInputUpperValueType, dataType, model.XInputUpperConstantValue, model.XInputUpperVariablesValue, context);
                limits._sclLmt[1] = ResolveScaleValueOf(model.XInputLowerValueType, dataType, model.XInputLowerConstantValue, model.XInputLowerVariablesValue, context);
            }
            if (model.IsUseXReverse) {
                limits._flag |= 512u;
            }
            limits._objLmt[0] = ResolveScaleValueOf(model.XAxisUpperValueType, dataType, model.XAxisUpperConstantValue, model.XAxisUpperVariablesValue, context);
            limits._objLmt[1] = ResolveScaleValueOf(model.XAxisLowerValueType, dataType, model.XAxisLowerConstantValue, model.XAxisLowerVariablesValue, context);
            return limits;
        }

        /// <summary>
        /// Y-axis counterpart of BuildScaleLimits, with the same flags and index layout, driven by
        /// the Y settings.
        /// </summary>
        public static ScaleLmt BuildScaleLimitsYFirst(this object part, object context) {
            MovePartNormalModel model = (MovePartNormalModel)part;
            if (!model.IsUseYAxis) {
                return null;
            }
            DataType dataType = model.YReadAddress.DataType;
            ScaleLmt limits = new ScaleLmt();
            if (model.IsUseYRatio) {
                limits._flag |= 256u;
                limits._sclLmt[0] = ResolveScaleValueOf(model.YInputUpperValueType, dataType, model.YInputUpperConstantValue, model.YInputUpperVariablesValue, context);
                limits._sclLmt[1] = ResolveScaleValueOf(model.YInputLowerValueType, dataType, model.YInputLowerConstantValue, model.YInputLowerVariablesValue, context);
            }
            if (model.IsUseYReverse) {
                limits._flag |= 512u;
            }
            limits._objLmt[0] = ResolveScaleValueOf(model.YAxisUpperValueType, dataType, model.YAxisUpperConstantValue, model.YAxisUpperVariablesValue, context);
            limits._objLmt[1] = ResolveScaleValueOf(model.YAxisLowerValueType, dataType, model.YAxisLowerConstantValue, model.YAxisLowerVariablesValue, context);
            return limits;
        }

        /// <summary>
        /// Constant limits are converted to dataType. Variable limits cast the variable value to
        /// AddressModel and compile it with the context.
        /// </summary>
        internal static Var ResolveScaleValueOf(ScaleValueType valueType, DataType dataType, object constantValue, object variableValue, object context) {
            switch (valueType) {
            case ScaleValueType.Constant:
                return VarFactory.ObjectToVar(dataType, constantValue);
            case ScaleValueType.Variables:
                return CompileAddress((AddressModel)variableValue, context);
            default:
                // Any other enum value stops the build, and the value's name is included in the
                // message.
                throw new InvalidOperationException(string.Concat("ScaleValueType数据异常", valueType.ToString()));
            }
        }

        /// <summary>
        /// The context must be an IBuildContext. The six services from its Services are handed to
        /// the address compiler in this order.
        /// </summary>
        private static Var CompileAddress(AddressModel address, object context) {
            var services = ((IBuildContext)context).Services;
            return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }
    }
}
