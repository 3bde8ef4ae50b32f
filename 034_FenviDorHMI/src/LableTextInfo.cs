/*
 * Holds one integer key and its string value as a CSLA child object. Child_Fetch fills it from a
 * LableTextInfoDto through DataPortal.FetchChild, and Save writes it back into a DTO the caller
 * supplies. Both directions throw ArgumentNullException on a null DTO.
 */
using System;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.HMI
{
	[Serializable]
	public class LableTextInfo : XmlModelBase<LableTextInfo>
	{
		public static readonly PropertyInfo<int> KeyProperty = RegisterProperty<int>(c => c.Key);

		public int Key
		{
			get { return GetProperty(KeyProperty); }
			set { SetProperty(KeyProperty, value); }
		}

		public static readonly PropertyInfo<string> ValueProperty = RegisterProperty<string>(c => c.Value);

		public string Value
		{
			get { return GetProperty(ValueProperty); }
			set { SetProperty(ValueProperty, value); }
		}

		private LableTextInfo()
		{
		}

		public static LableTextInfo CreateAsChild()
		{
			return DataPortal.CreateChild<LableTextInfo>();
		}

		public static LableTextInfo FetchAsChild(LableTextInfoDto lableTextInfoDto)
		{
			return DataPortal.FetchChild<LableTextInfo>(lableTextInfoDto);
		}

		[Obfuscation]
		private void Child_Fetch(LableTextInfoDto lableTextInfoDto)
		{
			if (lableTextInfoDto == null)
			{
				throw new ArgumentNullException("lableTextInfoDto");
			}

			// Inside BypassPropertyChecks the setters skip authorization and business-rule checks,
			// so the fetched values are taken as they are.
			using (BypassPropertyChecks)
			{
				Key = lableTextInfoDto.Key;
				Value = lableTextInfoDto.Value;
			}
		}

		/// <summary>
		/// Overwrites both fields of the given DTO and returns that same instance, not a copy.
		/// </summary>
		public LableTextInfoDto Save(LableTextInfoDto lableTextInfoDto)
		{
			if (lableTextInfoDto == null)
			{
				throw new ArgumentNullException("lableTextInfoDto");
			}

			lableTextInfoDto.Key = Key;
			lableTextInfoDto.Value = Value;

			return lableTextInfoDto;
		}
	}
}
