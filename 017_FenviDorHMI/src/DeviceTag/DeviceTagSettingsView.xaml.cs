/*
 * Lets the user pick a device tag item for one device and address type. The view model builds its
 * list by filtering the device's tag items against the device's registers, showing a progress
 * dialog while it works, and tracks the chosen item's name in TagItemName. OK and Cancel close the
 * screen with true or false. OpenDeviceTagLib opens the tag library manager and, if it returns
 * true, rebuilds the list and reselects the first entry.
 */
namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;
    using Caliburn.Micro;
    using Torvoto.Obdetor.Commons.Collections;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    /// <summary>
    /// DeviceTagSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceTagSettingsView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTagSettingsView"/> class.
        /// </summary>
        public DeviceTagSettingsView()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// 设备标签设置的视图模型
    /// </summary>
    public class DeviceTagSettingsViewModel : Screen
    {
        /// <summary>
        /// 设备标识ID
        /// </summary>
        private readonly int _deviceId;

        /// <summary>
        /// 地址类型
        /// </summary>
        private readonly AddressType _addressType;

        /// <summary>
        /// 设备标签Data
        /// </summary>
        private ObservableCollection<IDeviceTagItemData> _deviceTagDatas;

        /// <summary>
        /// 标签Item的名称
        /// </summary>
        private string _tagItemName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTagSettingsViewModel"/> class.
        /// </summary>
        /// <param name="deviceId">设备ID</param>
        /// <param name="addressType">地址类型</param>
        public DeviceTagSettingsViewModel(int deviceId, AddressType addressType)
        {
            // The list is built from the arguments rather than the fields, so it does not depend
            // on _deviceId and _addressType being set first; the fields are kept for the rebuild
            // in OpenDeviceTagLib.
            this.DeviceTagDatas = GetValidDeviceTagItemDatas(deviceId, addressType).ToObservableCollection();
            this.DisplayName = StringParser.Parse(StringParser.Parse("${res:DeviceTag_ItemName}"));
            this._deviceId = deviceId;
            this._addressType = addressType;
        }

        /// <summary>
        /// Gets or sets 设备标签Data
        /// </summary>
        public ObservableCollection<IDeviceTagItemData> DeviceTagDatas
        {
            get
            {
                return this._deviceTagDatas;
            }

            set
            {
                // Comparison is by reference, so assigning the same collection raises no
                // notification, while a newly built one always does.
                if (value == this._deviceTagDatas)
                {
                    return;
                }

                this._deviceTagDatas = value;
                this.NotifyOfPropertyChange(() => this.DeviceTagDatas);
            }
        }

        /// <summary>
        /// Gets or sets 标签Item的名称
        /// </summary>
        public string TagItemName
        {
            get
            {
                return this._tagItemName;
            }

            set
            {
                // Setting an equal string raises no change notification.
                if (value == this._tagItemName)
                {
                    return;
                }

                this._tagItemName = value;
                this.NotifyOfPropertyChange(() => this.TagItemName);
            }
        }

        /// <summary>
        /// 获取有效的设备Tag Item Data
        /// </summary>
        /// <param name="deviceId">设备Id</param>
        /// <param name="addressType">地址类型</param>
        /// <returns>有效的设备Tag Item Data</returns>
        private static List<IDeviceTagItemData> GetValidDeviceTagItemDatas(int deviceId, AddressType addressType)
        {
            var deviceService = HmiServices.ProjectService.CurrentProject.Services;
            // The first tag entry whose DeviceId matches is used. When none matches, tagItemsData
            // is null and an empty list is returned without showing the wait dialog.
            var tagItemsData = deviceService.DeviceTagLibraryService.GetDeviceTags().FirstOrDefault(t => t.DeviceId == deviceId)?.TagItemsData;

            // Materialized once so the register list can be searched for every tag item.
            var registers = deviceService.DeviceService.GetRegInfosByDeviceId(deviceId).ToList();

            var tagDeviceTags = new List<IDeviceTagItemData>();
            if (tagItemsData != null)
            {
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:ProgressBarLoading}"), false, false))
                using (var loading = monitor.CreateSubTask(1))
                {
                    // totalCount is only used inside the loop, so an empty sequence never reaches
                    // the division.
                    int totalCount = tagItemsData.Count();
                    int currindex = 0;
                    foreach (var deviceTagItemData in tagItemsData)
                    {
                        currindex++;
                        // The Bit address type accepts only tags whose member type maps to a Bit
                        // register. Every other address type accepts only Byte or Word registers.
                        if (addressType == AddressType.Bit)
                        {
                            // A tag passes if any register's Name equals the member type the
                            // library service returns for that tag; that lookup is repeated for
                            // each register checked.
                            if (registers.Any(t => t.AddressWidth == AddressWidthType.Bit && t.Name == deviceService.DeviceTagLibraryService.GetDataMemberType(deviceTagItemData.Name, deviceId, deviceTagItemData.Type)))
                            {
                                tagDeviceTags.Add(deviceTagItemData);
                            }
                        }
                        else if (registers.Any(t => (t.AddressWidth == AddressWidthType.Byte || t.AddressWidth == AddressWidthType.Word) && t.Name == deviceService.DeviceTagLibraryService.GetDataMemberType(deviceTagItemData.Name, deviceId, deviceTagItemData.Type)))
                        {
                            tagDeviceTags.Add(deviceTagItemData);
                        }

                        // Progress is the fraction of items handled so far: with 4 items it steps
                        // through 0.25, 0.5, 0.75 and 1.0.
                        loading.Progress = (double)currindex / totalCount;
                    }
                }
            }

            return tagDeviceTags;
        }

        /// <summary>
        /// 所选的Item发生改变
        /// </summary>
        /// <param name="tagItem">标签Item</param>
        public void SelectedItemChanged(IDeviceTagItemData tagItem)
        {
            // A null item falls back to the first listed item's name, or to an empty string when
            // the list is empty.
            this.TagItemName = tagItem == null ? (this.DeviceTagDatas.Count > 0 ? this.DeviceTagDatas.First().Name : string.Empty) : tagItem.Name;
        }

        /// <summary>
        /// 获取和本屏幕相关的视图
        /// </summary>
        /// <param name="context">内容</param>
        /// <returns>视图</returns>
        public override object GetView(object context = null)
        {
            // A new view instance is returned on each call.
            return new DeviceTagSettingsView();
        }

        /// <summary>
        /// 确认
        /// </summary>
        public void OK()
        {
            this.TryClose(true);
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Cancel()
        {
            this.TryClose(false);
        }

        /// <summary>
        /// 打开设备标签管理器
        /// </summary>
        public void OpenDeviceTagLib()
        {
            var result = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.OpenDeviceTagLibManager();
            // A false or null result from the manager leaves the current list and selection
            // untouched.
            if (result == true)
            {
                this.DeviceTagDatas = GetValidDeviceTagItemDatas(this._deviceId, this._addressType).ToObservableCollection();
                // Passing the first item, or null for an empty list, sets TagItemName to that
                // item's name or to an empty string.
                this.SelectedItemChanged(this.DeviceTagDatas.FirstOrDefault());
            }
        }
    }
}
