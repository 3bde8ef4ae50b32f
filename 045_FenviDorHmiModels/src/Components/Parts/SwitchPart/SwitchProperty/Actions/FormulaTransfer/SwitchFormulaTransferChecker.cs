/*
 * Checks that the formula an active formula-transfer action reads from or writes to exists in the
 * formula service. When it does not, an error is added at that field's location under
 * parentLocation.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer
{
    /// <summary>
    /// 公式传送检查器。
    /// </summary>
    public class SwitchFormulaTransferChecker : IChecker
    {
        private readonly ISwitchFormulaTransferModel _model;

        public SwitchFormulaTransferChecker([NotNull] ISwitchFormulaTransferModel model)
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
            // PLCToFormula tests FormulaSourceAddress and FormulaToPLC tests FormulaAddress. The
            // direction matches at most one branch, so a call adds at most one error, and none for
            // any other direction.
            if (_model.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula && !ruleContext.Services.FormulaService.Exists(_model.FormulaSourceAddress))
            {
                ruleContext.AddErrorResult(GetMaroFormulaNull(), parentLocation.AppendNew(SwitchFormulaTransferLocationTable.FormulaSourceAddress));
            }
            if (_model.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC && !ruleContext.Services.FormulaService.Exists(_model.FormulaAddress))
            {
                ruleContext.AddErrorResult(GetMaroFormulaNull(), parentLocation.AppendNew(SwitchFormulaTransferLocationTable.FormulaAddress));
            }
        }

        /// <summary>
        /// Public and static so other code can show the same message; the text is resolved from a
        /// resource key through StringParser on every call.
        /// </summary>
        public static string GetMaroFormulaNull()
        {
            return FenviDor.Services.Fs.StringParser.Parse("${res:引用的配方不存在}");
        }
    }
}
