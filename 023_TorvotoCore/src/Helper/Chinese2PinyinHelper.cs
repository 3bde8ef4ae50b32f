// Torvoto.Helper.Chinese2PinyinHelper: the pinyin abbreviation of a name, by which the text library sorts its
// items and finds them as the user types (TextItemInfo, TextLibService, the text library import and export).
using System.Text;

namespace Torvoto.Helper
{
    /// <summary>
    /// Gives each Chinese character of a text the first letter of its pinyin and keeps every other character, so
    /// "报警1" reads "BJ1". The letter is found from the character's GB2312 code: the first level of GB2312 orders
    /// its characters by pinyin, and each letter starts at a known code. A character outside that level is kept.
    /// </summary>
    public static class Chinese2PinyinHelper
    {
        private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

        // The GB2312 code at which each of the letters above starts; the first level ends before 0xD7FA.
        private static readonly int[] Starts =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
        };

        private const int End = 0xD7FA;

        public static string GetPinyin(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            var gb2312 = Encoding.GetEncoding("GB2312");
            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                sb.Append(c < 0x80 ? c : GetLetter(gb2312.GetBytes(c.ToString()), c));
            }
            return sb.ToString();
        }

        private static char GetLetter(byte[] bytes, char c)
        {
            if (bytes.Length != 2)
            {
                return c;
            }
            var code = bytes[0] << 8 | bytes[1];
            if (code < Starts[0] || code >= End)
            {
                return c;
            }
            var i = Starts.Length - 1;
            while (code < Starts[i])
            {
                i--;
            }
            return Letters[i];
        }
    }
}
