/*
 * Builds the records for a user-rights browser part from its property model. BuildItemList passes
 * each item marked IsUse through BuildItemInfo, using the model's UseLabel as the text-source
 * switch. BuildScrollInfo produces scroll settings only when overflow is set to Scroll. BuildFonts
 * adds title and column fonts for each language to the component list. AddFonts adds the title
 * font, and also the column font when the list shares the title font. Every method that takes the
 * model casts its object argument, so it must be a UserRightsNormalPropertyModel.
 */
using App.UserRights.Rendering;

using BuildContexts;

using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;

using FontRecords;

using FontExtensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UserRightsBrowserBuild {
    internal static class UserRightsPartBuilder {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListItmInfOffsTab BuildItemList(this object a, object b) {
            var model = (UserRightsNormalPropertyModel)a;
            var aa = new ListItmInfOffsTab();
            foreach (var item in model.UserRightsItems) {
                if (item.IsUse) {
                    // b is passed on as the BuildContext that BuildItemInfo casts and reads
                    // services from.
                    aa.References.Add(item.BuildItemInfo(model.UseLabel, b));
                }
            }

            // If no item is in use, the method returns null rather than an empty table, so callers
            // must handle null.
            if (((ICollection<ListItmInf>)aa.References).Count < 1) {
                return null;
            }

            return aa;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ScrollInf BuildScrollInfo(this object a) {
            var model = (UserRightsNormalPropertyModel)a;
            ScrollInf aa = null;
            // Any other overflow action gives null. A negative speed or step makes
            // Convert.ToUInt32 throw OverflowException.
            if (model.ContentOverflowAction == ContentOverflowAction.Scroll) {
                aa = new ScrollInf {_speed = Convert.ToUInt32(model.ContentOverflowScrollSpeed), _step = Convert.ToUInt32(model.ContentOverflowScrollStep)};
            }

            return aa;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void BuildFonts(
            this object a,
            [NotNull] TCmpList cmpList,
            [NotNull] BuildContext buildContext
        ) {
            if (cmpList == null) {
                throw new ArgumentNullException(nameof(cmpList));
            }

            if (buildContext == null) {
                throw new ArgumentNullException(nameof(buildContext));
            }

            var model = (UserRightsNormalPropertyModel)a;
            // Each language adds exactly one title font and exactly one column font in every
            // branch, so both lists follow language order; three languages give three entries in
            // each list.
            foreach (var item in ((IReadonlyLanguageConfigService)buildContext.Services.GetLanguageServiceInstance()).Languages) {
                if (model.ShowTitle) {
                    var titleFont = FontDictionaryExtensions.GetFontOrNull(model.TitleFontCollection, item.Id);
                    AddFonts(
                        model,
                        cmpList,
                        buildContext,
                        titleFont ?? item.Font
                    );
                } else {
                    // An empty placeholder keeps the title-font list aligned by language index
                    // when titles are hidden.
                    cmpList.TitleFonts.Add(new TFont());
                }

                // AddFonts has already added the column font in this case, so falling through
                // would add a second entry for this language.
                if (model.IsListFontSameAsTitle && model.ShowTitle) {
                    continue;
                }

                // If the table collection has no font for this language, the language's default
                // font is used.
                var font = FontDictionaryExtensions.GetFontOrNull(model.TableFontCollection, item.Id);
                cmpList.ColumnFonts.Add((TFont)(font == null
                    ? ReadonlyFontMapper.ToBuildFont(item.Font, buildContext)
                    : ReadonlyFontMapper.ToBuildFont(font, buildContext)));
            }
        }

        /// <summary>
        /// Converts the chosen title font once for the title list and, if the list shares it, once
        /// more for the column list; every argument is checked for null first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddFonts(
            [NotNull] UserRightsNormalPropertyModel info,
            [NotNull] TCmpList cmpList,
            [NotNull] BuildContext buildContext,
            [NotNull] IReadonlyFont font) {
            if (info == null) {
                throw new ArgumentNullException(nameof(info));
            }

            if (cmpList == null) {
                throw new ArgumentNullException(nameof(cmpList));
            }

            if (buildContext == null) {
                throw new ArgumentNullException(nameof(buildContext));
            }

            if (font == null) {
                throw new ArgumentNullException(nameof(font));
            }

            cmpList.TitleFonts.Add((TFont)ReadonlyFontMapper.ToBuildFont(font, buildContext));
            // This must match the shared-font check in BuildFonts: that check skips its own column
            // font only because this branch adds one.
            if (info.IsListFontSameAsTitle) {
                cmpList.ColumnFonts.Add((TFont)ReadonlyFontMapper.ToBuildFont(font, buildContext));
            }
        }
    }
}
