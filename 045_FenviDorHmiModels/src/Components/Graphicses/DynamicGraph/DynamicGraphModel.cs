/*
 * Holds a dynamic graph's settings as a serializable model and maps them to and from
 * DynamicGraphInfoDto. Load builds a fresh model from a DTO. Save writes the model back into a
 * caller-supplied DTO, reusing that DTO's control address object when one is present. The model
 * also serves IDynamicGraphModel, through which the address provider, checker and location manager
 * read UseDynamicGraph and ControlAddress.
 */
using System;

using Torvoto.Annotations;

using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Address;

using Newtonsoft.Json;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph
{
    [Serializable]
    public class DynamicGraphModel : ModelBaseModel, IDynamicGraphModel
    {              
        public bool UseDynamicGraph { get; set; }      
        public bool IsControlPostion { get; set; }      
        public bool IsControlSize { get; set; }      
        public bool IsControlRotate { get; set; }      
        /// <summary>
        /// Stays null when the loaded DTO had no control address.
        /// </summary>
        public AddressModel ControlAddress { get; set; }


        /// <summary>
        /// Explicit implementation, so the interface sees the address as IWritableAddress while
        /// callers of the class keep the concrete AddressModel.
        /// </summary>
        IWritableAddress IDynamicGraphModel.ControlAddress
        {
            get
            {
                return ControlAddress;
            }
        }
        public ComponentType ComponentType { get; set; }

        [NotNull]
        public static DynamicGraphModel Load(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            if (dynamicGraphInfoDto == null) throw new ArgumentNullException("dynamicGraphInfoDto");
            var model = new DynamicGraphModel();
            model.LoadCore(dynamicGraphInfoDto);
            return model;
        }

        private void LoadCore(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            UseDynamicGraph = dynamicGraphInfoDto.UseDynamicGraph;
            IsControlPostion = dynamicGraphInfoDto.IsControlPostion;
            IsControlSize = dynamicGraphInfoDto.IsControlSize;
            IsControlRotate = dynamicGraphInfoDto.IsControlRotate;

            // The flags are copied whatever UseDynamicGraph says; only a missing DTO address is
            // skipped.
            if (dynamicGraphInfoDto.ControlAddress != null)
                ControlAddress = AddressModel.Load(dynamicGraphInfoDto.ControlAddress);

            ComponentType = dynamicGraphInfoDto.ComponentType.FromDto();
        }

        public void Save(DynamicGraphInfoDto dynamicGraphInfoDto)
        {
            if (dynamicGraphInfoDto == null) throw new ArgumentNullException("dynamicGraphInfoDto");

            dynamicGraphInfoDto.UseDynamicGraph = UseDynamicGraph;            
            dynamicGraphInfoDto.IsControlPostion = IsControlPostion;
            dynamicGraphInfoDto.IsControlSize = IsControlSize;
            dynamicGraphInfoDto.IsControlRotate = IsControlRotate;

            if (ControlAddress != null)
            {
                // An existing DTO address object is updated in place, and a new AddressInfoDto is
                // created only when the DTO has none. With a null model address, the DTO's address
                // is left as it was.
                if (dynamicGraphInfoDto.ControlAddress == null)
                    dynamicGraphInfoDto.ControlAddress = new AddressInfoDto();
                ControlAddress.Save(dynamicGraphInfoDto.ControlAddress);
            }
            // ComponentType converts through ToDto, the counterpart of FromDto in LoadCore.
            dynamicGraphInfoDto.ComponentType = ComponentType.ToDto();
        }
    }
}
