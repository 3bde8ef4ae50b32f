/*
 * Describes the modules offered for alert-and-event export, each with a resource-based display
 * name, a module key and an IsExport check flag. The collection's Fetch goes through the CSLA data
 * portal to DataPortal_Fetch, which builds one module per entry of the AlertAndEventModuleType
 * dictionary, each one starting selected. Each module is added as a child copy made by
 * FetchAsChild.
 */
using Csla;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.ImportExport
{
    public class AlertAndEventExportModule : XmlModelBase<AlertAndEventExportModule>
    {
        /// <summary>
        /// IsExport is a registered CSLA property, so its changes go through SetProperty and raise
        /// change notification, unlike the plain auto-properties.
        /// </summary>
        private static readonly PropertyInfo<bool> IsExportProperty = RegisterProperty<bool>(c => c.IsExport);

        /// <summary>
        /// 模块名称（枚举名称）
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// 选中
        /// </summary>
        public bool IsExport
        {
            get { return GetProperty(IsExportProperty); }
            set { SetProperty(IsExportProperty, value); }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName { get; set; }

        public static AlertAndEventExportModule FetchAsChild(AlertAndEventExportModule item)
        {
            return DataPortal.FetchChild<AlertAndEventExportModule>(item);
        }

        /// <summary>
        /// FetchChild routes here, and this copies the three values from the template item into the
        /// new child.
        /// </summary>
        private void Child_Fetch(AlertAndEventExportModule item)
        {
            IsExport = item.IsExport;
            ModuleName = item.ModuleName;
            DisplayName = item.DisplayName;
        }
    }

    public class AlertAndEventExportModuleCollection : XmlModelList<AlertAndEventExportModuleCollection,AlertAndEventExportModule>
    {
        private AlertAndEventExportModuleCollection()
        { }

        public static AlertAndEventExportModuleCollection Fetch()
        {
            return DataPortal.Fetch<AlertAndEventExportModuleCollection>();
        }
       
        private void DataPortal_Fetch()
        {
            // Keys become ModuleName, and values are resource keys wrapped in ${res:...} to make
            // the display text.
            var dic = ResourceKeyAttribute.EnumToDic<AlertAndEventModuleType>();
            foreach (var pair in dic)
                Add(AlertAndEventExportModule.FetchAsChild(new AlertAndEventExportModule()
                {
                    DisplayName = StringParser.Parse("${res:" + pair.Value + "}"),
                    ModuleName = pair.Key,
                    IsExport = true,

                })); 
        }
    }
}
