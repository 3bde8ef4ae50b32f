/*
 * Converts a file browser model into the structures a build step needs. It produces per-language
 * display items, a date format descriptor, an extension filter byte buffer and a part list. Each
 * public extension method first rejects null arguments with ArgumentNullException.
 * AddFileBrowserParts and the part list methods also take a BuildContext, and AddFileBrowserParts
 * reads its language, device, font and color settings from the context's services.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using Localization;
using ServiceAccess;

namespace FileBrowserPartBuilders
{
    internal static class FileBrowserPartFactory
    {
        /// <summary>
        /// Appends one FileBrowserPartItem per configured language to both lists exposed by
        /// cmpList, so the two lists end up holding the same item objects. With no configured
        /// languages, nothing is added.
        /// </summary>
        public static void AddFileBrowserParts([NotNull] this FileBrowserNormalModel info, [NotNull] AlertEventOptions cmpList,
            [NotNull] BuildContext buildContext)
        {
            switch (info)
            {
                case null:
                    throw new ArgumentNullException(nameof(info));
            }

            switch (cmpList)
            {
                case null:
                {
                    throw new ArgumentNullException(nameof(cmpList));
                }
            }

            switch (buildContext)
            {
                case null:
                    throw new ArgumentNullException(nameof(buildContext));
            }

            // These are direct casts, so a service of another runtime type fails with
            // InvalidCastException before any item is built.
            var services = (ServiceLocator) buildContext.Services;
            var localDevice = (ILocalDevice) ((IReadonlyDeviceService) services.TagStore).GetLocalDevice();
            // The language count is read again on every pass, so the loop runs once per entry
            // present in the language configuration.
            for (var index = 0; index < ((IReadonlyLanguageConfigService) services.UnitStore).Languages.Count; index++)
            {
                var languageCell = new FileBrowserPartItem();
                var fontType = info.FontType;
                // Only the Dot and Standard font types set font fields on the item. Any other
                // value leaves both fields at whatever the new item holds. Only the Standard
                // branch looks up a font, by the configured default font name.
                if (fontType == FileBrowserFontType.Dot)
                {
                    languageCell.avpeTsQ5MR = 256;
                }
                else if (fontType == FileBrowserFontType.Standard)
                {
                    languageCell.avpeTsQ5MR = 0;
                    languageCell.Qs1eG5oMbZ = ((FontRegistry) services.EventStore).UHy2yjyXOX(
                        (string) ((ILanguageSettings) services.UnitStore).DefaultFontName,
                        FontType.STANDARD);
                }

                ((ColorSettings) languageCell.aMHeEIlHAW).TRckvN1Hj4 = 1;
                ((ColorSettings) languageCell.aMHeEIlHAW).uA8kBKNX4H = Torvoto.Presentation.ColorHelper.ToColor((string) info.FontColor, localDevice.ColorBits, localDevice.ReverseColor);
                ((ColorSettings) languageCell.aMHeEIlHAW).YL0kVGuRk9 = Torvoto.Presentation.ColorHelper.ToColor((string) info.FontColor, localDevice.ColorBits, localDevice.ReverseColor);
                // FontSize is narrowed to ushort, matching the item's field width.
                languageCell.bWbeWc3IKI = (ushort) info.FontSize;
                // The same instance goes into both collections, so a later change to it through
                // one list is visible through the other.
                cmpList.l79wt6TY3T().Add(languageCell);
                cmpList.JBmwrtx6ba().Add(languageCell);
            }
        }

        /// <summary>
        /// Returns a new DateFormatOptions whose field order and separator come from the model's
        /// DateFormat and DateSeparator.
        /// </summary>
        [NotNull]
        public static DateFormatOptions BuildDateFormat([NotNull] this FileBrowserNormalModel obj)
        {
            switch (obj)
            {
                case null:
                {
                    throw new ArgumentNullException(nameof(obj));
                }

                default:
                {
                    var cfg = new DateFormatOptions();
                    // Each of the three supported orders ORs a distinct bit pattern into the new
                    // options object. Any other enum value throws InvalidOperationException
                    // carrying the unexpected value.
                    switch (obj.DateFormat)
                    {
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateFormat.YYMMDD:
                        {
                            cfg.eh6eRaQBJc |= 0x1;
                            break;
                        }

                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateFormat.MMDDYY:
                        {
                            cfg.eh6eRaQBJc |= 0x2;
                            break;
                        }

                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateFormat.DDMMYY:
                        {
                            cfg.eh6eRaQBJc |= 0x3;
                            break;
                        }

                        default:
                        {
                            throw new InvalidOperationException("日期格式类型异常:" + obj.DateFormat);
                        }
                    }

                    // The separator is stored as its single-byte character code. For example,
                    // Slash stores the byte for '/'. An unsupported separator throws like the
                    // format switch above.
                    switch (obj.DateSeparator)
                    {
                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateSeparator.Slash:
                        {
                            cfg.BWqe5l9UQe = (byte) '/';
                            break;
                        }

                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateSeparator.HyphenMark:
                        {
                            cfg.BWqe5l9UQe = (byte) '-';
                            break;
                        }

                        case FenviDor.GraphicsDesigner.Presentation.Shapes.DateSeparator.Dot:
                        {
                            cfg.BWqe5l9UQe = (byte) '.';
                            break;
                        }

                        default:
                        {
                            throw new InvalidOperationException("分隔符类型异常:" + obj.DateSeparator);
                        }
                    }

                    cfg.nSYeeow5RO = 0;
                    return cfg;
                }
            }
        }

        /// <summary>
        /// Joins every extension into a semicolon-terminated pattern string. It then copies that
        /// string byte by byte into the filter's fixed buffer.
        /// </summary>
        [NotNull]
        public static ExtensionFilter BuildExtensionFilter([NotNull] this FileBrowserNormalModel obj)
        {
            switch (obj)
            {
                case null:
                {
                    throw new ArgumentNullException(nameof(obj));
                }
            }

            var collection = new ExtensionFilter();
            var stringBuilder = new System.Text.StringBuilder();
            // Each entry becomes "*.<name>;" whether or not it already starts with "*.". For
            // example, "txt" and "*.txt" both give "*.txt;", so the list ["txt", "*.log"] yields
            // "*.txt;*.log;". An empty collection leaves the string empty and copies nothing.
            foreach (var extensionNameItemModel in obj.ExtensionNameCollection)
            {
                var extensionName = (string) extensionNameItemModel.ExtensionName;
                stringBuilder.Append("*.");
                // The Length > 2 check means a bare "*." is not stripped. It is appended as is,
                // giving "*.*.;".
                if (extensionName.StartsWith("*.") && extensionName.Length > 2)
                {
                    var str = extensionName.Remove(0, 2);
                    stringBuilder.Append(str);
                }
                else
                {
                    stringBuilder.Append(extensionName);
                }

                stringBuilder.Append(";");
            }

            collection.BweQnIuFO5 = 0;
            var num1 = 0;
            // The copy stops at the end of the string or after index 0xff, whichever comes first.
            // A pattern longer than 256 characters is therefore cut off, and each character is
            // cast straight to a byte.
            for (; num1 < stringBuilder.Length && num1 <= 0xff; ++num1)
            {
                collection.VMnQc2uMVy[num1] = (byte) stringBuilder[num1];
            }

            return collection;
        }

        /// <summary>
        /// Wraps exactly one PartOptions, built by CreatePartOptions, in a new PartCollection.
        /// </summary>
        [NotNull]
        public static PartCollection CreateFileBrowserPartList([NotNull] this FileBrowserNormalModel info, [NotNull] BuildContext buildContext)
        {
            switch (info)
            {
                case null:
                    throw new ArgumentNullException(nameof(info));
            }

            switch (buildContext)
            {
                case null:
                    throw new ArgumentNullException(nameof(buildContext));
            }

            var collection = new PartCollection();
            collection.xpTA67BVBB().Add(CreatePartOptions(info, buildContext));
            return collection;
        }

        /// <summary>
        /// Returns a fresh PartOptions with a single flag bit ORed in. The arguments are only
        /// null-checked and do not affect the result.
        /// </summary>
        [NotNull]
        private static PartOptions CreatePartOptions([NotNull] this FileBrowserNormalModel obj, [NotNull] BuildContext buildContext)
        {
            switch (obj)
            {
                case null:
                    throw new ArgumentNullException(nameof(obj));
            }

            switch (buildContext)
            {
                case null:
                    throw new ArgumentNullException(nameof(buildContext));
            }

            var cfg = new PartOptions();
            cfg.Qk8qa5jWId |= 0x1;
            return cfg;
        }
    }
}
