/*
 * Defines a text model item that serves as both writable and read-only text and position, and adds
 * an editable font that is never null.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    public interface ITextModelItem : IWritableTextModelItem, IReadonlyTextModelItem, IReadonlyTextPosition, IWritableTextPosition, INotifyPropertyChanged
    {
        /// <summary>
        /// 获取项目的字体
        /// </summary>
        [NotNull]
        IEditableFontInfo Font { get; }
    }
}
