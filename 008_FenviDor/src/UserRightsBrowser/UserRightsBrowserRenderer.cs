/*
 * Produces the font-and-text pairs a user-rights browser graphic draws, read lazily from its
 * model, the current project and the build context's project settings. GetBrowserItems yields
 * title texts per title font and hands fonts to BuildListItem, which yields a list header, the
 * project's permission descriptions and the permission names from settings. The ShowTitle and
 * IsListFontSameAsTitle flags decide which font set the list uses, so it is emitted either once
 * per title font or once per table font, never both.
 */
using System.Collections.Generic;
using System.Linq;

using App.UserRights.Rendering;
using BuildContexts;
using ChartParts;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.HMI;
using FenviDor.Project;
using GraphicModels;
using TextRendering;

namespace UserRightsBrowser
{
    using FenviDor.Hmi.Components;

    class UserRightsBrowserRenderer : ChartPartBase
    {
        public override IEnumerable<FontText> GetBrowserItems(IGraphicModel graphic, BuildContext buildContext)
        {
            var userRightsBrowserModel = graphic.GraphicItemAs<UserRightsBrowserModel>();

            // With the title hidden, no item text is emitted at all, whatever the title fonts
            // hold.
            if (userRightsBrowserModel.UserRightsNormalPropertyInfo.ShowTitle)
            {
                foreach (var fontItem in userRightsBrowserModel.UserRightsNormalPropertyInfo.TitleFontCollection)
                {
                    // Items with IsUse false are skipped; for each title font the used items come
                    // first, then that font's list when it shares the title font.
                    foreach (UserRightsItemModel item in userRightsBrowserModel.UserRightsNormalPropertyInfo.UserRightsItems)
                    {
                        if (item.IsUse)
                        {
                            var graphicItem = new FontText(fontItem.Value,
                                (string)UserRightsItemBuilder.GetItemText(item,
                                    userRightsBrowserModel.UserRightsNormalPropertyInfo.UseLabel,
                                    userRightsBrowserModel.UserRightsNormalPropertyInfo.DisplayLanguage,
                                    buildContext));

                            yield return graphicItem;
                        }
                    }

                    if (userRightsBrowserModel.UserRightsNormalPropertyInfo.IsListFontSameAsTitle)
                    {
                        foreach (var graphicItem in BuildListItem(buildContext, fontItem))
                        {
                            yield return graphicItem;
                        }
                    }
                }
            }

            // Exact complement of the inner list branch above: table fonts are used whenever the
            // list was not already emitted with title fonts, e.g. ShowTitle true with
            // IsListFontSameAsTitle false.
            if (!userRightsBrowserModel.UserRightsNormalPropertyInfo.IsListFontSameAsTitle
                || !userRightsBrowserModel.UserRightsNormalPropertyInfo.ShowTitle)
            {
                foreach (var tableFont in userRightsBrowserModel.UserRightsNormalPropertyInfo.TableFontCollection)
                {
                    foreach (var graphicItem in BuildListItem(buildContext, tableFont))
                    {
                        yield return graphicItem;
                    }
                }
            }
        }

        private IEnumerable<FontText> BuildListItem(
            BuildContext buildContext,
            KeyValuePair<int, FontModel> fontItem)
        {
            yield return new FontText(fontItem.Value, GetListHeaderText());

            var userPermissions = new List<UserPermissionDescriptionInfo>();

            // Descriptions from all permission infos are flattened, cut to the first per SN and
            // sorted ascending by SN; SNs 3, 1, 3 yield SN 1 then the first SN 3.
            userPermissions.AddRange(FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos.SelectMany(
                userPermissionInfo => userPermissionInfo.PermissionDescriptions.Where(permissionDescription =>
                 {
                     return userPermissions.All(t => t.SN != permissionDescription.SN);
                 })).GroupBy(t => t.SN).Select(g => g.First()).OrderBy(t => t.SN));

            foreach (var item in userPermissions)
            {
                var graphicItem = new FontText(fontItem.Value,
                    item.Description);

                yield return graphicItem;
            }

            // Names from settings follow the descriptions without deduplication, in the header's
            // font.
            foreach (var model in buildContext.Services.GetProjectSettings().UserPermissionConfig.UserPermissionInfos)
            {
                var graphicItem = new FontText(fontItem.Value, model.Name);

                yield return graphicItem;
            }
        }
    }
}
