using FenviDor.Hmi.Font;

namespace FenviDor.Hmi
{
    /// <summary>
    /// The font settings a component shows its text with.
    /// </summary>
    public interface IFontModel : IReadonlyFont
    {
    }
}
