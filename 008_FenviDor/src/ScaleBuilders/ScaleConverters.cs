/*
 * Converts a ScaleNormalModel, passed as a plain object and cast on every use, into build
 * structures for a scale: a ScaleInf holding flag bits, tick counts, pen and font; an Arc holding
 * its angles; and Var values for its minimum and maximum labels. ToScaleInf sets the flag bits
 * through ApplyScalePosition first, then fills the lengths and division counts, and zeroes the
 * sub-scale and label fields when those features are off. The min and max converters share
 * CreateScaleVar, which picks either a constant source or a variable source. Arguments are cast
 * directly, so another model type, or a service that is not a BuildContext, ends in an
 * InvalidCastException.
 */
using System;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Build.Common.Structs;
using Var = FenviDor.Build.Common.Structs.Var;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FenviDor.Hmi;
using FenviDor.Build;
using BuildContexts;
using DeviceHosting;
using PenServices;
using FontRecords;
using VariableFactories;
using VarConversion;
using Arc = FenviDor.Build.Common.Structs.Arc;

namespace ScaleBuilders
{
    internal static class ScaleConverters
    {
        /// <summary>
        /// Builds the scale record. The service must be a BuildContext whose container yields the
        /// project builder, which supplies the local device.
        /// </summary>
        public static ScaleInf ToScaleInf(this object obj, object service)
        {
            ScaleInf scale = new ScaleInf();
            ILocalDevice ld = (ILocalDevice)((IReadonlyDeviceService)((StudioServiceContainer)((BuildContext)service).Services).GetHmiProjectBuilder()).GetLocalDevice();

            // Flags are set before any other field, so an unknown scale type or position throws
            // here, before any length is read.
            obj.ApplyScalePosition(scale);

            // Convert.ToUInt32 throws OverflowException for negative or out-of-range numeric
            // values rather than wrapping them.
            scale._len1 = Convert.ToUInt32(((ScaleNormalModel)obj).MainScaleLength);
            scale._nDivs1 = Convert.ToUInt32(((ScaleNormalModel)obj).MainScaleBisection);
            // The pen format depends on the device's ColorBits and on whether the current model
            // uses BGR ordering.
            scale._pen = (TPen)GraphicPenExtensions.BuildDashPen(((ScaleNormalModel)obj).LineStyle, ld.ColorBits, BuildService.Instance.UseBgrForCurrentModel());

            // With the sub-scale off, its division count and length are both 0, which matches the
            // cleared 0x0004 flag bit.
            scale._nDivs2 = (uint)(((ScaleNormalModel)obj).IsUseSubScale ? Convert.ToUInt32(((ScaleNormalModel)obj).SubScaleBitsection) : 0);
            scale._len2 = (uint)(((ScaleNormalModel)obj).IsUseSubScale ? Convert.ToUInt32(((ScaleNormalModel)obj).SubScaleLength) : 0);

            // The integer and decimal digit counts and the font apply only to labelled scales.
            // Otherwise they are 0 and a default TFont.
            scale._nInts = (uint)(((ScaleNormalModel)obj).IsUseFlag ? Convert.ToUInt32(((ScaleNormalModel)obj).Interge) : 0);
            scale._nDecs = (uint)(((ScaleNormalModel)obj).IsUseFlag ? Convert.ToUInt32(((ScaleNormalModel)obj).Decimal) : 0);
            scale._ft = (TFont)(((ScaleNormalModel)obj).IsUseFlag ? ReadonlyFontMapper.ToBuildFont(((ScaleNormalModel)obj).FontInfo, service) : new TFont());

            return scale;
        }
        /// <summary>
        /// Only Circle takes its angles from the model, converted to ushort. FullCircle always
        /// spans 0 to 360, and every other type gets a default Arc.
        /// </summary>
        public static Arc ToArc(this object obj)
        {
            if (((ScaleNormalModel)obj).ScaleType == ScaleType.Circle)
            {
                return new Arc() { _ang1 = Convert.ToUInt16(((ScaleNormalModel)obj).GraphicsAngle.StartAngle), _ang2 = Convert.ToUInt16(((ScaleNormalModel)obj).GraphicsAngle.EndAngle) };
            }
            if (((ScaleNormalModel)obj).ScaleType == ScaleType.FullCircle)
            {
                return new Arc() { _ang1 = 0, _ang2 = 360 };
            }
            return new Arc();
        }
        public static Var ToMinValueVar(this object obj, object service)
        {
            // Without labels there is no range value, so callers receive null and must handle it.
            if (!((ScaleNormalModel)obj).IsUseFlag)
            {
                return null;
            }

            // The constant is scaled to fixed point by the decimal count. For example, 12.5 with
            // Decimal 2 gives 12.5 * 100 = 1250.
            return CreateScaleVar(((ScaleNormalModel)obj).MinValueType,
                                                                      FenviDor.Hmi.DataType.Number,
                                                                      ((ScaleNormalModel)obj).MinConstantValue
                                                            * Math.Pow(10, ((ScaleNormalModel)obj).Decimal),
                                                            ((ScaleNormalModel)obj).MinVariablesValue, service);
        }
        public static Var ToMaxValueVar(this object obj, object service)
        {
            if (!((ScaleNormalModel)obj).IsUseFlag)
            {
                return null;
            }

            return CreateScaleVar(((ScaleNormalModel)obj).MaxValueType,
                                                                      FenviDor.Hmi.DataType.Number,
                                                                      ((ScaleNormalModel)obj).MaxConstantValue
                                                            * Math.Pow(10, ((ScaleNormalModel)obj).Decimal),
                                                            ((ScaleNormalModel)obj).MaxVariablesValue, service);
        }

        /// <summary>
        /// ORs bits into _flag, so it relies on the flag starting clear. The line, axis, sub-scale
        /// and label settings set 0x0001, 0x0002, 0x0004 and 0x0008, and the reverse bit 0x0010 is
        /// set only when labels are on.
        /// </summary>
        private static void ApplyScalePosition(this object obj, object scale)
        {
            if (((GraphicsDashStyleBaseModel)((ScaleNormalModel)obj).LineStyle).IsLineUsed)
            {
                ((ScaleInf)scale)._flag |= 0x0001;
            }
            if (((ScaleNormalModel)obj).IsUseAxis)
            {
                ((ScaleInf)scale)._flag |= 0x0002;
            }
            if (((ScaleNormalModel)obj).IsUseSubScale)
            {
                ((ScaleInf)scale)._flag |= 0x0004;
            }
            if (((ScaleNormalModel)obj).IsUseFlag)
            {
                ((ScaleInf)scale)._flag |= 0x0008;
                if (((ScaleNormalModel)obj).IsReverse)
                {
                    ((ScaleInf)scale)._flag |= 0x0010;
                }
            }

            // Each type adds its own pattern: none for Line, 0x0100 for Rectangle, and 0x0300 for
            // both circle types. A side bit follows: 0x0800 for Back, AlbangRight or Outside,
            // 0x1000 for Both, and none for the first listed side.
            if (((ScaleNormalModel)obj).ScaleType == ScaleType.Line)
            {
                ((ScaleInf)scale)._flag |= 0x0000;
                // Each type accepts only its own position values plus Both. A value belonging to
                // another type, such as Inside on a Line, reaches default and throws.
                switch (((ScaleNormalModel)obj).ScalePositionType)
                {
                    case ScalePositionType.Forward:
                        ((ScaleInf)scale)._flag |= 0x0000;
                        break;
                    case ScalePositionType.Back:
                        ((ScaleInf)scale)._flag |= 0x0800;
                        break;
                    case ScalePositionType.Both:
                        ((ScaleInf)scale)._flag |= 0x1000;
                        break;
                    default:
                        throw new InvalidOperationException("ScalePositionType数据异常:" + ((ScaleNormalModel)obj).ScalePositionType);
                }
            }
            else if (((ScaleNormalModel)obj).ScaleType == ScaleType.Rectangle)
            {
                ((ScaleInf)scale)._flag |= 0x0100;
                switch (((ScaleNormalModel)obj).ScalePositionType)
                {
                    case ScalePositionType.AlbangLeft:
                        ((ScaleInf)scale)._flag |= 0x0000;
                        break;
                    case ScalePositionType.AlbangRight:
                        ((ScaleInf)scale)._flag |= 0x0800;
                        break;
                    case ScalePositionType.Both:
                        ((ScaleInf)scale)._flag |= 0x1000;
                        break;
                    default:
                        throw new InvalidOperationException("ScalePositionType数据异常:" + ((ScaleNormalModel)obj).ScalePositionType);
                }
            }
            else if (((ScaleNormalModel)obj).ScaleType == ScaleType.Circle || ((ScaleNormalModel)obj).ScaleType == ScaleType.FullCircle)
            {
                ((ScaleInf)scale)._flag |= 0x0300;
                switch (((ScaleNormalModel)obj).ScalePositionType)
                {
                    case ScalePositionType.Inside:
                        ((ScaleInf)scale)._flag |= 0x0000;
                        break;
                    case ScalePositionType.Outside:
                        ((ScaleInf)scale)._flag |= 0x0800;
                        break;
                    case ScalePositionType.Both:
                        ((ScaleInf)scale)._flag |= 0x1000;
                        break;
                    default:
                        throw new InvalidOperationException("ScalePositionType数据异常:" + ((ScaleNormalModel)obj).ScalePositionType);
                }
            }
            else
            {
                // Any scale type outside Line, Rectangle, Circle and FullCircle is rejected.
                throw new InvalidOperationException("ScaleType数据异常:" + ((ScaleNormalModel)obj).ScaleType);
            }
        }

        /// <summary>
        /// v1 is read only for constants and v2 only for variables, so the unused argument has no
        /// effect.
        /// </summary>
        static Var CreateScaleVar(ScaleValueType vt, FenviDor.Hmi.DataType dt, double v1, object v2, object service)
        {
            switch (vt)
            {
                case ScaleValueType.Constant:
                    return (Var)ValueConverter2.ConvertToVar(dt, v1);
                case ScaleValueType.Variable:
                    // A variable source is resolved through five build services: temp store,
                    // project builder, address labels, variable area and tag library updater.
                    return (Var)RegisterAddressBuilder.CreateVariable(v2, ((StudioServiceContainer)((BuildContext)service).Services).GetTempStore(), ((StudioServiceContainer)((BuildContext)service).Services).GetHmiProjectBuilder(), ((StudioServiceContainer)((BuildContext)service).Services).GetAddressLabelService(), ((StudioServiceContainer)((BuildContext)service).Services).GetVariableArea(), ((StudioServiceContainer)((BuildContext)service).Services).GetTagLibraryUpdater());
            }
            // Reached for any value type other than Constant or Variable.
            throw new InvalidOperationException("仪表最大/小数值类型数据异常:" + vt);
        }
    }
}
