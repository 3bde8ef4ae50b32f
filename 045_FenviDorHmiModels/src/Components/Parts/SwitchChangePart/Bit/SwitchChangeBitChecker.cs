/*
 * Validates a bit switch-change part. When its text comes from the text library, the referenced
 * entry must exist; otherwise an error is added to the rule context at the part's LableSource
 * location. SwitchChangeBitLocationManager resolves that frame to TextLibId, so the error points
 * at the setting that holds the missing reference.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using System;

    public class SwitchChangeBitChecker : IChecker
    {
        private readonly ISwitchChangeBitModel _model;

        public SwitchChangeBitChecker([NotNull]ISwitchChangeBitModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Other text sources don't use TextLibId, so a stale id is not reported while one of
            // them is selected.
            if (_model.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLib)
            {
                return;
            }

            if (!ruleContext.Services.TextLibraryService.Items.Contains(_model.TextLibId))
            {
                ruleContext.AddErrorResult(
                    GetTextResourt(),
                                           parentLocation.AppendNew(SwitchChangeBitLocationTable.LableSource));
            }
        }

        /// <summary>
        /// The message text is looked up through StringParser on every call.
        /// </summary>
        public static string GetTextResourt()
        {
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }

    }
}
