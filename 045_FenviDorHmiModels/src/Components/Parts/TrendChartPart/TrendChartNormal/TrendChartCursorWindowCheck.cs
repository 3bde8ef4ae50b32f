/*
 * Validates a trend chart's cursor window settings and adds any problems to the rule context.
 * Nothing is checked unless the model's cursor is on. When window info is used and labels are not,
 * each enabled cursor term must name a text library entry that exists. After that, every address
 * yielded by TrendChartCursorWindowCheckProvider is validated at the location that provider
 * assigns.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;


namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal
{
    public class TrendChartCursorWindowCheck
    {
        private readonly ITrendChartCursorWindowModel _model;

        public TrendChartCursorWindowCheck(ITrendChartCursorWindowModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // With the cursor off, both the term checks and the address checks are skipped, so no
            // result is added.
            if (_model.IsUseCursor)
            {
                //如果启用了窗口信息,并且没有使用标签的时候,需要判断填入的文本库ID是否为空
                if (_model.UseWindowInfo && !_model.IsUseLable)
                {
                    foreach (var treads in _model.TrendChartCursorTerm)
                    {
                        // The else-if keeps an empty ID from also being reported as missing, so
                        // each enabled term adds at most one error. Both errors point at the grid
                        // settings location rather than at the term, so two bad terms give two
                        // errors with the same location.
                        if (treads.IsUse && treads.TitleTxtLibId.IsEmpty())
                        {
                            ruleContext.AddErrorResult(TextLibItemCannotBeEmpty(),
                                                       parentLocation.AppendNew(TrendChartLocationTable.GridSettings));
                        }
                        //检测文本库中是否有文本库列表中的文本库的ID
                        else if (treads.IsUse && !ruleContext.Services.TextLibraryService.Items.Contains(treads.TitleTxtLibId))
                        {
                            ruleContext.AddErrorResult(TextLibItemNotExist(),
                                                       parentLocation.AppendNew(TrendChartLocationTable.GridSettings));
                        }
                    }
                }
                // Runs whether or not window info is used; only the cursor flag gates it.
                foreach (var address in new TrendChartCursorWindowCheckProvider(_model)
                    .GetAddresses(parentLocation))
                {
                    AddressUtils.Check(address.Address, ruleContext, address.Location, false);
                }
            }
        }


        private static string TextLibItemCannotBeEmpty()
        {
            return StringParser.Parse("${res:请选择一个文本库条目。}");
        }

        public static string TextLibItemNotExist()
        {
            return StringParser.Parse("${res:引用的文本库条目不存在。}");
        }
    }
}
