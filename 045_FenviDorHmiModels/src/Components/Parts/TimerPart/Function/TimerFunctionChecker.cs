/*
 * Checks a timer function model's references during rule checking. A macro is looked up only when
 * RunMacro is set, and an audio file only when IsAudioPlay is set. Each missing target adds an
 * error result at the parent location plus the matching TimerFunctionLocationTable frame.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.TimerPart.Function
{
    public class TimerFunctionChecker
    {
        readonly ITimerFunctionModel _model;

        public TimerFunctionChecker([NotNull] ITimerFunctionModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// Both arguments are checked for null before any lookup. The two checks run independently,
        /// so one call can add zero, one or two errors.
        /// </summary>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // The lookup goes through ruleContext.Services, so the answer depends on the services
            // of the project being checked.
            if (_model.RunMacro && !ruleContext.Services.MacroService.Exists(_model.MacroSetting))
            {
                ruleContext.AddErrorResult(GetMacroError(), parentLocation.AppendNew(TimerFunctionLocationTable.MacroSetting));
            }

            if (_model.IsAudioPlay && !ruleContext.Services.AudioService.Exists(_model.AudioID))
            {
                ruleContext.AddErrorResult(GetAudioError(), parentLocation.AppendNew(TimerFunctionLocationTable.AudioID));
            }
        }

        /// <summary>
        /// Static, so other code can produce the same message without a checker instance; the text
        /// comes from a resource key passed through StringParser.
        /// </summary>
        public static string GetMacroError()
        {
            return StringParser.Parse("${res:引用的宏不存在。}");
        }

        public static string GetAudioError()
        {
            return StringParser.Parse("${res:引用的音频文件不存在}");
        }
    }
}
