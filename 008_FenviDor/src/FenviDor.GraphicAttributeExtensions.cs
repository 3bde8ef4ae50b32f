/*
 * Turns line settings read from drawing models into DefaultLineStyle values and pens. Each reader
 * casts the untyped model to the type it needs, so a model of the wrong type throws
 * InvalidCastException at its first read. CreateLineStyle and CreateBaseLineStyle follow one path:
 * a disabled line returns an untouched style; otherwise the dash style picks a numeric Flag, the
 * width is rounded to ushort and the color string goes through ColorHelper. CreateLinePen passes
 * through ForwardToCreatePen to CreatePenFromModel, which copies a line style's three fields into
 * a TPen.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Components.Parts.SwitchPart;

internal static class LinePenMapper
{
	public static DefaultLineStyle CreateLineStyle(this object model, int colorMode, bool colorFlag, IGraphStateModel stateModel = null)
	{
		var style = new DefaultLineStyle();
		// A disabled line skips every other read, so flag, width and color stay as the new style
		// holds them.
		if (!ReadIsLineUsed(model))
		{
			return style;
		}
		// Dash maps to 1, DashDot to 2, DashDotDot to 3, Dot to 4 and Unknow to 5; any other dash
		// style leaves Flag unchanged.
		switch (ReadLineDashStyle(model))
		{
			case DashStyleType.Dash:
				style.Flag = 1;
				break;
			case DashStyleType.DashDot:
				style.Flag = 2;
				break;
			case DashStyleType.DashDotDot:
				style.Flag = 3;
				break;
			case DashStyleType.Dot:
				style.Flag = 4;
				break;
			case DashStyleType.Unknow:
				style.Flag = 5;
				break;
		}
		// Convert.ToUInt16 rounds halves to even, so 2.5 gives 2 and 3.5 gives 4; negative widths
		// or widths above 65535 throw OverflowException.
		style.Width = ConvertToUShort(ReadLineWidth(model));
		// The state model's border color is used only when the model allows line changes, a state
		// model was given and it reports CanChangeBorder. Short-circuiting means a null state
		// model is never read.
		style.Color = ReadLineCanChange(model) && stateModel != null && ReadCanChangeBorder(stateModel)
			? ToColorValue(ReadBorderColor(stateModel), colorMode, colorFlag)
			: ToColorValue(ReadLineColor(model), colorMode, colorFlag);
		return style;
	}

	/// <summary>
	/// Uses the same flag codes as CreateLineStyle but reads GraphicsDashStyleBaseModel and never
	/// consults a state model for the color.
	/// </summary>
	public static DefaultLineStyle CreateBaseLineStyle(this object model, int colorMode, bool colorFlag)
	{
		var style = new DefaultLineStyle();
		if (!ReadBaseIsLineUsed(model))
		{
			return style;
		}
		switch (ReadBaseLineDashStyle(model))
		{
			case DashStyleType.Dash:
				style.Flag = 1;
				break;
			case DashStyleType.DashDot:
				style.Flag = 2;
				break;
			case DashStyleType.DashDotDot:
				style.Flag = 3;
				break;
			case DashStyleType.Dot:
				style.Flag = 4;
				break;
			case DashStyleType.Unknow:
				style.Flag = 5;
				break;
		}
		style.Width = ConvertToUShort(ReadBaseLineWidth(model));
		style.Color = ToColorValue(ReadBaseLineColor(model), colorMode, colorFlag);
		return style;
	}

	public static DefaultLineStyle CreateFromParts(DashStyleType dashStyle, ushort width, uint color)
	{
		var g = new DefaultLineStyle();
		// Flag is combined with |= onto the fresh style rather than assigned.
		switch (dashStyle)
		{
			case DashStyleType.Dash:
				g.Flag |= 1;
				break;
			case DashStyleType.DashDot:
				g.Flag |= 2;
				break;
			case DashStyleType.DashDotDot:
				g.Flag |= 3;
				break;
			case DashStyleType.Dot:
				g.Flag |= 4;
				break;
			case DashStyleType.Unknow:
				g.Flag |= 5;
				break;
		}
		g.Width = width;
		g.Color = color;
		return g;
	}

	public static TPen CreateLinePen(this object model, int colorMode)
	{
		return ForwardToCreatePen(model, colorMode, null);
	}

	public static TPen CreatePenFromModel(this object model, int colorMode, object stateModel)
	{
		// colorFlag is always false on this path. A non-null stateModel that is not an
		// IGraphStateModel throws on this cast.
		var g = CreateLineStyle(model, colorMode, false, (IGraphStateModel)stateModel);
		var i = new TPen();
		i._c = g.Color;
		i._flag = g.Flag;
		i._width = g.Width;
		return i;
	}

	internal static bool ReadIsLineUsed(object model)
	{
		return ((FenviDor.Hmi.Models.Components.IGraphicDashStyleModel)model).IsLineUsed;
	}

	internal static DashStyleType ReadLineDashStyle(object model)
	{
		return ((FenviDor.Hmi.Models.Components.IGraphicDashStyleModel)model).LineDashStyle;
	}

	internal static double ReadLineWidth(object model)
	{
		return ((FenviDor.Hmi.Models.Components.IGraphicDashStyleModel)model).LineWidth;
	}

	internal static ushort ConvertToUShort(double value)
	{
		return System.Convert.ToUInt16(value);
	}

	internal static bool ReadLineCanChange(object model)
	{
		return ((FenviDor.Hmi.Models.Components.IGraphicDashStyleModel)model).LineCanChanged;
	}

	internal static bool ReadCanChangeBorder(object stateModel)
	{
		return ((FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel)stateModel).CanChangeBorder;
	}

	internal static object ReadLineColor(object model)
	{
		return ((FenviDor.Hmi.Models.Components.IGraphicDashStyleModel)model).LineColor;
	}

	internal static uint ToColorValue(object color, int colorMode, bool colorFlag)
	{
		// The color is cast to string, so a non-string color throws InvalidCastException.
		return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorMode, colorFlag);
	}

	internal static object ReadBorderColor(object stateModel)
	{
		return ((FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel)stateModel).BorderColor;
	}

	internal static bool ReadBaseIsLineUsed(object model)
	{
		return ((FenviDor.Hmi.Models.Components.GraphicsDashStyleBaseModel)model).IsLineUsed;
	}

	internal static DashStyleType ReadBaseLineDashStyle(object model)
	{
		return ((FenviDor.Hmi.Models.Components.GraphicsDashStyleBaseModel)model).LineDashStyle;
	}

	internal static double ReadBaseLineWidth(object model)
	{
		return ((FenviDor.Hmi.Models.Components.GraphicsDashStyleBaseModel)model).LineWidth;
	}

	internal static object ReadBaseLineColor(object model)
	{
		return ((FenviDor.Hmi.Models.Components.GraphicsDashStyleBaseModel)model).LineColor;
	}

	internal static TPen ForwardToCreatePen(object model, int colorMode, object stateModel)
	{
		return CreatePenFromModel(model, colorMode, stateModel);
	}
}
