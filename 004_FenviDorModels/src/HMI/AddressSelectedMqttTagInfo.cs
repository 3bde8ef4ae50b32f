/*
 * Model for an address that has been registered against a tag: tag id, internal monitor type,
 * name, data type, and counts of decimal and integer places shown. Each value is backed by a
 * static PropertyInfo from RegisterProperty, and the accessors go through GetProperty and
 * SetProperty. As a result, the values live in the base class's managed field storage rather than
 * in instance fields, and every write passes through the CSLA property pipeline, which handles
 * authorization, rules, dirty tracking and PropertyChanged.
 */
using System.Reflection;
using Csla;
using FenviDor.Hmi;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
	/// <summary>
	/// 用于已经注册的地址
	/// </summary>
	public class AddressSelectedMqttTagInfo : XmlModelBase<AddressSelectedMqttTagInfo>
	{
		/// <summary>
		/// TAG ID
		/// </summary>
		public static readonly PropertyInfo<string> TagIdProperty =
			RegisterProperty<string>(c => c.TagId);

		/// <summary>
		/// tag id
		/// </summary>
		public string TagId
		{
			get { return GetProperty(TagIdProperty); }
			// Assigning through SetProperty, not a field, is what lets the base class see the
			// change; any new property here needs the same static PropertyInfo and accessor pair.
			set { SetProperty(TagIdProperty, value); }
		}

		/// <summary>
		/// MonitorInternalTagType
		/// </summary>
		public static readonly PropertyInfo<AddressMonitorInternalType> MonitorInternalTagTypeProperty =
			RegisterProperty<AddressMonitorInternalType>(c => c.MonitorInternalTagType);

		/// <summary>
		/// MonitorInternalTagType
		/// </summary>
		public AddressMonitorInternalType MonitorInternalTagType
		{
			get { return GetProperty(MonitorInternalTagTypeProperty); }
			set { SetProperty(MonitorInternalTagTypeProperty, value); }
		}

		/// <summary>
		/// 名称
		/// </summary>
		public static readonly PropertyInfo<string> NameProperty =
			RegisterProperty<string>(c => c.Name);

		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get { return GetProperty(NameProperty); }
			set { SetProperty(NameProperty, value); }
		}      

		/// <summary>
		/// DataTypes
		/// </summary>
		public static readonly PropertyInfo<DataType> DataTypesProperty =
			RegisterProperty<DataType>(c => c.DataTypes);

		/// <summary>
		/// DataTypes
		/// </summary>
		public DataType DataTypes
		{
			// Holds a single DataType value despite the plural name.
			get { return GetProperty(DataTypesProperty); }
			set { SetProperty(DataTypesProperty, value); }
		}


		/// <summary>
		/// 显示小数位数
		/// </summary>
		public static readonly PropertyInfo<int> DecimalPlaceProperty = RegisterProperty<int>(c => c.DecimalPlace);
		/// <summary>
		/// 显示小数位数
		/// </summary>
		public int DecimalPlace
		{
			get { return GetProperty(DecimalPlaceProperty); }
			// No range is enforced here, so negative counts are accepted as they stand.
			set { SetProperty(DecimalPlaceProperty, value); }
		}

		/// <summary>
		/// 显示整数位数
		/// </summary>
		public static readonly PropertyInfo<int> IntergerPlaceProperty = RegisterProperty<int>(c => c.IntergerPlace);

		/// <summary>
		/// 显示整数位数
		/// </summary>
		public int IntergerPlace
		{
			get { return GetProperty(IntergerPlaceProperty); }
			set { SetProperty(IntergerPlaceProperty, value); }
		}
	}
}
