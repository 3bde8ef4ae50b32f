/*
 * Represents one user entry with name, password, logout time, permission detail and a list of
 * permission descriptions, and converts between that entry and its stored record. Loading treats
 * records older than version 1 as having full permission. Saving always writes version 1 together
 * with the current IsFullPermission, so a saved record keeps whatever flag the model held.
 */
using System;
using System.Linq;

using Torvoto;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class UserPermissionModel : ModelBaseModel
    {

        public Int32 SN { get; set; }

        public String Name { get; set; }

        public String Password { get; set; }

        public Int32 LogoutTime { get; set; }

        public String Permission { get; set; }

        public String PermissionDetail { get; set; }

        public Boolean IsFullPermission { get; set; }

        public System.Collections.Generic.List<UserPermissionDescriptionModel>
            PermissionDescriptions { get; set; }

        [NotNull]
        public static UserPermissionModel Load(FenviDor.HMI.UserPermissionInfoDto userPermissionInfoDto)
        {
            if (userPermissionInfoDto == null)
                throw new ArgumentNullException("userPermissionInfoDto");

            UserPermissionModel userPermissionModel = new UserPermissionModel();
            userPermissionModel.LoadCore(userPermissionInfoDto);
            return userPermissionModel;
        }

        private void LoadCore(FenviDor.HMI.UserPermissionInfoDto userPermissionInfoDto)
        {
            // Records before version 1 load with full permission whatever their stored flag says;
            // for example, Version 0 with IsFullPermission false still loads as true.
            if (userPermissionInfoDto.Version < 1)
            {
                this.IsFullPermission = true;
            }
            else
            {
                this.IsFullPermission = userPermissionInfoDto.IsFullPermission;
            }
            this.SN = userPermissionInfoDto.SN;
            this.Name = userPermissionInfoDto.Name;
            this.Password = userPermissionInfoDto.Password;
            this.LogoutTime = userPermissionInfoDto.LogoutTime;
            this.PermissionDetail = userPermissionInfoDto.PermissionDetail;

            // Null descriptions leave PermissionDescriptions null, and Save then omits them from
            // the record.
            if (userPermissionInfoDto.PermissionDescriptions != null)
            {
                this.PermissionDescriptions = userPermissionInfoDto.PermissionDescriptions
                    .Select(UserPermissionDescriptionModel.Load).ToList();
            }
        }

        [NotNull]
        public FenviDor.HMI.UserPermissionInfoDto Save()
        {
            // Version is set to 1 here, so the IsFullPermission written alongside it is read as
            // stored on the next load instead of being forced to true.
            FenviDor.HMI.UserPermissionInfoDto dto = new FenviDor.HMI.UserPermissionInfoDto()
                                                       {
                                                           SN = this.SN,
                                                           Name = this.Name,
                                                           Password = this.Password,
                                                           LogoutTime = this.LogoutTime,
                                                           PermissionDetail = this.PermissionDetail,
                                                           IsFullPermission = IsFullPermission,
                                                           Version = 1
                                                       };

            if (this.PermissionDescriptions != null)
            {
               // Each description is saved into a record created here, because
               // UserPermissionDescriptionModel.Save only fills a record it is given.
               dto.PermissionDescriptions =
                   this.PermissionDescriptions.Select(t =>
                       {
                           var description = new FenviDor.HMI.UserPermissionDescriptionInfoDto();
                           t.Save(description);
                           return description;
                       })
                        .ToList();
            }

            return dto;

        }
    }
}
