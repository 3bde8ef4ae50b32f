/*
 * Extension methods that turn a file-browser model into device build data: per-language font
 * entries added to a component list, a date display block, a packed file-extension filter, and a
 * part collection holding one element style. Each public method checks its arguments for null,
 * then builds a fresh result from the model's fields. The methods share no state and need no
 * particular call order. Font colors are converted using the local device's color depth and
 * reverse-color setting.
 */
using System;
using System.Text;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Font;

namespace FileBrowserPartBuilders
{
    internal static class FileBrowserPartFactory
    {
        public static void AppendFileBrowserParts([NotNull] this FileBrowserNormalModel info, [NotNull] ComponentList cmpList, [NotNull] Options.BuildContext buildContext)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (cmpList == null)
            {
                throw new ArgumentNullException("cmpList");
            }
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            // The device is fetched once, before the loop; the cast throws InvalidCastException if
            // the returned device is not an ILocalDevice.
            var device = (ILocalDevice)buildContext.Services.DeviceService.GetLocalDevice();
            // One font entry is made per configured language, but the body never uses i, so every
            // entry is built the same way; with zero languages nothing is added.
            for (int i = 0; i < buildContext.Services.LanguageConfigService.Languages.Count; i++)
            {
                FontItem cfg = new FontItem();
                var fontType = info.FontType;
                // The font type picks the text state; a type that is neither System nor Songti
                // leaves TextState and FontIndex at the values a new FontItem starts with.
                if (fontType == FileBrowserFontType.System)
                {
                    cfg.TextState = 256u;
                }
                else if (fontType == FileBrowserFontType.Songti)
                {
                    cfg.TextState = 0u;
                    // Songti looks up the regular style of the language service's default font
                    // name.
                    cfg.FontIndex = buildContext.Services.FontService.GetIndex(buildContext.Services.LanguageConfigService.DefaultFontName, FontType.Regular);
                }
                BorderColors colors = (BorderColors)cfg.Colors;
                colors.Mode = 1u;
                colors.NormalColor = ColorHelper.ToColor(info.FontColor, device.ColorBits, device.ReverseColor);
                // Normal and active colors both come from FontColor, so the text looks the same in
                // either state.
                colors.ActiveColor = ColorHelper.ToColor(info.FontColor, device.ColorBits, device.ReverseColor);
                cfg.FontSize = (ushort)(info.FontSize);
                // The same entry is added to both the normal and the group list, so each language
                // adds one item to each list.
                cmpList.GetFileBrowserNormalItems().Add(cfg);
                cmpList.GetFileBrowserGroupItems().Add(cfg);
            }
        }

        [NotNull]
        public static DateDisplayOptions CreateDateOptions([NotNull] this FileBrowserNormalModel obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            DateDisplayOptions result = new DateDisplayOptions();
            // The order code is ORed onto a fresh options object, so FormatFlags ends up 1, 2 or
            // 3; any other format value throws.
            switch (obj.DateFormat)
            {
                case DateFormat.YearMonthDay:
                    result.FormatFlags |= 1u;
                    break;
                case DateFormat.MonthDayYear:
                    result.FormatFlags |= 2u;
                    break;
                case DateFormat.DayMonthYear:
                    result.FormatFlags |= 3u;
                    break;
                default:
                    throw new InvalidOperationException("日期格式类型异常:" + obj.DateFormat.ToString());
            }
            // The separator is stored as its ASCII character code.
            switch (obj.DateSeparator)
            {
                case DateSeparator.Slash:
                    // '/'
                    result.Separator = 47;
                    break;
                case DateSeparator.Dash:
                    // '-'
                    result.Separator = 45;
                    break;
                case DateSeparator.Dot:
                    // '.'
                    result.Separator = 46;
                    break;
                default:
                    throw new InvalidOperationException("分隔符类型异常:" + obj.DateSeparator.ToString());
            }
            result.Reserved = 0;
            return result;
        }

        [NotNull]
        public static FileFilterResult BuildExtensionFilter([NotNull] this FileBrowserNormalModel obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            FileFilterResult result = new FileFilterResult();
            StringBuilder builder = new StringBuilder();
            // Each extension becomes "*.ext;", and a leading "*." is not doubled: "*.csv" and
            // "txt" give "*.csv;*.txt;". A bare "*." fails the length check and gives "*.*.;".
            foreach (FileExtensionNameItemModel item in obj.ExtensionNameCollection)
            {
                builder.Append("*.");
                string extensionName = item.ExtensionName;
                if (extensionName.StartsWith("*.") && extensionName.Length > 2)
                {
                    builder.Append(extensionName.Remove(0, 2));
                }
                else
                {
                    builder.Append(extensionName);
                }
                builder.Append(";");
            }
            result.Reserved = 0u;
            // At most 256 characters (indexes 0 to 255) are copied, each cast to a byte, so a
            // longer list is cut off partway through an entry.
            for (int i = 0; i < builder.Length && i <= 255; i++)
            {
                result.Extensions[i] = (byte)builder[i];
            }
            return result;
        }

        [NotNull]
        public static PartModelCollection CreatePartCollection([NotNull] this FileBrowserNormalModel info, [NotNull] Options.BuildContext buildContext)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            PartModelCollection result = new PartModelCollection();
            // The collection always holds exactly one style.
            result.GetStyles().Add(CreateElementStyle(info, buildContext));
            return result;
        }

        [NotNull]
        private static ElementStyle CreateElementStyle([NotNull] this FileBrowserNormalModel obj, [NotNull] Options.BuildContext buildContext)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            ElementStyle result = new ElementStyle();
            // Only bit 0 is set, and any other bits the new style starts with are kept.
            result.Flags = result.Flags | 1u;
            return result;
        }
    }
}
