/*
 * Validates a localized text that references a text library. It reports one error when no entry id
 * is chosen and another when the id is not among the library's current items. Inline-list texts
 * pass without any checks.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common.LocalizedTexts;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedLanguage
{
	public class LocalizedTextsDataChecker : IChecker
	{
		private readonly ILocalizedTextsData _model;

		public LocalizedTextsDataChecker([NotNull] ILocalizedTextsData model)
		{
			_model = model ?? throw new ArgumentNullException("_model");
		}

		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (_model.UsingType == TextUsingType.TextLib)
			{
				if (_model.LocalizedTextLibId == null || _model.LocalizedTextLibId == Guid.Empty)
				{
					// Both errors are filed under the same location path: the library-id frame,
					// then the text-content frame, then the text-library-id frame.
					ruleContext.AddErrorResult(StringParser.Parse("${res:请选择一个文本库条目。}"), parentLocation
						.AppendNew(LocalizedTextsDataLocationTable.LocalizedTextLibId)
						.AppendNew(TagPropertyLocationTable.TextContent)
						.AppendNew(TagPropertyLocationTable.TextLibId));
				}
				else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.LocalizedTextLibId))
				{
					// Existence is checked against every item the text library service holds; with
					// an empty library, any id fails.
					ruleContext.AddErrorResult(StringParser.Parse("${res:引用的文本库条目不存在。}"), parentLocation
						.AppendNew(LocalizedTextsDataLocationTable.LocalizedTextLibId)
						.AppendNew(TagPropertyLocationTable.TextContent)
						.AppendNew(TagPropertyLocationTable.TextLibId));
				}
			}
		}
	}
}
