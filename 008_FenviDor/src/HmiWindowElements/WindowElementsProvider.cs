/*
 * Builds the label records for an HMI window: the window's graphics in ascending ZIndex order,
 * followed by its title-bar labels. Title labels come either from fixed text on each entry or from
 * the text library for each entry's language. A build error is given a default location if it has
 * none, then the window's frame, and is rethrown.
 */
using BuildContexts;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.VarianceObserve;
using FenviDor.Hmi.Window;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace HmiWindowElements
{
    /// <summary>
    /// 窗口元素生成器
    /// </summary>
    class WindowElementsProvider : GraphicsProviderBase
    {
        public override IEnumerable<TitleLabel> GetElements(IGraphicModel model, IBuildContext buildContext)
        {
            var window = model.As<HmiWindowModel>();

            try
            {
                // Lower ZIndex values come first, so later records sit above earlier ones in the
                // result.
                var records = BuildElements(window.Graphics.OrderBy(t => t.ZIndex), buildContext);
                List<TitleLabel> result = new List<TitleLabel>(records);
                // Title labels always follow the graphics. AddRange enumerates the lazy title
                // iterator here, inside the try.
                result.AddRange(GetTitleLabels(window, buildContext));

                return result;
            }
            catch (BuildErrorInfo ex)
            {
                // A location already set by a deeper builder is kept; only an unset one falls back
                // to the normal properties entry.
                if (ex.Location == null) ex.Location = WindowLocationTable.ProperitesTable.Normal;
                ex.SetWindowLocation(window.GetLocationFrame());

                throw ex;
            }
        }

        /// <summary>
        /// 获取窗口标题记录
        /// </summary>
        public IEnumerable<TitleLabel> GetTitleLabels(HmiWindowModel info, IBuildContext buildContext)
        {
            // A window without a title bar yields no labels, so the result holds only the graphics
            // records.
            if (!info.ShowTitleBar) yield break;

            TitleSettingType type = info.TitleSettingInfo.Type;
            if (type == TitleSettingType.Static)
            {
                foreach (var item in info.TitleSettingInfo.TitleSettingContentInfos)
                {
                    yield return new TitleLabel(item.FontInfo, item.LabelContent);
                }
            }
            else if (type == TitleSettingType.Mutil)
            {
                foreach (var item in info.TitleSettingInfo.TitleSettingContentInfos)
                {
                    // Each language's text is looked up under the same library ID at index 0.
                    var value = buildContext.Services.TextLibraryService.TryGetText(info.TitleSettingInfo.TextLibID, 0, item.LanguageSN);

                    // A missing or empty translation drops that language's label instead of
                    // emitting a blank one.
                    if (String.IsNullOrEmpty(value)) continue;

                    yield return new TitleLabel(item.FontInfo, value);
                }
            }
            else
            {
                // Because this is an iterator, the exception is raised when the sequence is
                // enumerated, not when the method is called.
                throw new InvalidEnumArgumentException("指定的标题设置类型不合法");
            }
        }
    }
}
