/*
 * Builds the font-text items for an HMI window: the window's child graphics are built in ascending
 * ZIndex order, then the title-bar texts are appended after them. Title texts come either straight
 * from each content entry's label or from a text-library lookup for that entry's language. If a
 * LocationFrames exception escapes the build, the window's location frame is attached to it before
 * it is rethrown.
 */
using BuildContexts;
using ComponentRendering;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.TextLibrary;
using FontItems;
using GraphicExtensions;
using LocationState;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace HmiWindowItems
{
    internal class WindowItemProvider : GraphicBuildStrategy
    {
        /// <summary>
        /// 获取标题栏结点。
        /// </summary>
        /// <param name="graphic">结点管理器。</param>
        /// <param name="context">上下文。</param>
        /// <returns>标题栏结点。</returns>
        public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext context)
        {
            var window = GraphicModelExtensions.CastTo<HmiWindowModel>(graphic);
            try
            {
                // OrderBy is stable, so children with equal ZIndex keep their original order, and
                // lower ZIndex values are built first.
                var result = new List<FontText>(BuildChildGraphics(window.Graphics
                    .OrderBy(t => t.ZIndex), context));
                // EnumerateTitleItems is a lazy iterator, so its InvalidEnumArgumentException is
                // raised here during AddRange rather than when it is called.
                result.AddRange(EnumerateTitleItems(window, context));
                return result;
            }
            catch (LocationFrames e)
            {
                // The default tab-item frame is set only when no component frame has been recorded
                // on the exception.
                if (e.ComponentLocationFrame == null)
                {
                    e.TabItemLocationFrame = WindowLocationTable.ProperitesTable.Normal;
                }
                e.WindowLocationFrame = HmiWindowHelper.GetLocationFrame(window);
                throw e;
            }
        }

        /// <summary>
        /// 获取自定义标题栏构建结点
        /// </summary>
        /// <param name="info">窗口配置信息。</param>
        /// <param name="context">上下文。</param>
        /// <returns>标题栏结点。</returns>
        public IEnumerable<FontText> EnumerateTitleItems(HmiWindowModel info, IBuildContext context)
        {
            // With the title bar hidden, nothing is yielded and the setting type is never checked,
            // so an invalid type does not throw.
            if (info.ShowTitleBar)
            {
                TitleSettingType type = info.TitleSettingInfo.Type;
                switch (type)
                {
                    case TitleSettingType.Label:
                        {
                            foreach (TitleSettingContentModel item in info.TitleSettingInfo.TitleSettingContentInfos)
                            {
                                yield return new FontText(item.FontInfo, item.LabelContent);
                            }
                        }
                        break;
                    case TitleSettingType.TextLib:
                        {
                            foreach (TitleSettingContentModel item in info.TitleSettingInfo.TitleSettingContentInfos)
                            {
                                // Null or empty lookup results are skipped, so a language with no
                                // text contributes no item.
                                string labelContent = context.Services.TextLibraryService().TryGetText(info.TitleSettingInfo.TextLibID, 0, item.LanguageSN);
                                if (!string.IsNullOrEmpty(labelContent))
                                {
                                    yield return new FontText(item.FontInfo, labelContent);
                                }
                            }
                        }
                        break;
                    default:
                        throw new InvalidEnumArgumentException("指定的标题设置类型不合法");
                }
            }
        }
    }
}
