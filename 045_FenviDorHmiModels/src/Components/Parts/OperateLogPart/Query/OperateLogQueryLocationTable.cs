/*
 * Names the identity frames that mark each query-settings address and export part in a location.
 * The address provider appends them, and the location manager compares dequeued frames with them.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query
{
    public class OperateLogQueryLocationTable
    {
        public static IdentityLocationFrame RegisterControlAddress = new IdentityLocationFrame("RegisterControlAddress");

        public static IdentityLocationFrame TriggerBitAddress = new IdentityLocationFrame("TriggerBitAddress");

        public static IdentityLocationFrame SearchRegisterAddress = new IdentityLocationFrame("SearchRegisterAddress");

        public static IdentityLocationFrame ExportCsvInfo = new IdentityLocationFrame("ExportCsvInfo");

        public static IdentityLocationFrame ExportPdfInfo = new IdentityLocationFrame("ExportPdfInfo");
    }
}
