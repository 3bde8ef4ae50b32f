/*
 * Checks a recipe display's normal setting and reports errors into a rule context, each error tied
 * to a location under the caller's parent location. The keyboard checks run only when the pop-up
 * keyboard is switched on. Each keyboard id must be chosen, that is, not an empty Guid, and must
 * name a window that exists in the current project. After that, every address reported by
 * RecipeNormalAddressProvider is handed to AddressUtils for its own checks, whatever the keyboard
 * checks found.
 */
using System;
using ICSharpCode.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Services;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData
{
    public class RecipeNormalChecker : IChecker
    {
        private readonly IRecipeNormalSetting _model;

        public RecipeNormalChecker(IRecipeNormalSetting model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// Both arguments are checked before any work is done.
        /// </summary>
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

            // The window service is looked up once here. It is used only when a keyboard id is set
            // and must be shown to exist.
            var windowService = HmiServices.ProjectService.CurrentProject?.Services.WindowService;


            // The character keyboard and the number keyboard are checked separately, so one call
            // can add two errors at the same KeyBoard location. For example, an empty character id
            // together with a number id that names a deleted window gives one "select" error and
            // one "not exists" error.
            if (_model.KeyBoradConfig.UsePopKeyBoard == FenviDor.Hmi.Components.Parts.NumericCharPart.SettingPopKey.Yes)
            {
                // An empty Guid means no keyboard was chosen; the existence check runs only when
                // an id is set.
                if (_model.KeyBoradConfig.KeyBoardSetting.CharKeyBoardId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectCharKeyboard}"), parentLocation.AppendNew(RecipeNormalLocationTable.KeyBoard));
                }
                else if (!windowService.WindowManager.Exists(_model.KeyBoradConfig.KeyBoardSetting.CharKeyBoardId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"), parentLocation.AppendNew(RecipeNormalLocationTable.KeyBoard));
                }

                if (_model.KeyBoradConfig.KeyBoardSetting.NumberKeyBoardId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectNumberKeyboard}"), parentLocation.AppendNew(RecipeNormalLocationTable.KeyBoard));
                }
                else if (!windowService.WindowManager.Exists(_model.KeyBoradConfig.KeyBoardSetting.NumberKeyBoardId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"), parentLocation.AppendNew(RecipeNormalLocationTable.KeyBoard));
                }
            }


            // The location-aware enumeration pairs each address with its location, so an address
            // error points at the exact sub-part.
            foreach (var result in new RecipeNormalAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location);
            }
        }
    }
}
