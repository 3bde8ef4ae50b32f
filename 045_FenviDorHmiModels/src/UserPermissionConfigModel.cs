/*
 * Holds the user permission configuration: the users with their permissions, two switches and an
 * optional command operation address. Loading goes from file to record to models, turning each
 * user record into a UserPermissionModel and the address record into an AddressModel. Save builds
 * a new record from the current state, and the file overload writes that record through the
 * serializer helper.
 */
using System;
using System.Linq;

using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class UserPermissionConfigModel : ModelBaseModel
    {
        /// <summary>
        /// Fixed relative path with backslash separators.
        /// </summary>
        public String RelativeFileName { get { return @"HMI\System\UserPermissionConfigInfo.cfg"; } }

        public System.Collections.Generic.List<UserPermissionModel> UserPermissionInfos { get; set; }

        public Boolean EnableCommandOperation { get; set; }

        public Boolean PasswordWithoutEncode { get; set; }

        public AddressModel CommandOperationAddress { get; set; }



        [NotNull]
        public static UserPermissionConfigModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            // Reads the file without an existence check and then goes through the record overload.
            return Load(DataContractSerializerHelper.LoadDto<FenviDor.HMI.UserPermissionConfigInfoDto>(fileName));

        }

        [NotNull]
        public static UserPermissionConfigModel Load(FenviDor.HMI.UserPermissionConfigInfoDto dto)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            UserPermissionConfigModel userPermissionConfigModel = new UserPermissionConfigModel();
            userPermissionConfigModel.LoadCore(dto);
            return userPermissionConfigModel;
        }


        private void LoadCore(FenviDor.HMI.UserPermissionConfigInfoDto userPermissionConfigInfoDto)
        {
            // A null list leaves UserPermissionInfos null, and Save then leaves the record's list
            // unset as well.
            if (userPermissionConfigInfoDto.UserPermissionInfos != null)
            {
                
                    UserPermissionInfos =
                    userPermissionConfigInfoDto.UserPermissionInfos.Select(UserPermissionModel.Load).ToList();
            }


            this.EnableCommandOperation = userPermissionConfigInfoDto.EnableCommandOperation;
            this.PasswordWithoutEncode = userPermissionConfigInfoDto.PasswordWithoutEncode;


            // The address is loaded only when present, so CommandOperationAddress can be null
            // after loading even when EnableCommandOperation is true.
            if(userPermissionConfigInfoDto.CommandOperationAddress != null)
                this.CommandOperationAddress =
                 AddressModel.Load(userPermissionConfigInfoDto.CommandOperationAddress);


        }

        [NotNull]
        public FenviDor.HMI.UserPermissionConfigInfoDto Save()
        {
            FenviDor.HMI.UserPermissionConfigInfoDto dto = new FenviDor.HMI.UserPermissionConfigInfoDto();
            if (this.UserPermissionInfos != null)
            {
                dto.UserPermissionInfos =
                    this.UserPermissionInfos.Select(t => t.Save()).ToList();
            }

            dto.EnableCommandOperation = this.EnableCommandOperation;
            dto.PasswordWithoutEncode = this.PasswordWithoutEncode;
            // AddressModel.Save fills a record passed to it instead of returning one, so an
            // address record is created when the new record has none.
            if (this.CommandOperationAddress != null)
            {
                if (dto.CommandOperationAddress == null)
                    dto.CommandOperationAddress = new AddressInfoDto();

                this.CommandOperationAddress.Save(dto.CommandOperationAddress);
            }

            return dto;
        }

        public void Save(String fileName)
        {
            // Builds a fresh record through Save() and writes it to the given path.
            DataContractSerializerHelper.SaveDto(Save(), fileName);
        }
    }
}
