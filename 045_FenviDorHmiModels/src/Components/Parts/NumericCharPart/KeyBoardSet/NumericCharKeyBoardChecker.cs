/*
 * Validates the popup keyboard and address settings of a numeric/char part. It first refreshes the
 * shared window service from the open project. If a popup keyboard is enabled, it requires a
 * character keyboard for CharInput or a number keyboard for NumericInput, and that keyboard's
 * window must exist. Finally, every address supplied by the keyboard address provider is checked,
 * whatever the popup setting.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using ICSharpCode.Core;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;

public class NumericCharKeyBoardChecker
{
    private readonly INumericCharKeyBoard _model;
    /// <summary>
    /// Decides which keyboard id is validated; modes other than CharInput and NumericInput skip the
    /// keyboard checks.
    /// </summary>
    private readonly OperationAttrib _operationAttrib;

    public NumericCharKeyBoardChecker([NotNull] INumericCharKeyBoard model,OperationAttrib operationAttrib)
    {
        _model = model ?? throw new ArgumentNullException(nameof(model));
        _operationAttrib = operationAttrib;
    }

    /// <summary>
    /// Shared across all instances and refreshed from the current project each time Check runs
    /// while a project is open; with no current project the last value is kept.
    /// </summary>
    public static IHmiWindowService hmiWindowServiceObj;
    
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

        // With no current project the static keeps its last value. The Exists checks below
        // therefore need a project to have been open at least once before they are reached.
        var currentWindowService = HmiServices.ProjectService.CurrentProject?.Services.WindowService;
        if (currentWindowService != null)
        {
            hmiWindowServiceObj = currentWindowService;
        }
        var hmiWindowService = hmiWindowServiceObj;

        // Keyboard ids are only validated when the popup keyboard is turned on.
        if (_model.KeyBoradConfig.UsePopKeyBoard == SettingPopKey.Yes)
        {
            if (_operationAttrib == OperationAttrib.CharInput)
            {
                // Guid.Empty means no keyboard was chosen, which gives a separate message from a
                // chosen keyboard whose window no longer exists.
                if (_model.KeyBoradConfig.KeyBoardSetting.CharKeyBoardId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectCharKeyboard}"),
                        parentLocation.AppendNew(NumericCharKeyBoardLocationTable.KeyBoard));
                }
                else
                {
                    var keyboardId = _model.KeyBoradConfig.KeyBoardSetting.CharKeyBoardId;
                    if (!hmiWindowService.WindowManager.Exists(keyboardId))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"),
                            parentLocation.AppendNew(NumericCharKeyBoardLocationTable.KeyBoard));
                    }
                }
            }
            // Since _operationAttrib holds one value, at most one of the two keyboard branches
            // runs per check.
            if (_operationAttrib == OperationAttrib.NumericInput)
            {
                if (_model.KeyBoradConfig.KeyBoardSetting.NumberKeyBoardId == Guid.Empty)
                {
                    ruleContext.AddErrorResult(
                        StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseSelectNumberKeyboard}"),
                        parentLocation.AppendNew(NumericCharKeyBoardLocationTable.KeyBoard));
                }
                else
                {
                    var keyboardId = _model.KeyBoradConfig.KeyBoardSetting.NumberKeyBoardId;
                    if (!hmiWindowService.WindowManager.Exists(keyboardId))
                    {
                        ruleContext.AddErrorResult(StringParser.Parse("${res:Hmi.Main.RecipeErrorValid.PleaseKeyboardNotExits}"),
                            parentLocation.AppendNew(NumericCharKeyBoardLocationTable.KeyBoard));
                    }
                }
            }
        }

        // Each address comes paired with its own location, so address errors point at the exact
        // field rather than at parentLocation.
        var provider = new NumericCharKeyBoardAddressProvider(_model);
        foreach (AddressSearchResult item in provider.GetAddresses(parentLocation))
        {
            AddressUtils.Check(item.Address, ruleContext, item.Location, false);
        }
    }

}
