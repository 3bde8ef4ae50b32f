using System.ComponentModel;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// One item of a shape that draws a list of items (a column, a channel, a state): a change of
    /// one of its properties is reported through PropertyChanged, so the owning shape redraws.
    /// </summary>
    public abstract class ItemBase : FrameworkElement, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.OwnerType.IsInstanceOfType(this))
            {
                OnPropertyChanged(e.Property.Name);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
