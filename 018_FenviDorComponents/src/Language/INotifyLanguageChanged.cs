/*
 * Combines the current LanguageId with PropertyChanged notification.
 */
using System.ComponentModel;

namespace FenviDor.Components.Language
{
    public interface INotifyLanguageChanged : INotifyPropertyChanged
    {
        int LanguageId { get; }
    }
}
