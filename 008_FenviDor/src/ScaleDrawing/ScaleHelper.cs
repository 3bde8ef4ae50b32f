/*
 * Converts a scale's property model and a build context into a ScaleInf record holding bit flags,
 * a pen, tick counts, tick lengths, digit counts and a font. BuildScaleInfo first resolves the
 * local device through the context's service container. It returns null when the scale is not
 * displayed, and otherwise lets ApplyScaleFlags set the flag bits before filling the remaining
 * fields. The internal helpers below each cast an object argument to one concrete type and read
 * one property or call one member, so an argument of the wrong type throws InvalidCastException.
 */
using System;

using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;

namespace ScaleDrawing
{
    internal static class ScaleHelper
    {
        /// <summary>
        /// Expects data to be a ScalePropertyModel and context an IBuildContext. The device is
        /// resolved before the DisplayScale check, so a bad context throws even for a hidden scale,
        /// and callers must handle a null result.
        /// </summary>
        public static ScaleInf BuildScaleInfo(this object data, object context, ScaleType scaleType, bool forceReverse = false)
        {
            ILocalDevice device = (ILocalDevice)ResolveLocalDevice(GetDeviceService(GetServices(context)));
            if (!ReadDisplayScale(data))
            {
                return null;
            }

            ScaleInf info = new ScaleInf();
            ApplyScaleFlags(data, info, scaleType, forceReverse);
            // The pen depends on the line style, the device's colour bit depth and the build
            // service's BGR setting for the current model, so one style can yield different pens
            // on different devices.
            info._pen = (TPen)CreatePen(GetLineStyle(data), GetColorBits(device), IsBuildReady(GetBuildService()));
            // ConvertToUInt throws OverflowException for a negative count or length, so a negative
            // value in the model stops the build.
            info._nDivs1 = ConvertToUInt(GetMainScaleParts(data));
            info._len1 = ConvertToUInt(GetMainScaleLength(data));
            // When the sub-scale is off, _nDivs2 and _len2 are not assigned here and keep whatever
            // the new ScaleInf holds.
            if (ReadUseSubScale(data))
            {
                info._nDivs2 = ConvertToUInt(GetSubScaleParts(data));
                info._len2 = ConvertToUInt(GetSubScaleLength(data));
            }
            if (ReadUseFlag(data))
            {
                info._nInts = ConvertToUInt(GetInteger(data));
                info._nDecs = ConvertToUInt(GetDecimal(data));
            }
            // A font is built only when IsUseFlag is set, the same condition that fills the digit
            // counts; otherwise a default TFont is stored.
            info._ft = (TFont)(ReadUseFlag(data) ? CombineFont(GetFontInfo(data), context) : new TFont());
            return info;
        }

        /// <summary>
        /// ORs bits into _flag and never clears any: 1 line used, 2 axis, 4 sub-scale, 8 IsUseFlag,
        /// 16 reverse, 256 and 512 for the scale type, 2048 and 4096 for the position. Example: a
        /// Horizontal scale with line and axis on, sub-scale and IsUseFlag off, and position Down
        /// gives 1|2|256|2048 = 2307.
        /// </summary>
        private static void ApplyScaleFlags(object data, object target, ScaleType scaleType, bool forceReverse = false)
        {
            ScaleInf info = (ScaleInf)target;
            if (ReadLineUsed(GetLineStyle(data)))
            {
                info._flag |= 1u;
            }
            if (ReadUseAxis(data))
            {
                info._flag |= 2u;
            }
            if (ReadUseSubScale(data))
            {
                info._flag |= 4u;
            }
            if (ReadUseFlag(data))
            {
                info._flag |= 8u;
                // IsReverse counts only when IsUseFlag is on, while forceReverse below sets bit 16
                // regardless of either.
                if (ReadReverse(data))
                {
                    info._flag |= 16u;
                }
            }
            if (forceReverse)
            {
                info._flag |= 16u;
            }

            switch (scaleType)
            {
                case ScaleType.Vertical:
                    break;
                case ScaleType.Horizontal:
                    info._flag |= 256u;
                    break;
                case ScaleType.Arc:
                case ScaleType.Circle:
                    // 768 is 256 | 512, so Arc and Circle also carry the Horizontal bit; a test for
                    // bit 256 alone is true for Horizontal, Arc and Circle.
                    info._flag |= 768u;
                    break;
                default:
                    // Any ScaleType outside the four handled values, including values cast from
                    // an unnamed integer, stops the build with an exception.
                    throw new InvalidOperationException((string)ConcatStrings("ScaleType数据异常:", scaleType.ToString()));
            }

            switch (GetScalePositionType(data))
            {
                case ScalePositionType.Up:
                case ScalePositionType.Left:
                case ScalePositionType.Inside:
                    break;
                case ScalePositionType.Down:
                case ScalePositionType.Right:
                case ScalePositionType.Outside:
                    // Down, Right and Outside (1, 3, 5) all set bit 2048, while Up, Left and Inside
                    // (0, 2, 4) set no bit, so only parity matters for values up to 5.
                    info._flag |= 2048u;
                    break;
                case ScalePositionType.Center:
                    info._flag |= 4096u;
                    break;
                default:
                    // The position is read a second time only to build the message; ToString gives
                    // the number for a value with no enum name.
                    throw new InvalidOperationException((string)ConcatStrings("ScalePositionType数据异常:", GetScalePositionType(data).ToString()));
            }
        }

        internal static object GetServices(object a)
        {
            return ((BuildContexts.IBuildContext)a).Services;
        }

        internal static object GetDeviceService(object a)
        {
            return ((BuildServices.HmiServiceContainer)a).HmiProjectService();
        }

        internal static object ResolveLocalDevice(object a)
        {
            return ((IReadonlyDeviceService)a).GetLocalDevice();
        }

        internal static bool ReadDisplayScale(object a)
        {
            return ((ScalePropertyModel)a).DisplayScale;
        }

        internal static object GetLineStyle(object a)
        {
            return ((ScalePropertyModel)a).LineStyle;
        }

        internal static int GetColorBits(object a)
        {
            return ((ILocalDevice)a).ColorBits;
        }

        internal static object GetBuildService()
        {
            return FenviDor.Build.BuildService.Instance;
        }

        internal static bool IsBuildReady(object a)
        {
            // Reports the build service's BGR setting for the current model, which becomes
            // CreatePen's third argument.
            return ((FenviDor.Build.BuildService)a).UseBgrForCurrentModel();
        }

        internal static object CreatePen(object a, int b, bool c)
        {
            return PenStyleConversion.PenExtensions.BuildLinePen(a, b, c);
        }

        internal static int GetMainScaleParts(object a)
        {
            return ((ScalePropertyModel)a).MainScaleParts;
        }

        /// <summary>
        /// Convert.ToUInt32 checks the range, whereas an unchecked cast would turn -1 into
        /// 4294967295.
        /// </summary>
        internal static uint ConvertToUInt(int a)
        {
            return Convert.ToUInt32(a);
        }

        internal static int GetMainScaleLength(object a)
        {
            return ((ScalePropertyModel)a).MainScaleLength;
        }

        internal static bool ReadUseSubScale(object a)
        {
            return ((ScalePropertyModel)a).IsUseSubScale;
        }

        internal static int GetSubScaleParts(object a)
        {
            return ((ScalePropertyModel)a).SubScaleParts;
        }

        internal static int GetSubScaleLength(object a)
        {
            return ((ScalePropertyModel)a).SubScaleLength;
        }

        internal static bool ReadUseFlag(object a)
        {
            return ((ScalePropertyModel)a).IsUseFlag;
        }

        internal static int GetInteger(object a)
        {
            return ((ScalePropertyModel)a).Interge;
        }

        internal static int GetDecimal(object a)
        {
            return ((ScalePropertyModel)a).Decimal;
        }

        internal static object GetFontInfo(object a)
        {
            return ((ScalePropertyModel)a).FontInfo;
        }

        internal static object CombineFont(object a, object b)
        {
            return FontRecords.FontMapper.BuildTFont(a, b);
        }

        internal static bool ReadLineUsed(object a)
        {
            return ((GraphicsDashStyleBaseModel)a).IsLineUsed;
        }

        internal static bool ReadUseAxis(object a)
        {
            return ((ScalePropertyModel)a).IsUseAxis;
        }

        internal static bool ReadReverse(object a)
        {
            return ((ScalePropertyModel)a).IsReverse;
        }

        /// <summary>
        /// Both arguments are cast to string, so a non-string argument throws InvalidCastException,
        /// while string.Concat treats a null string as empty.
        /// </summary>
        internal static object ConcatStrings(object a, object b)
        {
            return string.Concat((string)a, (string)b);
        }

        internal static ScalePositionType GetScalePositionType(object a)
        {
            return ((ScalePropertyModel)a).ScalePositionType;
        }
    }
}
