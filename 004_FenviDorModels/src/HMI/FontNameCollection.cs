/*
 * Lists the font families installed on the machine as key/value pairs. The key is the family name
 * in en-us and the value is the name returned for language id 0. Fetch builds the list once
 * through the CSLA data portal under a lock, and GetFontDisplayName then looks a stored name up by
 * key to get its value.
 */
using Csla;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;


namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 组态软件使用的字体列表
    /// </summary>
    public class FontNameCollection : NameValueListBase<string, string>
    {
        private static FontNameCollection _instance;

        private FontNameCollection()
        {

        }

        public static FontNameCollection Fetch()
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = DataPortal.Fetch<FontNameCollection>();
                    }
                }
            }
            return _instance;
        }

#pragma warning disable RCS1213 // Remove unused member declaration.
        private void DataPortal_Fetch()
        {
            var fonts = new InstalledFontCollection();
            var fontFamilies = fonts.Families;
            // -->en-us字体名
            // --- 如果是英文系统“黑体” -->SimHei
            // --- 如果是中文系统“黑体” -->SimHei （一定要指定CultureInfo类型,因为和调用GetFontDisplayName中的国际化语言保持一致，实现国际化）
            int lang = CultureInfo.GetCultureInfo("en-us").LCID;
            try
            {
                IsReadOnly = false;
                RaiseListChangedEvents = false;
                foreach (FontFamily fontFamily in fontFamilies)
                {
                    Add(new NameValuePair(fontFamily.GetName(lang), fontFamily.GetName(0)));
                }
            }
            finally
            {
                // Because this runs in finally, the list is locked and notifications are restored
                // even if enumeration throws.
                IsReadOnly = true;
                RaiseListChangedEvents = true;
            }
        }
#pragma warning restore RCS1213 // Remove unused member declaration.

        public static string GetFontDisplayName(string fontName)
        {
            NameValuePair nameValuePair;
            try
            {
                // If Fetch has never run, _instance is null and this throws. The catch turns that,
                // like any other lookup failure, into the empty-string result below.
                nameValuePair = _instance.GetItemByKey(fontName);
            }
            catch
            {
                nameValuePair = null;
            }
            if (nameValuePair != null)
            {
                return nameValuePair.Value;
            }
            // An unknown name gives an empty string, never null.
            return string.Empty;
        }

        private static readonly object Lock = new object();
    }
}
