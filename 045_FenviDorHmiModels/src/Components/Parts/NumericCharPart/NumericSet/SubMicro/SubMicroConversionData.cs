/*
 * Holds a sub-micro conversion's settings as a CSLA business object: a flag for using the input
 * micro value and two Guid macro identifiers. A constructor loads it from a SubMicroConversionDto
 * and SaveTo writes the same three values back into a new DTO, so the two form a round trip.
 */
using System;
using Csla;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.SubMicro
{
    [Serializable]
    public class SubMicroConversionData : ReversableBusinessBase<SubMicroConversionData>, FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet.ISubMicroConversion
    {
        #region Properties
        
        
        /// <summary>
        /// Each property is registered with CSLA and read and written through GetProperty and
        /// SetProperty, not through a backing field.
        /// </summary>
        public static readonly PropertyInfo<bool> UseInputMicroProperty = RegisterProperty<bool>(c => c.UseInputMicro);
        public bool UseInputMicro
        {
            get { return GetProperty(UseInputMicroProperty); }
            set { SetProperty(UseInputMicroProperty, value); }
        }
        
        public static readonly PropertyInfo<Guid> InputMacroProperty = RegisterProperty<Guid>(a => a.InputMacro);
        public Guid InputMacro
        {
            get { return GetProperty(InputMacroProperty); }
            set { SetProperty(InputMacroProperty, value); }
        }
        
        public static readonly PropertyInfo<Guid> OutputMacroProperty = RegisterProperty<Guid>(a => a.OutputMacro);
        public Guid OutputMacro
        {
            get { return GetProperty(OutputMacroProperty); }
            set { SetProperty(OutputMacroProperty, value); }
        }

        #endregion
        public SubMicroConversionData(SubMicroConversionDto dto)
        {
            // Within this block the setters skip CSLA's property checks, so loading values from
            // the DTO does not run the rules that a normal assignment would.
            using (BypassPropertyChecks)
            {

                InputMacro = dto.InputMacro;
                UseInputMicro = dto.UseInputMicro;
                OutputMacro = dto.OutputMacro;
            }
        }

        public SubMicroConversionDto SaveTo()
        {
            // A fresh DTO is built on every call, and only these three values are copied into it.
            SubMicroConversionDto dto = new SubMicroConversionDto();
            dto.UseInputMicro = UseInputMicro;
            dto.InputMacro = InputMacro;
            dto.OutputMacro = OutputMacro;
            return dto;
        }
    }
}
