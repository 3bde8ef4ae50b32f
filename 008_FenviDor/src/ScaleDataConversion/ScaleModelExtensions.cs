/*
 * Converts a scale graphics model into the build structures the device uses: a ScaleInf record, an
 * Arc angle span, and optional minimum and maximum Var values. ToScaleInf gets the local device
 * from the build context's service container, because the pen depends on its colour bits.
 * ApplyScaleFlags then packs the model's switches and layout into the record's _flag bits. The min
 * and max values pass through DispatchScaleVar to CreateScaleVar, which builds either a constant
 * or a variable address. Each small internal helper casts its object argument to one concrete
 * type, so passing the wrong object throws InvalidCastException.
 */
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using System;
using BuildContexts;
using BuildServices;
using FontRecords;
using PenStyleConversion;
using Arc = FenviDor.Build.Common.Structs.Arc;
namespace ScaleDataConversion
{
    static class ScaleModelExtensions
    {
        /// <summary>
        /// Expects a to be a ScaleNormalModel and b an IBuildContext whose Services is an
        /// HmiServiceContainer. If ApplyScaleFlags throws on an unknown scale or position type, no
        /// ScaleInf is returned.
        /// </summary>
        public static ScaleInf ToScaleInf(this object a,object b)
        {
            // The chain is context Services, then HmiProjectService, then GetLocalDevice. Its
            // ColorBits feed the pen below.
            ILocalDevice localDevice=(ILocalDevice)GetLocalDevice7(GetBoundDevices(GetServices(b)));
            ScaleInf scaleInf=(new ScaleInf());
            ApplyScaleFlags(a,scaleInf);
           // The pen is built from the model's line style, the device colour bits and the
           // UseBgrForCurrentModel result, in that order.
           scaleInf._pen=((TPen)(CreateDeviceValue(GetLineStyle(a),GetColorBits(localDevice),IsBuildServiceRunning(GetBuildService())))) ;
            // Counts and lengths go through Convert. A negative count throws OverflowException,
            // and a length is rounded to the nearest whole number with ties to even, so 2.5 gives
            // 2 and 3.5 gives 4.
            scaleInf._nDivs1=(ToUInt32FromInt(GetMainScaleBisection(a)));
            scaleInf._len1=(ToUInt32FromDouble(GetMainScaleLength(a)));
             // With the sub scale turned off, both sub values are 0 and the model's getters are
             // never read, so their stored values cannot throw here.
             scaleInf._nDivs2=(uint)(( IsUseSubScale(a)) ?(int)ToUInt32FromInt(GetSubScaleBitsection(a)): 0);
             scaleInf._len2=(uint)(( IsUseSubScale(a)) ?(int)ToUInt32FromDouble(GetSubScaleLength(a)): 0);
             // The integer and decimal digit counts only apply when IsUseFlag is set; otherwise
             // both are 0.
             scaleInf._nInts=(uint)(( IsUseFlag(a)) ?(int)ToUInt32FromInt(GetInteger(a)): 0);
             scaleInf._nDecs=(uint)(( IsUseFlag(a)) ?(int)ToUInt32FromInt(GetDecimal(a)): 0);
           // The font is resolved against the build context b; without the flag an empty TFont is
           // stored.
           scaleInf._ft=( IsUseFlag(a)) ?(TFont)(ResolveFont(GetFontInfo(a),b)) : new TFont();
             return scaleInf;
        }
        /// <summary>
        /// An Arc scale takes its start and end angles from GraphicsAngle, rounded to ushort; a
        /// negative angle or one above 65535 throws OverflowException. A Circle is fixed at 0 to
        /// 360, and other scale types get an Arc with no angles set.
        /// </summary>
        public static Arc ToArc(this object a)
        {
            return ( GetScaleType(a)==ScaleType.Arc)? new Arc{_ang1=ToUInt16FromDouble(GetStartAngle(GetGraphicsAngle(a))),_ang2=ToUInt16FromDouble(GetEndAngle(GetGraphicsAngle(a)))}: (( GetScaleType(a)==ScaleType.Circle)? new Arc(){_ang1=0,_ang2=360}: new Arc());
        }
        /// <summary>
        /// Returns null when IsUseFlag is off. The constant is scaled by 10 to the power Decimal so
        /// an integer can carry the decimals: MinConstantValue 15 with Decimal 2 gives 1500.0,
        /// passed with DataType.Int.
        /// </summary>
        public static Var ToMinValueVar(this object a,object b)
        {
            return (( IsUseFlag(a)) ? (Var)DispatchScaleVar(GetMinValueType(a),DataType.Int,GetMinConstantValue(a)*PowerOf(10d,GetDecimal(a)),GetMinVariablesValue(a),b) : null);
        }
        /// <summary>
        /// Same as the minimum: null without the flag, and the constant is scaled by the decimal
        /// digits; for example 200 with Decimal 1 gives 2000.0.
        /// </summary>
        public static Var ToMaxValueVar(this object a,object b)
        {
            return (( IsUseFlag(a)) ? (Var)DispatchScaleVar(GetMaxValueType(a),DataType.Int,GetMaxConstantValue(a)*PowerOf(10d,GetDecimal(a)),GetMaxVariablesValue(a),b) : null);
        }

        /// <summary>
        /// b must be the ScaleInf being filled; bits are ORed into its existing _flag. Bit 0 is
        /// line used, 1 is axis, 2 is sub scale, 3 is the flag and 4 is reverse. Bits 8 and 9 hold
        /// the scale type, bit 11 the second position and bit 12 center. For example, a horizontal
        /// scale positioned Down with line and sub scale on gives 1 + 4 + 256 + 2048 = 2309.
        /// </summary>
        static void ApplyScaleFlags(object a, object b)
        {
                if (IsLineUsed(GetLineStyle(a)))
                {
                    ((ScaleInf)b)._flag |= 1 << 0;
                }
                if (IsUseAxis(a))
                {
                    ((ScaleInf)b)._flag |= 1 << 1;
                }
                if (IsUseSubScale(a))
                {
                    ((ScaleInf)b)._flag |= 1 << 2;
                }
                if (IsUseFlag(a))
                {
                    ((ScaleInf)b)._flag |= 1 << 3;
                    // Reverse is only recorded inside the flag branch, so it has no effect when
                    // IsUseFlag is off.
                    if (IsReverse(a))
                    {
                        ((ScaleInf)b)._flag |= 1 << 4;
                    }
                }

                // Every branch below ends in return or throw, so any flag code added after this
                // switch would never run.
                ScaleType scaleType = GetScaleType(a);
                    switch (scaleType)
                    {
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical:
                            ((ScaleInf)b)._flag |= 0 << 8;
                            // Left leaves bits 11 and 12 clear, Right sets only bit 11, and Center
                            // sets only bit 12.
                            switch (GetScalePositionType(a))
                            {
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Left:
                                    ((ScaleInf)b)._flag |= 0 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Right:
                                    ((ScaleInf)b)._flag |= 1 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Center:
                                    ((ScaleInf)b)._flag |= 1 << 12;
                                return;
                                default:
                                    // A position that belongs to another scale type, such as Up on
                                    // a vertical scale, lands here and throws with the value in
                                    // the message.
                                    throw new InvalidOperationException("ScalePositionType数据异常:" + GetScalePositionType(a));
                            }
                        // Horizontal sets bit 8 only and accepts the Up, Down and Center
                        // positions.
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal:
                            ((ScaleInf)b)._flag |= 1 << 8;
                            switch (GetScalePositionType(a))
                            {
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Up:
                                    ((ScaleInf)b)._flag |= 0 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Down:
                                    ((ScaleInf)b)._flag |= 1 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Center:
                                    ((ScaleInf)b)._flag |= 1 << 12;
                                return;
                                default:
                                    throw new InvalidOperationException("ScalePositionType数据异常:" + GetScalePositionType(a));
                            }
                        // Arc and Circle share the same layout bits (8 and 9); ToArc is what
                        // tells them apart.
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Arc:
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Circle:
                            ((ScaleInf)b)._flag |= ((1 << 8) | (1 << 9));
                            // Arc and Circle accept the Outside, Inside and Center positions.
                            switch (GetScalePositionType(a))
                            {
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Outside:
                                    ((ScaleInf)b)._flag |= 0 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Inside:
                                    ((ScaleInf)b)._flag |= 1 << 11;
                                return;
                                case FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Center:
                                    ((ScaleInf)b)._flag |= 1 << 12;
                                return;
                                default:
                                    throw new InvalidOperationException("ScalePositionType数据异常:" + GetScalePositionType(a));
                            }
                        // Bits 0 to 4 are already set on b when this throws, but ToScaleInf
                        // discards that record along with the exception.
                        default:
                                    throw new InvalidOperationException("ScaleType数据异常:" + GetScaleType(a));
                    }
        }



        /// <summary>
        /// For Constant, the scaled double c is turned into a Var of type b, and f and g are
        /// ignored. For Variables, f is compiled into an address using services taken from the
        /// context g, and c is ignored. Any other value type throws.
        /// </summary>
        static Var CreateScaleVar(ScaleValueType a,DataType b,double c,object f,object g)
        {
            if (a==ScaleValueType.Constant)
            {

                return ((Var)(CreateConstantScaleVar(b, c)));
            }
            else
            {
                if(a==ScaleValueType.Variables)
                {
                    // Passes the variable value, then the RegisterTableService, HmiProjectService,
                    // AddressLabelService, DeviceTagLibraryService and SessionCache results, in
                    // that argument order.
                    return ((Var)(CreateVariableScaleVar(f,GetBoundDataName(GetServices(g)),GetBoundDevices(GetServices(g)),GetSourceMinimum(GetServices(g)),GetSourceMaximum(GetServices(g)),GetSourceScale(GetServices(g)))));
                }
                else
                {
                     throw new InvalidOperationException("仪表最大/小数值类型数据异常:" + a);
                }

            }
        }

        internal static object GetServices(object a)
        {
            // Every helper from here down casts its argument directly, so a null argument or one
            // of the wrong type fails at the cast or the member access.
            return ((IBuildContext)a).Services;
        }

        internal static object GetBoundDevices(object a)
        {
            return ((HmiServiceContainer)a).HmiProjectService();
        }

        /// <summary>
        /// Casts the HmiProjectService result to IReadonlyDeviceService before asking it for the
        /// local device.
        /// </summary>
        internal static object GetLocalDevice7(object a)
        {
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        internal static object GetLineStyle(object a)
        {
            return ((ScaleNormalModel)a).LineStyle;
        }

        internal static int GetColorBits(object a)
        {
            return ((ILocalDevice)a).ColorBits;
        }

        internal static object GetBuildService()
        {
            return BuildService.Instance;
        }

        internal static bool IsBuildServiceRunning(object a)
        {
            // Returns UseBgrForCurrentModel, not a running state; ToScaleInf passes this as the
            // pen's last argument.
            return ((BuildService)a).UseBgrForCurrentModel();
        }

        internal static object CreateDeviceValue(object a, int b, bool c)
        {
            return PenExtensions.BuildLinePen(a, b, c);
        }

        internal static int GetMainScaleBisection(object a)
        {
            return ((ScaleNormalModel)a).MainScaleBisection;
        }

        internal static uint ToUInt32FromInt(int a)
        {
            // Throws OverflowException for a negative int.
            return Convert.ToUInt32(a);
        }

        internal static double GetMainScaleLength(object a)
        {
            return ((ScaleNormalModel)a).MainScaleLength;
        }

        internal static uint ToUInt32FromDouble(double a)
        {
            // Rounds to the nearest integer with ties to even, and throws OverflowException
            // outside the uint range.
            return Convert.ToUInt32(a);
        }

        internal static bool IsUseSubScale(object a)
        {
            return ((ScaleNormalModel)a).IsUseSubScale;
        }

        internal static int GetSubScaleBitsection(object a)
        {
            return ((ScaleNormalModel)a).SubScaleBitsection;
        }

        internal static double GetSubScaleLength(object a)
        {
            return ((ScaleNormalModel)a).SubScaleLength;
        }

        internal static bool IsUseFlag(object a)
        {
            return ((ScaleNormalModel)a).IsUseFlag;
        }

        internal static int GetInteger(object a)
        {
            // Reads the model's Interge property.
            return ((ScaleNormalModel)a).Interge;
        }

        internal static int GetDecimal(object a)
        {
            return ((ScaleNormalModel)a).Decimal;
        }

        internal static object GetFontInfo(object a)
        {
            return ((ScaleNormalModel)a).FontInfo;
        }

        internal static object ResolveFont(object a, object b)
        {
            return FontMapper.BuildTFont(a, b);
        }

        internal static ScaleType GetScaleType(object a)
        {
            return ((ScaleNormalModel)a).ScaleType;
        }

        internal static object GetGraphicsAngle(object a)
        {
            return ((ScaleNormalModel)a).GraphicsAngle;
        }

        internal static double GetStartAngle(object a)
        {
            return ((GraphicsAngleModel)a).StartAngle;
        }

        internal static ushort ToUInt16FromDouble(double a)
        {
            // Rounds like the uint conversion, but the range is 0 to 65535.
            return Convert.ToUInt16(a);
        }

        internal static double GetEndAngle(object a)
        {
            return ((GraphicsAngleModel)a).EndAngle;
        }

        internal static ScaleValueType GetMinValueType(object a)
        {
            return ((ScaleNormalModel)a).MinValueType;
        }

        internal static int GetMinConstantValue(object a)
        {
            return ((ScaleNormalModel)a).MinConstantValue;
        }

        internal static double PowerOf(double a, double b)
        {
            // A Decimal of 0 gives a factor of 1; a negative exponent gives a fraction, such as
            // 0.1 for -1.
            return Math.Pow(a, b);
        }

        internal static object GetMinVariablesValue(object a)
        {
            return ((ScaleNormalModel)a).MinVariablesValue;
        }

        /// <summary>
        /// Only forwards to CreateScaleVar, so the min and max paths share one dispatch.
        /// </summary>
        internal static object DispatchScaleVar(ScaleValueType a, DataType b, double c, object f, object g)
        {
            return CreateScaleVar(a, b, c, f, g);
        }

        internal static ScaleValueType GetMaxValueType(object a)
        {
            return ((ScaleNormalModel)a).MaxValueType;
        }

        internal static int GetMaxConstantValue(object a)
        {
            return ((ScaleNormalModel)a).MaxConstantValue;
        }

        internal static object GetMaxVariablesValue(object a)
        {
            return ((ScaleNormalModel)a).MaxVariablesValue;
        }

        internal static bool IsLineUsed(object a)
        {
            return ((GraphicsDashStyleBaseModel)a).IsLineUsed;
        }

        internal static bool IsUseAxis(object a)
        {
            return ((ScaleNormalModel)a).IsUseAxis;
        }

        internal static bool IsReverse(object a)
        {
            return ((ScaleNormalModel)a).IsReverse;
        }

        internal static ScalePositionType GetScalePositionType(object a)
        {
            return ((ScaleNormalModel)a).ScalePositionType;
        }

        internal static object GetBoundDataName(object a)
        {
            // Returns the register table service, which becomes the second argument to
            // BuildAddressValue.
            return ((HmiServiceContainer)a).RegisterTableService();
        }

        internal static object GetSourceMinimum(object a)
        {
            return ((HmiServiceContainer)a).AddressLabelService();
        }

        internal static object GetSourceMaximum(object a)
        {
            return ((HmiServiceContainer)a).DeviceTagLibraryService();
        }

        internal static object GetSourceScale(object a)
        {
            return ((HmiServiceContainer)a).SessionCache();
        }

        internal static object CreateVariableScaleVar(object a, object b, object c, object f, object g, object i)
        {
            // Forwards all six arguments unchanged to RegisterCompiler.BuildAddressValue.
            return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
        }

        internal static object CreateConstantScaleVar(DataType a, object b)
        {
            // Receives the scaled constant as a boxed double, even though the type passed in is
            // DataType.Int.
            return Torvoto.Encoding.Conversion.VarFactory.ObjectToVar(a, b);
        }

    }
}
