/*
 * Describes one alarm view item: whether it shows, whether users may change that, its title text
 * id, its alarm-and-event type and whether it is enabled.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using System;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    ///     表示警报组件中一个项目的接口。
    /// </summary>
    public interface IAlertAndEventItemModel
    {
        bool IsVisible { get; }

        bool CanUserChangeVisibility { get; }

        Guid TitleDescriptionId { get; }

        AlertAndEventTypes AlertAndEventType { get; }

        bool IsEnabled { get; }
    }
}
