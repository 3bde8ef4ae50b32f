/*
 * Holds the query settings of the user-rights browser and converts them to and from
 * UserRightQueryPropertyInfoDto. Load copies both flags and loads each address only when the DTO
 * has one, so a missing address stays null. Save writes the flags, and for each address the model
 * holds it reuses or creates the DTO's address object and saves into it. A null address in the
 * model leaves the DTO's address as it was. The explicit interface members expose the AddressModel
 * properties as IWritableAddress.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Models.Address;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty
{
    [Serializable]
    public class UserRightQueryPropertyModel
        :ModelBaseModel,
         IUserRightQueryPropertyModel
    {
        #region Properties

        /// <summary>
        /// Gates the two addresses: the address provider and the location manager see them only
        /// while this is true.
        /// </summary>
        public bool IsUsedQuery { get; set; }

        public bool UserQuery { get; set; }

        /// <summary>
        /// May be null after Load when the DTO had no address of that kind.
        /// </summary>
        public AddressModel QueryTriggerBit { get; set; }
        public AddressModel QueryRegister { get; set; }

        #endregion

        #region Interface Properties

        IWritableAddress IUserRightQueryPropertyModel.QueryTriggerBit
        {
            get { return QueryTriggerBit; }
        }

        IWritableAddress IUserRightQueryPropertyModel.QueryRegister
        {
            get { return QueryRegister; }
        }

        #endregion

        [NotNull]
        public static UserRightQueryPropertyModel Load(
            [NotNull] UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            if (userRightQueryPropertyInfoDto == null)
            {
                throw new ArgumentNullException("userRightQueryPropertyInfoDto");
            }

            var model = new UserRightQueryPropertyModel();
            model.LoadCore(userRightQueryPropertyInfoDto);
            return model;
        }

        private void LoadCore(
            UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            IsUsedQuery = userRightQueryPropertyInfoDto.IsUsedQuery;
            UserQuery = userRightQueryPropertyInfoDto.UserQuery;

            if (userRightQueryPropertyInfoDto.QueryTriggerBit != null)
            {
                QueryTriggerBit = AddressModel.Load(userRightQueryPropertyInfoDto.QueryTriggerBit);
            }

            if (userRightQueryPropertyInfoDto.QueryRegister != null)
            {
                QueryRegister = AddressModel.Load(userRightQueryPropertyInfoDto.QueryRegister);
            }
        }

        public void Save(
            [NotNull] UserRightQueryPropertyInfoDto userRightQueryPropertyInfoDto)
        {
            if (userRightQueryPropertyInfoDto == null)
            {
                throw new ArgumentNullException("userRightQueryPropertyInfoDto");
            }

            userRightQueryPropertyInfoDto.IsUsedQuery = IsUsedQuery;
            userRightQueryPropertyInfoDto.UserQuery = UserQuery;

            if (QueryTriggerBit != null)
            {
                // An existing address DTO is reused and saved into; a new one is created only when
                // it is missing.
                if (userRightQueryPropertyInfoDto.QueryTriggerBit == null)
                {
                    userRightQueryPropertyInfoDto.QueryTriggerBit = new AddressInfoDto();
                }
                QueryTriggerBit.Save(userRightQueryPropertyInfoDto.QueryTriggerBit);
            }

            if (QueryRegister != null)
            {
                if (userRightQueryPropertyInfoDto.QueryRegister == null)
                {
                    userRightQueryPropertyInfoDto.QueryRegister = new AddressInfoDto();
                }
                QueryRegister.Save(userRightQueryPropertyInfoDto.QueryRegister);
            }
        }
    }
}
