/*
 * Serializable model of one window action. It holds the action and execute types, an optional bit
 * address with a stage flag, an optional word address with a constant, macro and page references,
 * the page switch type, a description and an index. Load builds a model from an HMIWindowActionDto
 * through LoadCore, upgrading DTOs older than version 1 first. Save writes every field back into a
 * DTO the caller supplies and stamps it as version 1. Both addresses are also exposed through
 * IHMIWindowActionModel as IWritableAddress.
 */
using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Window;
using Reversible;

namespace FenviDor.Hmi.Models.Window.Action
{
    [Serializable]
    public class HMIWindowActionModel : ModelBaseModel, IHMIWindowActionModel
    {
        public HMIWindowActionType ActionType { get; set; }

        public HMIWindowExecuteType ExecuteType { get; set; }

        #region
        /// <summary>
        /// 按钮按下/弹起触发位地址
        /// </summary>
        public AddressModel BitAddress { get; set; }

        /// <summary>
        /// 弹起状态
        /// </summary>
        public bool BitStage { get; set; }
        #endregion

        #region
        /// <summary>
        /// 按钮按下/弹起触发字地址
        /// </summary>
        public AddressModel WordAddress { get; set; }

        /// <summary>
        /// Copied unchanged between model and DTO; no conversion is applied.
        /// </summary>
        public double WordAddressConstant { get; set; }
        #endregion

        /// <summary>
        /// 按钮按下/弹起宏引用
        /// </summary>
        public Guid MacroId { get; set; }

        /// <summary>
        ///  按钮按下/弹起页面切换
        /// </summary>
        public Guid SwitchPage { get; set; }

        /// <summary>
        /// 页面切换类型
        /// </summary>
        public HMIWindowSwitchPageType SwitchPageType { get; set; }

        public string Description { get; set; }

        public int Index { get; set; }

        [NotNull]
        public static HMIWindowActionModel Load(HMIWindowActionDto hMIWindowActionDto)
        {
            if (hMIWindowActionDto == null)
            {
                throw new ArgumentNullException("hMIWindowActionDto");
            }
            var model = new HMIWindowActionModel();
            model.LoadCore(hMIWindowActionDto);
            return model;
        }

        private void LoadCore(HMIWindowActionDto hMIWindowActionDto)
        {
            // DTOs below version 1 have their switch page type forced to CustomPage before
            // mapping, which changes the caller's DTO object. Save always writes version 1, so a
            // saved and reloaded action keeps whatever switch page type it had.
            if (hMIWindowActionDto.Version < 1)
            {
                hMIWindowActionDto.SwitchPageType = HMIWindowSwitchPageTypeDto.CustomPage;
            }

            this.ActionType = hMIWindowActionDto.ActionType.FromDto();
            this.ExecuteType = hMIWindowActionDto.ExecuteType.FromDto();
            this.SwitchPageType = hMIWindowActionDto.SwitchPageType.FromDto();

            // A missing address in the DTO leaves the property null; a present one is loaded into
            // a new AddressModel.
            if (hMIWindowActionDto.BitAddress != null)
            {
                this.BitAddress = AddressModel.Load(hMIWindowActionDto.BitAddress);
            }
            this.BitStage = hMIWindowActionDto.BitStage;

            if (hMIWindowActionDto.WordAddress != null)
            {
                this.WordAddress = AddressModel.Load(hMIWindowActionDto.WordAddress);
            }
            this.WordAddressConstant = hMIWindowActionDto.WordAddressConstant;

            // Both Guids are copied as they are; nothing here checks what they refer to.
            this.MacroId = hMIWindowActionDto.MacroId;
            this.SwitchPage = hMIWindowActionDto.SwitchPage;

            this.Description = hMIWindowActionDto.Description;
            this.Index = hMIWindowActionDto.Index;
        }

        public void Save(HMIWindowActionDto hMIWindowActionDto)
        {
            if (hMIWindowActionDto == null)
            {
                throw new ArgumentNullException("hMIWindowActionDto");
            }

            hMIWindowActionDto.ActionType = this.ActionType.ToDto();
            hMIWindowActionDto.ExecuteType = ExecuteType.ToDto();
            hMIWindowActionDto.SwitchPageType = SwitchPageType.ToDto();

            // When the model's address is null, the DTO's existing BitAddress is left as it was,
            // not cleared. When the address is set, an existing AddressInfoDto is reused and
            // filled in, and a new one is created only if none exists. The word address follows
            // the same rule.
            if (this.BitAddress != null)
            {
                if (hMIWindowActionDto.BitAddress == null)
                {
                    hMIWindowActionDto.BitAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.BitAddress.Save(hMIWindowActionDto.BitAddress);
            }
            hMIWindowActionDto.BitStage = this.BitStage;

            if (this.WordAddress != null)
            {
                if (hMIWindowActionDto.WordAddress == null)
                {
                    hMIWindowActionDto.WordAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                this.WordAddress.Save(hMIWindowActionDto.WordAddress);
            }
            hMIWindowActionDto.WordAddressConstant = WordAddressConstant;

            hMIWindowActionDto.MacroId = this.MacroId;
            hMIWindowActionDto.SwitchPage = this.SwitchPage;

            hMIWindowActionDto.Description = this.Description;
            hMIWindowActionDto.Index = this.Index;
            // Version is set last and unconditionally, which marks the DTO as already upgraded for
            // LoadCore.
            hMIWindowActionDto.Version = 1;
        }

        /// <summary>
        /// These explicit implementations return the stored AddressModel instances themselves, or
        /// null when none was loaded or set.
        /// </summary>
        IWritableAddress IHMIWindowActionModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IHMIWindowActionModel.WordAddress
        {
            get { return WordAddress; }
        }
    }
}
