using System;
using Dto = FenviDor.Models.HMI;

namespace FenviDor.Hmi.AddressLabel
{
    public static class ImportExportTypeExtension
    {
        /// <summary>
        /// Only six formats are written out, and this direction never produces C2K.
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
                default:
                    throw new InvalidCastException("unknown type:" + importExportType.GetType() + "." + importExportType);
            }
        }

        public static ImportExportType FromDto(this Dto.ImportExportTypeDto importExportTypeDto)
        {
            switch (importExportTypeDto)
            {
                case Dto.ImportExportTypeDto.Cfg:
                // C2K has no member of its own here, so it loads as Cfg; saving it back then
                // writes Cfg, so that value does not survive a round trip.
                case Dto.ImportExportTypeDto.C2K:
                    return ImportExportType.Cfg;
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
                    // Any value without a case, including an integer cast to the enum, throws
                    // instead of falling back to a default format.
                    throw new InvalidCastException("unknown type:" + importExportTypeDto.GetType() + "." + importExportTypeDto);
            }
        }
    }
}
