/*
 * Second step of the Omron text import: shows the converted tags, lets the user pick some or all
 * of them, and reports the choice through public members. The list passed to the constructor
 * becomes DataVariableHeader. DeviceTagsAll applies one check state to every item, and
 * ListBoxDeviceClick recomputes IsAllSelected from the items, so the two stay in step. Each button
 * method records a FinishResType before closing. Btn_OK also fills OmronTagInfoVariableTagTreeNode
 * with the chosen tags, so whoever opened the dialog reads both members after it returns.
 */
using Foundation.Service.Solution;
using FenviDor.Services.Fs;
using FenviDor.View;
using Foundation.Service.Solution.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using FenviDor.Models;
using Foundation.Service;
using Foundation.Service.Solution.Utilities.StructVariableTag;
using ICSharpCode.Core;
using FenviDor.Macro;
using FenviDor.Hmi.DeviceTag.OmronTagImport.OmronTagHelper;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    public class OmronContentFinishViewModel : ScreenBase<object>
    {
        private readonly Guid _deviceId;

        private OmronContentFinishView view;

        /// <summary>
        /// Outcome read after closing: FileOpen, Import or None, set by the matching button method;
        /// OmronContentImportViewModel closes itself too unless this is None.
        /// </summary>
        public FinishResType FinishResType;

        /// <summary>
        /// Stays null until Btn_OK succeeds, then holds either the whole DataVariableHeader (the
        /// same list instance) or a new list of only the selected items.
        /// </summary>
        public List<OmronTagInfo> OmronTagInfoVariableTagTreeNode { get; set; }

        public OmronContentFinishViewModel(Guid deviceId, List<OmronTagInfo> _dataVariableHeader)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            DataVariableHeader = _dataVariableHeader;
            CheckBoxIsEnabled = true;
        }

        protected override object CreateView()
        {
            view = new OmronContentFinishView();
            return view;
        }

        public void FileImport()
        {
            this.FinishResType = FinishResType.FileOpen;
            TryClose();
        }
        public void Btn_OK()
        {
            // When the select-all flag is set, the whole list is taken as is, without checking
            // each item's IsSelected.
            if (IsAllSelected)
            {
                OmronTagInfoVariableTagTreeNode = DataVariableHeader;
            }
            else
            {
                // If nothing is selected, a warning is shown and the method returns with the
                // dialog still open and FinishResType unchanged.
                if (DataVariableHeader.FirstOrDefault(x => x.IsSelected == true) == null)
                {
                    MessageBox.Show(StringParser.Parse("${res:PrivalixImport.Please.select.least.one.label.to.import}"));
                    return;
                }
                else
                {
                    OmronTagInfoVariableTagTreeNode = DataVariableHeader.Where(x => x.IsSelected == true).ToList();
                }
            }
            MessageService.Show(StringParser.Parse("${res:TextLibrary_Import_Successful}"));
            this.FinishResType = FinishResType.Import;
            // TryClose(true) closes with a positive result, unlike the plain TryClose() used by
            // the other buttons.
            TryClose(true);
        }
        public void Btn_Cancel()
        {
            this.FinishResType = FinishResType.None;
            TryClose();
        }
        private bool _checkBoxIsEnabled;
        public bool CheckBoxIsEnabled
        {
            get
            {
                return _checkBoxIsEnabled;
            }

            set
            {
                _checkBoxIsEnabled = value;

                this.NotifyOfPropertyChange(() => CheckBoxIsEnabled);

            }
        }
        private List<OmronTagInfo> _dataVariableHeader;

        public List<OmronTagInfo> DataVariableHeader
        {
            get { return _dataVariableHeader; }
            set
            {
                _dataVariableHeader = value;
                NotifyOfPropertyChange(() => DataVariableHeader);
            }
        }
        private bool _isAllSelected;

        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                this.NotifyOfPropertyChange(() => IsAllSelected);
            }
        }


        /// <summary>
        /// Sets every item to the given state, so passing false clears all rows. The checkbox is
        /// disabled while the loop runs under a wait dialog and enabled again afterwards; if
        /// setting an item throws, CheckBoxIsEnabled stays false.
        /// </summary>
        public void DeviceTagsAll(bool isSelected)
        {
            CheckBoxIsEnabled = false;
            NotifyOfPropertyChange(() => CheckBoxIsEnabled);
            string message = StringParser.Parse("${res:PrivalixImport.one.in.operation.Please.wait}");
            using (AsynchronousWaitDialog.ShowWaitDialog(message, false, false))
            {
                foreach (var item in DataVariableHeader)
                {
                    item.IsSelected = isSelected;
                }
            }
            CheckBoxIsEnabled = true;
        }
        /// <summary>
        /// Example: with 3 items and 2 checked, 2 != 3 and one item is unchecked, so IsAllSelected
        /// becomes false; with all 3 checked it becomes true. An empty list counts as all selected,
        /// since 0 == 0.
        /// </summary>
        public void ListBoxDeviceClick()
        {
            if (DataVariableHeader.Count(x => x.IsSelected) == DataVariableHeader.Count)
            {
                IsAllSelected = true;
            }
            else if (DataVariableHeader.Count(x => !x.IsSelected) > 0)
            {
                IsAllSelected = false;
            }
        }
    }
}
