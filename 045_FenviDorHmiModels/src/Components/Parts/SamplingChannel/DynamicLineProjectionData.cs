/*
 * Holds the dynamic line projection settings as a CSLA business object and converts them to and
 * from DynamicLineProjectionDto. The colour address and the line mark setting are registered with
 * RelationshipTypes.Child, so CSLA treats them as owned children of this object. Both the DTO
 * constructor and SaveTo copy the colour address only while UseDynamicLineColor is true, so an
 * address behind a disabled flag is neither loaded nor saved. The object also implements
 * IDynamicLineProjection, which is how the address provider and the location manager read it.
 */
using System;
using System.Collections.Generic;

using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components.Common.LineMarkSetting;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Csla;

using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    [Serializable]
    public class DynamicLineProjectionData : ReversableBusinessBase<DynamicLineProjectionData>, IDynamicLineProjection
    {
        /// <summary>
        /// UseDynamicLineColor 属性。
        /// </summary>
        public static readonly PropertyInfo<bool> UseDynamicLineColorProperty = RegisterProperty<bool>(c => c.UseDynamicLineColor);

        /// <summary>
        /// DynamicLineColorAddress 属性。
        /// </summary>
        public static readonly PropertyInfo<AddressData> DynamicLineColorAddressProperty = RegisterProperty<AddressData>(c => c.DynamicLineColorAddress, RelationshipTypes.Child);

        /// <summary>
        /// IsXAxisProjection 属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsXAxisProjectionProperty = RegisterProperty<bool>(c => c.IsXAxisProjection);

        /// <summary>
        /// LineMarkSetting 属性。
        /// </summary>
        public static readonly PropertyInfo<LineMarkSettingData> LineMarkSettingProperty = RegisterProperty<LineMarkSettingData>(c => c.LineMarkSetting, RelationshipTypes.Child);

        public bool UseDynamicLineColor
        {
            get => GetProperty(UseDynamicLineColorProperty);
            set => SetProperty(UseDynamicLineColorProperty, value);
        }

        public AddressData DynamicLineColorAddress
        {
            get => GetProperty(DynamicLineColorAddressProperty);
            set => SetProperty(DynamicLineColorAddressProperty, value);
        }

        public bool IsXAxisProjection
        {
            get => GetProperty(IsXAxisProjectionProperty);
            set => SetProperty(IsXAxisProjectionProperty, value);
        }

        public LineMarkSettingData LineMarkSetting
        {
            get => GetProperty(LineMarkSettingProperty);
            set => SetProperty(LineMarkSettingProperty, value);
        }

        /// <summary>
        /// Explicit interface member that hands out the stored AddressData as an INewAddress, so
        /// interface consumers read the same child object.
        /// </summary>
        INewAddress IDynamicLineProjection.DynamicLineColorAddress => DynamicLineColorAddress;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DynamicLineProjectionData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="dto">The data transfer object.</param>
        public DynamicLineProjectionData([NotNull] DynamicLineProjectionDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // BypassPropertyChecks suppresses CSLA authorization and rule checks while the DTO
            // values are copied in.
            using (BypassPropertyChecks)
            {
                UseDynamicLineColor = dto.UseDynamicLineColor;
                // When the flag is false, DynamicLineColorAddress is not assigned here; SaveTo and
                // the providers read it only while the flag is true.
                if (UseDynamicLineColor)
                {
                    DynamicLineColorAddress = new AddressData(dto.DynamicLineColorAddress);
                }

                IsXAxisProjection = dto.IsXAxisProjection;
                // LineMarkSetting is always built from the DTO, whatever the colour flag, so an
                // object loaded through this constructor always has one for SaveTo.
                LineMarkSetting = new LineMarkSettingData(dto.LineMarkSetting);
            }
        }


        /// <summary>
        /// Save this instance to a dto.
        /// </summary>
        [NotNull]
        public DynamicLineProjectionDto SaveTo()
        {
            DynamicLineProjectionDto dto = new DynamicLineProjectionDto
            {
                UseDynamicLineColor = UseDynamicLineColor,
                IsXAxisProjection = IsXAxisProjection
            };

            // Mirrors the constructor: with the flag off, the DTO's colour address keeps its
            // default value.
            if (UseDynamicLineColor)
            {
                dto.DynamicLineColorAddress = DynamicLineColorAddress.SaveTo();
            }

            // SaveTo is called without a null check, so LineMarkSetting must be assigned before
            // saving; the DTO constructor ensures that, but the parameterless constructor does
            // not.
            dto.LineMarkSetting = LineMarkSetting.SaveTo();

            return dto;
        }

        /// <summary>
        /// Adds the colour address as a NewAddress reference relation to those registered by the
        /// base class, so reference handling covers it.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(DynamicLineColorAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
