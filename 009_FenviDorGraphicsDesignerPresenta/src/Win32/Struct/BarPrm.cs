/*
 * Builds the parameter block for a bar graphic: a packed flag word plus rectangle, arc, scale,
 * pens, brushes and font. Bit fields hold the shape, the direction and the type, and bits 11 to 16
 * are single switches. Parse fills only the type, switches, bar brush and shape from a Bar
 * element, leaving the rest at defaults for callers.
 */
using System;
using System.Windows;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	public struct BarPrm
	{
		/// <summary>
		/// The single-bit setters only switch bits on and never clear them, so start from
		/// default(BarPrm), as Parse does.
		/// </summary>
		public UInt32 _flag;

		public TRect _rt;

		public TArc _arc;

		public Int32 _scale;

		public TPen _frm;

		public TBrush _bkGrd;

		public TBrush _bar;

		public TFont _ft;

		public void UseBorderColor()
		{
			BitHelper.SetBitOn(ref _flag, 11);
		}

		public void UseBackground()
		{
			BitHelper.SetBitOn(ref _flag, 12);
		}

		public void AlarmAtBound()
		{
			BitHelper.SetBitOn(ref _flag, 13);
		}

		public void MarkingBlock()
		{
			BitHelper.SetBitOn(ref _flag, 14);
		}

		public void ShowPercent()
		{
			BitHelper.SetBitOn(ref _flag, 15);
		}

		public void ShowScaleLabel()
		{
			BitHelper.SetBitOn(ref _flag, 16);
		}

		/// <summary>
		/// BarShape values other than the two listed leave the field untouched.
		/// </summary>
		public void SetBarShape(BarShape barShape)
		{
			switch (barShape)
			{
			case BarShape.Uniform:
				BitHelper.SetBits(ref _flag, 0, 2, 0u);
				break;
			case BarShape.OrientationDependent:
				BitHelper.SetBits(ref _flag, 0, 2, 1u);
				break;
			}
		}

		/// <summary>
		/// Writes the same field as SetSectorDirection: 0–3 are slanting directions and 4–5 sector
		/// directions, so whichever is called last wins.
		/// </summary>
		public void SetBarDirection(BarClavateDirection direction)
		{
			switch (direction)
			{
			default:
				return;
			case BarClavateDirection.SlantingUpRight:
				BitHelper.SetBits(ref _flag, 4, 3, 0u);
				break;
			case BarClavateDirection.SlantingUpLeft:
				BitHelper.SetBits(ref _flag, 4, 3, 1u);
				break;
			case BarClavateDirection.SlantingDownRight:
				BitHelper.SetBits(ref _flag, 4, 3, 2u);
				break;
			case BarClavateDirection.SlantingDownLeft:
				BitHelper.SetBits(ref _flag, 4, 3, 3u);
				break;
			}
		}

		public void SetSectorDirection(BarSectorDirection direction)
		{
			switch (direction)
			{
			case BarSectorDirection.NpToSp:
				BitHelper.SetBits(ref _flag, 4, 3, 4u);
				break;
			case BarSectorDirection.SpToNp:
				BitHelper.SetBits(ref _flag, 4, 3, 5u);
				break;
			}
		}

		public void SetBarType(BarType barType)
		{
			switch (barType)
			{
			case BarType.Rect:
				BitHelper.SetBits(ref _flag, 8, 2, 0u);
				break;
			case BarType.Sector:
				BitHelper.SetBits(ref _flag, 8, 2, 1u);
				break;
			}
		}

		public void SetBarRect(Rect rt)
		{
			_rt = TRect.ConvertFrom(rt);
		}

		/// <summary>
		/// The casts truncate rather than round, so 45.9 becomes 45, unlike TArc's constructor.
		/// Scale is clamped to 0–99, so 150 becomes 99 and -3 becomes 0.
		/// </summary>
		public void SetBarArc(double startAngle, double endAngle, int scale)
		{
			_arc = new TArc
			{
				_ang1 = (short)startAngle,
				_ang2 = (short)endAngle
			};
			if (scale < 0)
			{
				scale = 0;
			}
			else if (scale > 99)
			{
				scale = 99;
			}
			_scale = scale;
		}

		public static BarPrm Parse(Bar element)
		{
			BarPrm result = default(BarPrm);
			result.SetBarType(BarStyle.GetBarTypeStyle(element));
			if (BarStyle.GetAlarmAtBound(element))
			{
				result.AlarmAtBound();
			}
			if (BarStyle.GetMarkingBlock(element))
			{
				result.MarkingBlock();
			}
			if (BarStyle.GetShowPercent(element))
			{
				result.ShowPercent();
			}
			if (BarStyle.GetShowScaleLabel(element))
			{
				result.ShowScaleLabel();
			}
			// The bar brush is built at the element's own colour depth.
			result._bar = MediaHelper.GetTBrush(element, element.ColorBits);
			BarShape barShapeStyle = BarStyle.GetBarShapeStyle(element);
			result.SetBarShape(barShapeStyle);
			return result;
		}
	}
}
