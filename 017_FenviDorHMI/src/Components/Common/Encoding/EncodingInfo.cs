/*
 * Business object holding text-encoding options (ASCII-only, Unicode, UTF-8 and two high/low swap
 * flags) that Load copies from EncodingData. PropertyHasChanged keeps the options consistent when
 * one is switched on. ASCII-only clears the GB swap, Unicode clears UTF-8 and both swaps, and
 * UTF-8 clears Unicode.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.Encoding
{
    public class EncodingInfo : DataModelBase<EncodingInfo, EncodingData>,IEncoding
    {
        /// <summary>
        ///是否只ascll码
        /// </summary>
        public static readonly PropertyInfo<bool> IsOnlyAsciiroperty = RegisterProperty<bool>(c => c.IsOnlyAscii);

        /// <summary>
        /// 是否为unicode编码
        /// </summary>
        public static readonly PropertyInfo<bool> IsUnicodeProperty = RegisterProperty<bool>(c => c.IsUnicode);

        /// <summary>
        /// 是否为UTF-8编码
        /// </summary>
        public static readonly PropertyInfo<bool> IsUTF8Property = RegisterProperty<bool>(c => c.IsUTF8);

        /// <summary>
        /// 是否交换国标的高低位
        /// </summary>
        public static readonly PropertyInfo<bool> IsGbExchangedHighAndLowBitProperty =
            RegisterProperty<bool>(c => c.IsGbExchangedHighAndLowBit);

        /// <summary>
        /// 是否交换高低位
        /// </summary>
        public static readonly PropertyInfo<bool> IsExchangedHighAndLowBitProperty =
            RegisterProperty<bool>(c => c.IsExchangedHighAndLowBit);
        
        public bool IsOnlyAscii
        {
            get { return GetProperty(IsOnlyAsciiroperty); }
            set { SetProperty(IsOnlyAsciiroperty, value); }
        }


        public bool IsUnicode
        {
            get { return GetProperty(IsUnicodeProperty); }
            set { SetProperty(IsUnicodeProperty, value); }
        }


        public bool IsUTF8
        {
            get { return GetProperty(IsUTF8Property); }
            set { SetProperty(IsUTF8Property, value); }
        }


        public bool IsGbExchangedHighAndLowBit
        {
            get { return GetProperty(IsGbExchangedHighAndLowBitProperty); }
            set { SetProperty(IsGbExchangedHighAndLowBitProperty, value); }
        }


        public bool IsExchangedHighAndLowBit
        {
            get { return GetProperty(IsExchangedHighAndLowBitProperty); }
            set { SetProperty(IsExchangedHighAndLowBitProperty, value); }
        }


        /// <summary>
        /// Throws on null data and returns this so it can follow Resolve. Under
        /// BypassPropertyChecks neither rules nor the exclusions in PropertyHasChanged run, so a
        /// stored combination is taken as it is.
        /// </summary>
        public EncodingInfo Load([NotNull] EncodingData data)
        {
            Data = data ?? throw new System.ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                IsOnlyAscii = data.IsOnlyAscii;
                IsUnicode = data.IsUnicode;
                IsUTF8 = data.IsUTF8;

                IsExchangedHighAndLowBit = data.IsExchangedHighAndLowBit;
                IsGbExchangedHighAndLowBit = data.IsGbExchangedHighAndLowBit;
            }

            return this;
        }

        /// <inheritdoc />
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            // Setting a flag here re-enters this method for that flag, but every cascade only sets
            // flags to false and each branch acts only on true, so it stops after one level.
            // Example: IsUTF8 and IsExchangedHighAndLowBit are true and the user sets IsUnicode;
            // IsUTF8 and both swaps become false, and the nested IsUTF8 call does nothing.
            base.PropertyHasChanged(property);

            // Turning ASCII-only off changes nothing else; only switching it on clears the GB
            // swap.
            if (property == IsOnlyAsciiroperty&&IsOnlyAscii)
            {
                IsGbExchangedHighAndLowBit = false;
            }

            if (property == IsUnicodeProperty&&IsUnicode)
            {
                IsUTF8 = false;
                IsGbExchangedHighAndLowBit = false;
                IsExchangedHighAndLowBit = false;
            }
            if (property == IsUTF8Property && IsUTF8)
            {
                IsUnicode = false;
            }
        }
    }
}
