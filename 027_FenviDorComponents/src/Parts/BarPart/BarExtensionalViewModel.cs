/*
 * View model for the bar's extensional tab, which edits the TopBound, BottomBound, BlockValue and
 * BlockErrorValue variables. It keeps the data type of those four variables equal to the read
 * address's type. That read address belongs to the BarGenericInfo that BarViewModel passes in, the
 * same object the generic tab edits. Copying runs once in the constructor and again whenever the
 * read address reports a DataType change.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System.Windows;
    using FenviDor.GraphicsDesign;
    using FenviDor.View;
    using ICSharpCode.Core;
    using Caliburn.Micro;
    using FenviDor.Models.HMI;
    using System.ComponentModel;
    public class BarExtensionalViewModel : ScreenBase<BarExtensionalInfo>
    {
        public BarExtensionalViewModel(BarExtensionalInfo info, BarGenericInfo barGenericInfo)
        {
            DisplayName =
                StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.BarExtended.DisplayName}");
            Model = info;
            GenericModel = barGenericInfo;
            // This tab listens to the read address owned by the generic tab from creation, so
            // changes made while this tab is not open are copied too.
            GenericModel.ReadAddress.PropertyChanged += ReadAddress_PropertyChanged;
            RefreshAddressDataType();
        }
        public BarGenericInfo GenericModel { get; set; }
        private void ReadAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DataType changes are copied; every other property name is ignored.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                RefreshAddressDataType();
            }
        }
        private void RefreshAddressDataType()
        {
            // Each variable's data-type switch is turned on just for the assignment and off again
            // afterwards. The four types follow the read address, and DataTypeIsEnabled is left
            // false.
            Model.TopBound.Variable.DataTypeIsEnabled = true;
            Model.BottomBound.Variable.DataTypeIsEnabled = true;
            Model.BlockValue.Variable.DataTypeIsEnabled = true;
            Model.BlockErrorValue.Variable.DataTypeIsEnabled = true;
            Model.TopBound.Variable.DataType = GenericModel.ReadAddress.DataType;
            Model.BottomBound.Variable.DataType = GenericModel.ReadAddress.DataType;
            Model.BlockValue.Variable.DataType = GenericModel.ReadAddress.DataType;
            Model.BlockErrorValue.Variable.DataType = GenericModel.ReadAddress.DataType;
            Model.TopBound.Variable.DataTypeIsEnabled = false;
            Model.BottomBound.Variable.DataTypeIsEnabled = false;
            Model.BlockValue.Variable.DataTypeIsEnabled = false;
            Model.BlockErrorValue.Variable.DataTypeIsEnabled = false;
        }

        protected override object CreateView()
        {
            return new BarExtensionalView();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Detaches the handler added in the constructor; from then on this instance no longer
            // copies data-type changes.
            GenericModel.ReadAddress.PropertyChanged -= ReadAddress_PropertyChanged;
        }
        public string HelpContextKey
        {
            // A fixed help key, the same whichever shape the bar has, unlike the generic tab's
            // shape-dependent key.
            get { return "BarAndPieChartExtraProperties"; }
        }
    }
}
