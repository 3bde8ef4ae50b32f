/*
 * Gathers the font-and-text pairs a window model contributes: first the items bBRKT6Jf1K returns
 * for the window's graphics in ascending ZIndex order, then the title-bar texts. Single-line
 * titles look their text up in a text library per language, while double-line titles use each
 * content entry's label directly. A PMmsCmoGLZeGIPdf4G8 raised while building is tagged with
 * location frames and rethrown.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FUh0qdo8HuukpShIkkL;
using WBPsVOZCUQkivIo1hDo;
using dLBdOAqHdYKbs3BVPO;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi;
using FenviDor.Hmi.Font;
using LocationState;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.TextLibrary;

namespace HmiWindowElements
{
    internal class WindowElementProvider : ElementProviderBase
    {
        public override IEnumerable<TextItem> GetTitleElements(IGraphicModel model, ServiceHost.BuildContext buildContext)
        {
            var hmiWindowModel = ModelResolverHelper.PO5upqinjc<HmiWindowModel>(model);
            try
            {
                // The List constructor enumerates the ZIndex-sorted graphics items at once, so
                // they always come before the title items appended next.
                var list = new List<TextItem>(bBRKT6Jf1K(hmiWindowModel
                    .Graphics.OrderBy(t => t.ZIndex), buildContext));
                // AddRange runs the lazy title iterator here, inside the try, so anything it
                // throws surfaces within this block.
                list.AddRange(IterateTitleElements(hmiWindowModel, buildContext));
                return list;
            }
            catch (PMmsCmoGLZeGIPdf4G8 ex)
            {
                // Normal is set as the tab item frame only when no component frame is present yet,
                // but the window frame is set in every case.
                if (ex.GetComponentFrame() == null)
                {
                    ex.SetTabItemFrame(WindowLocationTable.ProperitesTable.Normal);
                }
                ex.SetWindowFrame(HmiWindowHelper.GetLocationFrame(hmiWindowModel));
                throw ex;
            }
        }

        /// <summary>
        /// Yields nothing when the title bar is hidden; otherwise yields one item per title content
        /// entry, in stored order.
        /// </summary>
        public IEnumerable<TextItem> IterateTitleElements(
          HmiWindowModel info,
          ServiceHost.BuildContext buildContext)
        {
            if (info.ShowTitleBar)
            {
                TitleSettingType type = info.TitleSettingInfo.Type;
                if (type == TitleSettingType.SingleLine)
                {
                    foreach (TitleSettingContentModel titleSettingContentModel in info.TitleSettingInfo.TitleSettingContentInfos)
                    {
                        // The lookup uses index 0 and the entry's language, and empty results are
                        // skipped, so three languages with one missing text yield two items.
                        string text = buildContext.Services.R5hVqaEVgn.TryGetText(info.TitleSettingInfo.TextLibID, 0, titleSettingContentModel.LanguageSN);
                        if (string.IsNullOrEmpty(text))
                        {
                            continue;
                        }
                        yield return new TextItem((IReadonlyFont)titleSettingContentModel.FontInfo, text);
                    }
                }
                else if (type == TitleSettingType.DoubleLine)
                {
                    foreach (TitleSettingContentModel titleSettingContentModel in info.TitleSettingInfo.TitleSettingContentInfos)
                    {
                        // Labels are not filtered here, so an empty label still produces an item.
                        yield return new TextItem((IReadonlyFont)titleSettingContentModel.FontInfo, titleSettingContentModel.LabelContent);
                    }
                }
                else
                {
                    // This is reached only during enumeration, and only when the title bar is
                    // shown.
                    throw new InvalidEnumArgumentException("指定的标题设置类型不合法");
                }
            }
        }
    }
}
