using System.Windows;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Design-time states of a shape on the screen designer: locked (it cannot be moved or resized)
    /// and hidden (it is not shown while designing). Both are attached properties, false by default.
    /// </summary>
    public static class DesignTimeProperties
    {
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.RegisterAttached(
            "IsLocked", typeof(bool), typeof(DesignTimeProperties), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.RegisterAttached(
            "IsHidden", typeof(bool), typeof(DesignTimeProperties), new FrameworkPropertyMetadata(false));

        public static bool GetIsLocked(DependencyObject element)
        {
            return (bool)element.GetValue(IsLockedProperty);
        }
    }
}
