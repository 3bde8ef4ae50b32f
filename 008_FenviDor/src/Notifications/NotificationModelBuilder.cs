/*
 * Turns notification settings into an action list, adding up to three blocks in a fixed order (bit
 * write, word write, macro reference), each only when its trigger flag is set and its data is
 * present. The bit and word branches cast the context to get build services, while the macro
 * branch does not read the context.
 */
using System.Collections.Generic;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using Containers;
using HmiBlockFactories;
using Options;

namespace Notifications
{
    internal static class NotificationModelBuilder
    {
        #region Public Methods

        public static ActionListWrapper BuildNotificationModel(this object source, object context)
        {
            // A source of another type throws InvalidCastException here. A null source passes the
            // cast but fails at the first property read.
            var notificationSettnigsData = (NotificationSettingsData)source;
            // A new empty registry is used on every call, so if no trigger qualifies the caller
            // gets an empty wrapper rather than null.
            var actionListWrapper = new ActionListWrapper { Items = new Registry() };

            #region Bit Notification

            if (notificationSettnigsData.IsTriggerBit && notificationSettnigsData.BitNotification != null)
            {
                var services = (BuildServices)((BuildContext)context).Services;
                IList<ActionItem> actions = ((IStateList<ActionItem>)actionListWrapper.Items).GetItems();
                // The pulse interval is scaled by 0.1 before it is passed on, so a stored 5
                // becomes 0.5.
                actions.Add((ActionItem)BlockFactory.CreateBitNotifyWriteBlock(
                                          notificationSettnigsData.BitNotification.Address,
                                          notificationSettnigsData.BitNotification.NotifyAction,
                                          services.DataService,
                                          notificationSettnigsData.BitNotification.PulseInterval * 0.1,
                                          services.GraphicsDefinitionsService,
                                          services.HmiGraphsLibraryService,
                                          services.ImageService));
            }

            #endregion

            #region Word Notification

            if (notificationSettnigsData.IsTriggerWord && notificationSettnigsData.WordNotification != null)
            {
                // The context is cast separately in each branch, so it is only required to be a
                // BuildContext when a bit or word notification actually qualifies.
                var services = (BuildServices)((BuildContext)context).Services;
                IList<ActionItem> actions = ((IStateList<ActionItem>)actionListWrapper.Items).GetItems();
                actions.Add((ActionItem)BlockFactory.CreateNullableDataTypeBlock(
                                          notificationSettnigsData.WordNotification.Address,
                                          notificationSettnigsData.WordNotification.WordValue,
                                          services.DataService,
                                          services.GraphicsDefinitionsService,
                                          services.HmiGraphsLibraryService,
                                          services.ImageService));
            }

            #endregion

            #region Macro Notification

            // Checking HasValue first keeps the Value read from throwing on a missing macro id.
            if (notificationSettnigsData.IsTriggerMacro && notificationSettnigsData.MacroId.HasValue)
            {
                IList<ActionItem> actions = ((IStateList<ActionItem>)actionListWrapper.Items).GetItems();
                actions.Add((ActionItem)BlockFactory.CreateGuidBlock(notificationSettnigsData.MacroId.Value));
            }

            #endregion

            // Items appear in branch order, so a bit action always precedes a word or macro
            // action.
            return actionListWrapper;
        }

        #endregion
    }
}
