/*
 * Builds a ScaleShapeData record from a scale property model for drawing a scale shape.
 * BuildScaleShape gets the local device from the build context's service container and returns
 * null when DisplayScale is off. Otherwise ApplyScaleFlags ORs bit flags into g6Fa9VoyAs, and then
 * the line style, tick counts, lengths, digit counts and font are copied onto the record. Each
 * small helper casts its object argument to a fixed model or service type, so a wrong argument
 * fails with InvalidCastException at that cast. The device's color bits and reverse-color setting
 * are used only for the line style.
 */
using System;

namespace ScaleDrawing;

internal static class ScaleShapeBuilder
{
	/// <summary>
	/// Returns null when DisplayScale is false. Otherwise the sub-scale fields are set only when
	/// IsUseSubScale holds, and the digit fields and resolved font only when IsUseFlag holds;
	/// without IsUseFlag the record gets a DefaultFontInfo. forceReverse is passed to
	/// ApplyScaleFlags, where it sets bit 16 whatever IsReverse says.
	/// </summary>
	public static global::LRnqMjWloDrX2r3BQaE.ScaleShapeData BuildScaleShape(this object scaleProperty, object context, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType scaleType, bool forceReverse = false)
	{
		// The device is resolved before the DisplayScale check, so the context and its services
		// must cast correctly even when the method then returns null.
		global::FenviDor.Hmi.Device.ILocalDevice localDevice = (global::FenviDor.Hmi.Device.ILocalDevice)GetLocalDevice5(GetDeviceHolderValue(GetServices(context)));
		if (!IsDisplayScale(scaleProperty))
		{
			return null;
		}
		global::LRnqMjWloDrX2r3BQaE.ScaleShapeData data = new global::LRnqMjWloDrX2r3BQaE.ScaleShapeData();
		// Flags are applied first, so an unknown ScaleType or ScalePositionType throws before any
		// other field is filled.
		ApplyScaleFlags(scaleProperty, data, scaleType, forceReverse);
		// The configured line style is combined with the device's color depth and reverse-color
		// setting through ShapeFactory.
		data.aoPamuE80A = CreateLineStyle(GetLineStyle(scaleProperty), GetColorBits(localDevice), IsReverseColor(localDevice));
		// ToUInt throws OverflowException for a negative value, so counts and lengths must be zero
		// or more.
		data.xvvaROvTv7 = ToUInt(GetMainScaleParts(scaleProperty));
		data.FZqafBS99N = ToUInt(GetMainScaleLength(scaleProperty));
		if (IsUseSubScale(scaleProperty))
		{
			data.fEpaKGnRon = ToUInt(GetSubScaleParts(scaleProperty));
			data.jCHaIcRlnS = ToUInt(GetSubScaleLength(scaleProperty));
		}
		if (IsUseFlag(scaleProperty))
		{
			data.dGba704uXL = ToUInt(GetIntegerDigits(scaleProperty));
			data.Xh0auBKtIe = ToUInt(GetDecimalDigits(scaleProperty));
		}
		// The same IsUseFlag test as the digit fields, so digits and a resolved font are always
		// set together.
		data.QM7aNcXGuV = (IsUseFlag(scaleProperty) ? ResolveFont(GetFontInfo(scaleProperty), context) : new global::wCBIA4YmqwWOXUctEEc.DefaultFontInfo());
		return data;
	}

	internal static object GetServices(object context)
	{
		return ((global::YED5XZ7xeotkxJIEdY.BuildContext)context).Services;
	}

	internal static object GetDeviceHolderValue(object services)
	{
		return ((global::GChwGrcUY8vmor8lCb.ServiceContainer)services).eOFRmme7yV;
	}

	internal static object GetLocalDevice5(object deviceService)
	{
		return ((global::FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).GetLocalDevice();
	}

	internal static bool IsDisplayScale(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).DisplayScale;
	}

	internal static object GetLineStyle(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).LineStyle;
	}

	internal static int GetColorBits(object localDevice)
	{
		return ((global::FenviDor.Hmi.Device.ILocalDevice)localDevice).ColorBits;
	}

	internal static bool IsReverseColor(object localDevice)
	{
		return ((global::FenviDor.Hmi.Device.ILocalDevice)localDevice).ReverseColor;
	}

	internal static object CreateLineStyle(object lineStyle, int colorBits, bool reverseColor)
	{
		return global::ReflectionProxies.ShapeFactory.pXkOpaKc5v(lineStyle, colorBits, reverseColor);
	}

	internal static int GetMainScaleParts(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).MainScaleParts;
	}

	/// <summary>
	/// Convert.ToUInt32 keeps non-negative values (5 gives 5u) and throws OverflowException for
	/// negatives such as -1.
	/// </summary>
	internal static uint ToUInt(int value)
	{
		return Convert.ToUInt32(value);
	}

	internal static int GetMainScaleLength(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).MainScaleLength;
	}

	internal static bool IsUseSubScale(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).IsUseSubScale;
	}

	internal static int GetSubScaleParts(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).SubScaleParts;
	}

	internal static int GetSubScaleLength(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).SubScaleLength;
	}

	internal static bool IsUseFlag(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).IsUseFlag;
	}

	internal static int GetIntegerDigits(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).Interge;
	}

	internal static int GetDecimalDigits(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).Decimal;
	}

	internal static object GetFontInfo(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).FontInfo;
	}

	internal static object ResolveFont(object fontInfo, object context)
	{
		return global::VXGTPY6O1uIadwGhjgG.FontFactory.f4SOgCVjTF(fontInfo, context);
	}

	internal static bool IsLineUsed(object lineStyle)
	{
		return ((global::FenviDor.Hmi.Models.Components.GraphicsDashStyleBaseModel)lineStyle).IsLineUsed;
	}

	internal static bool IsUseAxis(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).IsUseAxis;
	}

	internal static bool IsReverse(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).IsReverse;
	}

	/// <summary>
	/// string.Concat(object, object) uses each argument's ToString and treats null as empty; here
	/// it appends the enum value to an exception message.
	/// </summary>
	internal static object ConcatStrings(object first, object second)
	{
		return string.Concat(first, second);
	}

	internal static global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType GetScalePositionType(object scaleProperty)
	{
		return ((global::FenviDor.Hmi.Models.Components.Parts.ScalePropertyModel)scaleProperty).ScalePositionType;
	}

	/// <summary>
	/// Each step ORs bits into whatever g6Fa9VoyAs already holds and never clears any. Example:
	/// line used, axis on, Vertical, Right gives 1|2|256|2048 = 2307.
	/// </summary>
	private static void ApplyScaleFlags(object scaleProperty, object shapeData, global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType scaleType, bool forceReverse = false)
	{
		global::LRnqMjWloDrX2r3BQaE.ScaleShapeData data = (global::LRnqMjWloDrX2r3BQaE.ScaleShapeData)shapeData;
		// Bits 1, 2, 4 and 8 record line use, axis, sub scale and IsUseFlag respectively.
		if (IsLineUsed(GetLineStyle(scaleProperty)))
		{
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 1u;
		}
		if (IsUseAxis(scaleProperty))
		{
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 2u;
		}
		if (IsUseSubScale(scaleProperty))
		{
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 4u;
		}
		if (IsUseFlag(scaleProperty))
		{
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 8u;
			// IsReverse counts only inside the IsUseFlag branch, while the forceReverse check
			// below sets the same bit 16 without that condition.
			if (IsReverse(scaleProperty))
			{
				data.g6Fa9VoyAs = data.g6Fa9VoyAs | 16u;
			}
		}
		if (forceReverse)
		{
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 16u;
		}
		// Horizontal ORs 0 and adds nothing, Vertical adds 256, and Arc adds 768, which is 256
		// plus 512, so Arc's value also contains Vertical's bit.
		switch (scaleType)
		{
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Horizontal:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 0u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Vertical:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 256u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScaleType.Arc:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 768u;
			break;
		default:
			// Any other enum value, such as one cast from an out-of-range integer, throws with the
			// value appended to the message.
			throw new InvalidOperationException((string)ConcatStrings("ScaleType数据异常:", scaleType));
		}
		global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType positionType = GetScalePositionType(scaleProperty);
		// Top, Left and Inside add nothing; Bottom, Right and Outside all add 2048; Both adds
		// 4096. The bit therefore carries only the side, and the axis comes from the scale-type
		// bits set above.
		switch (positionType)
		{
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Top:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 0u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Bottom:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 2048u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Left:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 0u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Right:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 2048u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Inside:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 0u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Outside:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 2048u;
			break;
		case global::FenviDor.GraphicsDesigner.Presentation.Shapes.ScalePositionType.Both:
			data.g6Fa9VoyAs = data.g6Fa9VoyAs | 4096u;
			break;
		default:
			throw new InvalidOperationException((string)ConcatStrings("ScalePositionType数据异常:", positionType));
		}
	}
}
