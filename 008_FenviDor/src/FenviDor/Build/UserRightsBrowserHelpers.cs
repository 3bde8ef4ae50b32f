using System;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using Net.Serialization.Compact;


// ReSharper disable once CheckNamespace
namespace FenviDor.Build
{
	internal static class UserRightsBrowserHelpers
	{
		/// <summary>	Builds the user rights items of the used entries. </summary>
		///
		/// <param name="info">	  	(Required) The information. </param>
		/// <param name="userName">	(Required) Name of the user. </param>
		///
		/// <returns>	The user rights items, or null if no entry is used. </returns>
		public static UserRightsResult BuildRightsItems(this object info, object userName)
		{
			var retVal = new UserRightsResult();
			// The cast throws InvalidCastException when info is not a
			// UserRightsNormalPropertyModel.
			var model = (UserRightsNormalPropertyModel)info;

			// Only entries marked as used are built; skipped ones leave no gap in the result.
			foreach (UserRightsItemModel item in model.UserRightsItems)
				if (item.IsUse)
					retVal.Items.Add(ItemFactory.CreateUserRightsItemConfig(item, model.UseLabel, userName));

			// An empty result becomes null, so callers can tell "no used entries" from a list with
			// items.
			return retVal.Items.Count < 1 ? null : retVal;
		}

		/// <summary>	Creates the content overflow scroll information. </summary>
		///
		/// <param name="info">	The information. </param>
		///
		/// <returns>	The new content overflow scroll information, or null if the content does not scroll. </returns>
		public static CompactRecord GetContentOverflow(this object info)
		{
			CompactRecord retVal = null;
			var model = (UserRightsNormalPropertyModel)info;

			// Any overflow action other than Scroll returns null.
			if (model.ContentOverflowAction == ContentOverflowAction.Scroll)
				retVal = new CompactRecord
				{
					Depth = Convert.ToUInt32(model.ContentOverflowScrollSpeed),
					Height = Convert.ToUInt32(model.ContentOverflowScrollStep)
				};

			return retVal;
		}

		/// <summary>	Adds title information and table fonts to 'cmpList'. </summary>
		///
		/// <exception cref="global::System.ArgumentNullException">			Thrown when one or more required
		/// 																arguments are null. </exception>
		///
		/// <param name="info">	   	(Required) The information. </param>
		/// <param name="cmpList"> 	(Required) List of cmps. </param>
		/// <param name="buildContext"> 	(Required) Context for the build. </param>
		public static void AppendLanguageItems(this object info,
			[NotNull] ComponentList cmpList,
			[NotNull] IBuildContext buildContext)
		{
			if (cmpList == null) throw new ArgumentNullException(nameof(cmpList));
			if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));

			var model = (UserRightsNormalPropertyModel)info;

			foreach (IReadonlyLanguageConfigItem lang in buildContext.Services.LanguageConfigService.Languages)
			{
				if (model.ShowTitle)
				{
					var titleFont = FontResolver.FindByLangId(model.TitleFontCollection, lang.Id);
					// A language without its own title font falls back to the language's default
					// font, so the argument is never the missing lookup result.
					AddInfoAndFontTo(model, cmpList, buildContext, titleFont ?? lang.Font);
				}
				else
				{
					// A placeholder keeps TitleFonts aligned with the language order when the
					// title is hidden, so index N always matches language N.
					cmpList.TitleFonts.Add(new FontItem());
				}

				// A shown title already added the list font inside AddInfoAndFontTo, so skip here
				// to keep exactly one list font per language.
				if (model.IsListFontSameAsTitle && model.ShowTitle) continue;

				var tableFont = FontResolver.FindByLangId(model.TableFontCollection, lang.Id);
				cmpList.ListFonts.Add(FontFactory.CreateFontItem(tableFont ?? lang.Font, buildContext));
			}
		}

		/// <summary>	Adds an information and font to 'cmpList'. </summary>
		///
		/// <exception cref="global::System.ArgumentNullException">			Thrown when one or more required
		/// 																arguments are null. </exception>
		///
		/// <param name="info">	   	(Required) The information. </param>
		/// <param name="cmpList"> 	(Required) List of cmps. </param>
		/// <param name="buildContext"> 	(Required) Context for the build. </param>
		/// <param name="font">    	(Required) The font. </param>
		private static void AddInfoAndFontTo([NotNull] UserRightsNormalPropertyModel info,
			[NotNull] ComponentList cmpList,
			[NotNull] IBuildContext buildContext,
			[NotNull] IReadonlyFont font)
		{
			if (info == null) throw new ArgumentNullException(nameof(info));
			if (cmpList == null) throw new ArgumentNullException(nameof(cmpList));
			if (buildContext == null) throw new ArgumentNullException(nameof(buildContext));
			if (font == null) throw new ArgumentNullException(nameof(font));

			cmpList.TitleFonts.Add(FontFactory.CreateFontItem(font, buildContext));

			if (info.IsListFontSameAsTitle)
			{
				// Adding the list font here, in step with the title font, is what lets the caller
				// skip its own list font for this language.
				cmpList.ListFonts.Add(FontFactory.CreateFontItem(font, buildContext));
			}
		}
	}
}
