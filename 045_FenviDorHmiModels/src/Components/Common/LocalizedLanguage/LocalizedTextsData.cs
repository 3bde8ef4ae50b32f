/*
 * Holds how a component's localized text is sourced, plus the current language. UsingType selects
 * between a reference to a text-library entry by LocalizedTextLibId and an inline per-language
 * list. The DTO constructor and SaveTo convert in both directions and carry the inline list only
 * when UsingType says it is in use.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Common.LocalizedTexts;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.LocalizedLanguage
{
	[Serializable]
	public class LocalizedTextsData : ReversableBusinessBase<LocalizedTextsData>, ILocalizedTextsData
	{
		public static readonly PropertyInfo<int> CurrentLanguageProperty = RegisterProperty<int>(c => c.CurrentLanguage);

		public int CurrentLanguage
		{
			get
			{
				return GetProperty(CurrentLanguageProperty);
			}
			set
			{
				SetProperty(CurrentLanguageProperty, value);
			}
		}

		public static readonly PropertyInfo<TextUsingType> UsingTypeProperty = RegisterProperty<TextUsingType>(c => c.UsingType);

		public TextUsingType UsingType
		{
			get
			{
				return GetProperty(UsingTypeProperty);
			}
			set
			{
				SetProperty(UsingTypeProperty, value);
			}
		}

		public static readonly PropertyInfo<Guid?> LocalizedTextLibIdProperty = RegisterProperty<Guid?>(c => c.LocalizedTextLibId);

		public Guid? LocalizedTextLibId
		{
			get { return GetProperty(LocalizedTextLibIdProperty); }
			set { SetProperty(LocalizedTextLibIdProperty, value); }
		}

		/// <summary>
		/// Registered as a child relationship, so CSLA treats the list as an object owned by this
		/// one rather than as a plain value.
		/// </summary>
		public static readonly PropertyInfo<LocalizedLanguageDataList> LocalizedLanguageListProperty = RegisterProperty<LocalizedLanguageDataList>(c => c.LocalizedLanguageList, RelationshipTypes.Child);

		/// <summary>
		///     仅在指定为非文本库引用时不为空
		/// </summary>
		[CanBeNull]
		public LocalizedLanguageDataList LocalizedLanguageList
		{
			get
			{
				return GetProperty(LocalizedLanguageListProperty);
			}
			set
			{
				SetProperty(LocalizedLanguageListProperty, value);
			}
		}

		public LocalizedTextsData()
		{
		}

		public LocalizedTextsData([NotNull] LocalizedTextsDto dto)
		{
			if (dto == null)
			{
				throw new ArgumentNullException("dto");
			}

			using (BypassPropertyChecks)
			{
				CurrentLanguage = dto.CurrentLanguage;
				UsingType = dto.UsingType.FromDto();
				// The library id is copied whatever the using type, so a list-based text can still
				// carry an id.
				LocalizedTextLibId = dto.LocalizedTextLibId;

				// The list is built only in the inline mode; in text-library mode
				// LocalizedLanguageList is left unset.
				if (dto.UsingType == TextUsingTypeDto.LocalizedLanguageList)
				{
					LocalizedLanguageList = new LocalizedLanguageDataList(dto.LocalizedLanguageList);
				}
			}
		}

		public LocalizedTextsDto SaveTo()
		{
			var dto = new LocalizedTextsDto
			{
				CurrentLanguage = CurrentLanguage,
				UsingType = UsingType.ToDto(),
				LocalizedTextLibId = LocalizedTextLibId
			};

			// The list is written only in inline mode and only when it exists, so a text-library
			// item never saves one, even if a list object was assigned.
			if (UsingType == TextUsingType.LocalizedLanguageList && LocalizedLanguageList != null)
			{
				dto.LocalizedLanguageList = LocalizedLanguageList.SaveTo();
			}

			return dto;
		}
	}
}
