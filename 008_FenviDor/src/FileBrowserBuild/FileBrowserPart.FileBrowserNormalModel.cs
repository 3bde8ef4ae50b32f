/*
 * Extension methods that turn a file browser component's settings into build structures: font
 * entries appended to a component list, a date format record, a file filter name buffer and a list
 * item offset table. AddFontEntries reads the device color depth and the language configuration
 * from the build context, then adds one font per configured language. ToTimeFormat and
 * ToFileFilter read nothing but the model. CreateListItemOffsetTable wraps a single list item
 * record built by the private GetListItmInf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;

namespace FileBrowserBuild
{
    /// <summary>
    /// 文件浏览
    /// </summary>
    internal static class FileBrowserExtensions
    {
        /// <summary>
        /// 将字体配置写入<paramref name="cmpList"/>
        /// </summary>
        /// <param name="info">组件配置信息</param>
        /// <param name="cmpList">组件列表</param>
        /// <param name="buildContext">BuildContext</param>
        public static void AddFontEntries([NotNull] this FileBrowserNormalModel info,
            [NotNull] TCmpList cmpList, [NotNull] BuildContext buildContext)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            if (null == cmpList)
                throw new ArgumentNullException(nameof(cmpList));

            if (null == buildContext)
                throw new ArgumentNullException(nameof(buildContext));

            #region 设置字体

            // The device supplies ColorBits for the color conversions below; the explicit casts
            // throw InvalidCastException if the services return other types.
            var localDevice = (ILocalDevice)buildContext.Services
                .GetHmiProjectBuilder().GetLocalDevice();

            var language = (IReadonlyLanguageConfigService)buildContext.Services.GetLanguageServiceInstance();

            // 每个语言一个字体
            for (var i = 0; i < language.Languages.Count; i++)
            {
                // A new TFont is made on each pass, so each language gets its own object; for
                // three languages, ColumnFonts and TitleFonts each gain three fonts.
                var font = new TFont();
                var fontType = info.FontType;
                // A font type other than SystemType or BitmapType leaves _flag and _id as the
                // TFont constructor set them.
                if (fontType == FileBrowserFontType.SystemType)
                {
                    font._flag = 0x0100;
                }
                else if (fontType == FileBrowserFontType.BitmapType)
                {
                    // 点阵字库字体
                    font._flag = 0;
                    // The id comes from the language configuration's default font name, looked up
                    // as a user font; nothing here depends on i, so every language gets the same
                    // id.
                    font._id = buildContext.Services.GetHmiLibraryService()
                        .GetId(((ConfigServiceBase)language).DefaultFontName, FontType.UserFont);
                }

                // The pattern and background colors are both converted from FontColor, using the
                // device's color bit depth and the byte order the current model selects.
                font._brh._flag = 1;
                font._brh._pat = ColorHelper.ToColor(info.FontColor,
                    localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                font._brh._bk = ColorHelper.ToColor(info.FontColor,
                    localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel());
                font._size = (ushort)info.FontSize;

                // The same font object goes into both lists, so a later change to an entry in one
                // list also shows in the other.
                cmpList.ColumnFonts.Add(font);
                cmpList.TitleFonts.Add(font);
            }

            #endregion
        }
        /// <summary>
        /// 获取时间格式结构
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [NotNull]
        public static TimeFmt ToTimeFormat([NotNull] this FileBrowserNormalModel obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            var timeFormat = new TimeFmt();
            // Each supported format ORs a value of 1, 2 or 3 into the fresh _flag; any other
            // format throws, so a returned record always holds a known format.
            switch (obj.DateFormat)
            {
                case DateFormat.YearMonthDay:
                    //年月日
                    timeFormat._flag |= 1;
                    break;
                case DateFormat.MonthDayYear:
                    //月日年
                    timeFormat._flag |= 2;
                    break;
                case DateFormat.DayMonthYear:
                    //日月年
                    timeFormat._flag |= 3;
                    break;
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + obj.DateFormat);
            }
            // Each separator is stored as a single ASCII byte; an unlisted separator throws before
            // the record is returned.
            switch (obj.DateSeparator)
            {
                case DateSeparator.Dash:
                    timeFormat._sepChar = 0x2D;//分隔符ASCII MINUS-HYPHEN
                    break;
                case DateSeparator.Dot:
                    timeFormat._sepChar = 0x2E;
                    break;
                case DateSeparator.Backslash:
                    timeFormat._sepChar = 0x2F;//分隔符ASCII SLASH
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + obj.DateSeparator);
            }
            // The reserved field is set to zero explicitly before the record is returned.
            timeFormat._res = 0;
            return timeFormat;
        }

        /// <summary>
        /// 获取文件类型结构
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [NotNull]
        public static FileFilter ToFileFilter([NotNull] this FileBrowserNormalModel obj)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            var fileFilter = new FileFilter();
            var sb = new StringBuilder();
            // 每个扩展名以*.开头，以;结尾
            foreach (var item in obj.ExtensionNameCollection)
            {
                sb.Append("*.");
                string sbTemp;
                // The length check keeps an entry that is exactly "*." whole, so it is written as
                // "*.*.;".
                if (item.ExtensionName.StartsWith("*.") && item.ExtensionName.Length > 2)
                {
                    sbTemp = item.ExtensionName.Remove(0, 2);
                }
                else
                {
                    sbTemp = item.ExtensionName;
                }
                sb.Append(sbTemp);
                sb.Append(";");
            }
            fileFilter._flag = 0x00;

            // Each character is cast to a byte, keeping only its low 8 bits, and copying stops
            // after index 255, so at most the first 256 characters of the pattern are stored.
            for (var i = 0; i < sb.Length; i++)
            {
                if (i <= 255)
                {
                    fileFilter._name[i] = (byte)sb[i];
                }
                else
                    break;
            }

            return fileFilter;
        }
        /// <summary>
        /// 获取指向控件列表数据的偏移表
        /// </summary>
        /// <param name="info">文件浏览器组件配置</param>
        /// <param name="buildContext">BuildContext</param>
        /// <returns>列表项信息</returns>
        /// <exception cref=" ArgumentNullException">
        /// info 为空。 
        /// </exception>
        /// <exception cref=" ArgumentNullException">
        /// buildContext 为空。 
        /// </exception>
        [NotNull]
        public static ListItmInfOffsTab CreateListItemOffsetTable([NotNull] this FileBrowserNormalModel info, [NotNull] BuildContext buildContext)
        {
            if (info == null)
                throw new ArgumentNullException(nameof(info));

            if (buildContext == null)
                throw new ArgumentNullException(nameof(buildContext));

            // The table holds a single reference, to the one list item record that GetListItmInf
            // builds.
            var offsetTable = new ListItmInfOffsTab();
            offsetTable.References.Add(info.GetListItmInf(buildContext));
            return offsetTable;
        }
        /// <summary>
        /// 获取控件列表项数据
        /// </summary>
        /// <param name="obj">文件浏览器组件配置</param>
        /// <param name="buildContext">BuildContext</param>
        /// <returns>列表项信息</returns>
        /// <exception cref=" ArgumentNullException">
        /// obj 为空。 
        /// </exception>
        /// <exception cref=" ArgumentNullException">
        /// buildContext 为空。 
        /// </exception>
        [NotNull]
        private static ListItmInf GetListItmInf([NotNull] this FileBrowserNormalModel obj, [NotNull] BuildContext buildContext)
        {
            if (obj == null)
                throw new ArgumentNullException(nameof(obj));

            if (buildContext == null)
                throw new ArgumentNullException(nameof(buildContext));

            var item = new ListItmInf();
            // Only bit 0 of _flag is set; no other field of the item is filled in here.
            item._flag |= 1;

            return item;
        }

    }
}
