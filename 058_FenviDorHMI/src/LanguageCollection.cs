/*
 * Lists every specific culture, with those named by "LCID" plus two-digit app settings placed
 * first, in the order the settings are enumerated. Null placeholders are added first, the matching
 * cultures fill them, and all other cultures are appended after.
 */
namespace FenviDor.HMI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Configuration;
    using System.Globalization;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// <para>@技术细节</para>
    /// 参见MSDN文章：http://msdn.microsoft.com/en-us/library/1y7w5c8c.aspx
    /// 本类依赖于应用程序配置文件中定义的一个固定格式的AppSetting项目，用以描述客体的顺序信息，详见类文档
    /// </summary>
    public class LanguageCollection : ObservableCollection<CultureInfo>
    {
        #region Constructors and Destructors

        public LanguageCollection()
        {
            // Reads the configuration file belonging to the executing assembly, not necessarily
            // the host application's.
            var configuration = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);

            // 读取App.config内：
            // <add key = "LCID01" value = "1033" />
            // <add key = "LCID02" value = "2052" />
            var settings = configuration.AppSettings.Settings;

            // 读取顺序优先级配置参数
            var collection = new Dictionary<int, int>();
            var i = 0;
            foreach (KeyValueConfigurationElement setting in settings)
            {
                // A key needs exactly two digits after "LCID". A non-numeric value throws in
                // Convert, and a repeated LCID value throws in Add.
                if (Regex.IsMatch(setting.Key, @"^LCID[0-9]{2}$"))
                    collection.Add(Convert.ToInt32(setting.Value), i++);
            }

            // One null slot per configured LCID. A slot stays null when no specific culture has
            // that LCID.
            for (int j = 0; j < collection.Count; j++)
                this.Add(null);

            foreach (var info in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                // Example: LCID01=1033 and LCID02=2052 give {1033→0, 2052→1}, so those cultures
                // fill slots 0 and 1. When several cultures share an LCID, the last one enumerated
                // keeps the slot.
                if (collection.ContainsKey(info.LCID)) this[collection[info.LCID]] = info;
                else this.Add(info);
            }
        }

        #endregion
    }
}
