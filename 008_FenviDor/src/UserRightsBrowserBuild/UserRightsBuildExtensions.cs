/*
 * Turns a user rights browser property model into build output: rows for the rights items marked
 * in use, scroll settings when overflow scrolls vertically, and title and list components for each
 * configured language. Each public method takes the model as an untyped object and reaches its
 * properties through small accessors that cast and read one value each. AddLanguageComponents
 * walks the languages from the service context. For each language it picks a font from the model's
 * per-language font collections, or falls back to the language's own font.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ConfigModels;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;

namespace UserRightsBrowserBuild
{
	/// <summary>
	/// Build helpers for the user rights browser part.
	/// </summary>
	internal static class UserRightsBuildExtensions
	{
		/// <summary>
		/// Get the rights entries of this part that are in use.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static OperateLogRowList BuildRightsList(this object a, object b)
		{
			// If a is not a UserRightsNormalPropertyModel this cast throws InvalidCastException; a
			// null a passes the cast and then fails with NullReferenceException when
			// UserRightsItems is read.
			UserRightsNormalPropertyModel instance = (UserRightsNormalPropertyModel) a;
            OperateLogRowList collection = new OperateLogRowList();
            // The enumerator is disposed in the finally block, so it is released even if a cast or
            // the entry factory throws partway through.
            List<UserRightsItemModel>.Enumerator userRightsItem = instance.UserRightsItems.GetEnumerator();
            try
            {
	            while (userRightsItem.MoveNext())
	            {
		            object current = userRightsItem.Current;
		            UserRightsItemModel item = (UserRightsItemModel) current;
		            // Items whose IsUse is false produce no row at all.
		            if (!(IsItemUsed(item))) continue;
		            // The label flag is read from the model on every pass and handed with b to the
		            // entry factory; the result is cast to OperateLogRow, so the factory must
		            // return that type.
		            collection.U1HvzRuF8y().Add((OperateLogRow) CreateRightsEntry(item, ShouldUseLabel(instance), b));
	            }
            }
            finally
            {
	            userRightsItem.Dispose();
            }

            // An empty result gives null rather than an empty list; for example, an empty
            // UserRightsItems and three items all with IsUse false both return null.
            if (CountItems(collection.U1HvzRuF8y()) >= 1)
            {
	            return collection;
            }

            return null;
		}

		/// <summary>
		/// Creates the scroll settings when the content overflow scrolls vertically.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ScrollSettings BuildScrollSettings(this object a)
		{
			ScrollSettings info = (ScrollSettings) null;
            FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.UserRightsNormalPropertyModel instance = ((UserRightsNormalPropertyModel) a);
            // Any overflow action other than VerticalScroll returns null, so callers must handle a
            // missing scroll setting.
            if (GetContentOverflowAction(instance) != ContentOverflowAction.VerticalScroll)
            {
                return info;
            }
            // Speed and step pass through Convert.ToUInt32, which throws OverflowException for a
            // negative value such as -1, while 0 stays 0.
            info = 
                new ScrollSettings
                {
                    AC2sNlknIW = ToUnsigned(GetScrollSpeed(instance)), 
                    cbdsY8UvxR = ToUnsigned(GetScrollStep(instance))
                };
            return info;
		}

		/// <summary>
		/// Adds the title and list components of the specified UserRightsNormalPropertyModel object for every configured language.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddLanguageComponents(this object a, [NotNull]ComponentList cmpList, [NotNull]ServiceContext buildContext)
		{
			// Both null checks run before the loop, so nothing is added to cmpList when an
			// argument is missing.
			if (cmpList == null)
			{
				throw new ArgumentNullException("cmpList");
			}
			if (buildContext == null)
			{
				throw new ArgumentNullException("buildContext");
			}
			// The language service is reached through the context's Services and then its
			// container; the loop makes one pass per language, in the order Languages yields them.
			foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService) GetContainer(GetServices(buildContext))).Languages)	
			{
				IReadonlyFont font;
				IReadonlyLanguageConfigItem info = (IReadonlyLanguageConfigItem) language;
                if (ShouldShowTitle(a))
				{
					// A font found in the title collection for this language id comes first; when
					// the lookup yields null, the language's own font is used instead.
					font = FontCollectionLookup.TM4ydxE9fC(((UserRightsNormalPropertyModel) a).TitleFontCollection, GetItemId(info));
                    AddTitleComponents((UserRightsNormalPropertyModel) a, cmpList, buildContext, (IReadonlyFont) (font ?? GetItemFont(info)));
                }
                else
                {
                    // With the title hidden an empty ComponentItem is still added, so the title
                    // list gets exactly one entry per language either way.
                    cmpList.DGM5OAI6Sq().Add(new ComponentItem());
                }
                // When the title is shown and the list shares its font, AddTitleComponents has
                // already added the list component, so skipping here avoids a second one for this
                // language.
                if (IsListFontSameAsTitle(a) && ShouldShowTitle(a))
                {
                    continue;
                }
                // Otherwise the list component takes its font from the table collection for this
                // language id, falling back to the language font when the lookup yields null.
                font = FontCollectionLookup.TM4ydxE9fC(((UserRightsNormalPropertyModel) a).TableFontCollection, GetItemId(info));
                cmpList.IEe5j3l5Ni().Add((ComponentItem) (font == null ? CreateComponent(GetItemFont(info), buildContext) : CreateComponent(font, buildContext)));
			}
		}

		/// <summary>
		/// Adds one title component built from font and, when the list is set to share the title
		/// font, one list component with that same font.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddTitleComponents([NotNull]UserRightsNormalPropertyModel info, [NotNull]ComponentList cmpList, [NotNull]ServiceContext buildContext, [NotNull]IReadonlyFont font)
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
            cmpList.DGM5OAI6Sq().Add((ComponentItem) CreateComponent(font, buildContext));
            if (IsListFontSameAsTitle(info))
            {
                cmpList.IEe5j3l5Ni().Add((ComponentItem) CreateComponent(font, buildContext));
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsItemUsed(object a)
		{
			return ((UserRightsItemModel) a).IsUse;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ShouldUseLabel(object a)
		{
			return ((UserRightsNormalPropertyModel) a).UseLabel;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateRightsEntry(object a, bool b, object e)
		{
			return RightsEntryFactory.y0tk11FC7v(a, b, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int CountItems(object a)
		{
			// The row list must implement ICollection<OperateLogRow>, or this cast throws
			// InvalidCastException.
			return ((ICollection<OperateLogRow>) a).Count;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ContentOverflowAction GetContentOverflowAction(object a)
		{
			return ((UserRightsNormalPropertyModel) a).ContentOverflowAction;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetScrollSpeed(object a)
		{
			return ((UserRightsNormalPropertyModel) a).ContentOverflowScrollSpeed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToUnsigned(int a)
		{
			// Convert.ToUInt32 keeps non-negative values unchanged, so 5 becomes 5u, and it throws
			// OverflowException for any negative input.
			return Convert.ToUInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetScrollStep(object a)
		{
			return ((UserRightsNormalPropertyModel) a).ContentOverflowScrollStep;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object a)
		{
			return ((ServiceContext) a).Services;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetContainer(object a)
		{
			// The caller casts this member to IReadonlyLanguageConfigService, so it must hold that
			// service.
			return ((ServiceContainer) a).GR4gcx90gQ;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ShouldShowTitle(object a)
		{
			return ((UserRightsNormalPropertyModel) a).ShowTitle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemId(object a)
		{
			return ((IReadonlyLanguageConfigItem) a).Id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetItemFont(object a)
		{
			return ((IReadonlyLanguageConfigItem) a).Font;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsListFontSameAsTitle(object a)
		{
			return ((UserRightsNormalPropertyModel) a).IsListFontSameAsTitle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateComponent(object a, object b)
		{
			return LanguageRowFactory.cAV7qxWAKm(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool MoveNextEntry(object a)
		{
			return ((IEnumerator) a).MoveNext();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DisposeEnumerator(object a)
		{
			((IDisposable) a).Dispose();
		}
	}
}
