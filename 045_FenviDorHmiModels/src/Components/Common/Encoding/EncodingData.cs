/*
 * Holds five encoding flags as CSLA-managed properties and implements IEncoding. An instance is
 * filled from an EncodingDto in the constructor and copied back out to a new EncodingDto by
 * SaveTo. The DTO is the form the flags take outside this object, while inside it they live in
 * CSLA's property storage.
 */
using System;
using Csla;

using FenviDor.Components.Common.Encoding;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.Encoding
{
	[Serializable]
	public class EncodingData : ReversableBusinessBase<EncodingData>, IEncoding
	{
		public EncodingData(EncodingDto dto)
		{
			// BypassPropertyChecks lets the setters below load the DTO values without running
			// authorization or business rules. A null dto fails on the first read.
			using (BypassPropertyChecks)
			{
				IsOnlyAscii = dto.IsOnlyAscii;
				IsUnicode = dto.IsUnicode;
				IsUTF8 = dto.IsUTF8;
				IsExchangedHighAndLowBit = dto.IsExchangedHighAndLowBit;
				IsGbExchangedHighAndLowBit = dto.IsGbExchangedHighAndLowBit;
			}
		}
		#region IEncoding implementation
		public EncodingDto SaveTo()
		{
			// Builds a new DTO on every call from the current values, so changing the result does
			// not alter this object. The five flags map one-to-one with those read in the
			// constructor.
			return new EncodingDto
			{
				IsOnlyAscii = IsOnlyAscii,
				IsUnicode = IsUnicode,
				IsUTF8 = IsUTF8,
				IsGbExchangedHighAndLowBit = IsGbExchangedHighAndLowBit,
				IsExchangedHighAndLowBit = IsExchangedHighAndLowBit
			};
		}
		/// <summary>
		/// Each registered PropertyInfo is the key that GetProperty and SetProperty use for CSLA's
		/// managed field storage, and the properties below all follow this pattern.
		/// </summary>
		public static readonly PropertyInfo<bool> IsOnlyAsciiroperty = RegisterProperty<bool>(c => c.IsOnlyAscii);
		public bool IsOnlyAscii
		{
			get { return GetProperty(IsOnlyAsciiroperty); }
			set { SetProperty(IsOnlyAsciiroperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUnicodeProperty = RegisterProperty<bool>(c => c.IsUnicode);
		public bool IsUnicode
		{
			get { return GetProperty(IsUnicodeProperty); }
			set { SetProperty(IsUnicodeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsUTF8Property = RegisterProperty<bool>(c => c.IsUTF8);
		public bool IsUTF8
		{
			get { return GetProperty(IsUTF8Property); }
			set { SetProperty(IsUTF8Property, value); }
		}

		public static readonly PropertyInfo<bool> IsGbExchangedHighAndLowBitProperty = RegisterProperty<bool>(c => c.IsGbExchangedHighAndLowBit);
		public bool IsGbExchangedHighAndLowBit
		{
			get { return GetProperty(IsGbExchangedHighAndLowBitProperty); }
			set { SetProperty(IsGbExchangedHighAndLowBitProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsExchangedHighAndLowBitProperty = RegisterProperty<bool>(c => c.IsExchangedHighAndLowBit);
		public bool IsExchangedHighAndLowBit
		{
			get { return GetProperty(IsExchangedHighAndLowBitProperty); }
			set { SetProperty(IsExchangedHighAndLowBitProperty, value); }
		}
		#endregion
	}
}
