/*
 * Message object that carries a single font style name string.
 */
namespace FenviDor.Hmi.Models.Font
{
    public class FontStyleItemChangedMessage
    {
        public string FontStyleName { get; set; }
    }
}
