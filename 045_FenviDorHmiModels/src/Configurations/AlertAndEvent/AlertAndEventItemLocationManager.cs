/*
 * Resolves a location path made by the item's address provider or checker back onto the item's
 * data. It dequeues an identity frame and then does one of two things. For conditions and actions
 * it passes the rest of the context to a GraphicsConditionLocationManager or
 * AlertAndEventActionLocationManager. For plain settings it answers whether that setting is
 * currently in use. Unrecognised frames end in NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    /// <inheritdoc />
    public class AlertAndEventItemLocationManager : LocationManager
    {
        private readonly IAlertAndEventItemModel _model;

        /// <inheritdoc />
        /// <exception cref="T:System.ArgumentNullException"><paramref name="model" /> is <c>null</c>.</exception>
        public AlertAndEventItemLocationManager([NotNull] IAlertAndEventItemModel model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // Frames are consumed in order, so each nested manager only sees the part of the path
            // that remains.
            IdentityLocationFrame identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == AlertAndEventConfigLocationTable.TriggerConditionCollection)
            {
                // For conditions, the next frame must be an index frame, as built by the provider
                // and the checker.
                int index = locatingContext.Dequeue<IndexLocationFrame>().Index;
                var conditionModelList = this._model.TriggerConditionCollection.ToList<IGraphicsConditionModel>();
                // Accepts the index-0 path that the checker reports when there are no conditions,
                // even though there is no condition to resolve.
                if (conditionModelList.Count == 0 && index == 0)
                    return true;
                return new GraphicsConditionLocationManager(conditionModelList[index]).TryGetData<object>(locatingContext, getData);
            }
            // Plain settings return without calling getData. For example, TextItemID resolves only
            // while UsingType is TextLib.
            if (identityLocationFrame == AlertAndEventConfigLocationTable.TextItemID)
                return this._model.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLib;
            if (identityLocationFrame == AlertAndEventConfigLocationTable.StringTableContent)
                return this._model.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.StringTable;
            if (identityLocationFrame == AlertAndEventConfigLocationTable.AudioFileId)
                return this._model.IsSong;
            if (identityLocationFrame == AlertAndEventConfigLocationTable.Actions)
            {
                // Action paths carry a tab frame that selects which action's manager gets the rest
                // of the context.
                TabItemLocationFrame tabItemLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();
                if (tabItemLocationFrame == AlertAndEventConfigLocationTable.BeforeAction)
                    return new AlertAndEventActionLocationManager(this._model.BeforeAction).TryGetData<object>(locatingContext, getData);
                if (tabItemLocationFrame == AlertAndEventConfigLocationTable.AfterAction)
                    return new AlertAndEventActionLocationManager(this._model.AfterAction).TryGetData<object>(locatingContext, getData);
                if (tabItemLocationFrame == AlertAndEventConfigLocationTable.RestoreAction)
                    return new AlertAndEventActionLocationManager(this._model.RestoreAction).TryGetData<object>(locatingContext, getData);
            }
            // This is also reached when an Actions path has a tab frame that matches none of the
            // three actions.
            throw new NotRecognizedLocationFrameException(identityLocationFrame);
        }
    }
}
