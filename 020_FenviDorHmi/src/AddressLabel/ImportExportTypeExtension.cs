/*
 * Translates address-label import/export formats in both directions between the HMI enum and its
 * DTO enum. Each of the seven formats maps to the member of the same name, so ToDto followed by
 * FromDto returns the original value. The two switches list their cases in different orders, which
 * changes nothing because every case returns at once.
 */
using System;
using Dto = FenviDor.Models.HMI;

namespace FenviDor.Hmi.AddressLabel
{
    public static class ImportExportTypeExtension
    {
        /// <summary>
        /// Each format is written out under its own name.
        /// </summary>
        public static Dto.ImportExportTypeDto ToDto(this ImportExportType importExportType)
        {
            switch (importExportType)
            {
                case ImportExportType.Cfg:
                    return Dto.ImportExportTypeDto.Cfg;
                case ImportExportType.Csv:
                    return Dto.ImportExportTypeDto.Csv;
                case ImportExportType.FL5:
                    return Dto.ImportExportTypeDto.FL5;
                case ImportExportType.SIEMENS:
                    return Dto.ImportExportTypeDto.SIEMENS;
                case ImportExportType.XML:
                    return Dto.ImportExportTypeDto.XML;
                case ImportExportType.Export:
                    return Dto.ImportExportTypeDto.Export;
                case ImportExportType.C2K:
                    return Dto.ImportExportTypeDto.C2K;
                // Reached by a member with no case or an undefined numeric value; nothing is
                // coerced to a default format.
                default:
                    throw new InvalidCastException("unknown type:" + importExportType.GetType() + "." + importExportType);
            }
        }

        /// <summary>
        /// Inverse of ToDto. A DTO member with no case here, or an undefined numeric value, throws
        /// InvalidCastException. Its message is "unknown type:" followed by the enum type's name, a
        /// dot and the value.
        /// </summary>
        public static ImportExportType FromDto(this Dto.ImportExportTypeDto importExportTypeDto)
        {
            switch (importExportTypeDto)
            {
                case Dto.ImportExportTypeDto.Cfg:
                    return ImportExportType.Cfg;
                case Dto.ImportExportTypeDto.C2K:
                    return ImportExportType.C2K;
                case Dto.ImportExportTypeDto.Csv:
                    return ImportExportType.Csv;
                case Dto.ImportExportTypeDto.FL5:
                    return ImportExportType.FL5;
                case Dto.ImportExportTypeDto.SIEMENS:
                    return ImportExportType.SIEMENS;
                case Dto.ImportExportTypeDto.XML:
                    return ImportExportType.XML;
                case Dto.ImportExportTypeDto.Export:
                    return ImportExportType.Export;
                default:
                    throw new InvalidCastException("unknown type:" + importExportTypeDto.GetType() + "." + importExportTypeDto);
            }
        }
    }
}
