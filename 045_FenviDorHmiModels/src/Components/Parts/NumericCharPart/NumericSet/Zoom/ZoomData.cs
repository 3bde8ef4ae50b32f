/*
 * Holds a zoom's gain and offset as two VariableData values inside a CSLA business object. A
 * constructor builds both variables from a ZoomDto and SaveTo turns them back into one. The IZoom
 * interface exposes the same two objects typed as IVariable, and that is the view
 * ZoomAddressProvider and ZoomLocationManager work through.
 */
using System;
using Csla;
using Torvoto.Core;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using ContinuousLinq;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom
{
    [Serializable]
    public class ZoomData : ReversableBusinessBase<ZoomData>, FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom
    {
        #region Properties
        
        /// <summary>
        /// The stored value is a VariableData, a child model, not a plain number.
        /// </summary>
        public static readonly PropertyInfo<VariableData> GainValueProperty = RegisterProperty<VariableData>(c => c.GainValue);
        public VariableData GainValue
        {
            get { return GetProperty(GainValueProperty); }
            set { SetProperty(GainValueProperty, value); }
        }

        public static readonly PropertyInfo<VariableData> OffsetValueProperty = RegisterProperty<VariableData>(c => c.OffsetValue);
        public VariableData OffsetValue
        {
            get { return GetProperty(OffsetValueProperty); }
            set { SetProperty(OffsetValueProperty, value); }
        }

        

        /// <summary>
        /// This explicit implementation returns the same object as the public GainValue property,
        /// only typed as IVariable for code that holds an IZoom.
        /// </summary>
        Hmi.Components.Common.IVariable FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom.GainValue
        {
            get { return GainValue; }
        }

        Hmi.Components.Common.IVariable FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet.IZoom.OffsetValue
        {
            get { return OffsetValue; }
        }

        #endregion
        public ZoomData(ZoomDto dto)
        {
            using (BypassPropertyChecks)
            {

                // Each DTO value is wrapped in a new VariableData, so the model never holds the
                // DTO's own objects.
                GainValue = new VariableData(dto.GainValue);
                OffsetValue = new VariableData(dto.OffsetValue);
            }
        }

        public ZoomDto SaveTo()
        {
            ZoomDto dto = new ZoomDto();
            // SaveTo is called on both variables, so both must be set when saving, otherwise a
            // NullReferenceException follows.
            dto.GainValue = GainValue.SaveTo();
            dto.OffsetValue = OffsetValue.SaveTo();
            return dto;
        }
    }
}
