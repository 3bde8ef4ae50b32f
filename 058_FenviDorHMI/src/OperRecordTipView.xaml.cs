/*
 * Backs a dialog for editing an operation-record description, where placeholders in braces can be
 * inserted at the caret. The view model wraps an ExternalChangeOperation. CreateView must run
 * before InsertComponent or InsertAddress, because it captures the description text box whose
 * caret they read. InsertComponent walks the graphics of the record's window to build a pick list,
 * shows a picker dialog, records the choice per language in CompCollectionDic and inserts
 * "{name}". InsertAddress inserts "{address}" from the watch table picker, and Ok refuses to close
 * while more than four placeholders are present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Caliburn.Micro;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using GraphicTypes = FenviDor.Hmi.GraphicTypes;
using MessageService = FenviDor.Services.Fs.MessageService;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.HMI
{
    /// <summary>
    /// OperRecordTipView.xaml 的交互逻辑
    /// </summary>
    public partial class OperRecordTipView : UserControl
    {
        public OperRecordTipView()
        {
            InitializeComponent();
        }
    }

    class OperRecordTipViewModel : ScreenBase<ExternalChangeOperation>
    {
        /// <summary>
        /// Matches each brace pair with at least one non-brace character inside, so "{a}{b}" counts
        /// as two placeholders and "{}" counts as none.
        /// </summary>
        private System.Text.RegularExpressions.Regex componentRegex = new System.Text.RegularExpressions.Regex(@"{([^}]+)}", System.Text.RegularExpressions.RegexOptions.Compiled);
        public OperRecordTipViewModel(ExternalChangeOperation externalChange)
        {
            Model = externalChange;
        }

        /// <summary>
        /// Captures the description text box and focuses it, so later insertions can use its caret
        /// position.
        /// </summary>
        protected override object CreateView()
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Operation.Log.Show.contents}");
            _view = new OperRecordTipView();
            txtDescriptionText = _view.DesTextValue;
            txtDescriptionText.Focus();
            return _view;
        }

        /// <summary>
        /// 元件集合
        /// </summary>
        public List<FenviDor.DBModel.ComponentViInfo> componentViInfos { get; set; }
        /// <summary>
        /// Set only in CreateView; the insert methods dereference it, so they must not run before
        /// the view exists.
        /// </summary>
        private TextBox txtDescriptionText;
        private OperRecordTipView _view;


        /// <summary>
        /// Rebuilds the component list from the current window each time, so the picker reflects
        /// graphics added since the last call.
        /// </summary>
        public void InsertComponent()
        {
            GetComponentFullName(Model.WindowId);
            IWindowManager wm = IoC.Get<IWindowManager>();
            ComponentInfoViewModel model = new ComponentInfoViewModel(componentViInfos);
            bool? result = wm.ShowDialog(model, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (result == true)
            {
                if (model.SelectedDevice != null)
                {
                    // CompCollectionDic maps a language to a dictionary of component id to name,
                    // and the three branches create that dictionary, add the id, or refresh a
                    // changed name.
                    if (!Model.CompCollectionDic.ContainsKey(Model.LanguageSN))
                    {
                        var compCollection = new Dictionary<string, string>();
                        compCollection.Add(model.SelectedDevice.ComponentId, model.SelectedDevice.ComponentName);
                        Model.CompCollectionDic.Add(Model.LanguageSN, compCollection);
                    }
                    else if (!Model.CompCollectionDic[Model.LanguageSN].ContainsKey(model.SelectedDevice.ComponentId))
                    {
                        Model.CompCollectionDic[Model.LanguageSN].Add(model.SelectedDevice.ComponentId, model.SelectedDevice.ComponentName);
                    }
                    else if (Model.CompCollectionDic[Model.LanguageSN].ContainsKey(model.SelectedDevice.ComponentId) && Model.CompCollectionDic[Model.LanguageSN][model.SelectedDevice.ComponentId] != model.SelectedDevice.ComponentName)
                    {
                        Model.CompCollectionDic[Model.LanguageSN][model.SelectedDevice.ComponentId] = model.SelectedDevice.ComponentName;
                    }
                    // Inserts at the caret, e.g. text "ab" with caret 1 and name "Sw_3" becomes
                    // "a{Sw_3}b"; the notification refreshes the bound text box.
                    Model.DescriptionText = Model.DescriptionText.Insert(txtDescriptionText.CaretIndex, "{" + model.SelectedDevice.ComponentName + "}");
                    NotifyOfPropertyChange(() => Model.DescriptionText);
                    txtDescriptionText.SelectionStart = txtDescriptionText.Text.Length;
                }
            }
        }

        /// <summary>
        /// Does nothing without an open project or when the watch table picker returns no item.
        /// Unlike components, addresses are written only into the text and not into
        /// CompCollectionDic.
        /// </summary>
        public void InsertAddress()
        {
            if (Hmi.Services.HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }
            string memberItem = Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.WatchAddressTableService.OpenWatchTableAndSelectWatchItem(true);
            if (!string.IsNullOrEmpty(memberItem))
            {
                Model.DescriptionText = Model.DescriptionText.Insert(txtDescriptionText.CaretIndex, "{" + memberItem + "}");

                NotifyOfPropertyChange(() => Model.DescriptionText);
                txtDescriptionText.SelectionStart = txtDescriptionText.Text.Length;
            }
        }

        /// <summary>
        /// The Guid constructor throws if WindowId is not a GUID string; a window that is not found
        /// leaves the list empty.
        /// </summary>
        private void GetComponentFullName(string windowUniqueId)
        {
            componentViInfos = new List<FenviDor.DBModel.ComponentViInfo>();
            //获取组件信息
            var window = Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(new Guid(windowUniqueId)) as HmiWindowModel;
            if (window != null)
            {
                var objs = window.Graphics.OrderBy(x => x.ZIndex);
                WhileGetFullName(objs);
            }
        }


        /// <summary>
        /// Recurses depth-first into groups in ZIndex order, so members of a group appear at the
        /// group's position in the list.
        /// </summary>
        private void WhileGetFullName(IEnumerable<IGraphicModel> graphicModel)
        {
            foreach (var item in graphicModel)
            {
                if (item != null)
                {
                    GroupGraphicModel group = item as GroupGraphicModel;
                    if (group != null)
                    {
                        WhileGetFullName(group.Graphics.OrderBy(x => x.ZIndex));
                    }
                    else
                    {
                        // Leaves ComponentId empty by default, so only the four handled graphic
                        // types below reach the list; every other graphic is skipped by the final
                        // check.
                        FenviDor.DBModel.ComponentViInfo component = new FenviDor.DBModel.ComponentViInfo();
                        component.ComponentId = string.Empty;
                        component.ComponentName = item.GraphicName;
                        if (GraphicTypes.Switch.Equals(item.GraphicType) && item is SwitchModel)
                        {
                            SwitchModel model = item as SwitchModel;
                            // The stored id is the graphic's UniqueId, while the shown name ends
                            // with the model's ComponentId, e.g. display name "Switch" and
                            // ComponentId 3 give "Switch_3".
                            component.ComponentId = model.UniqueId.ToString();
                            component.ComponentName = model.GetDisplayName() + "_" + model.ComponentId;
                        }
                        else if (GraphicTypes.SingleSelector.Equals(item.GraphicType) && item is SingleSelectorModel)
                        {
                            SingleSelectorModel model = item as SingleSelectorModel;
                            component.ComponentId = model.UniqueId.ToString();
                            component.ComponentName = model.GetDisplayName() + "_" + model.ComponentId;
                        }
                        else if (GraphicTypes.StaticText.Equals(item.GraphicType) && item is StaticTextModel)
                        {
                            StaticTextModel model = item as StaticTextModel;
                            component.ComponentId = model.UniqueId.ToString();
                            // Static text builds its name through the shared helper instead of
                            // joining display name and id.
                            component.ComponentName = ComponentBaseModel.GetComponentNameWithId(item.GraphicName, model.ComponentId);

                        }
                        else if (GraphicTypes.SwitchChange.Equals(item.GraphicType) && item is SwitchChangeModel)
                        {
                            SwitchChangeModel model = item as SwitchChangeModel;
                            component.ComponentId = model.UniqueId.ToString();
                            component.ComponentName = model.GetDisplayName() + "_" + model.ComponentId;
                        }
                        //加入集合
                        if (!string.IsNullOrEmpty(component.ComponentId) && !string.IsNullOrEmpty(component.ComponentName))
                        {
                            componentViInfos.Add(component);
                        }
                    }
                }
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => Model.DescriptionText);
        }

        /// <summary>
        /// Five or more placeholders show a message and keep the dialog open; "{A} and {B}" has two
        /// matches and closes with a true result.
        /// </summary>
        public void Ok()
        {
            if (Model.DescriptionText.Contains("{") && Model.DescriptionText.Contains("}"))
            {
                if (componentRegex.Matches(Model.DescriptionText).Count > 4)
                {
                    MessageService.ShowMessage("元件和地址最多只能插入四个");
                    return;
                }
            }
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
