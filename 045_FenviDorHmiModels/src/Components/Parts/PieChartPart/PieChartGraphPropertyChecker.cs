/*
 * Checks the title and channel text settings of a pie chart graph property. When either one takes
 * its text from the text library, its library id must be non-empty and present in the text library
 * service's items. If not, an error is added to the rule context at that field's location. The two
 * fields are checked independently, so both can report in one pass.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartGraphPropertyChecker : IChecker
    {
        private readonly IPieChartGraphPropertyModel _model;

        public PieChartGraphPropertyChecker([NotNull] IPieChartGraphPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (_model.TitleTextUsingType == TextUsingType.TextLib)
            {
                // An empty Guid means no entry was picked, and a non-empty id missing from the
                // library's items points at no entry; both cases give the same error.
                if (Guid.Empty.Equals(_model.TitleTextLibId) || !ruleContext.Services.TextLibraryService.Items.Contains(_model.TitleTextLibId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:请选择一个文本库条目。}"),
                                               parentLocation.AppendNew(
                                                   PieChartLocationTable.TitleLibId));
                }
            }

            if (_model.ChannelTextUsingType == TextUsingType.TextLib)
            {
                if (Guid.Empty.Equals(_model.ChannelTextLibId) || !ruleContext.Services.TextLibraryService.Items.Contains(_model.ChannelTextLibId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:请选择一个文本库条目。}"),
                                               parentLocation.AppendNew(
                                                   PieChartLocationTable.ChannelLibId));
                }
            }
        }
    }
}
