/*
 * Converts a switch language-text model's tag position into a TxtPrm text parameter. The
 * horizontal and vertical alignment enums become bits OR-ed into _flag, and the two position
 * margins become ushort margins. ToTxtPrm reads the model through small helpers that cast their
 * object arguments to concrete model types, so a model or position of another type fails with
 * InvalidCastException. CreateDefaultTxtPrm separately exposes TxtPrm.Default().
 */
using System.Runtime.CompilerServices;

namespace TagPositionTextConversion {
	internal static class SwitchTagTextExtensions {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FenviDor.Build.Common.Structs.TxtPrm ToTxtPrm(this object model) {
			FenviDor.Build.Common.Structs.TxtPrm txtPrm = new FenviDor.Build.Common.Structs.TxtPrm();
			FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType horizontalAlignment = GetTagHorizontalAlignment(GetTagHorizontalPosition(model));
			// Left adds no bit, while Center and Right set the distinct bits 256 and 512, so at
			// most one horizontal bit is added. Any value outside the named cases throws
			// InvalidOperationException with the value appended, before any margin is read.
			switch (horizontalAlignment) {
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Left:
				break;
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Center:
				txtPrm._flag |= 256;
				break;
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Right:
				txtPrm._flag |= 512;
				break;
			default:
				string w = "标签水平对齐异常:";
				throw new System.InvalidOperationException((string)ConcatStrings(w, horizontalAlignment.ToString()));
			}
			FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType verticalAlignment = GetTagVerticalAlignment(GetTagVerticalPosition(model));
			// The vertical axis uses the same scheme with bits 4096 and 8192. For Center
			// horizontal and Bottom vertical on an initially zero flag, _flag becomes 256 | 8192 =
			// 8448.
			switch (verticalAlignment) {
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top:
				break;
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Center:
				txtPrm._flag |= 4096;
				break;
			case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Bottom:
				txtPrm._flag |= 8192;
				break;
			default:
				throw new System.InvalidOperationException((string)ConcatStrings("标签垂直对齐异常:", verticalAlignment.ToString()));
			}
			// Each position is fetched again here rather than reused from the alignment steps
			// above.
			txtPrm._horizMargin = ToUShortMargin(GetHorizontalMargin(GetTagHorizontalPosition(model)));
			txtPrm._vertMargin = ToUShortMargin(GetVerticalMargin(GetTagVerticalPosition(model)));
			return txtPrm;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FenviDor.Build.Common.Structs.TxtPrm CreateDefaultTxtPrm() {
			return (FenviDor.Build.Common.Structs.TxtPrm)CreateDefault();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTagHorizontalPosition(object model) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel)model).TagHorizontalPosition;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType GetTagHorizontalAlignment(object position) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagHorizontalPositionModel)position).TagHorizontalAlignmentType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second) {
			return string.Concat((string)first, (string)second);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTagVerticalPosition(object model) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel)model).TagVerticalPosition;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType GetTagVerticalAlignment(object position) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagVerticalPositionModel)position).TagVerticalAlignmentType;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetHorizontalMargin(object position) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagHorizontalPositionModel)position).Margin;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort ToUShortMargin(double margin) {
			return System.Convert.ToUInt16(margin);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double GetVerticalMargin(object position) {
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagVerticalPositionModel)position).Margin;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDefault() {
			return FenviDor.Build.Common.Structs.TxtPrm.Default();
		}
	}
}
