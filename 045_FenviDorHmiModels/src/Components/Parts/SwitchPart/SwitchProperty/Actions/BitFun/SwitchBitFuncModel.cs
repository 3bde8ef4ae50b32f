using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun
{
    /// <summary>
    /// Bit-setting action of a switch, loaded from and saved to stored project data.
    /// </summary>
    [Serializable]
	public class SwitchBitFuncModel:SwitchActionListItemBaseModel,ISwitchBitFuncModel
    {
        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        /// <value>The content.</value>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the type of the function.
        /// </summary>
        /// <value>The type of the function.</value>
        public FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitFuncType FuncType { get; set; }

        /// <summary>
        /// Gets or sets the width of the pulse.
        /// </summary>
        /// <value>The width of the pulse.</value>
        public double PulseWidth { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public AddressModel Address { get;set; }

        /// <summary>
        /// Gets or sets the content of the short.
        /// </summary>
        /// <value>The content of the short.</value>
        public string ShortContent { get; set; }
        /// <summary>
        /// Exposes Address through the interface as a writable address for address providers,
        /// checkers and location managers.
        /// </summary>
        IWritableAddress ISwitchBitFuncModel.Address
        {
            get { return Address; }
        }

        /// <summary>
        /// Always returns a new model; a null DTO throws instead of giving an empty model.
        /// </summary>
        [NotNull]
        public static SwitchBitFuncModel Load(SwitchBitFuncInfoDto switchBitFuncInfoDto)
        {
            if(switchBitFuncInfoDto==null)throw new ArgumentNullException(nameof(switchBitFuncInfoDto));
            var model = new SwitchBitFuncModel();
            model.LoadCore(switchBitFuncInfoDto);
            return model;
        }

        private void LoadCore(SwitchBitFuncInfoDto switchBitFuncInfoDto)
        {
            Action = SwitchActionTypeExtension.FromDto(switchBitFuncInfoDto.Action);
            Content = switchBitFuncInfoDto.Content;
            FuncType = SwitchBitFuncTypeExtension.FromDto(switchBitFuncInfoDto.FuncType);
            PulseWidth = switchBitFuncInfoDto.PulseWidth;
            // With no stored address, Address stays null instead of holding an empty address
            // model.
            if(switchBitFuncInfoDto.Address!=null)
            {
                Address = AddressModel.Load(switchBitFuncInfoDto.Address);
            }
            ShortContent = switchBitFuncInfoDto.ShortContent;
        }

        public void Save(SwitchBitFuncInfoDto switchBitFuncInfoDto)
        {
            if(switchBitFuncInfoDto==null)throw new ArgumentNullException(nameof(switchBitFuncInfoDto));
            switchBitFuncInfoDto.Action = SwitchActionTypeExtension.ToDto(Action);
            switchBitFuncInfoDto.Content = Content;
            switchBitFuncInfoDto.FuncType = SwitchBitFuncTypeExtension.ToDto(FuncType);
            switchBitFuncInfoDto.PulseWidth = PulseWidth;
            // A null Address leaves any address already in the DTO untouched, so saving into a
            // reused DTO can keep an older address.
            if(Address!=null)
            {
                // A DTO address is created only when needed, and an existing one is filled in
                // place.
                if(switchBitFuncInfoDto.Address==null)switchBitFuncInfoDto.Address = new AddressInfoDto();
                Address.Save(switchBitFuncInfoDto.Address);
            }
            switchBitFuncInfoDto.ShortContent = ShortContent;
        }
    }
}
