/*
 * Validates an extended-property model and adds an error result to the rule context for each
 * problem. Each error's location is the parent location extended with a frame from
 * ExtendedPropertyLocationTable. Text ids for user events are checked only when both
 * IsRecordUserInfo and IsUseTextLib are set, and each id only when its own record flag is on.
 * Database-operation settings go to DbOperationChecker when enabled, and every address from
 * ExtendedPropertyAddressProvider goes through AddressUtils.Check. Invalid data raises no
 * exception; findings collect in the context.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.ExtendedProperty
{
    public class ExtendedPropertyChecker : IChecker
    {
        /// <summary>
        /// Read on each Check call rather than copied at construction, so edits made to the model
        /// later show up in the next check.
        /// </summary>
        private readonly IExtendedPropertyModel _model;

        public ExtendedPropertyChecker([NotNull] IExtendedPropertyModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// Throws only for null arguments. Problems with the model are reported through
        /// ruleContext.AddErrorResult, and the method returns nothing.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            if (_model.IsRecordUserInfo && _model.IsUseTextLib)
            {
                if (_model.IsRecordUserLevelSuccess)
                {
                    // Each of the five text ids follows the same pattern and gets at most one
                    // error. Guid.Empty gives TextItemCannotBeEmpty and skips the library lookup.
                    // A non-empty id that matches no item gives TextItemNotExsit. Because All
                    // returns true on an empty sequence, any non-empty id is reported missing when
                    // the text library has no items.
                    if (_model.UserLevelSuccessTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLevelSuccessTextId));
                    }
                    else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.UserLevelSuccessTextId))
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLevelSuccessTextId));
                    }
                }

                if (_model.IsRecordUserLevelFailed)
                {
                    if (_model.UserLevelFailedTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLevelFailedTextId));
                    }
                    else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.UserLevelFailedTextId))
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLevelFailedTextId));
                    }
                }

                if (_model.IsRecordUserLoginSuccess)
                {
                    if (_model.UserLoginSuccessTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLoginSuccessTextId));
                    }
                    else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.UserLoginSuccessTextId))
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLoginSuccessTextId));
                    }
                }

                if (_model.IsRecordUserLoginFailed)
                {
                    if (_model.UserLoginFailedTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLoginFailedTextId));
                    }
                    else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.UserLoginFailedTextId))
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLoginFailedTextId));
                    }
                }

                if (_model.IsRecordLogout)
                {
                    if (_model.UserLogoutTextId == Guid.Empty)
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLogoutTextId));
                    }
                    else if (ruleContext.Services.TextLibraryService.Items.All(t => t.Id != _model.UserLogoutTextId))
                    {
                        ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(ExtendedPropertyLocationTable.UserLogoutTextId));
                    }
                }
            }

            // HistoryDataSaveInfo and its DbOperationData are dereferenced without null checks, so
            // both must be non-null. The DbOperation frame is appended directly to the parent
            // location, not beneath HistoryDataSaveInfo.
            if (_model.HistoryDataSaveInfo.DbOperationData.UseDbOpeartion)
            {
                new DbOperationChecker(_model.HistoryDataSaveInfo.DbOperationData).Check(ruleContext, parentLocation.AppendNew(ExtendedPropertyLocationTable.DbOperation));
            }

            // Runs whatever the flags above say. Each result carries its own location, and every
            // address the provider yields is checked individually.
            foreach (var r in new ExtendedPropertyAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(r.Address, ruleContext, r.Location, false);
            }
        }
    }
}
