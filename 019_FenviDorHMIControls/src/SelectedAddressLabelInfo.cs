/*
 * Wraps an AddressLabelInfo together with a check flag as a CSLA business object, so a list can
 * mark which address labels are selected. Both values go through registered properties, and the
 * label is registered as a child relationship.
 */
using Csla;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls
{
	public class SelectedAddressLabelInfo : FenviDor.Model.ModelBase<SelectedAddressLabelInfo>
	{
		public static readonly PropertyInfo<bool> IsCheckedProperty =
			RegisterProperty<bool>(c => c.IsChecked);
		public bool IsChecked
		{
			get { return GetProperty(IsCheckedProperty); }
			set { SetProperty(IsCheckedProperty,value); }
		}

		public static readonly PropertyInfo<AddressLabelInfo> AddressLabelInfoPropertyProperty =
			RegisterProperty<AddressLabelInfo>(c => c.AddressLabelInfo,RelationshipTypes.Child);
		public AddressLabelInfo AddressLabelInfo
		{
			get { return this.GetProperty(AddressLabelInfoPropertyProperty); }
			set { this.SetProperty(AddressLabelInfoPropertyProperty,value); }
		}
	}
}
