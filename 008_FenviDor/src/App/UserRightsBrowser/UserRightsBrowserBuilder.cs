/*
 * Lazily gathers the text a user-rights browser graphic renders, each paired with the font that
 * draws it. Title fonts carry the text of each enabled rights item. BuildFont pairs a font with a
 * charset, the project's permission descriptions and the configured user names.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Project;
using ComponentRendering;
using FontItems;
using BuildContexts;
using GraphicExtensions;
using UserRightsBrowser.Builders;

namespace App.UserRightsBrowser
{
	/// <summary>
	/// 用户权限构建程序。
	/// </summary>
	internal class UserRightsBrowserBuilder : GraphicBuildStrategy
	{
		public override IEnumerable<FontText> BuildGraphics(IGraphicModel graphic, IBuildContext buildContext)
		{
			UserRightsBrowserModel model = GraphicModelExtensions.CastTo<UserRightsBrowserModel>(graphic);

			if (model.UserRightsNormalPropertyInfo.ShowTitle)
			{
				foreach (var fontItem in model.UserRightsNormalPropertyInfo.TitleFontCollection)
				{
					foreach (var userRightsItem in model.UserRightsNormalPropertyInfo.UserRightsItems)
					{
						if (userRightsItem.IsUse)
						{
							// One entry per enabled item per title font, with the text chosen by
							// UseLabel and DisplayLanguage.
							yield return new FontText(fontItem.Value, UserRightsItemBuilder.GetLanguageText(userRightsItem, model.UserRightsNormalPropertyInfo.UseLabel, model.UserRightsNormalPropertyInfo.DisplayLanguage, buildContext));
						}
					}

					if (model.UserRightsNormalPropertyInfo.IsListFontSameAsTitle)
					{
						foreach (var fontText in BuildFont(buildContext, fontItem))
						{
							yield return fontText;
						}
					}
				}
			}

			// When the list shares the title fonts, BuildFont already ran for each of them above,
			// so table fonts are skipped.
			if (model.UserRightsNormalPropertyInfo.IsListFontSameAsTitle && model.UserRightsNormalPropertyInfo.ShowTitle)
			{
				yield break;
			}

			foreach (var fontItem in model.UserRightsNormalPropertyInfo.TableFontCollection)
			{
				foreach (var fontText in BuildFont(buildContext, fontItem))
				{
					yield return fontText;
				}
			}
		}

		IEnumerable<FontText> BuildFont(IBuildContext buildContext, KeyValuePair<int, FenviDor.Hmi.Models.FontModel> fontItem)
		{
			// The GetAsciiCharset text comes first for every font, whatever the project holds.
			yield return new FontText(fontItem.Value, GetAsciiCharset());

			var rights = new List<FenviDor.HMI.UserPermissionDescriptionInfo>();
			FenviDor.HMI.UserPermissionConfigInfo userPermissionConfigInfo = FsProjectService.CurrentProject.HMIConfigInfo.UserPermissionConfigInfo;

			// Keeps the first description for each SN across all permission groups, sorted by SN;
			// SNs 2, 1, 2 give two entries, 1 then 2.
			rights.AddRange(userPermissionConfigInfo.UserPermissionInfos.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions).GroupBy(t => t.SN).Select(g => g.First()).OrderBy(t => t.SN));

			foreach (var right in rights)
			{
				yield return new FontText(fontItem.Value, right.Description);
			}

			// User names come from the build context's configuration store, not from the current
			// project read above.
			foreach (var userPermissionModel in buildContext.Services.ConfigurationStore().UserPermissionConfig.UserPermissionInfos)
			{
				yield return new FontText(fontItem.Value, userPermissionModel.Name);
			}
		}
	}
}
