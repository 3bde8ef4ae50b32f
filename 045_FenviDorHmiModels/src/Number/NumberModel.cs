/*
 * Describes a number as either a constant or a variable address, with an enable flag, and copies
 * it from and to NumberInfoDto. Load builds a new model, while Save writes into a DTO that the
 * caller supplies.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Number;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Number
{
    [Serializable]
    public class NumberModel : ModelBaseModel, INumberModel
    {
        public NumberType Type { get; set; }

        public Double Constant { get; set; }

        public AddressModel Variable { get; set; }

        public Boolean Enable { get; set; }

        /// <summary>
        /// Explicit interface member that exposes the AddressModel to INumberModel as a writable
        /// address.
        /// </summary>
        IWritableAddress INumberModel.Variable
        {
            get { return Variable; }
        }

        #region Convert

        [NotNull]
        public static NumberModel Load(NumberInfoDto numberInfoDto)
        {
            if (numberInfoDto == null) throw new ArgumentNullException("numberInfoDto");

            var result = new NumberModel();
            result.LoadCore(numberInfoDto);
            return result;
        }

        private void LoadCore(NumberInfoDto numberInfoDto)
        {
            Type = numberInfoDto.Type.FromDto();
            Constant = numberInfoDto.Constant;
            // A DTO without an address leaves Variable null. Constant is copied whatever the type
            // is.
            if (numberInfoDto.Variable != null)
            {
                Variable = AddressModel.Load(numberInfoDto.Variable);
            }
            Enable = numberInfoDto.Enable;
        }

        public void Save(NumberInfoDto numberInfoDto)
        {
            if (numberInfoDto == null) throw new ArgumentNullException("numberInfoDto");

            numberInfoDto.Type = Type.ToDto();
            numberInfoDto.Constant = Constant;
            // When the model has no address, the DTO's Variable is left as it was. An existing
            // AddressInfoDto is reused, and one is created only when it is missing.
            if (Variable != null)
            {
                if (numberInfoDto.Variable == null) numberInfoDto.Variable = new AddressInfoDto();
                Variable.Save(numberInfoDto.Variable);
            }
            numberInfoDto.Enable = Enable;
        }

        #endregion
    }
}
