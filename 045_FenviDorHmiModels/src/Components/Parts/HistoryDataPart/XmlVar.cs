/*
 * Serializable container of a flag, an offset and an array of RegisterParameter entries. Save
 * copies it into an XmlVarDto and saves each register through RegisterParameter.Save.
 */
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// XmlVar
    /// </summary>
    [System.Serializable]
    public class XmlVar
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint Flag { get; set; }

        /// <summary>
        /// VarArray
        /// </summary>
        public RegisterParameter[] VarArray { get; set; }

        /// <summary>
        /// 偏移
        /// </summary>
        public int Offset { get; set; }


        /// <summary>
        /// Fills the given DTO, or a new one when null is passed, and returns that instance.
        /// </summary>
        public FenviDor.Components.Parts.HistoryDataPart.XmlVarDto Save(FenviDor.Components.Parts.HistoryDataPart.XmlVarDto xmlVarDto)
        {
            if (xmlVarDto == null)
            {
                xmlVarDto = new FenviDor.Components.Parts.HistoryDataPart.XmlVarDto();
            }
            xmlVarDto.Flag = Flag;
            // When VarArray is null the DTO's VarArray is left as it was rather than cleared.
            if (VarArray != null)
            {
                // Each register is saved into a fresh RegisterParameterDto, producing a new array
                // of the same length and order.
                xmlVarDto.VarArray = VarArray.Select(varItem =>
                                                     { return varItem.Save(new FenviDor.Components.Parts.HistoryDataPart.RegisterParameterDto()); }).ToArray();
            }
            xmlVarDto.Offset = Offset;
            return xmlVarDto;
        }
    }
}
