/*
 * Holds one alarm group's counter settings, made of feature flags that each come with a writable
 * address, and converts them to and from GroupAlertAndEventCounterSetDto. Load first migrates
 * older DTOs in place: below version 1 it turns group statistics off, and below version 2 it turns
 * the shield feature off and gives it an address from AddressInfoDto.GetBitAddress(). It then
 * copies the fields across. Save builds a new DTO and stamps version 2, so a saved DTO is not
 * migrated again. The explicit interface properties expose the addresses as IWritableAddress for
 * the address provider and the location manager.
 */
namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.HMI;
    using FenviDor.Models.HMI;
    using FenviDor.Hmi;
    /// <summary>
    /// 报警分组计数器设置模型：用于“报警分组计数器设置”配置界面
    /// </summary>
    [Serializable]
    public class GroupAlertAndEventCounterSetModel : ModelBaseModel, IGroupAlertAndEventCounterSetModel
    {
        public bool UseGroupStatistic { get; set; }

        public int GroupId { get; set; }

        /// <summary>
        /// Each Is… flag gates its address. The address provider and the location manager ignore an
        /// address whose flag is off, though the address is still loaded and saved.
        /// </summary>
        public bool IsReportCurEventCount { get; set; }

        public AddressModel CurEventCountAddress { get; set; }

        public bool IsReportAccEventCount { get; set; }

        public AddressModel AccEventCountAddress { get; set; }

        public bool IsClearAccEventCount { get; set; }

        public AddressModel ClearAccEventCountAddress { get; set; }
        // 通讯屏蔽功能地址
        public bool IsShieldcommunication { get; set; }

        public AddressModel ShieldcommunicationAddress { get; set; }

        IWritableAddress IGroupAlertAndEventCounterSetModel.CurEventCountAddress
        {
            get
            {
                return this.CurEventCountAddress;
            }
        }

        IWritableAddress IGroupAlertAndEventCounterSetModel.AccEventCountAddress
        {
            get
            {
                return this.AccEventCountAddress;
            }
        }

        IWritableAddress IGroupAlertAndEventCounterSetModel.ClearAccEventCountAddress
        {
            get
            {
                return this.ClearAccEventCountAddress;
            }
        }
        // 通讯屏蔽功能地址
        IWritableAddress IGroupAlertAndEventCounterSetModel.ShieldcommunicationAddress
        {
            get
            {
                return this.ShieldcommunicationAddress;
            }
        }
        /// <summary>
        /// 根据Dto加载
        /// </summary>
        /// <param name="groupAlertAndEventCounterSetDto"></param>
        /// <returns></returns>
        [NotNull]
        public static GroupAlertAndEventCounterSetModel Load(
            GroupAlertAndEventCounterSetDto groupAlertAndEventCounterSetDto)
        {
            if (groupAlertAndEventCounterSetDto == null)
                throw new ArgumentNullException("groupAlertAndEventCounterSetDto");

            var groupAlertAndEventCounterSetModel = new GroupAlertAndEventCounterSetModel();
            groupAlertAndEventCounterSetModel.LoadCore(groupAlertAndEventCounterSetDto);
            return groupAlertAndEventCounterSetModel;
        }

        private void LoadCore(GroupAlertAndEventCounterSetDto groupAlertAndEventCounterSetDto)
        {
            // The migration writes into the caller's DTO. Example: a version 0 DTO ends with
            // UseGroupStatistic false, IsShieldcommunication false and a GetBitAddress shield
            // address. A version 1 DTO keeps its UseGroupStatistic and gets only the shield
            // changes. A version 2 DTO passes through unchanged. For any DTO below version 2, a
            // stored shield address is replaced.
            if (groupAlertAndEventCounterSetDto.Version < 1)
            {
                groupAlertAndEventCounterSetDto.UseGroupStatistic = false;
            }
            if (groupAlertAndEventCounterSetDto.Version < 2)
            {
                groupAlertAndEventCounterSetDto.IsShieldcommunication = false;
                groupAlertAndEventCounterSetDto.ShieldcommunicationAddress = AddressInfoDto.GetBitAddress();
            }
            this.GroupId = groupAlertAndEventCounterSetDto.GroupId;
            this.IsReportCurEventCount = groupAlertAndEventCounterSetDto.IsReportCurEventCount;
            // A null DTO address leaves the model's address null, and Save then writes no address
            // for it either; the same holds for each address below.
            if (groupAlertAndEventCounterSetDto.CurEventCountAddress != null)
            {
                this.CurEventCountAddress = AddressModel.Load(groupAlertAndEventCounterSetDto.CurEventCountAddress);
            }
            this.IsReportAccEventCount = groupAlertAndEventCounterSetDto.IsReportAccEventCount;
            if (groupAlertAndEventCounterSetDto.AccEventCountAddress != null)
            {
                this.AccEventCountAddress = AddressModel.Load(groupAlertAndEventCounterSetDto.AccEventCountAddress);
            }
            this.IsClearAccEventCount = groupAlertAndEventCounterSetDto.IsClearAccEventCount;
            if (groupAlertAndEventCounterSetDto.ClearAccEventCountAddress != null)
            {
                this.ClearAccEventCountAddress = AddressModel.Load(groupAlertAndEventCounterSetDto.ClearAccEventCountAddress);
            }
            // 通讯屏蔽地址
            this.IsShieldcommunication  = groupAlertAndEventCounterSetDto.IsShieldcommunication;
            // The shield address is loaded whenever one is stored, whether the feature is on or
            // off, so Save writes it back.
            if (groupAlertAndEventCounterSetDto.ShieldcommunicationAddress != null)
            {
                this.ShieldcommunicationAddress = AddressModel.Load(groupAlertAndEventCounterSetDto.ShieldcommunicationAddress);
            }
            // This is read after migration, so a DTO below version 1 always yields false here.
            this.UseGroupStatistic = groupAlertAndEventCounterSetDto.UseGroupStatistic;
        }

        /// <summary>
        /// Returns a new DTO on each call rather than writing into an existing one. Each address is
        /// saved into an AddressInfoDto slot created here when the model holds that address. A null
        /// address leaves its slot as the new DTO has it.
        /// </summary>
        public GroupAlertAndEventCounterSetDto Save()
        {
            var groupAlertAndEventCounterSetDto = new GroupAlertAndEventCounterSetDto();
            groupAlertAndEventCounterSetDto.GroupId = this.GroupId;
            groupAlertAndEventCounterSetDto.IsReportCurEventCount = this.IsReportCurEventCount;
            if (this.CurEventCountAddress != null)
            {
                if (groupAlertAndEventCounterSetDto.CurEventCountAddress == null)
                {
                    groupAlertAndEventCounterSetDto.CurEventCountAddress = new AddressInfoDto();
                }
                this.CurEventCountAddress.Save(groupAlertAndEventCounterSetDto.CurEventCountAddress);
            }
            groupAlertAndEventCounterSetDto.IsReportAccEventCount = this.IsReportAccEventCount;
            if (this.AccEventCountAddress != null)
            {
                if (groupAlertAndEventCounterSetDto.AccEventCountAddress == null)
                {
                    groupAlertAndEventCounterSetDto.AccEventCountAddress = new AddressInfoDto();
                }
                this.AccEventCountAddress.Save(groupAlertAndEventCounterSetDto.AccEventCountAddress);
            }
            groupAlertAndEventCounterSetDto.IsClearAccEventCount = this.IsClearAccEventCount;
            if (this.ClearAccEventCountAddress != null)
            {
                if (groupAlertAndEventCounterSetDto.ClearAccEventCountAddress == null)
                {
                    groupAlertAndEventCounterSetDto.ClearAccEventCountAddress = new AddressInfoDto();
                }
                this.ClearAccEventCountAddress.Save(groupAlertAndEventCounterSetDto.ClearAccEventCountAddress);
            }
            groupAlertAndEventCounterSetDto.UseGroupStatistic = this.UseGroupStatistic;
            groupAlertAndEventCounterSetDto.IsShieldcommunication = this.IsShieldcommunication;
            if (this.ShieldcommunicationAddress != null)
            {
                if (groupAlertAndEventCounterSetDto.ShieldcommunicationAddress == null)
                {
                    groupAlertAndEventCounterSetDto.ShieldcommunicationAddress = new AddressInfoDto();
                }
                this.ShieldcommunicationAddress.Save(groupAlertAndEventCounterSetDto.ShieldcommunicationAddress);
            }
            // Version 2 makes the next LoadCore skip both migrations, so the saved
            // UseGroupStatistic, shield flag and shield address are kept.
            groupAlertAndEventCounterSetDto.Version = 2;
            return groupAlertAndEventCounterSetDto;
        }
    }
}
