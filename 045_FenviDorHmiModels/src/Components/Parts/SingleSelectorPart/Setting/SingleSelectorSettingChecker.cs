/*
 * Runs rule checks on a single-selector setting model and reports problems into a rule context.
 * Check first lets AddressUtils validate every address that SingleSelectorSettingAddressProvider
 * finds under the parent location. It then reports an error at the LableSource frame when the text
 * source is a text library and the selected library id is not among the text library service's
 * items.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting
{
    public class SingleSelectorSettingChecker
    {
        #region fields

        private readonly ISingleSelectorSettingModel _model;

        #endregion

        #region ctor

        public SingleSelectorSettingChecker([NotNull] ISingleSelectorSettingModel model)
        {
            this._model = model ?? throw new ArgumentNullException("model");
        }

        #endregion

        #region methods

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");

            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            var addressProvider = new SingleSelectorSettingAddressProvider(this._model);
            // Each search result pairs an address with its location, so each address problem is
            // reported against its own frame path.
            foreach (AddressSearchResult searchResult in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location);
            }

            if (this._model.TextSourceUsingType == SingleSelectorTextSourceType.TextLib && !ruleContext.Services.TextLibraryService.Items.Contains(this._model.TextLibId))
            {
               ruleContext.AddErrorResult(ErrorLable(), parentLocation.AppendNew(SingleSelectorSettingLocationTable.LableSource));
            }
        }

        /// <summary>
        /// Public and static, so the same message can be obtained without a checker instance; the
        /// string is a resource reference resolved by StringParser.
        /// </summary>
        public static string ErrorLable()
        {
            return StringParser.Parse("${res:请选择一个文本库条目。}");
        }
        #endregion
    }
}
