/*
 * Declares a Canvas subclass that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public class GroupCanvas : Canvas
    {
    }
}
