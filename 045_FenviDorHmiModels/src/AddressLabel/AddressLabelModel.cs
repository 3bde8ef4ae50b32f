using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.AddressLabel
{
    /// <summary>
    /// 地址标签：一个有名字的地址，构建时按 Id 查找。
    /// </summary>
    [Serializable]
    public class AddressLabelModel : ModelBaseModel, IAddressLabel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public AddressModel AddressInfo { get; set; }

        public string Description { get; set; }

        public bool IsMqttLabel { get; set; }

        public string GroupName { get; set; }

        public int AccessRight { get; set; }

        IWritableAddress IAddressLabel.Address
        {
            get { return AddressInfo; }
        }

        [NotNull]
        public static AddressLabelModel Load([NotNull] AddressLabelInfoDto addressLabelInfoDto)
        {
            if (addressLabelInfoDto == null)
            {
                throw new ArgumentNullException("addressLabelInfoDto");
            }

            var model = new AddressLabelModel
            {
                Id = addressLabelInfoDto.Id,
                Name = addressLabelInfoDto.Name,
                Description = addressLabelInfoDto.Description,
                IsMqttLabel = addressLabelInfoDto.IsMqttLabel,
                GroupName = addressLabelInfoDto.GroupName,
                AccessRight = addressLabelInfoDto.AccessRight,
            };
            if (addressLabelInfoDto.AddressInfo != null)
            {
                model.AddressInfo = AddressModel.Load(addressLabelInfoDto.AddressInfo);
            }
            return model;
        }

        [NotNull]
        public AddressLabelInfoDto Save()
        {
            return new AddressLabelInfoDto
            {
                Id = Id,
                Name = Name,
                AddressInfo = AddressInfo != null ? AddressInfo.Save(new AddressInfoDto()) : null,
                Description = Description,
                IsMqttLabel = IsMqttLabel,
                GroupName = GroupName,
                AccessRight = AccessRight,
            };
        }
    }
}
