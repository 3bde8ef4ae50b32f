/*
 * Holds the settings of a character address and copies them to and from a CharAddressInfoDto. The
 * settings are the target address, a word count and three flags. Load builds a fresh model from a
 * DTO. Save writes the model back into an existing DTO and creates the DTO's address object when
 * it is missing.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.CharAddress
{
    [Serializable]
    public class CharAddressModel : ModelBaseModel, ICharAddressModel
    {
        public AddressModel AddressInfo { get; set; }

        public bool IsUnicode { get; set; }

        public bool IsGbHighLowExchange { get; set; }

        public bool IsHighLowExchange { get; set; }

        public int WordCount { get; set; }

        /// <summary>
        /// Exposes the same AddressModel through the interface as an IWritableAddress, the form
        /// that location managers and address providers work with.
        /// </summary>
        IWritableAddress ICharAddressModel.AddressInfo
        {
            get { return AddressInfo; }
        }

        [NotNull]
        public static CharAddressModel Load([NotNull] CharAddressInfoDto charAddressInfoDto)
        {
            if (charAddressInfoDto == null)
            {
                throw new ArgumentNullException(nameof(charAddressInfoDto));
            }
            var result = new CharAddressModel();
            result.LoadCore(charAddressInfoDto);
            return result;
        }

        private void LoadCore(CharAddressInfoDto charAddressInfoDto)
        {
            // A DTO without an address leaves AddressInfo null, while the word count and flags are
            // copied unconditionally.
            if (charAddressInfoDto.AddressInfo != null)
            {
                AddressInfo = AddressModel.Load(charAddressInfoDto.AddressInfo);
            }
            WordCount = charAddressInfoDto.WordCount;
            IsGbHighLowExchange = charAddressInfoDto.IsGbHighLowExchange;
            IsHighLowExchange = charAddressInfoDto.IsHighLowExchange;
            IsUnicode = charAddressInfoDto.IsUnicode;
        }

        [NotNull]
        public void Save([NotNull] CharAddressInfoDto charAddressInfoDto)
        {
            charAddressInfoDto.IsUnicode = IsUnicode;
            charAddressInfoDto.IsGbHighLowExchange = IsGbHighLowExchange;
            charAddressInfoDto.IsHighLowExchange = IsHighLowExchange;
            charAddressInfoDto.WordCount = WordCount;
            // When the model has no address, the DTO's existing address, if any, is left as it
            // was. When the DTO has none, a word address is created first so the model has
            // something to save into.
            if (AddressInfo != null)
            {
                if (charAddressInfoDto.AddressInfo == null)
                {
                    charAddressInfoDto.AddressInfo = AddressInfoDto.GetWordAddress();
                }
                AddressInfo.Save(charAddressInfoDto.AddressInfo);
            }
        }
    }
}
