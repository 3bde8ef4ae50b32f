/*
 * Builds a packed fill description (a flag word plus pattern and background colors) for a graphic
 * model and copies it into a TBrush. CreateFillState chooses whether to read fill settings from
 * the model itself or from an optional switch-state model's Fill. It then encodes fill type,
 * gradient orientation and gradient type (or a texture index) into Flag, and converts the two
 * color strings using a color-bit depth. The brush methods reach CreateBrushFromModel and pass
 * colorFlag false, and CreateBrush passes no state model. ColorBitsSource supplies the color depth
 * from the current HMI project, falling back to 16.
 */
using System;
using System.Runtime.CompilerServices;

namespace FillStateHelpers
{
	internal static class FillBrushExtensions
	{
		/// <summary>
		/// Replaceable provider for the color-bit depth. It is assigned in the static constructor
		/// and called by GetColorBits.
		/// </summary>
		public static Func<int> ColorBitsSource;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FillState CreateFillState(this object model, int colorBits, bool colorFlag, FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel stateModel = null)
		{
			FillState result = new FillState();
			// The state model's fill overrides the model's own only when both sides allow it.
			// Short-circuiting keeps ReadCanChangeFill from running on a null state model.
			bool useStateFill = ReadFillCanChanged(model) && stateModel != null && ReadCanChangeFill(stateModel);

			// The object returned by ReadFill must itself implement IGraphicsFillModel, because
			// each Read helper casts its argument to that interface.
			FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType fillType = useStateFill
				? ReadFillType(ReadFill(stateModel))
				: ReadFillType(model);
			FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType orientation = useStateFill
				? ReadGradientOrientation(ReadFill(stateModel))
				: ReadGradientOrientation(model);
			FenviDor.GraphicsDesigner.Presentation.Media.GradientType gradientType = useStateFill
				? ReadGradientType(ReadFill(stateModel))
				: ReadGradientType(model);

			// Rectangle orientation remaps the four plain gradient types to their Rectangle
			// variants, so the Rectangle arm of the flag switch below can match them. Other
			// gradient types are left unchanged and later add no bits.
			if (orientation == FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.Rectangle)
			{
				switch (gradientType)
				{
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear:
					gradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleLinear;
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial:
					gradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleRadial;
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.LinearMirror:
					gradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleLinearMirror;
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RadialMirror:
					gradientType = FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleRadialMirror;
					break;
				}
			}

			// Every property is read before UseFill is tested, so a model that does not implement
			// IGraphicsFillModel throws even when fill is off.
			string textureUri = (string)(useStateFill ? ReadTextureUri(ReadFill(stateModel)) : ReadTextureUri(model));
			string backgroundColor = (string)(useStateFill ? ReadBackgroundFillColor(ReadFill(stateModel)) : ReadBackgroundFillColor(model));
			string foregroundColor = (string)(useStateFill ? ReadForegroundFillColor(ReadFill(stateModel)) : ReadForegroundFillColor(model));

			if (!ReadUseFill(model))
			{
				return new FillState();
			}

			switch (fillType)
			{
			case FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.ColorFill:
				result.Flag = 1u;
				break;
			case FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.GradientFill:
				result.Flag = 1u;
				// The texture index is shifted up by one, so an index of -1 encodes as 0. Example:
				// index 4 gives 1 | (5 << 8) = 1281. A sum below zero makes Convert.ToUInt32 throw
				// OverflowException.
				result.Flag |= ConvertToUInt32(GetTextureIndex(textureUri) + 1) << 8;
				break;
			case FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.RadioFill:
				result.Flag = 3u;
				break;
			// This arm sets kind 2 and picks a gradient code from the orientation and
			// gradient-type pair. For example, Horizonal with LinearMirror gives 2 | 512 = 514,
			// and Horizonal with Radial stays at 2.
			case FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.UnKnownFill:
				result.Flag = 2u;
				switch (orientation)
				{
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.Horizonal:
					switch (gradientType)
					{
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear:
						result.Flag |= 256u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial:
						result.Flag |= 0u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.LinearMirror:
						result.Flag |= 512u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RadialMirror:
						result.Flag |= 768u;
						break;
					}
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.HorizonalMirror:
					switch (gradientType)
					{
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear:
						result.Flag |= 1280u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial:
						result.Flag |= 1024u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.LinearMirror:
						result.Flag |= 1536u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RadialMirror:
						result.Flag |= 1792u;
						break;
					}
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.Vertical:
					switch (gradientType)
					{
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear:
						result.Flag |= 3328u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial:
						result.Flag |= 3072u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.LinearMirror:
						result.Flag |= 3840u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RadialMirror:
						result.Flag |= 3584u;
						break;
					}
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.HorizonalVertical:
					switch (gradientType)
					{
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear:
						result.Flag |= 4096u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial:
						result.Flag |= 4352u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.LinearMirror:
						result.Flag |= 4864u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RadialMirror:
						result.Flag |= 4608u;
						break;
					}
					break;
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.Rectangle:
					switch (gradientType)
					{
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleLinear:
						result.Flag |= 2304u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleRadial:
						result.Flag |= 2560u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleLinearMirror:
						result.Flag |= 2816u;
						break;
					case FenviDor.GraphicsDesigner.Presentation.Media.GradientType.RectangleRadialMirror:
						result.Flag |= 2048u;
						break;
					}
					break;
				// VerticalMirror handles only Linear and Radial. Any other gradient type leaves
				// the flag at 2.
				case FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType.VerticalMirror:
					if (gradientType == FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Linear)
					{
						result.Flag |= 5376u;
					}
					else if (gradientType == FenviDor.GraphicsDesigner.Presentation.Media.GradientType.Radial)
					{
						result.Flag |= 5120u;
					}
					break;
				}
				break;
			}

			// For ColorFill and GradientFill the two colors are crossed: the background color
			// string becomes PatternColor and the foreground string becomes BackgroundColor. Every
			// other fill type maps them straight across.
			bool plainOrTexture = fillType == FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.ColorFill
				|| fillType == FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.GradientFill;
			result.PatternColor = ToColor(plainOrTexture ? backgroundColor : foregroundColor, colorBits, colorFlag);
			result.BackgroundColor = ToColor(plainOrTexture ? foregroundColor : backgroundColor, colorBits, colorFlag);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FenviDor.GraphicsDesigner.Presentation.Win32.TBrush CreateBrush(this object model, int colorBits)
		{
			// Goes through CreateBrushWithFill with no state model, so only the model's own fill
			// settings are used.
			return CreateBrushWithFill(model, colorBits, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FenviDor.GraphicsDesigner.Presentation.Win32.TBrush CreateBrushFromModel(this object model, int colorBits, object stateModel)
		{
			// The explicit cast lets null through. A non-null object that does not implement
			// IGraphStateModel throws InvalidCastException here.
			FillState fillState = CreateFillState(model, colorBits, false, (FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel)stateModel);
			FenviDor.GraphicsDesigner.Presentation.Win32.TBrush result = default(FenviDor.GraphicsDesigner.Presentation.Win32.TBrush);
			result._bk = fillState.BackgroundColor;
			result._flag = fillState.Flag;
			result._pat = fillState.PatternColor;
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int GetColorBits()
		{
			// Each call invokes the delegate again, so the project lookup runs on every call and
			// nothing is cached.
			return ColorBitsSource();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static FillBrushExtensions()
		{
			ColorBitsSource = () =>
			{
				// Asks the application service for the current HMI project info by name and passes
				// no arguments.
				FenviDor.HMIWizard.HMIProjectInfo projectInfo = Torvoto.Core.AppService.Invoke<FenviDor.HMIWizard.HMIProjectInfo>("GetCurrentHMIInfo", new object[0]);
				if (projectInfo == null)
				{
					// With no current project, a color depth of 16 is used.
					return 16;
				}
				return projectInfo.ColorBits;
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReadFillCanChanged(object model)
		{
			// Each reader casts its argument to the needed interface, so a wrong type throws
			// InvalidCastException at the point of the read.
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).FillCanChanged;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReadCanChangeFill(object stateModel)
		{
			return ((FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel)stateModel).CanChangeFill;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType ReadFillType(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).FillType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadFill(object stateModel)
		{
			return ((FenviDor.Hmi.Components.Parts.SwitchPart.IGraphStateModel)stateModel).Fill;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType ReadGradientOrientation(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).GradientOrientation;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Media.GradientType ReadGradientType(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).GradientType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadTextureUri(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).TextureUri;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadBackgroundFillColor(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).BackgroundFillColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadForegroundFillColor(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).ForegroundFillColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReadUseFill(object model)
		{
			return ((FenviDor.Hmi.Components.IGraphicsFillModel)model).UseFill;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTextureIndex(object textureUri)
		{
			// Texture URIs are resolved through the shared TextureCollection. The result feeds the
			// GradientFill encoding in CreateFillState.
			return FenviDor.Hmi.Models.Components.Graphicses.TextureCollection.GetTextureIndex((string)textureUri);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ConvertToUInt32(int value)
		{
			// Convert.ToUInt32 is checked and throws OverflowException for negative input, unlike
			// an unchecked cast.
			return Convert.ToUInt32(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToColor(object color, int colorBits, bool colorFlag)
		{
			// The color string is converted according to the requested bit depth and flag.
			// CreateFillState passes its colorBits and colorFlag straight through.
			return Torvoto.Presentation.ColorHelper.ToColor((string)color, colorBits, colorFlag);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.GraphicsDesigner.Presentation.Win32.TBrush CreateBrushWithFill(object model, int colorBits, object stateModel)
		{
			// Forwards to CreateBrushFromModel unchanged, and the state model is cast there.
			return CreateBrushFromModel(model, colorBits, stateModel);
		}
	}
}
