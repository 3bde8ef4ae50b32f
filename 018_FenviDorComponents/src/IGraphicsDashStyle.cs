/*
 * Editable line settings: whether a line is used, its colour as a string, width, dash pattern and
 * the LineCanChanged flag, with change notification.
 */
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.ComponentModel;

namespace FenviDor.Components
{
    public interface IGraphicsDashStyle : INotifyPropertyChanged
    {
        bool IsLineUsed { get; set; }

        string LineColor { get; set; }

        double LineWidth { get; set; }

        DashStyleType LineDashStyle { get; set; }

        bool LineCanChanged { get; set; }
    }
}
