/*
 * Turns shape attributes stored as attached properties on a dependency object into packed values
 * for drawing: TBrush and TPen flag structures, TShadow, TRotate, and uint codes for corner radius
 * and arrow ends. GetTBrush and GetTPen copy the ShapeFill and ShapeDashStyle values into an
 * FsBrush or FsPen. They then pass it to the matching FromFs method, which encodes the styles as
 * bit flags and converts colors with ToColor at the caller's colorBits. The radius and arrow codes
 * are built directly from ShapeRadius and ShapeArrow. The remaining helpers convert WPF colors and
 * build a border DrawPrm.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Models.Components.Graphicses;

namespace FenviDor.GraphicsDesigner.Presentation.Media
{
	public static class MediaHelper
	{
		/// <summary>
		/// Builds _flag in layers. The low byte holds the fill kind: 0 for no brush, 1 for None or
		/// Texture, 3 for SolidColor, and 0x2 ORed in for Gradient. The bits from 8 up hold a
		/// gradient code or a texture number. The three enum values are first copied into nullable
		/// locals, so a value that matches no case leaves its local null and adds nothing to the
		/// flag.
		/// </summary>
		public static TBrush GetTBrushFromFsBrush(this FsBrush brush, int colorBits)
		{
			var retVal = new TBrush();

			BackgroundFillType? backgroundFillType = null;
			GradientOrientationType? gradientOrientationType = null;
			GradientType? gradientType = null;

			// With no brush the flag is 0 and backgroundFillType stays null, so the colors below
			// are still converted but never swapped.
			if (brush.UseBrush==false)
			{
				retVal._flag = 0x0;
			}
			else 
			{ 
				switch (brush.FillType)
				{
					case BackgroundFillType.Texture:
						backgroundFillType = BackgroundFillType.Texture;
						break;
					case BackgroundFillType.Gradient:
						backgroundFillType = BackgroundFillType.Gradient;
						break;
					case BackgroundFillType.SolidColor:
						backgroundFillType = BackgroundFillType.SolidColor;
						break;
					case BackgroundFillType.None:
						backgroundFillType = BackgroundFillType.None;
						break;
				}

				// Forward and Backward trade places here, so the Forward arm further down encodes
				// a brush whose orientation is Backward. A Backward brush with LinearGradient ends
				// as 0x2 | 0x500 = 0x502, and a Forward one as 0x102.
				switch (brush.GradientOrientation)
				{
					case GradientOrientationType.None:
						gradientOrientationType = GradientOrientationType.None;
						break;
					case GradientOrientationType.Scross:
						gradientOrientationType = GradientOrientationType.Scross;
						break;
					case GradientOrientationType.Vertical:
						gradientOrientationType = GradientOrientationType.Vertical;
						break;
					case GradientOrientationType.Horizontal:
						gradientOrientationType = GradientOrientationType.Horizontal;
						break;
					case GradientOrientationType.Forward:
						gradientOrientationType = GradientOrientationType.Backward;
						break;
					case GradientOrientationType.Backward:
						gradientOrientationType = GradientOrientationType.Forward;
						break;
				}

				// Only under Scross is each gradient type replaced by its diamond counterpart, and
				// only the Scross arm below accepts diamond types. A diamond type given directly
				// matches none of these cases and leaves gradientType null. Example:
				// RadialGradient with Scross becomes FlexDiamondGradient and adds 0xA00.
				switch (brush.GradientType)
				{
					case GradientType.AxialGradient:
						gradientType = gradientOrientationType == GradientOrientationType.Scross ?
							GradientType.AxialDiamondGradient : GradientType.AxialGradient;
						break;
					case GradientType.LinearGradient:
						gradientType = gradientOrientationType == GradientOrientationType.Scross ?
							GradientType.LongDiamondGradient : GradientType.LinearGradient;
						break;
					case GradientType.OctagonGradient:
						gradientType = gradientOrientationType == GradientOrientationType.Scross ?
							GradientType.DiamondGradient : GradientType.OctagonGradient;
						break;
					case GradientType.RadialGradient:
						gradientType = gradientOrientationType == GradientOrientationType.Scross ?
							GradientType.FlexDiamondGradient : GradientType.RadialGradient;
						break;
				}

				if (backgroundFillType.HasValue)
				{
					switch (backgroundFillType.Value)
					{
						case BackgroundFillType.Gradient:
							// The gradient marker is ORed with whatever the orientation switch
							// adds, e.g. Horizontal with AxialGradient gives 0x2 | 0xF00 = 0xF02.
							retVal._flag |= 0x2;
							if (gradientOrientationType.HasValue)
							{
								switch (gradientOrientationType.Value)
								{
									// With no orientation only LinearGradient and RadialGradient
									// have codes; AxialGradient and OctagonGradient leave just the
									// gradient marker.
									case GradientOrientationType.None:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LinearGradient:
													retVal._flag |= 0x1500;
													break;
												case GradientType.RadialGradient:
													retVal._flag |= 0x1400;
													break;
											}
										}
										break;
									case GradientOrientationType.Backward:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LinearGradient:
													retVal._flag |= 0x100;
													break;
												case GradientType.AxialGradient:
													retVal._flag |= 0x200;
													break;
												case GradientType.OctagonGradient:
													retVal._flag |= 0x300;
													break;
												case GradientType.RadialGradient:
													// ORing 0 leaves this combination with the plain
													// gradient marker, the same bits an unmatched type
													// produces.
													retVal._flag |= 0x0;
													break;
											}
										}
										break;
									case GradientOrientationType.Horizontal:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LinearGradient:
													retVal._flag |= 0xD00;
													break;
												case GradientType.AxialGradient:
													retVal._flag |= 0xF00;
													break;
												case GradientType.OctagonGradient:
													retVal._flag |= 0xE00;
													break;
												case GradientType.RadialGradient:
													retVal._flag |= 0xC00;
													break;
											}
										}
										break;
									case GradientOrientationType.Scross:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LongDiamondGradient:
													retVal._flag |= 0x900;
													break;
												case GradientType.FlexDiamondGradient:
													retVal._flag |= 0xA00;
													break;
												case GradientType.DiamondGradient:
													retVal._flag |= 0x800;
													break;
												case GradientType.AxialDiamondGradient:
													retVal._flag |= 0xB00;
													break;
											}
										}
										break;
									case GradientOrientationType.Forward:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LinearGradient:
													retVal._flag |= 0x500;
													break;
												case GradientType.AxialGradient:
													retVal._flag |= 0x600;
													break;
												case GradientType.OctagonGradient:
													retVal._flag |= 0x700;
													break;
												case GradientType.RadialGradient:
													retVal._flag |= 0x400;
													break;
											}
										}
										break;
									case GradientOrientationType.Vertical:
										if (gradientType.HasValue)
										{
											switch (gradientType.Value)
											{
												case GradientType.LinearGradient:
													retVal._flag |= 0x1000;
													break;
												case GradientType.AxialGradient:
													retVal._flag |= 0x1300;
													break;
												case GradientType.OctagonGradient:
													retVal._flag |= 0x1200;
													break;
												case GradientType.RadialGradient:
													retVal._flag |= 0x1100;
													break;
											}
										}
										break;
								}
							}
							break;
						// SolidColor, None and Texture assign _flag outright instead of ORing into
						// it.
						case BackgroundFillType.SolidColor:
							retVal._flag = 0x3;
							break;
						case BackgroundFillType.None:
							retVal._flag = 0x1;
							break;
						case BackgroundFillType.Texture:
							retVal._flag = 0x1;
							// The texture number is the collection index plus one, shifted into
							// bits 8 and up: index 4 gives 0x1 | 0x500 = 0x501. A sum below zero
							// makes Convert.ToUInt32 throw OverflowException.
							retVal._flag |= Convert.ToUInt32(TextureCollection.GetTextureIndex(brush.TextureUri) + 1) << 8;
							break;
					}

				}
			}

			var foreground = brush.Foreground;
			var background = brush.Backround;

			// For None and Texture fills the two colors are swapped, so _pat receives the
			// background color and _bk the foreground.
			if ((backgroundFillType == BackgroundFillType.None) ||
				(backgroundFillType == BackgroundFillType.Texture))
			{
				foreground = brush.Backround;
			}

			retVal._pat = foreground.ToColor(colorBits);

			// Reads from brush rather than the local foreground, so the first swap does not feed
			// into this one.
			if ((backgroundFillType == BackgroundFillType.None) ||
				(backgroundFillType == BackgroundFillType.Texture))
			{
				background = brush.Foreground;
			}

			retVal._bk = background.ToColor(colorBits);
			
			return retVal;
		}

		/// <summary>
		/// Reads all seven fill properties from obj, including TextureUri even when the fill is not
		/// a texture.
		/// </summary>
		public static TBrush GetTBrush(DependencyObject obj, int colorBits)
		{
			return
				GetTBrushFromFsBrush(
				new FsBrush
				{
					UseBrush = ShapeFill.GetUseFill(obj),
					FillType = ShapeFill.GetFillType(obj),
					GradientOrientation = ShapeFill.GetGradientOrientation(obj),
					GradientType = ShapeFill.GetGradientType(obj),
					Foreground = ShapeFill.GetForegroundFillColor(obj),
					Backround = ShapeFill.GetBackgroundFillColor(obj),
					TextureUri = ShapeFill.GetTextureUri(obj)
				}, 
				colorBits);
		}
		
		/// <summary>
		/// Maps the dash style to a flag: Solid 1, Dash 2, Dot 3, DashDot 4, DashDotDot 5, or 0
		/// when the pen is unused. Width and color are written after the branch, so they are set
		/// even with no pen.
		/// </summary>
		public static TPen GetTPenFromFsPen(FsPen pen, int colorBits)
		{
			var retVal = new TPen();

			if (pen.UsePen == false)
			{
				retVal._flag = 0x0;
			}
			else
			{
				DashStyleType? dashStyleType = null;

				switch (pen.DashStyle)
				{
					case DashStyleType.Solid:
						dashStyleType = DashStyleType.Solid;
						break;
					case DashStyleType.Dash:
						dashStyleType = DashStyleType.Dash;
						break;
					case DashStyleType.DashDot:
						dashStyleType = DashStyleType.DashDot;
						break;
					case DashStyleType.DashDotDot:
						dashStyleType = DashStyleType.DashDotDot;
						break;
					case DashStyleType.Dot:
						dashStyleType = DashStyleType.Dot;
						break;
				}

				if (dashStyleType.HasValue)
				{
					switch (dashStyleType.Value)
					{
						case DashStyleType.Dash:
							retVal._flag = 2;
							break;
						case DashStyleType.DashDot:
							retVal._flag = 4;
							break;
						case DashStyleType.DashDotDot:
							retVal._flag = 5;
							break;
						case DashStyleType.Dot:
							retVal._flag = 3;
							break;
						case DashStyleType.Solid:
							retVal._flag = 1;
							break;
					}
				}

				
			}

			// Convert.ToUInt16 rounds to the nearest integer with ties to even, so 1.5 becomes 2
			// and 2.5 becomes 2. A negative width or one above 65535 throws OverflowException.
			retVal._width = Convert.ToUInt16(pen.Width);
			retVal._c = pen.Color.ToColor(colorBits);

			return retVal;
		}
	
		public static TPen GetTPen(DependencyObject obj, int colorBits)
		{
			return
				GetTPenFromFsPen(
				new FsPen
				{
					UsePen = ShapeDashStyle.GetIsLineUsed(obj),
					Color = ShapeDashStyle.GetLineColor(obj),
					Width = ShapeDashStyle.GetLineWidth(obj),
					DashStyle = ShapeDashStyle.GetLineDashStyle(obj)
				}, 
				colorBits);
		}

		/// <summary>
		/// Hands the shadow color, X and Y offsets and colorBits to the TShadow constructor as they
		/// are.
		/// </summary>
		public static TShadow GetTShadow(this DependencyObject obj, int colorBits)
		{
			return new TShadow(
				ShapeShadow.GetShadowColor(obj), 
				ShapeShadow.GetShadowX(obj),
				ShapeShadow.GetShadowY(obj),
				colorBits
			);
		}

		public static TRotate GetTRotate(DependencyObject obj)
		{
			return GetTRotate(ShapeRotate.GetRotatePosition(obj), ShapeRotate.GetAngle(obj));
		}

		/// <summary>
		/// Both overloads end in MediaUtils.GetTRotate; this one takes a position and angle without
		/// needing a dependency object.
		/// </summary>
		public static TRotate GetTRotate(RotatePositionType rotatePositionType, double angle)
		{
			return MediaUtils.GetTRotate(rotatePositionType, angle);
		}

		/// <summary>
		/// Packs the radius mode into bit 8 (Absolute, 0x100) or bit 9 (Procent, 0x200), and the
		/// rounded radius, masked to 10 bits, into bits 12 to 21. Example: Absolute with radius 25
		/// gives 0x100 | (25 &lt;&lt; 12) = 0x19100, and a radius of 1030 keeps only 1030 &amp;
		/// 0x3FF = 6. Returns 0 when UseRadius is false or the type matches no case. A negative
		/// radius makes Convert.ToUInt32 throw.
		/// </summary>
		public static uint GetRadius(DependencyObject obj)
		{
			uint result = 0;

			if (ShapeRadius.GetUseRadius(obj))
			{
				RadiusType? radiusType = null;
				double radius = ShapeRadius.GetRadius(obj);

				switch (ShapeRadius.GetRadiusType(obj))
				{
					case RadiusType.Absolute:
						radiusType = RadiusType.Absolute;
						break;
					case RadiusType.Procent:
						radiusType = RadiusType.Procent;
						break;
				}

				if (radiusType.HasValue)
				{
					switch (radiusType.Value)
					{
						case RadiusType.Absolute:
							result = 0x100;
							result |= (Convert.ToUInt32(radius) & 0x3FF) << 12;
							break;
						case RadiusType.Procent:
							result = 0x200;
							result |= (Convert.ToUInt32(radius) & 0x3FF) << 12;
							break;
					}
				}
			}
			
			return result;
		}

		/// <summary>
		/// Each arrow end has its own bit: the first (left) end uses 0x400000 for the common or
		/// 0x800000 for the solid head, and the last (right) end uses 0x2000000 or 0x4000000, as
		/// the build encodes the dialog's styles. The Both styles OR the two end bits together.
		/// </summary>
		public static uint GetArrowStyle(DependencyObject obj)
		{
			uint result = 0;

			// Returns 0 when arrows are off or the style matches no case. Each pair of enum names
			// shares one encoding, so the result cannot tell the two apart.
			if (ShapeArrow.GetUseArrow(obj))
			{
				switch (ShapeArrow.GetArrowStyle(obj))
				{
					case ArrowStyleType.CommonLeft:
					case ArrowStyleType.FirstArrow:
						result = 0x400000;
						break;
					case ArrowStyleType.CommonRight:
					case ArrowStyleType.LastArrow:
						result = 0x2000000;
						break;
					case ArrowStyleType.CommonBoth:
					case ArrowStyleType.BothArrow:
						result = 0x400000;
						result |= 0x2000000;
						break;
					case ArrowStyleType.SolidLeft:
					case ArrowStyleType.FirstOpenArrow:
						result = 0x800000;
						break;
					case ArrowStyleType.SolidRight:
					case ArrowStyleType.LastOpenArrow:
						result = 0x4000000;
						break;
					case ArrowStyleType.SolidBoth:
					case ArrowStyleType.BothOpenArrow:
						result = 0x800000;
						result |= 0x4000000;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds the pen from the dash style's ToFlag value, the width, the color and colorBits,
		/// then calls UsePen on the wrapper before returning it.
		/// </summary>
		public static Win32.DrawPrm GetBorderDrawPrm(DashStyleType dash, double width, Color color, int colorBits)
		{
			Win32.DrawPrm retVal = new Win32.DrawPrm()
			{
				_pen = new Win32.TPen(dash.ToFlag(), width, color, colorBits)
			};
			retVal.UsePen();

			return retVal;
		}

		/// <summary>
		/// Border shorthand: a solid pen of width 1.0 in the given color.
		/// </summary>
		public static Win32.DrawPrm GetBorderDrawPrm(this Color color, int colorBits)
		{
			return GetBorderDrawPrm(DashStyleType.Solid, 1.0, color, colorBits);
		}

		/// <summary>
		/// Copies alpha and the three color channels unchanged into a System.Drawing.Color.
		/// </summary>
		public static System.Drawing.Color ConvertTo(this Color color)
		{
			return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
		}
		/// <summary>
		/// A null input stays null rather than becoming a default color.
		/// </summary>
		public static System.Drawing.Color? ConvertTo(this Color? color)
		{
			if (!color.HasValue)
				return null;
			return System.Drawing.Color.FromArgb(color.Value.A, color.Value.R, color.Value.G, color.Value.B);
		}
	}
}
