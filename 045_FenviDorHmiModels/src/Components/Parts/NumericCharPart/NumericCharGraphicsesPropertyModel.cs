/*
 * Carries no properties of its own and only supplies the Load and Save pair for
 * NumericCharGraphicsesPropertyInfoDto, checking each argument for null.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
/// <summary>
/// 図形プロパティ見
/// </summary>
[Serializable()]
        public class NumericCharGraphicsesPropertyModel : ModelBaseModel
    {



        /// <summary>
        /// Returns a new instance with nothing taken from the DTO, since LoadCore copies no values.
        /// </summary>
        [NotNull]
        public static NumericCharGraphicsesPropertyModel Load(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
            if (numericCharGraphicsesPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharGraphicsesPropertyInfoDto");
            }

            var result = new NumericCharGraphicsesPropertyModel();
            result.LoadCore(numericCharGraphicsesPropertyInfoDto);
            return result;
        }


        private void LoadCore(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
        }
        /// <summary>
        /// Only validates the argument: a null DTO throws ArgumentNullException and a non-null one
        /// is left unchanged.
        /// </summary>
        public void Save(NumericCharGraphicsesPropertyInfoDto numericCharGraphicsesPropertyInfoDto)
        {
            if (numericCharGraphicsesPropertyInfoDto == null)
            {
                throw new ArgumentNullException("numericCharGraphicsesPropertyInfoDto");
            }
        }




    }
}
