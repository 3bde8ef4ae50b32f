/*
 * Adds setters for alignment and margin to the read-only position, using the WPF
 * HorizontalAlignment, VerticalAlignment and Thickness types.
 */
using System.Windows;

namespace FenviDor.Hmi.Components.Text
{
    public interface IWritableTextPosition : IReadonlyTextPosition
    {
        HorizontalAlignment HorizontalAlignment { get; set; }
        VerticalAlignment VerticalAlignment { get; set; }
        Thickness Margin { get; set; }
    }
}
