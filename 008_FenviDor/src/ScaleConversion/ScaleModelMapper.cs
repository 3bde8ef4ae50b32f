/*
 * Converts a normal scale graphics model into the records a device build needs. ToScaleInfo fills
 * a ValueRecord with packed header flags, the line style, tick counts and lengths, and the
 * settings gated by IsUseFlag. ToAngleRange gives the sweep for arc and circle scales.
 * CreateMinScaleValue and CreateMaxScaleValue build the range endpoints, either as constants or as
 * register addresses. Every entry point casts its object argument to ScaleNormalModel, and those
 * taking a context cast it to ServiceHost.BuildContext, so any other argument type throws
 * InvalidCastException.
 */
using System;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Scale.Normal;
using FontRecords;
using iwGSYldIadPMfq9adit;
using Kj6OHKEFTJbSE0PA24g;
using kXn7GPxZJFP1EEBkmG6;

namespace ScaleConversion
{
	internal static class ScaleModelMapper
	{
		public static ValueRecord ToScaleInfo(this object model, object context)
		{
			ScaleNormalModel scale = (ScaleNormalModel)model;
			AddressBook.ServiceHost services = (AddressBook.ServiceHost)((ServiceHost.BuildContext)context).Services;
			// The local device's ColorBits and ReverseColor are passed to the line style
			// conversion below, so colour encoding follows the target device.
			ILocalDevice device = (ILocalDevice)((IReadonlyDeviceService)services.DeviceSource).GetLocalDevice();

			ValueRecord record = new ValueRecord();
			// Flags are ORed into the new record's HeaderFlags. An unknown scale type or position
			// throws here and aborts the whole conversion.
			ApplyScalePosition(scale, record);
			record.RootValue = n9b8DsyVE4fICPiKkiQ.LineStyleFactory.Create(scale.LineStyle, device.ColorBits, device.ReverseColor);
			// Convert.ToUInt32 throws OverflowException for any value outside the uint range.
			record.NameLength = Convert.ToUInt32(scale.MainScaleBisection);
			record.ExtraOffset = Convert.ToUInt32(scale.MainScaleLength);
			// The sub-scale fields and the IsUseFlag fields are zero when their switch is off,
			// which matches the cleared 4 and 8 bits in HeaderFlags.
			record.BlockSize = scale.IsUseSubScale ? Convert.ToUInt32(scale.SubScaleBitsection) : 0u;
			record.SubExtraOffset = scale.IsUseSubScale ? Convert.ToUInt32(scale.SubScaleLength) : 0u;
			record.StartOffset = scale.IsUseFlag ? Convert.ToUInt32(scale.Interge) : 0u;
			record.EndOffset = scale.IsUseFlag ? Convert.ToUInt32(scale.Decimal) : 0u;
			// When IsUseFlag is off, an empty ComponentItem is used in place of the built font
			// attributes.
			record.LeftValue = scale.IsUseFlag ? (ComponentItem)FontAttributeBuilder.BuildFontAttributes(scale.FontInfo, context) : new ComponentItem();
			return record;
		}

		public static AngleRange ToAngleRange(this object model)
		{
			ScaleNormalModel scale = (ScaleNormalModel)model;
			// Arc copies the model's angles as ushort, and Circle always spans 0 to 360.
			// Horizontal and vertical scales get a default AngleRange.
			if (scale.ScaleType == ScaleType.Arc)
			{
				return new AngleRange
				{
					StartAngle = Convert.ToUInt16(scale.GraphicsAngle.StartAngle),
					EndAngle = Convert.ToUInt16(scale.GraphicsAngle.EndAngle)
				};
			}
			if (scale.ScaleType == ScaleType.Circle)
			{
				return new AngleRange
				{
					StartAngle = 0,
					EndAngle = 360
				};
			}
			return new AngleRange();
		}

		public static RegisterModels.RegisterDescriptor CreateMinScaleValue(this object model, object context)
		{
			ScaleNormalModel scale = (ScaleNormalModel)model;
			// Returns null when IsUseFlag is off, matching the zeroed IsUseFlag fields in
			// ToScaleInfo.
			if (!scale.IsUseFlag)
			{
				return null;
			}
			// A constant is scaled by 10^Decimal into an integer register value: MinConstantValue
			// 12.5 with Decimal 2 gives 1250. A variable endpoint ignores this product.
			return CreateScaleValue(scale.MinValueType, DataType.Int, scale.MinConstantValue * Math.Pow(10d, scale.Decimal), scale.MinVariablesValue, context);
		}

		public static RegisterModels.RegisterDescriptor CreateMaxScaleValue(this object model, object context)
		{
			ScaleNormalModel scale = (ScaleNormalModel)model;
			if (!scale.IsUseFlag)
			{
				return null;
			}
			return CreateScaleValue(scale.MaxValueType, DataType.Int, scale.MaxConstantValue * Math.Pow(10d, scale.Decimal), scale.MaxVariablesValue, context);
		}

		private static void ApplyScalePosition(ScaleNormalModel scale, ValueRecord record)
		{
			// Bit 1 means the line is used, 2 the axis, 4 the sub scale and 8 IsUseFlag. Bit 16
			// (reverse) is only set together with 8.
			if (((GraphicsDashStyleBaseModel)scale.LineStyle).IsLineUsed)
			{
				record.HeaderFlags |= 1u;
			}
			if (scale.IsUseAxis)
			{
				record.HeaderFlags |= 2u;
			}
			if (scale.IsUseSubScale)
			{
				record.HeaderFlags |= 4u;
			}
			if (scale.IsUseFlag)
			{
				record.HeaderFlags |= 8u;
				if (scale.IsReverse)
				{
					record.HeaderFlags |= 16u;
				}
			}

			// The scale type adds 0 (horizontal), 256 (vertical) or 768 (arc or circle), and the
			// position adds 0, 2048 or 4096. For example, a vertical scale at Right with line and
			// axis gives 1|2|256|2048 = 2307. Each type accepts only its own side positions plus
			// Center, so Horizontal with Left throws.
			switch (scale.ScaleType)
			{
				case ScaleType.Horizontal:
					// ORing zero leaves the bits unchanged, so Horizontal, Top, Left and Outside
					// are encoded as the absence of bits.
					record.HeaderFlags |= 0u;
					switch (scale.ScalePositionType)
					{
						case ScalePositionType.Top:
							record.HeaderFlags |= 0u;
							break;
						case ScalePositionType.Bottom:
							record.HeaderFlags |= 2048u;
							break;
						case ScalePositionType.Center:
							record.HeaderFlags |= 4096u;
							break;
						default:
							throw new InvalidOperationException("ScalePositionType数据异常:" + scale.ScalePositionType.ToString());
					}
					break;
				case ScaleType.Vertical:
					record.HeaderFlags |= 256u;
					switch (scale.ScalePositionType)
					{
						case ScalePositionType.Left:
							record.HeaderFlags |= 0u;
							break;
						case ScalePositionType.Right:
							record.HeaderFlags |= 2048u;
							break;
						case ScalePositionType.Center:
							record.HeaderFlags |= 4096u;
							break;
						default:
							throw new InvalidOperationException("ScalePositionType数据异常:" + scale.ScalePositionType.ToString());
					}
					break;
				case ScaleType.Arc:
				case ScaleType.Circle:
					record.HeaderFlags |= 768u;
					switch (scale.ScalePositionType)
					{
						case ScalePositionType.Outside:
							record.HeaderFlags |= 0u;
							break;
						case ScalePositionType.Inside:
							record.HeaderFlags |= 2048u;
							break;
						case ScalePositionType.Center:
							record.HeaderFlags |= 4096u;
							break;
						default:
							throw new InvalidOperationException("ScalePositionType数据异常:" + scale.ScalePositionType.ToString());
					}
					break;
				default:
					throw new InvalidOperationException("ScaleType数据异常:" + scale.ScaleType.ToString());
			}
		}

		private static RegisterModels.RegisterDescriptor CreateScaleValue(ScaleValueType valueType, DataType dataType, double constantValue, object variableValue, object context)
		{
			// Constant goes through ArrayUtility.ConvertValue with the given data type. Variable
			// builds an address from the service host's tags and sources. Any other value type
			// throws.
			if (valueType == ScaleValueType.Constant)
			{
				return (RegisterModels.RegisterDescriptor)ArrayHelpers.ArrayUtility.ConvertValue(dataType, constantValue);
			}
			if (valueType == ScaleValueType.Variable)
			{
				AddressBook.ServiceHost services = (AddressBook.ServiceHost)((ServiceHost.BuildContext)context).Services;
				return (RegisterModels.RegisterDescriptor)RegisterAddressing.AddressRegisterBuilder.Build(variableValue, services.SourceTag, services.DeviceSource, services.SecondaryTag, services.AlternateSource);
			}
			throw new InvalidOperationException("仪表最大/小数值类型数据异常:" + valueType.ToString());
		}
	}
}
