/*
 * Holds the lamp settings of an unclosed graphic: enable flag, control address, colour change,
 * colour, flicker and frequency. It converts them to and from LampForUnClosedGraphInfoDto. Load
 * builds a fresh model from a DTO, and Save writes the model back into an existing DTO. Through
 * ILampForUnClosedGraphModel it feeds the lamp address provider, checker and location manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Lamp;
using FenviDor.Hmi.Models.Address;
using FenviDor.Locating;
using FenviDor.Components.Graphicses;
using FenviDor.Models.HMI;
using System.Windows.Media;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Lamp
{
    [Serializable]
    public class LampForUnClosedGraphModel : ModelBaseModel, ILampForUnClosedGraphModel
    {
        #region 属性
        public bool UseAsLamp { get; set; }
        
        public AddressModel ControlAddress { get; set; }

        public bool IsChangeColor { get; set; }

        public string Color { get; set; }

        public bool IsFlicker { get; set; }

        public int Frequency { get; set; }

        #region ILampForUnclosedGraphModel实现
        /// <summary>
        /// The interface offers only a getter and returns the same AddressModel instance, typed as
        /// IWritableAddress.
        /// </summary>
        IWritableAddress ILampForUnClosedGraphModel.ControlAddress
        {
            get { return ControlAddress; }
        }
        #endregion
        #endregion
        #region 静态构造方法
        /// <summary>
        /// Throws ArgumentNullException on a null DTO and otherwise always returns a new, filled
        /// model.
        /// </summary>
        [NotNull]
        public static LampForUnClosedGraphModel Load(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            if (lampForUnClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForUnClosedGraphInfoDto");
            }
            LampForUnClosedGraphModel lampForUnCloseGraph = new LampForUnClosedGraphModel();
            lampForUnCloseGraph.LoadCore(lampForUnClosedGraphInfoDto);
            return lampForUnCloseGraph;
        }
        #endregion
        #region 数据转换方法实现
        private void LoadCore(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            UseAsLamp = lampForUnClosedGraphInfoDto.UseAsLamp;
            // A DTO without an address leaves ControlAddress null, even when UseAsLamp is true.
            if (lampForUnClosedGraphInfoDto.ControlAddress != null)
            {
                ControlAddress = AddressModel.Load(lampForUnClosedGraphInfoDto.ControlAddress);
            }
            IsChangeColor = lampForUnClosedGraphInfoDto.IsChangeColor;
            // Color is kept as the DTO's string, unchanged and unvalidated, as is the integer
            // Frequency below.
            Color = lampForUnClosedGraphInfoDto.Color;
            IsFlicker = lampForUnClosedGraphInfoDto.IsFlicker;
            Frequency = lampForUnClosedGraphInfoDto.Frequency;
        }
        public void Save(LampForUnClosedGraphInfoDto lampForUnClosedGraphInfoDto)
        {
            if (lampForUnClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForUnClosedGraphInfoDto");
            }
            lampForUnClosedGraphInfoDto.UseAsLamp = UseAsLamp;
            // When the model has no ControlAddress, any address already in the DTO is left as it
            // was rather than cleared.
            if (ControlAddress != null)
            {
                // An existing DTO address object is overwritten in place; a new one is created
                // only when it is absent.
                if (lampForUnClosedGraphInfoDto.ControlAddress == null)
                {
                    lampForUnClosedGraphInfoDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(lampForUnClosedGraphInfoDto.ControlAddress);
            }
            lampForUnClosedGraphInfoDto.IsChangeColor = IsChangeColor;
            lampForUnClosedGraphInfoDto.Color = Color;
            lampForUnClosedGraphInfoDto.IsFlicker = IsFlicker;
            lampForUnClosedGraphInfoDto.Frequency = Frequency;
        }
        #endregion
    }
}
