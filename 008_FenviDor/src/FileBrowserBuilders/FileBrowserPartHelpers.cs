/*
 * Turns a file browser model's settings into runtime structures: per-language font entries, a date
 * format record, a file extension filter and a collection holding one browser item. Each method is
 * an extension on the model, rejects null arguments first and works on its own, sharing no state
 * with the others, so they may be called in any order. Only the font and collection builders read
 * the build context, whose services supply the language list, local device colour settings and
 * font registry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ChannelSourceModels;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using ServiceHosting;

namespace FileBrowserBuilders
{
    internal static class FileBrowserPartHelpers
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void AddFileBrowserPart([NotNull] this FileBrowserNormalModel info, [NotNull] BrowseElement cmpList, [NotNull] ServiceHost buildContext)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            if (cmpList == null)
            {
                throw new System.ArgumentNullException("cmpList");
            }

            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }

            // Both the device and the language and font lookups come from this one container, so
            // the casts here and below must match the service types it holds.
            ServiceContainer services = (ServiceContainer)buildContext.Services;
            FenviDor.Hmi.Device.ILocalDevice localDevice = (FenviDor.Hmi.Device.ILocalDevice)((IReadonlyDeviceService)services.coGa2ddGua).GetLocalDevice();

            // One font entry is produced per configured language, so with three languages each
            // target list gains three entries; with none, nothing is added.
            for (int i = 0; i < ((IReadonlyLanguageConfigService)services.S5HainXnlT).Languages.Count; i++)
            {
                FontItem fontItem = new FontItem();

                // A font type matching neither case leaves the entry's font fields at their
                // initial values while colour and size are still set.
                if (info.FontType == FileBrowserFontType.DigitalPart)
                {
                    fontItem.bmnWlRlnpc = 256u;
                }
                else if (info.FontType == FileBrowserFontType.TextPart)
                {
                    fontItem.bmnWlRlnpc = 0u;
                    // Text fonts are resolved by the configured default font name through the font
                    // registry.
                    fontItem.lKiWmXLDwi = ((FontRegistry)services.NYtaNFRi9l).EVEJRThvIL(((FontSettings)services.S5HainXnlT).DefaultFontName, default(FontType));
                }

                ((BrushFillState)fontItem.Un7Wdm1kBe).WKuObcDCyf = 1u;
                ((BrushFillState)fontItem.Un7Wdm1kBe).v6sOJ49h0F = Torvoto.Presentation.ColorHelper.ToColor(info.FontColor, localDevice.ColorBits, localDevice.ReverseColor);
                ((BrushFillState)fontItem.Un7Wdm1kBe).PQ6OWNmTRO = Torvoto.Presentation.ColorHelper.ToColor(info.FontColor, localDevice.ColorBits, localDevice.ReverseColor);
                // The model's size is cast to ushort, so it is expected to fit 0 to 65535.
                fontItem.YTcWGb2Dvl = (ushort)info.FontSize;
                // The same entry instance is added to both lists, so a later change to it shows in
                // both.
                cmpList.yWyMZcRTXP().Add(fontItem);
                cmpList.qmfMJ0FHeO().Add(fontItem);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static DateFormatOptions BuildDateFormatOptions([NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }

            DateFormatOptions result = new DateFormatOptions();

            // Format and separator are checked separately; either unknown value throws before the
            // result is returned.
            switch (obj.DateFormat)
            {
                case DateFormat.YMD:
                    result.sbeWzpwTq0 |= 1u;
                    break;
                case DateFormat.DMY:
                    result.sbeWzpwTq0 |= 2u;
                    break;
                case DateFormat.MDY:
                    result.sbeWzpwTq0 |= 3u;
                    break;
                default:
                    throw new System.InvalidOperationException("日期格式类型异常:" + obj.DateFormat);
            }

            switch (obj.DateSeparator)
            {
                case DateSeparator.Slash:
                    // Each separator is stored as its character code: 47 for '/', 45 for '-', 46
                    // for '.'.
                    result.JObiU6AUl8 = 47;
                    break;
                case DateSeparator.Hyphen:
                    result.JObiU6AUl8 = 45;
                    break;
                case DateSeparator.Dot:
                    result.JObiU6AUl8 = 46;
                    break;
                default:
                    throw new System.InvalidOperationException("分隔符类型异常:" + obj.DateSeparator);
            }

            result.zy8iRgdj1K = 0;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static FileFilter BuildFileFilter([NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }

            FileFilter result = new FileFilter();

            StringBuilder cmpStrBuilder;
            cmpStrBuilder = new StringBuilder();
            // Each extension becomes "*.ext;" so "*.txt" and "txt" both give "*.txt;", while a
            // bare "*." is not stripped and gives "*.*.;". An empty collection yields an empty
            // pattern.
            foreach (var extName in obj.ExtensionNameCollection)
            {
                cmpStrBuilder.Append("*.");
                // The length check keeps "*." itself from being reduced to an empty extension.
                if (extName.ExtensionName.StartsWith("*.") && extName.ExtensionName.Length > 2)
                {
                    cmpStrBuilder.Append(extName.ExtensionName.Remove(0, 2));
                }
                else
                {
                    cmpStrBuilder.Append(extName.ExtensionName);
                }

                cmpStrBuilder.Append(";");
            }

            result.hBHsB3U5xs = 0;
            // Characters are copied as single bytes, keeping only the low eight bits of each, so
            // non-ASCII names change.
            for (int i = 0; i < cmpStrBuilder.Length; i++)
            {
                // Copying stops after index 255, so at most 256 bytes are written and a longer
                // pattern is cut off, possibly mid-extension, with no terminator added.
                if (i > 255)
                {
                    break;
                }

                result.vg0sImPCLX[i] = (byte)cmpStrBuilder[i];
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static ComponentCollection CreateFileBrowserCollection([NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel info, [NotNull] ServiceHost buildContext)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }

            ComponentCollection result = new ComponentCollection();
            // The collection always holds exactly one browser item built from the same model and
            // context.
            result.my824W2rax().Add(CreateFileBrowserItem(info, buildContext));
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        private static FileBrowserItem CreateFileBrowserItem([NotNull] this FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserNormalModel obj, [NotNull] ServiceHost buildContext)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }

            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }

            FileBrowserItem result = new FileBrowserItem();
            // The item's only setting is this flag bit; the model and context are used just for
            // the null checks above.
            result.LC3D0l20mI |= 1u;
            return result;
        }
    }
}
