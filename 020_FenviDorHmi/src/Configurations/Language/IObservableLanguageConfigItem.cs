using System.ComponentModel;

namespace FenviDor.Hmi.Configurations.Language
{
    /// <summary>
    /// A language item that reports changes of its properties, so live queries over it follow them.
    /// </summary>
    public interface IObservableLanguageConfigItem : ILanguageConfigItem, INotifyPropertyChanged
    {
    }
}
