using System.ComponentModel;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// A text's alignment and margin that the editors change and follow through property change notifications.
    /// </summary>
    public interface ITextPosition : IWritableTextPosition, INotifyPropertyChanged
    {
    }
}
