/*
 * Validates the key-setting properties of a numeric/character part. Check first runs
 * AddressUtils.Check on every address that KeySettingAddressProvider returns under the parent
 * location. Then, when the pop-up key setting is Yes and the setting is enabled, it reports an
 * error if no window is chosen or if the chosen window is unknown to the window service. The
 * static message getters return localized strings through StringParser.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeySetting
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Rule;
    using FenviDor.Hmi.SearchAndReplace.Address;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;

    public class NumericCharKeySettingChecker
    {
        public NumericCharKeySettingChecker([NotNull] INumericCharKeySettingPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (this._model == null)
            {
                throw new ArgumentNullException("info");
            }

            // Each search result already carries its own location, so address errors land on the
            // exact address field rather than on the parent.
            foreach (AddressSearchResult addressSearchResult in new KeySettingAddressProvider(this._model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }

            if (this._model.SettingPopKey == SettingPopKey.Yes && this._model.IsEnabled)
            {
                // Guid.Empty means no window has been picked. That case gets its own message, and
                // the window service is asked only about a non-empty id.
                if (this._model.KeyWindowId == Guid.Empty)
                {
                    // Both window errors are attached to the KeyboardType frame.
                    ruleContext.AddErrorResult(GetWindowIdWarningError(), parentLocation.AppendNew(NumbericKeyLocationTable.KeyboardType));
                }
                else
                {
                    if (!ruleContext.Services.WindowService.Exists(this._model.KeyWindowId))
                    {
                        ruleContext.AddErrorResult(GetRefrenceWindowError(), parentLocation.AppendNew(NumbericKeyLocationTable.KeyboardType));
                    }
                }
            }
        }

        public static string GetWindowIdWarningError()
        {
            return StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.WindowsIdWarning}");
        }

        public static string GetRefrenceWindowError()
        {
            return StringParser.Parse("${res:引用的窗口不存在}");
        }

        public static string GetAddressError()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.AddressError}");
        }

        private readonly INumericCharKeySettingPropertyModel _model;
    }
}
