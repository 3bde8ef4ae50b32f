/*
 * Describes one alarm or event: its trigger conditions, a text source chosen by TextUsingType with
 * a text item id, an optional audio file, and three actions: before, after and on restore.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Hmi.Configurations.AlertAndEvent
{
    public interface IAlertAndEventItemModel
    {
        Guid Id { get; }
        IEnumerable<IGraphicsConditionModel> TriggerConditionCollection { get; }
        TextUsingType UsingType { get; }
        Guid TextItemID { get; }
        bool IsSong { get; }
        Guid AudioFileId { get; }
        IAlertAndEventActionModel BeforeAction { get; }
        IAlertAndEventActionModel AfterAction { get; }
        IAlertAndEventActionModel RestoreAction { get; }
    }
}
