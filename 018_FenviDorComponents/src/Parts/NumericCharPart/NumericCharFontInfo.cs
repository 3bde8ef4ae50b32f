/*
 * Font settings for the numeric and character part, built through CSLA child factories and
 * extended with one extra validation rule on FontTypeProperty. The rule looks up the owning
 * NumericCharInfo and adds an error result when that part is in character mode, is not limited to
 * ASCII and uses the Lattice font type. CheckFontTypeRule re-runs the rule when those ancestor
 * settings change.
 */
namespace FenviDor.Components.Parts.NumericCharPart
{
    using Csla;

    using FenviDor.Hmi;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;

    /// <summary>
    /// Font settings for the numeric and character part. Adds a rule that rejects the Lattice (GB2312 dot-matrix)
    /// font for character text that may hold non-ASCII characters.
    /// </summary>
    [System.Serializable]
    public class NumericCharFontInfo : FontInfo
    {
        public static NumericCharFontInfo CreateAsChild()
        {
            return DataPortal.CreateChild<NumericCharFontInfo>();
        }

        public static NumericCharFontInfo FetchAsChild(FontInfoDto fontInfoDto)
        {
            return DataPortal.FetchChild<NumericCharFontInfo>(fontInfoDto);
        }


        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The base rules are added first, so they still apply. The lambda receives a rule
            // context whose Target is the font object being checked.
            this.BusinessRules.AddRule(new Csla.Rules.CommonRules.Lambda(FontTypeProperty, t =>
              {
                  NumericCharFontInfo info = t.Target as NumericCharFontInfo;
                  if (info is null)
                  {
                      return;
                  }
                  // If there is no NumericCharInfo ancestor, the rule adds no result and the font
                  // counts as valid.
                  NumericCharInfo ancestor = FenviDor.Model.ModelHelper.GetAncestor<NumericCharInfo>(info);
                  if (ancestor is null)
                  {
                      return;
                  }
                  if (ancestor.CommonProperty.IsChar() && ancestor.CommonProperty.IsOnlyASCII == false && info.FontType == FontType.Lattice)
                  {
                      t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:NumericChar.NotSupportedGraphicFont}"));
                  }
              }));
        }

        /// <summary>
        /// The rule reads the ancestor's CommonProperty, and changes there do not re-check rules on
        /// this object by themselves. Calling this re-checks FontTypeProperty on demand.
        /// </summary>
        internal void CheckFontTypeRule()
        {
            base.CheckRulesAndNotifyChanged(FontTypeProperty);
        }
    }
}
