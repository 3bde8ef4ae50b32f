/*
 * Validates the addresses on a PDF export part model, but only when PDF export is enabled on it.
 * Check builds an ExportPDFAddressProvider over the model, enumerates the address search results
 * beneath parentLocation, and passes each address with its own location to AddressUtils.Check. The
 * model is fixed at construction and only read afterwards.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.ExportPDF;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ExportPDF
{
    /// <summary>
    /// ExportPDFModelに関する検証処理を提供します。
    /// </summary>
    public class ExportPDFChecker : IChecker
    {

        /// <summary>
        /// ExportPDFModelを取得します。
        /// </summary>
        private readonly IExportPDFModel _model;
        /// <summary>
        /// ExportPDFCheckerクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="model">ExportPDFModel。</param>
        public ExportPDFChecker([NotNull] IExportPDFModel model)
        {
            // A null model is rejected here, so Check can read _model without a guard.
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        #region -  IChecker メンバ  -

        /// <summary>
        /// 部品Modelを検証します。
        /// </summary>
        /// <param name="ruleContext">ルール評価時に使用するコンテキスト情報。</param>
        /// <param name="parentLocation">検証対象とする部品Model。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are validated before the export flag is read, so a null argument
            // throws even when export is disabled.
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");

            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // 使用対象外なので検証しない
            if (!_model.IsExportPDF)
                return;

            // A new provider is created on every call from the same model.
            AddressProvider provider = new ExportPDFAddressProvider(_model);
            foreach (AddressSearchResult result in provider.GetAddresses(parentLocation))
            {
                // Each address is checked against the location recorded with it in the search
                // result, not against parentLocation.
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }
        }

        #endregion -  IChecker メンバ  -

    }
}
