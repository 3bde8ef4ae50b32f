/*
 * Builds the import/export implementation that matches a file type: Cfg gives the cfg handler and
 * Csv gives the csv handler. For any other ImportExportType value, ImportExport stays null until a
 * caller sets it through the public setter.
 */
using FenviDor.Hmi.AddressLabel;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// 导入导出工厂
    /// </summary>
    public class AddressLibImportExportFactory
    {
        /// <summary>
        /// 导入导出实现类
        /// </summary>
        public IAddressLibImportExport ImportExport { get; set; }

        /// <summary>
        /// 引用地址对象操作类的一个实例
        /// </summary>
        /// <param name="importExportType">文件类型</param>
        public AddressLibImportExportFactory(ImportExportType importExportType)
        {
            switch (importExportType)
            {
                case ImportExportType.Cfg:
                    ImportExport = new AddressLibCfgImportExport();
                    break;
                case ImportExportType.Csv:
                    ImportExport = new AddressLibCsvImportExport();
                    break;
            }
        }
    }
}
