/*
 * Validates an alert-and-event item and records each problem on the rule context, with a location
 * path that points at the offending setting. It requires at least one trigger condition and checks
 * every address found by AlertAndEventItemAddressProvider. It then runs AlertAndEventActionChecker
 * on each action that is present. Finally it checks the audio file when IsSong is set, and the
 * text source chosen by UsingType. Problems are added as error results and do not stop the check;
 * only null arguments throw.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.DAL;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    /// <inheritdoc />
    public class AlertAndEventItemChecker : IChecker
    {
        /// <summary>
        /// The item under validation; it is only read here, never changed.
        /// </summary>
        private readonly IAlertAndEventItemModel _model;

        /// <inheritdoc />
        /// <exception cref="T:System.ArgumentNullException"><paramref name="model" /> is <c>null</c>.</exception>
        public AlertAndEventItemChecker([NotNull] IAlertAndEventItemModel model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are required because every error result is tied to a path built from
            // parentLocation.
            if (ruleContext == null)
                throw new ArgumentNullException(nameof(ruleContext));
            if (parentLocation == null)
                throw new ArgumentNullException(nameof(parentLocation));
            // A null or empty collection gives one error pinned to index 0. The location manager
            // accepts that path even when there are no conditions, so the error can still be
            // located.
            if (this._model.TriggerConditionCollection == null || this._model.TriggerConditionCollection.Count<IGraphicsConditionModel>() == 0)
                ruleContext.AddErrorResult(global::FenviDor.Services.Fs.StringParser.Parse("${res:SmartAddressView_InvalidAddress}"), parentLocation.AppendNew(AlertAndEventConfigLocationTable.TriggerConditionCollection).AppendNew(new IndexLocationFrame(0)));
            // Every address in the conditions and actions is checked at the location the provider
            // attaches to it. That means an address error names the exact condition or action tab.
            foreach (FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult addressSearchResult in new AlertAndEventItemAddressProvider(this._model).GetAddresses(parentLocation))
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            // Each action also gets its own checks beyond its addresses, under the same
            // Actions/tab path the address provider uses.
            if (this._model.BeforeAction != null)
                new AlertAndEventActionChecker(this._model.BeforeAction).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.BeforeAction));
            if (this._model.AfterAction != null)
                new AlertAndEventActionChecker(this._model.AfterAction).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.AfterAction));
            if (this._model.RestoreAction != null)
                new AlertAndEventActionChecker(this._model.RestoreAction).Check(ruleContext, parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.RestoreAction));
            if (this._model.IsSong)
            {
                // Guid.Empty means no file was picked. Because of the else, a missing choice and a
                // missing file never both get reported.
                if (this._model.AudioFileId == Guid.Empty)
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.AudioCannotBeEmpty, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AudioFileId));
                else if (!ruleContext.Services.AudioService.Exists(this._model.AudioFileId))
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.AudioNotExsit, parentLocation.AppendNew(AlertAndEventConfigLocationTable.AudioFileId));
            }
            // Only the text source picked by UsingType is checked; the settings of the other
            // source are ignored.
            if (this._model.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLib)
            {
                if (this._model.TextItemID == Guid.Empty)
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemCannotBeEmpty, parentLocation.AppendNew(AlertAndEventConfigLocationTable.TextItemID));
                else if (ruleContext.Services.TextLibraryService.Items.All<FenviDor.Hmi.TextLibrary.ITextLibraryItem>(t => t.Id != this._model.TextItemID))
                    ruleContext.AddErrorResult(AlertAndEventItemChecker.TextItemNotExsit, parentLocation.AppendNew(AlertAndEventConfigLocationTable.TextItemID));
            }
            else if (this._model.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.StringTable)
            {
                // The string-table settings are read through the concrete class, so other
                // implementations of the interface skip these checks. Since this block is the last
                // step, returning drops nothing else.
                if (!(this._model is AlertAndEventItemModel model))
                    return;
                // A blank name or a table that does not exist stops here. The string id is only
                // checked once the table is known to exist.
                if (string.IsNullOrEmpty(model.SelectedStringTableName) || !StringTableDAL.IsStringTableExist(model.SelectedStringTableName))
                    ruleContext.AddErrorResult(global::FenviDor.Services.Fs.StringParser.Parse("${res:StringTable.ErrorMessage.StringTableNotExist}"), parentLocation.AppendNew(AlertAndEventConfigLocationTable.StringTableContent));
                else if (model.StringIdType == FenviDor.Hmi.Components.Common.VariableType.Constant && !StringTableDAL.IsContentExist(model.SelectedStringTableName, model.SelectedStringId))
                    ruleContext.AddErrorResult(global::FenviDor.Services.Fs.StringParser.Parse("${res:StringTable.ErrorMessage.StringIdNotExists}"), parentLocation.AppendNew(AlertAndEventConfigLocationTable.StringTableContent));
            }
        }

        /// <summary>
        /// Each of these messages is resolved through StringParser every time it is read, not
        /// cached.
        /// </summary>
        public static string AudioCannotBeEmpty => global::FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItem_SelectAudioFile}");

        public static string AudioNotExsit => global::FenviDor.Services.Fs.StringParser.Parse("${res:引用的音频文件不存在}");

        public static string TextItemCannotBeEmpty => global::FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AlertAndEventItem_SelectTextItemFile}");

        public static string TextItemNotExsit => global::FenviDor.Services.Fs.StringParser.Parse("${res:引用的文本库条目不存在。}");
    }
}
