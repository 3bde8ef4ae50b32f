using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// A graphic of a screen (a shape, a component, a group): its identity, position and the UI
    /// properties its view shows. GraphicBase implements it.
    /// </summary>
    public interface IGraphic : IGraphicModel, IEditableBusinessObject, INotifyPropertyChanged
    {
        new Guid UniqueId { get; }

        [NotNull]
        new IEditableGraphicsPosition Position { get; }

        int ZIndex { get; }

        string WindowId { get; set; }

        /// <summary>The type of the view (the shape element) that shows this graphic.</summary>
        Type ViewType { get; }

        /// <summary>Raised when a property that the view shows changes.</summary>
        event PropertyChangedEventHandler UIPropertyChanged;

        IEnumerable<UIPropertyRelation> UIPropertyRelations { get; }

        void SetUIPropertyValue([NotNull] UIPropertyRelation relation, object value);

        object GetUIPropertyValue([NotNull] UIPropertyRelation relation);

        void NotifyAllUIPropertyChanged();

        XElement GetViewXaml();

        Rect GetBoundsRelativeToParentExcludeBorder();
    }
}
