/*
 * Declares an editable text entry with nullable text, a non-null writable font and position
 * settings.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Text
{
    public interface IWritableTextModelItem : IReadonlyTextModelItem, IReadonlyTextPosition, IWritableTextPosition
    {
        [CanBeNull]
        string Text { get; set; }
        [NotNull]
        IWritableFont Font { get; }
    }
}
