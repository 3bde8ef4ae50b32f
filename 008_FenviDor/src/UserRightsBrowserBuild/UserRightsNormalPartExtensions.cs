/*
 * Converts a user-rights normal property model into build output: a counter holder with one state
 * per enabled item, an optional marquee style, and per-language font entries in two component
 * lists. Each public method takes the model as object and casts it to
 * UserRightsNormalPropertyModel, so any other type throws InvalidCastException. AppendComponents
 * walks every configured language and adds exactly one entry to the XdEjI2GlAB list and one to the
 * xXyjYOZC8V list, delegating to AppendFontComponents when a title is shown. The methods share no
 * state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using aluYc4ukJTjP2RFDerh;
using BgvdQoMWKgddA7ZfYxL;
using CounterHolders;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FontRecords;
using JkwaUM3V1JuUsc3byi6;
using kXn7GPxZJFP1EEBkmG6;
using O5YATceyV3CYKy0dXXJ;
using PGPXesdGcK1c4DQFEQu;
using ServiceHost;

namespace UserRightsBrowserBuild
{
    internal static class UserRightsNormalPartExtensions
    {
        public static CounterHolder BuildRightsItems(this object propertyModel, object buildContext)
        {
            var model = (UserRightsNormalPropertyModel)propertyModel;
            var holder = new CounterHolder();

            // Items are added in the model's order, skipping those with IsUse false.
            foreach (UserRightsItemModel item in model.UserRightsItems)
            {
                if (!item.IsUse)
                {
                    continue;
                }

                holder.DPTGbcyomD().Add((CounterState)ItemFactory.JiQ1cQ0ySH(item, model.UseLabel, buildContext));
            }

            // An empty holder is never returned; for example, three items that all have IsUse
            // false give null.
            if (((ICollection<CounterState>)holder.DPTGbcyomD()).Count >= 1)
            {
                return holder;
            }

            return null;
        }

        public static MarqueeStyle BuildMarqueeStyle(this object propertyModel)
        {
            var model = (UserRightsNormalPropertyModel)propertyModel;

            // Only the Scroll overflow action yields a style, and every other action gives null.
            if (model.ContentOverflowAction != ContentOverflowAction.Scroll)
            {
                return null;
            }

            // Convert.ToUInt32 throws OverflowException when the speed or step is negative or
            // above the uint range.
            return new MarqueeStyle
            {
                FU2OjcMTbJ = Convert.ToUInt32(model.ContentOverflowScrollSpeed),
                aXDOc7la7u = Convert.ToUInt32(model.ContentOverflowScrollStep)
            };
        }

        public static void AppendComponents(this object propertyModel, [NotNull] ComponentList cmpList, [NotNull] BuildContext buildContext)
        {
            if (cmpList == null)
            {
                throw new ArgumentNullException("cmpList");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var model = (UserRightsNormalPropertyModel)propertyModel;
            // The language service comes from the build context's service host; a Services object
            // of another type makes this cast throw.
            var languageService = (IReadonlyLanguageConfigService)((AddressBook.ServiceHost)buildContext.Services).X8mVCiZ6hi;

            foreach (IReadonlyLanguageConfigItem language in (IEnumerable<IReadonlyLanguageConfigItem>)languageService.Languages)
            {
                if (model.ShowTitle)
                {
                    // When the title font has no entry for this language id, the language's own
                    // font is used.
                    FontModel titleFont = FontResolver.GsDTsN85Et(model.TitleFontCollection, language.Id);
                    AppendFontComponents(model, cmpList, buildContext, (IReadonlyFont)(titleFont ?? (object)language.Font));
                }
                else
                {
                    // The empty placeholder keeps the title list at one entry per language even
                    // when no title is shown.
                    cmpList.XdEjI2GlAB().Add(new ComponentItem());
                }

                // With a shown title and a shared font, AppendFontComponents has already added
                // this language's list entry, so skipping here prevents a second one. A hidden
                // title with IsListFontSameAsTitle still falls through to the table font.
                if (model.IsListFontSameAsTitle && model.ShowTitle)
                {
                    continue;
                }

                // Falls back to the language's font when the table font has nothing for this
                // language.
                FontModel tableFont = FontResolver.GsDTsN85Et(model.TableFontCollection, language.Id);
                cmpList.xXyjYOZC8V().Add((ComponentItem)((object)tableFont == null
                    ? rF8mamyinXpuIseVqfU.BuildFontAttributes(language.Font, buildContext)
                    : rF8mamyinXpuIseVqfU.BuildFontAttributes(tableFont, buildContext)));
            }
        }

        /// <summary>
        /// Adds the title font entry, plus the list entry when the list reuses the title font, so
        /// the caller's per-language counts stay in step.
        /// </summary>
        private static void AppendFontComponents([NotNull] UserRightsNormalPropertyModel info, [NotNull] ComponentList cmpList, [NotNull] BuildContext buildContext, [NotNull] IReadonlyFont font)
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

            cmpList.XdEjI2GlAB().Add((ComponentItem)rF8mamyinXpuIseVqfU.BuildFontAttributes(font, buildContext));

            if (info.IsListFontSameAsTitle)
            {
                cmpList.xXyjYOZC8V().Add((ComponentItem)rF8mamyinXpuIseVqfU.BuildFontAttributes(font, buildContext));
            }
        }
    }
}
