/*
 * Checks a numeric/char part's character settings against two row and character limits. It adds
 * one error to the rule context for each limit exceeded, and both errors point to the RowCount
 * frame appended to the caller's location.
 */
using System;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;

public class NumericCharCharSettingChecker : IChecker
{
    private readonly INumericCharCharSetting _model;

    public NumericCharCharSettingChecker(INumericCharCharSetting model)
    {
        _model = model ?? throw new ArgumentNullException(nameof(model));
    }

    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
        if (ruleContext is null)
        {
            throw new ArgumentNullException(nameof(ruleContext));
        }
        if (parentLocation is null)
        {
            throw new ArgumentNullException(nameof(parentLocation));
        }

        
        // Rows shown may not exceed total rows: ShowRowCount 10 with TotalRowCount 8 is an error,
        // while equal counts pass.
        if (_model.ShowRowCount > _model.TotalRowCount)
        {
            ruleContext.AddErrorResult(
                StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCharSet.TotalThanShow}"),
                parentLocation.AppendNew(NumericCharCharSettingLocationTable.RowCount));
        }

        // The total character capacity is capped at 2048: 64 rows × 32 chars = 2048 passes, while
        // 64 × 33 = 2112 reports an error.
        if (_model.TotalRowCount * _model.CharCount > 2048)
        {
            ruleContext.AddErrorResult(
                StringParser.Parse("${res:HMI_NumericChar_CharCount}"),
                parentLocation.AppendNew(NumericCharCharSettingLocationTable.RowCount));
        }
    }
}
