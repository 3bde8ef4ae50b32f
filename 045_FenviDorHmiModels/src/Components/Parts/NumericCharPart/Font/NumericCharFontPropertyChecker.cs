/*
 * Validates the font settings of a numeric/character part against its common settings, and adds
 * rule errors under a font-box location. A caller builds the checker with the font model and the
 * common property model, then calls Check with a rule context and the parent location. Check reads
 * both models and adds at most two errors, each at its own child frame below the font box. The two
 * static message getters are public, so other code can produce the same resolved texts.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font
{
	public class NumericCharFontPropertyChecker
	{
		private readonly INumericCharFontPropertyModel _model;
		private readonly INumericCharCommonPropertyModel _parent;

        public NumericCharFontPropertyChecker([NotNull] INumericCharFontPropertyModel model, [NotNull] INumericCharCommonPropertyModel parent)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (parent == null) throw new ArgumentNullException("parent");

            _model = model;
            _parent = parent;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            var currLoc = parentLocation.AppendNew(CharFontLocationTable.FontBox);

            // If no font is selected there is nothing to validate, so no errors are added.
            if (_model.NumericCharFont == null)
            {
                return;
            }

            // A monospaced font is rejected when the common settings mark the part as Unicode. The
            // error points at the Aequilate frame under the font box.
            if (_parent.IsUnicode && _model.NumericCharFont.IsMonospaced)
            {
                ruleContext.AddErrorResult(GetCharFontMonospaceError(),
                            currLoc.AppendNew(CharFontLocationTable.Aequilate));
            }

            // On character-input or numeric-input parts, a graphic font is allowed only when the
            // part is limited to ASCII. Parts whose operation attribute is neither input kind skip
            // this test.
            if ((_parent.OPAttrib == OperationAttrib.CharInput || _parent.OPAttrib == OperationAttrib.NumericInput) &&
					_model.NumericCharFont.FontType == FontType.Graphic)
            {
                if (!_parent.IsOnlyASCII)
                {
                    ruleContext.AddErrorResult(GetNotSupportedGraphicFontError(), 
                            currLoc.AppendNew(CharFontLocationTable.GraphicalFont));
                }
            }
        }

        /// <summary>
        /// Returns the text that StringParser produces for the resource reference, so Check and any
        /// other caller report identical messages.
        /// </summary>
        public static string GetCharFontMonospaceError()
        {
            return StringParser.Parse("${res:HMI_NumericCharFontMonospacedRule}"); 
        }

        public static string GetNotSupportedGraphicFontError()
        {
            return StringParser.Parse("${res:NumericChar.NotSupportedGraphicFont}");
        }
	}
}
