/*
 * Describes a shape's outline: a color, a width as a double, a dash style, and two flags. All of
 * them are read-write, and INotifyPropertyChanged lets bound views follow changes.
 */
using System.ComponentModel;
using System.Windows.Media;
using FenviDor.Validation;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi.Graphic {
    [CheckTypePublic, CheckMemberPublic]
    public interface ILine:INotifyPropertyChanged {
        bool IsLineUsed { get; set; }

        Color LineColor { get; set; }

        double LineWidth { get; set; }

        DashStyleType LineStyle { get; set; }

        bool CanLineChanged { get; set; }
    }
}
