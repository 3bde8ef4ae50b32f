/*
 * Reports the current language id and raises CurrentLanguageChanged, alongside standard property
 * change notices.
 */
using System;
using System.ComponentModel;

namespace FenviDor.Hmi.Configurations.Language
{
    /// <summary>
    /// 语言服务.
    /// </summary>
    public interface ILanguageService : INotifyPropertyChanged
    {
        int CurrentLanguageId { get; }

        event EventHandler CurrentLanguageChanged;
    }
}
