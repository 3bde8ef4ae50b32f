/*
 * Maps one permission description entry, a serial number and its text, between the model and its
 * record. Load builds a new model from a record, while Save fills a record that the caller
 * supplies.
 */
using System;
using Torvoto;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class UserPermissionDescriptionModel : ModelBaseModel
    {

        public Int32 SN { get; set; }

        public String Description { get; set; }

        public Boolean IsActive { get; set; }


        [NotNull]
        public static UserPermissionDescriptionModel Load(FenviDor.HMI.UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            if (userPermissionDescriptionInfoDto == null)
                throw new ArgumentNullException("userPermissionDescriptionInfoDto");

            UserPermissionDescriptionModel userPermissionDescriptionModel = new UserPermissionDescriptionModel();
            userPermissionDescriptionModel.LoadCore(userPermissionDescriptionInfoDto);
            return userPermissionDescriptionModel;
        }

        private void LoadCore(FenviDor.HMI.UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            // Only SN and Description are read; both are copied as-is.
            this.SN = userPermissionDescriptionInfoDto.SN;
            this.Description = userPermissionDescriptionInfoDto.Description;

        }

        /// <summary>
        /// Writes into the caller's record instead of returning one, which is why
        /// UserPermissionModel.Save creates the record first and returns it from its lambda.
        /// </summary>
        public void Save(FenviDor.HMI.UserPermissionDescriptionInfoDto userPermissionDescriptionInfoDto)
        {
            if (userPermissionDescriptionInfoDto == null)
                throw new ArgumentNullException("userPermissionDescriptionInfoDto");


            userPermissionDescriptionInfoDto.SN = SN;
            userPermissionDescriptionInfoDto.Description = Description;
        }
    }
}
