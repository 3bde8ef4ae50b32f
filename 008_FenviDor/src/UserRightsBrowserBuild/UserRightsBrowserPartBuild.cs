/*
 * Turns a user-rights browser property model into build structures: a table of list entries for
 * the enabled items, an optional scroll setting, and per-language title and column fonts.
 * CreateListItems skips items whose IsUse is false and builds each remaining item with
 * BuildListItem, passing the model's UseLabel flag. AppendFonts walks the configured languages in
 * order and adds exactly one title font and one column font for each language. Column fonts are
 * added either through AddTitleFont or directly, so both font lists follow the language order.
 */
using System;

using BuildContexts;

using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;

using FontRecords;

using FontExtensions;

using UserRightsBrowser.Builders;

namespace UserRightsBrowserBuild
{
    /// <summary>
    /// 用户权限浏览器Build
    /// </summary>
    internal static class UserRightsBrowserPartBuild
    {
        /// <summary>
        /// 生成列表数据
        /// </summary>
        /// <param name="this">计数用户权限浏览器部件项对象</param>
        /// <param name="buildContext">buildContext</param>
        /// <returns>列表数据</returns>
        public static ListItmInfOffsTab CreateListItems(this UserRightsNormalPropertyModel @this, IBuildContext buildContext)
        {
            ListItmInfOffsTab cmpList = new ListItmInfOffsTab();
            foreach (UserRightsItemModel item in @this.UserRightsItems)
            {
                if (!item.IsUse)
                {
                    continue;
                }

                cmpList.References.Add(item.BuildListItem(@this.UseLabel, buildContext)); //listItem 集合
            }

            // Null rather than an empty table marks that nothing is shown; for example, three
            // items that all have IsUse false yield null.
            if (cmpList.References.Count < 1)
            {
                return null;
            }

            return cmpList;
        }

        /// <summary>
        /// 生成内容溢出时的滚动设置
        /// </summary>
        /// <param name="info">用户权限浏览器信息</param>
        /// <returns>滚动设置</returns>
        public static ScrollInf CreateScrollInfo(this UserRightsNormalPropertyModel info)
        {
            ScrollInf scroll = null;
            // Only the Scroll overflow action produces a setting; any other action returns null.
            // Convert.ToUInt32 throws OverflowException when the speed or step is negative or too
            // large.
            if (info.ContentOverflowAction == ContentOverflowAction.Scroll)
            {
                scroll = new ScrollInf() {_speed = Convert.ToUInt32(info.ContentOverflowScrollSpeed), _step = Convert.ToUInt32(info.ContentOverflowScrollStep)};
            }

            return scroll;
        }

        /// <summary>
        /// 创建字体列表
        /// </summary>
        /// <param name="info">用户权限浏览器信息</param>
        /// <param name="cmpList">列表信息</param>
        /// <param name="buildContext">buildContext</param>
        public static void AppendFonts(this UserRightsNormalPropertyModel info, [NotNull] TCmpList cmpList, [NotNull] IBuildContext buildContext)
        {
            if (cmpList == null)
            {
                throw new ArgumentNullException("cmpList");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            IReadonlyLanguageConfigService languageConfigService = buildContext.Services.LanguageService();
            foreach (IReadonlyLanguageConfigItem configItem in languageConfigService.Languages)
            {
                // When the title is hidden, an empty TFont still fills that language's slot, so
                // entry i in TitleFonts always belongs to language i.
                if (info.ShowTitle)
                {
                    // The title font set for this language is used; when none is set, the
                    // language's configured font is used instead.
                    IReadonlyFont titleFont = FontDictionaryExtensions.GetFontOrNull(info.TitleFontCollection, configItem.Id);
                    AddTitleFont(info, cmpList, buildContext, titleFont ?? configItem.Font);
                }
                else
                {
                    cmpList.TitleFonts.Add(new TFont()); // Userrights 空字体项
                }

                // In this case AddTitleFont has already added the column entry, so skipping here
                // keeps one column font per language. When the title is hidden,
                // IsListFontSameAsTitle has no effect and the table font is used.
                if (info.IsListFontSameAsTitle && info.ShowTitle)
                {
                    continue;
                }

                // Like the title font, the table font falls back to the language's own font when
                // none is set for this language.
                IReadonlyFont listFont = FontDictionaryExtensions.GetFontOrNull(info.TableFontCollection, configItem.Id);
                cmpList.ColumnFonts.Add(FontMapper.BuildTFont(listFont ?? configItem.Font, buildContext)); // 列表字体项
            }
        }

        /// <summary>
        /// 添加标题字体项
        /// </summary>
        /// <param name="info">用户权限浏览器信息</param>
        /// <param name="cmpList">列表信息</param>
        /// <param name="buildContext">buildContext</param>
        /// <param name="font">标题字体</param>
        private static void AddTitleFont(
            [NotNull] UserRightsNormalPropertyModel info, [NotNull] TCmpList cmpList, [NotNull] IBuildContext buildContext, [NotNull] IReadonlyFont font)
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

            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            cmpList.TitleFonts.Add(FontMapper.BuildTFont(font, buildContext));

            // AppendFonts relies on this step for its column entry and skips its own when the list
            // font matches the title.
            if (info.IsListFontSameAsTitle)
            {
                cmpList.ColumnFonts.Add(FontMapper.BuildTFont(font, buildContext));
            }
        }
    }
}
