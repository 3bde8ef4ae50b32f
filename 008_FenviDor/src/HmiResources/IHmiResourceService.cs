using System.Collections.Generic;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Window;
using GlyphTypefaces;

namespace HmiResources
{
    /// <summary>
    /// The fonts the build collects from the windows: their ids and the device font entries.
    /// </summary>
    internal interface IHmiResourceService
    {
        void ValidateWindow(HmiWindowModel hmiWindow);

        IEnumerable<FontDescriptor> GetDeviceEntries();

        void SetNameLists(List<string> bitmapFonts, List<string> systemFonts);

        ushort GetFontId(string fontName, FontType fontType);

        void ClearCaches();

        void LoadTags(IEnumerable<FontItems.FontText> textDatas);

        IEnumerable<System.Tuple<ushort, string>> GetFontEntries();

        IEnumerable<KeyValuePair<string, ushort>> GetNameIdPairs();
    }
}
