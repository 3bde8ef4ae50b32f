/*
 * A WPF control for picking a macro of the given MacroType from the macro library, exposed to its
 * owner as the bindable CurMacroID. CurMacroID and SelectedValue mirror each other. A change to
 * CurMacroID is copied into SelectedValue by OnCurMacroIDChanged, and a list selection change is
 * copied back by MacroInfoBox_SelectionChanged. UpdateCollection reloads the matching macros
 * through AppService and reconciles the selection. It runs on load, when the control becomes
 * enabled, and after the pick and edit buttons. Every list selection change raises the bubbling
 * SelectionChanged routed event.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ContinuousLinq;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Macro;
using FenviDor.Macro;
using Reversible;
using System.ComponentModel;

namespace FenviDor.HMI.Controls
{
    public partial class MacroInfoCallCtrl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for SelectedValue; starts as Guid.Empty until a CurMacroID change or
        /// UpdateCollection sets it.
        /// </summary>
        private Guid _selectedValue;
        public MacroInfoCallCtrl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 选择事件，内嵌宏改变时引发
        /// </summary>
        public event RoutedEventHandler SelcetionChanged
        {
            // The CLR event is spelled SelcetionChanged, but it attaches to the routed event
            // registered under the name "SelectionChanged".
            add { this.AddHandler(SelectionChangedEvent, value); }
            remove { this.RemoveHandler(SelectionChangedEvent, value); }
        }
        public static readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MacroInfoCallCtrl));
        /// <summary>
        /// 当前选择的宏在宏库中的ID
        /// </summary>
        public Guid CurMacroID
        {
            get { return (Guid)GetValue(CurMacroIDProperty); }
            set { SetValue(CurMacroIDProperty, value); }
        }

        /// <summary>
        /// Inherits lets descendant elements pick up the value, and BindsTwoWayByDefault makes
        /// bindings write the chosen ID back to the source. The callback only fires when the value
        /// really changes.
        /// </summary>
        public static readonly DependencyProperty CurMacroIDProperty =
            DependencyProperty.Register("CurMacroID", typeof(Guid), typeof(MacroInfoCallCtrl), new FrameworkPropertyMetadata(default(Guid),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnCurMacroIDChanged)));
        private static void OnCurMacroIDChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            MacroInfoCallCtrl sd = sender as MacroInfoCallCtrl;
            if (sd != null)
            {
                // Only SelectedValue is updated here; the copy back to CurMacroID happens in the
                // selection handler, and equal values stop the round trip.
                sd.SelectedValue = (Guid)args.NewValue;
            }
        }
        /// <summary>
        /// 宏类型，由外部指定
        /// </summary>
        public MacroType MacroType
        {
            get { return (MacroType)GetValue(MacroTypeProperty); }
            set { SetValue(MacroTypeProperty, value); }
        }

        public static readonly DependencyProperty MacroTypeProperty =
            DependencyProperty.Register("MacroType", typeof(MacroType), typeof(MacroInfoCallCtrl), new FrameworkPropertyMetadata(default(MacroType),
                    FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// 宏列表控件当前值，内部赋值用
        /// </summary>
        public Guid SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                // Equal values are ignored, so no PropertyChanged is raised for them;
                // UpdateCollection depends on this rule.
                if (_selectedValue != value)
                {
                    _selectedValue = value;
                    NotifyPropertyChanged("SelectedValue");
                }
            }
        }
        /// <summary>
        /// 宏列表集合
        /// </summary>
        public ObservableCollection<MacroInfo> MacroCollection
        {
            get;
            private set;
        }
        /// <summary>
        /// 选择内嵌宏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAcer_Click(object sender, RoutedEventArgs e)
        {
            // When the library dialog returns null, CurMacroID keeps its value, but the list is
            // still refreshed.
            MacroInfo minfo = AppService.Invoke<MacroInfo>("OpenMacroLib", MacroType);//选择该类型的内嵌宏库中的宏
            if (minfo != null)
            {
                CurMacroID = minfo.UniqueId;
            }
            UpdateCollection();//更新集合
        }
        /// <summary>
        /// 编辑当前选中的内嵌宏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditAcer_Click(object sender, RoutedEventArgs e)
        {
            // Edits the macro currently shown as selected, then reloads so a renamed or changed
            // macro shows up in the list.
            AppService.Invoke("EditMacroInfoById", SelectedValue, MacroType);
            UpdateCollection();//更新列表集合
        }
        /// <summary>
        /// 更新列表集合
        /// </summary>
        private void UpdateCollection()
        {
            using (Transaction.SuppressRecording)
            {
                // A new filtered collection replaces the old one each time instead of being
                // changed in place, so the explicit MacroCollection notification below is required
                // for bindings to see it.
                MacroCollection =
                    AppService.Invoke<MacroCollection>("GetMacros")//从服务器组件获取内嵌宏库列表
                              .Where(t => t.MacroType == MacroType)
                              .ToObservableCollection();
            }
            // The wanted ID is read before the new list is announced, because a rebinding list can
            // fire MacroInfoBox_SelectionChanged and change CurMacroID.
            Guid guid = CurMacroID;
            NotifyPropertyChanged("MacroCollection");
            if (MacroCollection != null)
            {
                bool isExist = false;
                foreach (MacroInfo item in MacroCollection)
                {
                    if (item.UniqueId == guid)
                    {
                        // Resetting to Empty first makes the next assignment a real change, so
                        // PropertyChanged fires even when the ID was already selected. For
                        // example, with ID A, the value goes A to Empty to A, raising two
                        // notifications and letting the list select A in the new collection.
                        SelectedValue = Guid.Empty;
                        SelectedValue = item.UniqueId;
                        isExist = true;
                        break;
                    }
                }
                // When the stored ID is no longer in the list, the first macro is used, or Empty
                // for an empty list. For example, if the ID was deleted and the list is [B, C],
                // the result is B.
                if (!isExist)
                {
                    SelectedValue = MacroCollection.Count > 0 ? MacroCollection[0].UniqueId : Guid.Empty;
                }
            }
            // Writes the reconciled choice back to the bound owner; if MacroCollection is null,
            // SelectedValue is left as it was.
            CurMacroID = SelectedValue;
        }
        /// <summary>
        /// 当前选择项改变时引发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MacroInfoBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Empty is only passed to CurMacroID when the list is null or empty. A transient
            // cleared selection, such as the Empty step in UpdateCollection, therefore does not
            // wipe the bound ID. The routed event is raised in every case.
            if (SelectedValue != Guid.Empty || MacroCollection == null || MacroCollection.Count < 1)
            {
                CurMacroID = SelectedValue;
            }
            this.RaiseEvent(new RoutedEventArgs(MacroInfoCallCtrl.SelectionChangedEvent, this));
        }
        /// <summary>
        /// 是否可用改变时更新列表集合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void root_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reloads only when the control turns enabled, not when it turns disabled.
            if (root.IsEnabled)
            {
                UpdateCollection();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 加载时自动更新列表集合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            // Together with the enabled handler and the two buttons, this is one of the points
            // where the list is reloaded.
            UpdateCollection();
        }
    }
}
