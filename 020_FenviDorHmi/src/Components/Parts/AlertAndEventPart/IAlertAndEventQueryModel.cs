/*
 * Holds the alarm component's query settings. There is a search switch with its query type, and
 * writable registers for search control, a register bit and search values. A control switch with
 * its own register follows, along with CSV and PDF export settings.
 */
namespace FenviDor.Hmi.Components.Parts.AlertAndEventPart
{
    using Components.Parts.ExportCSV;
    using Components.Parts.ExportPDF;
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示警报组件查询设定的接口。
    /// </summary>
    public interface IAlertAndEventQueryModel
    {
        /// <summary>
        ///     是否使用查询功能。
        /// </summary>
        bool UseSearchFunction
        {
            get;
        }

        /// <summary>
        ///     查询方式。
        /// </summary>
        SearchAlertAndEventQueryType SearchTagType
        {
            // SearchTagType's zero value is SearchByDate, so an unset query type means searching
            // by date.
            get;
        }

        /// <summary>
        ///     查询控制标签。
        /// </summary>
        IWritableAddress SearchControlRegisterAddress
        {
            get;
        }

        /// <summary>
        ///     查询标签。
        /// </summary>
        IWritableAddress RegisterBitAddress
        {
            get;
        }

        IWritableAddress SearchRegisterAddress
        {
            get;
        }

        /// <summary>
        /// UseControlFunction goes with ControlRegisterAddress, which is kept apart from the search
        /// registers above.
        /// </summary>
        bool UseControlFunction
        {
            get;
        }

        IWritableAddress ControlRegisterAddress
        {
            get;
        }

        IExportCSVModel ExportCSVInfo
        {
            get;
        }

        IExportPDFModel ExportPDFInfo
        {
            get;
        }
    }
}
