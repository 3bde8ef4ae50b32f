/*
 * Runs the table settings dialog with general, control and display tabs, and keeps dependent
 * settings in step with the general tab. The control tab is shown only when CanSelected is true.
 * The unit address uses two registers when a whole unit is selected, and one otherwise. Both rules
 * are applied in the constructor and again on change while the view is open. While open, position
 * edits are clamped to a minimum width and height of 10 and a maximum X and Y of 2048. MaxRowCount
 * and MaxColumnCount are derived from the project's display size.
 */
using Torvoto;
using System;
using System.ComponentModel;
using System.Linq;
using ICSharpCode.Core;
using FenviDor.View;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.Locating;
using Caliburn.Micro;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using FenviDor.Project;

namespace FenviDor.Components.Graphicses
{
    [ImmutableKey("TableSettingView")]
    public class TableSettingViewModel : ComponentConductorBase<TableInfo>
    {
        /// <summary>
        /// Kept so its visibility can be toggled from CanSelected.
        /// </summary>
        public FenviDor.Components.Parts.ControlSettingsPropertyViewModel ControlVM { get; set; }

        public TableSettingViewModel(TableInfo item)
            : base(item)
        {
            this.Items.Add(new TableSettingNormalViewModel(this.Model.NormalInfo, this));
            ControlVM = new ControlSettingsPropertyViewModel(this.Model.ControlSettingInfo, ControlSettings.All, null);
            this.Items.Add(ControlVM);
            this.Items.Add(new DisplaySettingViewModel(this.Model.DisplaySettingInfo));
            // Both updates must run after ControlVM is assigned; the first one writes to it.
            UpdateTableNormalInfoCanSelected();
            UpdateUnitAddressWordCount();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            this.Model.NormalInfo.Position.PropertyChanged += this.Position_PropertyChanged;
            this.Model.NormalInfo.PropertyChanged += this.TableNormalInfo_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.NormalInfo.Position.PropertyChanged -= this.Position_PropertyChanged;
            this.Model.NormalInfo.PropertyChanged -= this.TableNormalInfo_PropertyChanged;
        }
        private void TableNormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TableNormalInfo.CanSelectedProperty.Name)
                UpdateTableNormalInfoCanSelected();
            else if (e.PropertyName == TableNormalInfo.TableSelectedTypeProperty.Name)
                UpdateUnitAddressWordCount();
        }

        private void UpdateUnitAddressWordCount()
        {
            // For example, TableSelectedType.SelectedUnit gives RegCount 2, and any other
            // selection type gives 1.
            Model.NormalInfo.UnitAddressInfo.RegCount = Model.NormalInfo.TableSelectedType == TableSelectedType.SelectedUnit ? (uint)2 : (uint)1;
        }

        private void UpdateTableNormalInfoCanSelected()
        {
            // The control tab's visibility simply follows CanSelected.
            if (this.Model.NormalInfo.CanSelected)
                this.ControlVM.IsVisible = true;
            else if (!this.Model.NormalInfo.CanSelected)
                this.ControlVM.IsVisible = false;
        }

        private void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders that are not a GraphicsPosition are ignored.
            var position = sender as GraphicsPosition;

            if (position == null)
            {
                return;
            }

            // If an assignment raises PropertyChanged again, the re-entered handler finds the
            // value already in range and makes no change.
            if (position.Width < 10)
            {
                position.Width = 10;
            }

            if (position.Height < 10)
            {
                position.Height = 10;
            }

            // X and Y are capped at 2048. No lower bound is applied here.
            if (position.X > 2048)
            {
                position.X = 2048;
            }

            if (position.Y > 2048)
            {
                position.Y = 2048;
            }

            // Tells NormalInfo's listeners that the position may have changed after clamping.
            this.Model.NormalInfo.NotifyPropertyChanged();
        }

        public int MaxRowCount
        {
            get
            {
                // A quarter of the display height. For example, a height of 600 gives 150 rows.
                return Convert.ToInt32(FsProjectService.CurrentProject.HMIInfo.DisplaySize.Y / 4);
            }
        }

        public int MaxColumnCount
        {
            get
            {
                // A quarter of the display width. For example, a width of 800 gives 200 columns.
                return Convert.ToInt32(FsProjectService.CurrentProject.HMIInfo.DisplaySize.X / 4);
            }
        }
        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.TableSettingView.Title}");
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == TableLocationTable.NormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == TableLocationTable.ControlSettingInfo)
            {
                // These two tabs are found by type, not by index, so their position in Items does
                // not matter.
                return Items.First(t => t is ControlSettingsPropertyViewModel);
            }
            if (locationFrame == TableLocationTable.DisplaySettingInfo)
            {
                return Items.First(t => t is DisplaySettingViewModel);
            }
            return base.LocateItem(locationFrame);
        }
    }
}
