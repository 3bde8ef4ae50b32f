/*
 * View model for the indicator-lamp tab of closed shapes. It wraps LampForClosedGraphInfo, whose
 * AddressValueColors collection the view edits through Add, DeleteAddress and row commits. It also
 * restores a default frequency when the editor is left at zero.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using FenviDor;
using Csla;

using FenviDor.Hmi.Models.Components.Graphicses.Arc;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

namespace FenviDor.Components.Graphicses
{
    public class LampForClosedGraphViewModel : ScreenBase<LampForClosedGraphInfo>
    {
        #region Constructors

        public LampForClosedGraphViewModel(LampForClosedGraphInfo info)
        {
            DisplayName = "${res:XML.MainMenu.StudioComponent.IndicatorLight}".Translate();
            Model = info;
        }
        #endregion

        #region Properties
        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        #endregion
        #region Overrides

        protected override object CreateView()
        {
            return new LampForClosedGraphView();
        }

        public void FrequencyUpDownLostFocus(int value)
        {
            // A zero frequency on losing focus is replaced with the model's default and minimal
            // value; any other value stays as the model already holds it.
            if(value == 0)
            {
                Model.Frequency = Model.FrequencyDefaultAndMinimalValue;
            }
        }

        #endregion

        public string HelpContextKey
        {
            get { return "IndicatorForClosedGraph"; }
        }

        public void Add()
        {
            // The new row's rules are checked right away, so it is validated before the user edits
            // it.
            Model.AddressValueColors.AddNew().CheckRules();
        }
        public void DeleteAddress(LampAddressValueColorItemInfo model)
        {
            Model.AddressValueColors.Remove(model);
        }


        public void CommentEdited(RoutedEventArgs args)
        {
            var dataGrid = args.Source as System.Windows.Controls.DataGrid;
            // Committing the row pushes pending cell edits to the bound item. A source that is not
            // a DataGrid is ignored.
            if (dataGrid != null) dataGrid.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
        }
    }
}
