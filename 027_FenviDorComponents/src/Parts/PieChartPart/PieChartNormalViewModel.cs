/*
 * A view model for a pie chart's general settings over PieChartNormalInfo. It keeps
 * ChannelNumList, the indexes 0..ChannelNum-1, in step with Model.ChannelNum, and grows or shrinks
 * Model.ChannelColorTempList alongside it, so BackgroundColor reads and writes the selected
 * channel's color. Opening the view subscribes to changes on the model and on its command
 * operation address. Closing unsubscribes, resets the color list and raises the model's color-list
 * notice. Two command methods replace the command operation address with a new child address and
 * move the change handler to it.
 */
using Caliburn.Micro;
using FenviDor.Components.Parts;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace FenviDor.Components.Parts.PieChartPart
{
    public class PieChartNormalViewModel : ScreenBase<PieChartNormalInfo>
    {
        /// <summary>
        /// Default colors are cycled: a new channel at index n gets entry n mod 16, so index 16
        /// reuses the first color.
        /// </summary>
        private static string[] DefaultColorList = {
            "#3685fe",
           "#26ccd8",
           "#50c48f",
           "#9977ef",
           "#f5616f",
           "#f7b13f",
           "#f9e264",
           "#f47a75",
           "#009db2",
           "#024b51",
           "#0780cf",
           "#765005",
           "#bf19ff",
           "#433e7c",
           "#d5d6d8",
           "#000000" };

        /// <summary>
        /// Zero-based channel indexes.
        /// </summary>
        public ObservableCollection<int> ChannelNumList { get; }

        private int _selectedChannelNum;
        /// <summary>
        /// 选择的通道数量
        /// </summary>
        public int SelectedChannelNum {
            get { return _selectedChannelNum; }
            set {
                if(_selectedChannelNum != value) {
                    _selectedChannelNum = value;
                    NotifyOfPropertyChange("SelectedChannelNum");
                    // BackgroundColor depends on the selected index, so it is raised together with
                    // it.
                    NotifyOfPropertyChange("BackgroundColor");
                }
            }
        }

        public string BackgroundColor {
            get {
                // Relies on RefreshChannelNumList keeping the temp list at least as long as
                // ChannelNumList.
                return Model.ChannelColorTempList[SelectedChannelNum];
            }
            set {
                // Equal colors are skipped, so they do not raise the model's color-list notice.
                if(Model.ChannelColorTempList[SelectedChannelNum] != value) {
                    Model.ChannelColorTempList[SelectedChannelNum] = value;
                    Model.OnChannelColorListChanged();


                }
            }
        }

        public PieChartNormalViewModel(PieChartNormalInfo info)
        {
            DisplayName = StringParser.Parse("${res:FileBrowserPart.NormalInfo.TagName}");
            ChannelNumList = new ObservableCollection<int>();
            Model = info;
        }

        public void OpenFontSetting()
        {
            var windowManager = IoC.Get<IWindowManager>();
            var settingViewModel = new FontSettingViewModel(Model.DataFontInfo, true, false)
            {
                OrientationVisibility = Visibility.Collapsed,
                ShadowEffectVisibility = Visibility.Collapsed
            };
            windowManager.ShowDialog(settingViewModel);
        }

        protected override object CreateView()
        {
            return new PieChartNormalView();
        }


        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
            Model.CommandOperationAddress.PropertyChanged += CommandOperationAddress_PropertyChanged;
            // Runs after subscribing and fills the list from empty up to the model's ChannelNum.
            RefreshChannelNumList();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.CommandOperationAddress.PropertyChanged -= CommandOperationAddress_PropertyChanged;
            Model.ResetChannelColorList();
            //额外通知样式属性列表刷新，以防丢失未应用的颜色
            Model.OnChannelColorListChanged();
        }

        private void CommandOperationAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e){
            // Any property change on the address object makes the model re-check rules for
            // CommandOperationAddressProperty.
            Model.CheckRulesAndNotifyChanged(PieChartNormalInfo.CommandOperationAddressProperty);
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "ChannelNum") {
                RefreshChannelNumList();
            }
            else if(e.PropertyName == nameof(PieChartNormalInfo.IsFullAngle))
            {
                // Turning full angle on sets EndAngle to StartAngle, so a start of 90 gives an end
                // of 90; turning it off sets EndAngle to 360.
                Model.EndAngle = Model.IsFullAngle ? Model.StartAngle : 360;
            }
            else if(e.PropertyName == nameof(PieChartNormalInfo.StartAngle) && Model.IsFullAngle)
            {
                // While full angle is on, the end follows the start.
                Model.EndAngle = Model.StartAngle;

            }
        }

        private void RefreshChannelNumList() {
            if(Model.ChannelNum != ChannelNumList.Count) {
                // Each pass adds or removes one index. Going from 3 to 5 adds 3 and 4, with colors
                // appended only where the temp list is shorter, so existing colors are kept. Going
                // from 5 to 3 removes 4 and then 3, together with their colors.
                for(int i = 0, count = Math.Abs(Model.ChannelNum - ChannelNumList.Count); i < count;i++) {
                    if(Model.ChannelNum > ChannelNumList.Count) {
                        ChannelNumList.Add(ChannelNumList.Count);

                        if(Model.ChannelColorTempList.Count<ChannelNumList.Count)
                        {
                            //初始化默认颜色
                            Model.ChannelColorTempList.Add(DefaultColorList[Model.ChannelColorTempList.Count % DefaultColorList.Length]);
                        }
                       
                    } else {
                        int last = ChannelNumList.Count - 1;
                        ChannelNumList.Remove(last);

                        Model.ChannelColorTempList.RemoveAt(last);

                        // If the selected index was removed, the selection moves back one.
                        if(SelectedChannelNum == last) {
                            SelectedChannelNum = last - 1;
                        }
                    }
                }
                // Raised once after all adds and removes.
                NotifyOfPropertyChange("ChannelNumList");
            }
        }

        /// <summary>
        /// Hides the percentage and installs a fresh command address. It then clears
        /// IsPresentationPercentageWrite, so RegisterDesVisibility always becomes Collapsed here.
        /// The percentage is shown again only for OnlyReadPercentageData.
        /// </summary>
        public void GradientOrientation3() {
            Model.PercentageVisibility = Visibility.Collapsed.ToString();
            // The handler is detached from the old address first, so the old object no longer
            // triggers rule checks.
            Model.CommandOperationAddress.PropertyChanged -= CommandOperationAddress_PropertyChanged;
            Model.CommandOperationAddress = AddressInfo.CreateAsChild();
            Model.CommandOperationAddress.PropertyChanged += CommandOperationAddress_PropertyChanged;
            Model.IsPresentationPercentageWrite = false;
            Model.RegisterDesVisibility = Model.IsPresentationPercentageWrite ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
            switch (Model.PieChartDataType)
            {
                case FenviDor.GraphicsDesigner.Presentation.Shapes.PieChartDataType.OnlyReadPercentageData:
                    Model.PercentageVisibility = Visibility.Visible.ToString();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Replaces the command address like GradientOrientation3, but keeps
        /// IsPresentationPercentageWrite and turns off data-type editing on the new address.
        /// </summary>
        public void enableCommandOperation() {
            Model.CommandOperationAddress.PropertyChanged -= CommandOperationAddress_PropertyChanged;
            Model.CommandOperationAddress = AddressInfo.CreateAsChild();
            Model.CommandOperationAddress.PropertyChanged += CommandOperationAddress_PropertyChanged;
            Model.CommandOperationAddress.DataTypeIsEnabled = false;
            Model.RegisterDesVisibility = Model.IsPresentationPercentageWrite ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
        }

    }
}
