/*
 * Dialog screen that lets the user pick one ComponentViInfo from a list handed in at construction.
 * The chosen item is exposed through SelectedDevice, which falls back to the first list entry
 * until a selection is set. Ok closes the dialog with true and Cancel closes it with false. The
 * title is set from a localized resource when the view is created.
 */
using Caliburn.Micro;
using FenviDor.DBModel;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    class ComponentInfoViewModel : ScreenBase<ComponentViInfo>
    {
        List<ComponentViInfo> _componentSetData;
        public List<ComponentViInfo> ComponentSetDataInfo
        {
            get => _componentSetData;
            set
            {
                // A reference-equal value is ignored, so no change notification is raised for it.
                if (value == _componentSetData)
                    return;
                _componentSetData = value;
                NotifyOfPropertyChange(() => ComponentSetDataInfo);
            }
        }
        ComponentViInfo selectedDevice;
        public ComponentViInfo SelectedDevice
        {
            // Until a selection is set, the first item is returned, or null if the list is empty.
            get => selectedDevice ?? ComponentSetDataInfo.FirstOrDefault();
            set
            {
                if (selectedDevice == value)
                    return;
                selectedDevice = value;
                NotifyOfPropertyChange(() => SelectedDevice);
            }
        }
        /// <summary>
        /// ComponentInfo构造函数
        /// </summary>
        /// <param name="componentSetData"></param>
        public ComponentInfoViewModel(List<ComponentViInfo> componentSetData)
        {
            // Stores the list directly, bypassing the property, so no change notification is
            // raised here.
            _componentSetData = componentSetData;
        }
        private ComponentInfoView _view;
        protected override object CreateView()
        {
            // The title is resolved from a localized resource at the moment the view is built.
            DisplayName = StringParser.Parse("${res:FenviDor.Operation.Log.Please.Select.A.Component}");
            _view = new ComponentInfoView();
            return _view;
        }


        /// <summary>
        /// 选择触发事件
        /// </summary>
        public void ComboBox_SelectionChanged()
        {
          
        }

        public void Ok()
        {
            // A true dialog result tells the caller to use SelectedDevice; Cancel passes false
            // instead.
            TryClose(true);
        }
        public void Cancel()
        {
            TryClose(false);
        }
    }
}
