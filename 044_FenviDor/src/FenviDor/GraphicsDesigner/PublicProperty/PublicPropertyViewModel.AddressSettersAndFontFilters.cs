/*
 * Extends PublicPropertyViewModel with one-line accessors and with nested helpers that filter
 * fonts. The accessors write flags, references and counts onto an AddressInfoDto, and most of them
 * read offset and word data from an AddressDto. The font helpers check a
 * System.Drawing.FontFamily's name, in the language set by enusCode, against the keys of
 * fontFamilyMap. They also return a family's Name. FontNameFilter supplies the language code, and
 * FamilyMatchContext pairs that filter with one family so the check can run as a predicate over
 * the map.
 */
namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.View;

    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
      /// <summary>
      /// Each setter casts its object argument to AddressInfoDto, so passing any other type throws
      /// InvalidCastException.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetAddressReferenceVisible(object addressInfo, bool value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).UseAddressReferenceIsVisible = value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetAddressLabelVisible(object addressInfo, bool value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).AddressLabelIsVisible = value;
      }

      /// <summary>
      /// The reference is also cast to AddressInfoDto, so a null reference is stored as null.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetAddressReference(object addressInfo, object reference)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).AddressReference = (FenviDor.Models.HMI.AddressInfoDto)reference;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetDataType(object addressInfo, FenviDor.Models.HMI.DataTypeDto dataType)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).DataType = dataType;
      }

      /// <summary>
      /// The getters GetUseOffset, GetOffset and GetOccupiedWord take an AddressDto, while the
      /// matching setters take an AddressInfoDto.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static bool GetUseOffset(object address)
      {
        return ((FenviDor.Hmi.Address.AddressDto)address).UseOffset;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetUseOffset(object addressInfo, bool value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).UseOffset = value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int GetOffset(object address)
      {
        return ((FenviDor.Hmi.Address.AddressDto)address).Offset;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetOffset(object addressInfo, int value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).Offset = value;
      }

      /// <summary>
      /// Unlike the other getters, this one reads from an AddressInfoDto rather than an AddressDto.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static FenviDor.Models.HMI.AddressTypeDto GetAddressType2(object addressInfo)
      {
        return ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).AddressType;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static int GetOccupiedWord(object address)
      {
        return ((FenviDor.Hmi.Address.AddressDto)address).OccupiedWord;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetBitCount(object addressInfo, int value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).BitCount = value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetWordCount(object addressInfo, int value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).WordCount = value;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetVersion(object addressInfo, int value)
      {
        ((FenviDor.Models.HMI.AddressInfoDto)addressInfo).Version = value;
      }

      private sealed class FontNameFilter {
        /// <summary>
        /// Passed to FontFamily.GetName as the language identifier for the name being compared.
        /// </summary>
        public int enusCode;
        public System.Func<System.Drawing.FontFamily, bool> FamilyPredicate;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsMissingLocalizedName(System.Drawing.FontFamily family)
        {
          // A new context per call pairs this filter with the family being tested, so the
          // predicate can read both.
          PublicPropertyViewModel.FamilyMatchContext context = new PublicPropertyViewModel.FamilyMatchContext();
          context.Filter = this;
          context.Family = family;
          // The result is true only when no key in fontFamilyMap equals the family's name in that
          // language. For example, with keys A and B and a family named B, the pair for B gives
          // false, so the result is false. An empty map gives true.
          return System.Linq.Enumerable.All<System.Collections.Generic.KeyValuePair<string, string>>(PublicPropertyViewModel.fontFamilyMap, new System.Func<System.Collections.Generic.KeyValuePair<string, string>, bool>(context.KeyDiffersFromName));
        }
      }

      private sealed class FamilyMatchContext {
        public System.Drawing.FontFamily Family;
        public PublicPropertyViewModel.FontNameFilter Filter;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool KeyDiffersFromName(System.Collections.Generic.KeyValuePair<string, string> pair)
        {
          // Each call fetches the localized name again through GetName, using the filter's current
          // enusCode.
          return pair.Key != Family.GetName(Filter.enusCode);
        }
      }

      [Serializable]
      private sealed class FamilyNameSelector {
        /// <summary>
        /// A single shared instance, so GetFamilyName can serve as a delegate without allocating a
        /// selector.
        /// </summary>
        public static readonly PublicPropertyViewModel.FamilyNameSelector Default = new PublicPropertyViewModel.FamilyNameSelector();
        public static System.Func<System.Drawing.FontFamily, string> NameSelector;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetFamilyName(System.Drawing.FontFamily family)
        {
          // This returns the family's Name property, not the localized name used by the filter
          // classes.
          return (string)GetFamilyNameObject(family);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFamilyNameObject(object family)
        {
          // The argument is cast to FontFamily, so it must be one.
          return ((System.Drawing.FontFamily)family).Name;
        }
      }
    }
}
