/*
 * Lazily builds the font-and-text pairs for a user-rights browser part from its model, the current
 * project's permission descriptions and the build context's permission configuration. With titles
 * shown, each title font gets the formatted text of every in-use item. The permission rows go
 * either under each title font or under each table font, never both.
 */
using System.Collections.Generic;
using System.Linq;

namespace UserRightsBrowsing
{
	internal class UserRightsBrowserGenerator : mdvwNGinOxjvEx6QOjh.BrowserPartBase
	{
		public override IEnumerable<Lr64C3A4lhgkFMPHpdK.GraphicElementInfo> BuildItems(FenviDor.Hmi.Components.IGraphicModel graphic, BuildContextModels.BuildContext buildContext)
		{
			var userRightsBrowserModel = dN71IGl62aFNecgpsC.ModelFactory.Gy2vahXrpW<FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserModel>(graphic);

			if (userRightsBrowserModel.UserRightsNormalPropertyInfo.ShowTitle)
			{
				foreach ( var titleFontCollectionItem in userRightsBrowserModel.UserRightsNormalPropertyInfo.TitleFontCollection )
				{
					foreach (var item in userRightsBrowserModel.UserRightsNormalPropertyInfo.UserRightsItems)
					{
						// Items with IsUse false produce no element for any title font.
						if ( !item.IsUse ) continue;
						yield return new Lr64C3A4lhgkFMPHpdK.GraphicElementInfo(
							titleFontCollectionItem.Value,
							(string)qcnwQInS5lZI1p2wrmA.FormatService.zxd6wvVASF(item, userRightsBrowserModel.UserRightsNormalPropertyInfo.UseLabel, userRightsBrowserModel.UserRightsNormalPropertyInfo.DisplayLanguage, buildContext));
					}

					if ( userRightsBrowserModel.UserRightsNormalPropertyInfo.IsListFontSameAsTitle )
					{
						foreach ( var permissionItem in BuildPermissionItems(buildContext, titleFontCollectionItem) )
							yield return permissionItem;
					}
				}
			}

			// This is the negation of (ShowTitle and IsListFontSameAsTitle), so the table-font
			// pass runs exactly when the title loop above did not emit permission rows.
			if ( !userRightsBrowserModel.UserRightsNormalPropertyInfo.IsListFontSameAsTitle || !userRightsBrowserModel.UserRightsNormalPropertyInfo.ShowTitle )
			{
				foreach (var tableFontCollectionItem in userRightsBrowserModel.UserRightsNormalPropertyInfo.TableFontCollection)
				{
					foreach ( var permissionItem in BuildPermissionItems(buildContext, tableFontCollectionItem) )
						yield return permissionItem;
				}
			}
		}

		/// <summary>
		/// For one font, yields a leading element, then one per distinct permission description,
		/// then one per configured permission entry's Name, all sharing that font.
		/// </summary>
		private IEnumerable<Lr64C3A4lhgkFMPHpdK.GraphicElementInfo> BuildPermissionItems(
			BuildContextModels.BuildContext buildContext,
			KeyValuePair<int, FenviDor.Hmi.Models.FontModel> fontItem)
		{
			yield return
				new Lr64C3A4lhgkFMPHpdK.GraphicElementInfo(
					fontItem.Value,
					WVV7fMVhco());

			var rights = new List<FenviDor.HMI.UserPermissionDescriptionInfo>();
			// Sorting by SN before the first-wins check keeps one description per SN in ascending
			// order; two descriptions with SN 3 become one row.
			foreach (var permissionDescription in FenviDor.Project.FsProjectService.CurrentProject
				.HMIConfigInfo.UserPermissionConfigInfo.UserPermissionInfos
				.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions)
				.OrderBy(t => t.SN))
			{
				if (rights.All(t => t.SN != permissionDescription.SN))
					rights.Add(permissionDescription);
			}

			foreach (var userPermissionItem in rights)
				yield return
					new Lr64C3A4lhgkFMPHpdK.GraphicElementInfo(
						fontItem.Value,
						userPermissionItem.Description);

			// The explicit cast throws InvalidCastException if this service value is not a
			// UserPermissionConfigModel.
			foreach (var userPermission in ((FenviDor.Hmi.Models.UserPermissionConfigModel)buildContext
				.Services.z9F13d9Vln.qbqaZibXqe)
				.UserPermissionInfos)
				yield return
					new Lr64C3A4lhgkFMPHpdK.GraphicElementInfo(
						fontItem.Value,
						userPermission.Name);
		}
	}
}
