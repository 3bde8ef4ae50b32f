using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Components.Parts.HistoryDataPart
{
    /// <summary>
    /// Implements ISimpleHistoryDataChannelModel by handing out its AddressInfo children as
    /// IWritableAddress through the explicit members below; every value sits in a registered CSLA
    /// property, so reads and writes go through GetProperty and SetProperty and take part in change
    /// tracking.
    /// </summary>
    [Serializable]
    public class SimpleHistoryDataChannelInfo : XmlModelBase<SimpleHistoryDataChannelInfo>, ISimpleHistoryDataChannelModel
	{
        #region Business Properties

		public static readonly PropertyInfo<int> ChannelIdProperty = RegisterProperty<int>(c => c.ChannelId);
		public int ChannelId
		{
			get { return GetProperty(ChannelIdProperty); }
			set { SetProperty(ChannelIdProperty, value); }
		}

		public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
		public DataType DataType
		{
			get { return GetProperty(DataTypeProperty); }
			set { SetProperty(DataTypeProperty, value); }
		}

		/// <summary>
		/// A plain string, unlike the limit and statistics addresses, which are AddressInfo
		/// children; it is copied unchanged in create, fetch and save.
		/// </summary>
		public static readonly PropertyInfo<string> ChannelAddressProperty = RegisterProperty<string>(c => c.ChannelAddress);
		public string ChannelAddress
		{
			get { return GetProperty(ChannelAddressProperty); }
			set { SetProperty(ChannelAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> UseStatisticsProperty = RegisterProperty<bool>(c => c.UseStatistics);
		public bool UseStatistics
		{
			get { return GetProperty(UseStatisticsProperty); }
			set { SetProperty(UseStatisticsProperty, value); }
		}

		/// <summary>
		/// Selects the source of the lower limit: Constant means MinValueConstant is used, Variable
		/// means MinValueAddress must carry an abbreviation, as the rule added by
		/// AddMinValueAddressRule enforces.
		/// </summary>
		public static readonly PropertyInfo<NumericCharValueType> MinValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.MinValueType);
		public NumericCharValueType MinValueType
		{
			get { return GetProperty(MinValueTypeProperty); }
			set { SetProperty(MinValueTypeProperty, value); }
		}

		/// <summary>
		/// Starts at GetDefaultMin of the channel's data type in Child_Create, and Child_Fetch
		/// resets it to that default when a stored value equals the stored upper limit.
		/// </summary>
		public static readonly PropertyInfo<double> MinValueConstantProperty = RegisterProperty<double>(c => c.MinValueConstant);
		public double MinValueConstant
		{
			get { return GetProperty(MinValueConstantProperty); }
			set { SetProperty(MinValueConstantProperty, value); }
		}

		/// <summary>
		/// Registered without RelationshipTypes.Child, unlike the statistics and zoom addresses;
		/// create and fetch force its data type to the channel's own and lock that choice with
		/// DataTypeIsEnabled false.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> MinValueAddressProperty = RegisterProperty<AddressInfo>(c => c.MinValueAddress);
		public AddressInfo MinValueAddress
		{
			get { return GetProperty(MinValueAddressProperty); }
			set { SetProperty(MinValueAddressProperty, value); }
		}

		/// <summary>
		/// Counterpart of MinValueType for the upper limit, read by the MaxValueAddress rule and
		/// the constant comparison rule.
		/// </summary>
		public static readonly PropertyInfo<NumericCharValueType> MaxValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.MaxValueType);
		public NumericCharValueType MaxValueType
		{
			get { return GetProperty(MaxValueTypeProperty); }
			set { SetProperty(MaxValueTypeProperty, value); }
		}

		public static readonly PropertyInfo<double> MaxValueConstantProperty = RegisterProperty<double>(c => c.MaxValueConstant);
		public double MaxValueConstant
		{
			get { return GetProperty(MaxValueConstantProperty); }
			set { SetProperty(MaxValueConstantProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> MaxValueAddressProperty = RegisterProperty<AddressInfo>(c => c.MaxValueAddress);
		public AddressInfo MaxValueAddress
		{
			get { return GetProperty(MaxValueAddressProperty); }
			set { SetProperty(MaxValueAddressProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsExceedUpperLimitProperty = RegisterProperty<bool>(c => c.IsExceedUpperLimit);
		public bool IsExceedUpperLimit
		{
			get { return GetProperty(IsExceedUpperLimitProperty); }
			set { SetProperty(IsExceedUpperLimitProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsLowerLowerLimitProperty = RegisterProperty<bool>(c => c.IsLowerLowerLimit);
		public bool IsLowerLowerLimit
		{
			get { return GetProperty(IsLowerLowerLimitProperty); }
			set { SetProperty(IsLowerLowerLimitProperty, value); }
		}

		/// <summary>
		/// When a stored transfer object has no color, Child_Fetch falls back to "Red" for the
		/// upper limit and "Blue" for the lower one.
		/// </summary>
		public static readonly PropertyInfo<string> UpperLimitColorProperty = RegisterProperty<string>(c => c.UpperLimitColor);
		public string UpperLimitColor
		{
			get { return GetProperty(UpperLimitColorProperty); }
			set { SetProperty(UpperLimitColorProperty, value); }
		}

		public static readonly PropertyInfo<string> LowerLimitColorProperty = RegisterProperty<string>(c => c.LowerLimitColor);
		public string LowerLimitColor
		{
			get { return GetProperty(LowerLimitColorProperty); }
			set { SetProperty(LowerLimitColorProperty, value); }
		}

		/// <summary>
		/// The three statistics addresses are effective only while UseStatistics is on and the
		/// channel is not a string; changes to UseStatistics re-raise notices on all three.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> MinAddressProperty = RegisterProperty<AddressInfo>(c => c.MinAddress, RelationshipTypes.Child);
		public AddressInfo MinAddress
		{
			get { return GetProperty(MinAddressProperty); }
			set { SetProperty(MinAddressProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> MaxAddressProperty = RegisterProperty<AddressInfo>(c => c.MaxAddress, RelationshipTypes.Child);
		public AddressInfo MaxAddress
		{
			get { return GetProperty(MaxAddressProperty); }
			set { SetProperty(MaxAddressProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> AvgAddressProperty = RegisterProperty<AddressInfo>(c => c.AvgAddress, RelationshipTypes.Child);
		public AddressInfo AvgAddress
		{
			get { return GetProperty(AvgAddressProperty); }
			set { SetProperty(AvgAddressProperty, value); }
		}


		/// <summary>
		/// Governs whether the gain and offset addresses are required; PropertyHasChanged clears it
		/// whenever IsDisplayDataType is switched on.
		/// </summary>
		public static readonly PropertyInfo<bool> UseCalculateProperty = RegisterProperty<bool>(c => c.UseCalculate);
		public bool UseCalculate
		{
			get { return GetProperty(UseCalculateProperty); }
			set { SetProperty(UseCalculateProperty, value); }
		}

		public static readonly PropertyInfo<NumericCharDataType> DisplayDataTypeProperty = RegisterProperty<NumericCharDataType>(c => c.DisplayDataType);
		public NumericCharDataType DisplayDataType
		{
			get { return GetProperty(DisplayDataTypeProperty); }
			set { SetProperty(DisplayDataTypeProperty, value); }
		}


		/// <summary>
		/// Constant uses ZoomGainConstant, Variable requires ZoomGainAddress to have an
		/// abbreviation while UseCalculate is on.
		/// </summary>
		public static readonly PropertyInfo<NumericCharValueType> ZoomGainValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.ZoomGainValueType);
		public NumericCharValueType ZoomGainValueType
		{
			get { return GetProperty(ZoomGainValueTypeProperty); }
			set { SetProperty(ZoomGainValueTypeProperty, value); }
		}

		public static readonly PropertyInfo<double> ZoomGainConstantProperty = RegisterProperty<double>(c => c.ZoomGainConstant);
		public double ZoomGainConstant
		{
			get { return GetProperty(ZoomGainConstantProperty); }
			set { SetProperty(ZoomGainConstantProperty, value); }
		}

		/// <summary>
		/// The setter is private, so only Child_Create and Child_Fetch replace this child; callers
		/// edit the existing AddressInfo instead, and OnChildChanged turns those edits into notices
		/// on this property.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> ZoomGainAddressProperty = RegisterProperty<AddressInfo>(c => c.ZoomGainAddress, RelationshipTypes.Child);
		public AddressInfo ZoomGainAddress
		{
			get { return GetProperty(ZoomGainAddressProperty); }
			private set { SetProperty(ZoomGainAddressProperty, value); }
		}


		public static readonly PropertyInfo<NumericCharValueType> ZoomOffsetValueTypeProperty = RegisterProperty<NumericCharValueType>(c => c.ZoomOffsetValueType);
		public NumericCharValueType ZoomOffsetValueType
		{
			get { return GetProperty(ZoomOffsetValueTypeProperty); }
			set { SetProperty(ZoomOffsetValueTypeProperty, value); }
		}

		public static readonly PropertyInfo<double> ZoomOffsetConstantProperty = RegisterProperty<double>(c => c.ZoomOffsetConstant);
		public double ZoomOffsetConstant
		{
			get { return GetProperty(ZoomOffsetConstantProperty); }
			set { SetProperty(ZoomOffsetConstantProperty, value); }
		}

		public static readonly PropertyInfo<AddressInfo> ZoomOffsetAddressProperty = RegisterProperty<AddressInfo>(c => c.ZoomOffsetAddress, RelationshipTypes.Child);
		public AddressInfo ZoomOffsetAddress
		{
			get { return GetProperty(ZoomOffsetAddressProperty); }
			private set { SetProperty(ZoomOffsetAddressProperty, value); }
		}
		#endregion

		#region NumericUpDown
		/// <summary>
		/// Setting this to true forces UseCalculate to false in PropertyHasChanged.
		/// </summary>
		public static readonly PropertyInfo<bool> IsDisplayDataTypeProperty = RegisterProperty<bool>(c => c.IsDisplayDataType);
		public bool IsDisplayDataType
		{
			get { return GetProperty(IsDisplayDataTypeProperty); }
			set { SetProperty(IsDisplayDataTypeProperty, value); }
		}

		/// <summary>
		/// Digit count paired with DisplayDataType; PropertyHasChanged lowers it to the cap of the
		/// chosen display type, for example 16 for Binary16 or 8 for Hex32.
		/// </summary>
		public static readonly PropertyInfo<int> IntgerValueProperty = RegisterProperty<int>(c => c.IntgerValue);
		public int IntgerValue
		{
			get { return GetProperty(IntgerValueProperty); }
			set { SetProperty(IntgerValueProperty, value); }
		}

		public static readonly PropertyInfo<double> DoubleUpDownMaximumProperty = RegisterProperty<double>(c => c.DoubleUpDownMaximum);

		/// <summary>
		/// Computed on every read from GetDefaultMax of the current DataType rather than from the
		/// registered field, so an Int16 channel yields 32767 and a type with no case yields 0.
		/// </summary>
		public double DoubleUpDownMaximum
		{
			get { return GetDefaultMax(DataType); }
		}

		public static readonly PropertyInfo<double> DoubleUpDownMinimumProperty = RegisterProperty<double>(c => c.DoubleUpDownMinimum);

		/// <summary>
		/// Computed the same way from GetDefaultMin; an Int16 channel yields -32768.
		/// </summary>
		public double DoubleUpDownMinimum
		{
			get { return GetDefaultMin(DataType); }
		}
		#endregion

		#region Implementation of ISimpleHistoryDataChannelModel

        /// <summary>
        /// Explicit interface members expose the concrete AddressInfo children as IWritableAddress,
        /// returning the same instances held in the registered properties.
        /// </summary>
        IWritableAddress ISimpleHistoryDataChannelModel.MinAddress
        {
            get { return MinAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MaxAddress
        {
            get { return MaxAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.AvgAddress
        {
            get { return AvgAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.ZoomGainAddress
        {
			get { return ZoomGainAddress; }
        }
        
        IWritableAddress ISimpleHistoryDataChannelModel.ZoomOffsetAddress
        {
			get { return ZoomOffsetAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MinValueAddress
        {
            get { return MinValueAddress; }
        }

        IWritableAddress ISimpleHistoryDataChannelModel.MaxValueAddress
        {
            get { return MaxValueAddress; }
        }

        #endregion

		#region Overrides of ReadWriteChannelModel

		/// <summary>
		/// Registers the rules for the address and limit properties after the base rules; the
		/// Dependency entries make CSLA rerun the address rules when the switches they read change.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			// Gain and offset addresses depend on both UseCalculate and their own value type,
			// matching the conditions inside their lambda rules.
			BusinessRules.AddRule(new Dependency(UseCalculateProperty, ZoomGainAddressProperty));
			BusinessRules.AddRule(new Dependency(ZoomGainValueTypeProperty, ZoomGainAddressProperty));
			BusinessRules.AddRule(new Dependency(UseCalculateProperty, ZoomOffsetAddressProperty));
			BusinessRules.AddRule(new Dependency(ZoomOffsetValueTypeProperty, ZoomOffsetAddressProperty));

			BusinessRules.AddRule(new Dependency(UseStatisticsProperty, MinAddressProperty));
			BusinessRules.AddRule(new Dependency(UseStatisticsProperty, MaxAddressProperty));
			BusinessRules.AddRule(new Dependency(UseStatisticsProperty, AvgAddressProperty));

			// Each statistics address gets a CheckAddressValidRule that also receives
			// UseStatisticsProperty as an extra input.
			BusinessRules.AddRule(new CheckAddressValidRule(MinAddressProperty, new IPropertyInfo[] { UseStatisticsProperty }));
			BusinessRules.AddRule(new CheckAddressValidRule(MaxAddressProperty, new IPropertyInfo[] { UseStatisticsProperty }));
			BusinessRules.AddRule(new CheckAddressValidRule(AvgAddressProperty, new IPropertyInfo[] { UseStatisticsProperty }));

			AddZoomGainAddressRule();
			AddZoomOffsetAddressRule();
			AddMinValueAddressRule();
			AddMaxValueAddressRule();
			// Only the upper-limit constant gets the comparison rule here; PropertyHasChanged
			// forwards MinValueConstant changes to MaxValueConstant, so edits to either bound
			// re-run this one rule.
			AddMaxValueConstantRule();
		}
		void AddMinValueConstantRule()
		{
			Lambda lambda = new Lambda(MinValueConstantProperty,
									   t =>
										   {
											   var thisModel = t.Target as SimpleHistoryDataChannelInfo;
											   if (thisModel.DataType != DataType.String && thisModel.MinValueType == NumericCharValueType.Constant && thisModel.MaxValueType == NumericCharValueType.Constant &&
												   thisModel.MinValueConstant >= thisModel.MaxValueConstant)
											   {
												   t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
											   }
										   });

			BusinessRules.AddRule(lambda);
		}
		/// <summary>
		/// Adds an error to MaxValueConstant when the channel is not a string, both limit types are
		/// Constant and the lower constant is not below the upper; for example lower 100 and upper
		/// 100 fail, lower 0 and upper 100 pass.
		/// </summary>
		void AddMaxValueConstantRule()
		{
			Lambda lambda = new Lambda(MaxValueConstantProperty,
									   t =>
									   {
										   var thisModel = t.Target as SimpleHistoryDataChannelInfo;
										   if (thisModel.DataType != DataType.String && thisModel.MinValueType == NumericCharValueType.Constant && thisModel.MaxValueType == NumericCharValueType.Constant &&
											   thisModel.MinValueConstant >= thisModel.MaxValueConstant)
										   {
											   t.AddErrorResult(NumericCharNumberFormatChecker.GetMaxThanMinError());
										   }
									   });

			BusinessRules.AddRule(lambda);
		}
		/// <summary>
		/// Requires an offset address reference when UseCalculate is on and the offset is Variable;
		/// the address object is read without a null check, so ZoomOffsetAddress must be set before
		/// rules run.
		/// </summary>
		void AddZoomOffsetAddressRule()
		{
			Lambda lambda = new Lambda(ZoomOffsetAddressProperty,
									   t =>
									   {
										   var thisModel = (SimpleHistoryDataChannelInfo)t.Target;
										   if (thisModel.UseCalculate == true && thisModel.ZoomOffsetValueType == NumericCharValueType.Variable && string.IsNullOrEmpty(thisModel.ZoomOffsetAddress.Abbreviation))
										   {
											   t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
										   }
									   });


			BusinessRules.AddRule(lambda);
		}
		/// <summary>
		/// Same check as the offset rule, applied to the gain address and gain value type.
		/// </summary>
		void AddZoomGainAddressRule()
		{
			Lambda lambda = new Lambda(ZoomGainAddressProperty,
									   t =>
									   {
										   var thisModel = (SimpleHistoryDataChannelInfo)t.Target;
										   if (thisModel.UseCalculate == true && thisModel.ZoomGainValueType == NumericCharValueType.Variable && string.IsNullOrEmpty(thisModel.ZoomGainAddress.Abbreviation))
										   {
											   t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
										   }
									   });


			BusinessRules.AddRule(lambda);
		}
		/// <summary>
		/// Requires a lower-limit address reference when the channel is not a string and
		/// MinValueType is Variable; unlike the zoom rules it does not depend on UseCalculate, and
		/// it reads MinValueAddress without a null check.
		/// </summary>
		void AddMinValueAddressRule()
		{
			Lambda lambda = new Lambda(MinValueAddressProperty,
									   t =>
									   {
										   var thisModel = (SimpleHistoryDataChannelInfo)t.Target;
										   if (thisModel.DataType != DataType.String && thisModel.MinValueType == NumericCharValueType.Variable &&
											   string.IsNullOrEmpty(thisModel.MinValueAddress.Abbreviation))
										   {
											   t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
										   }
									   });


			BusinessRules.AddRule(lambda);
		}
		/// <summary>
		/// Mirror of the lower-limit address rule for MaxValueType and MaxValueAddress.
		/// </summary>
		void AddMaxValueAddressRule()
		{
			Lambda lambda = new Lambda(MaxValueAddressProperty,
									   t =>
									   {
										   var thisModel = (SimpleHistoryDataChannelInfo)t.Target;
										   if (thisModel.DataType != DataType.String && thisModel.MaxValueType == NumericCharValueType.Variable &&
											   string.IsNullOrEmpty(thisModel.MaxValueAddress.Abbreviation))
										   {
											   t.AddErrorResult(AddressChecker.GetAddressReferenceIsRequired());
										   }
									   });


			BusinessRules.AddRule(lambda);
		}

		/// <summary>
		/// Re-raises change notices on properties whose rules read the changed one, applies side
		/// effects of the display switches, and always ends with the base call so the original
		/// property is still processed.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			// A separate if rather than part of the chain below, so a MinValueConstant change is
			// forwarded and then still reaches the base call at the end.
			if (property == MinValueConstantProperty)
			{
				PropertyHasChanged(MaxValueConstantProperty);
			}
			if (property == UseStatisticsProperty)
			{
				// Each forwarded call re-enters this override with an address property that
				// matches no branch, so it goes straight to the base and cannot loop.
				PropertyHasChanged(MinAddressProperty);
				PropertyHasChanged(MaxAddressProperty);
				PropertyHasChanged(AvgAddressProperty);
			}
			else if (property == UseCalculateProperty || property == ZoomGainValueTypeProperty || property == ZoomOffsetValueTypeProperty)
			{
				PropertyHasChanged(ZoomOffsetAddressProperty);
				PropertyHasChanged(ZoomGainAddressProperty);
			}
			else if (property == IsDisplayDataTypeProperty)
			{
				// Setting UseCalculate from here goes through SetProperty, which can raise its own
				// change for UseCalculate and so refresh the gain and offset address rules.
				if (IsDisplayDataType)
				{
					UseCalculate = false;
				}
			}
			else if (property == DisplayDataTypeProperty)
			{
				// Only lowers IntgerValue, never raises it, and leaves other display types
				// untouched; for example a value of 12 becomes 4 when Hex16 is chosen and stays 12
				// for Binary32.
				switch (DisplayDataType)
				{
					case NumericCharDataType.Binary16:
						if (IntgerValue > 16)
						{
							IntgerValue = 16;
						}
						break;

					case NumericCharDataType.Binary32:
						if (IntgerValue > 32)
						{
							IntgerValue = 32;
						}
						break;
					case NumericCharDataType.Hex16:
						if (IntgerValue > 4)
						{
							IntgerValue = 4;
						}
						break;

					case NumericCharDataType.Hex32:
						if (IntgerValue > 8)
						{
							IntgerValue = 8;
						}
						break;
				}
			}

			base.PropertyHasChanged(property);
		}

		/// <summary>
		/// Turns edits inside an address child into a change notice on the owning property so that
		/// address's rules run again; the base call runs last in every case.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			if (e.ChildObject != null && e.PropertyChangedArgs != null)
			{
				// Only edits to Abbreviation, Id, AddressType, or an empty property name (the
				// standard signal that all properties changed) are forwarded.
				if (e.PropertyChangedArgs.PropertyName == "Abbreviation" || e.PropertyChangedArgs.PropertyName == "Id" ||
					e.PropertyChangedArgs.PropertyName == "AddressType" || e.PropertyChangedArgs.PropertyName == string.Empty)
				{
					// Compared by reference against each address in turn, with no else, so a child
					// held by two properties notifies both.
					if (e.ChildObject == MinAddress) PropertyHasChanged(MinAddressProperty);
					if (e.ChildObject == MaxAddress) PropertyHasChanged(MaxAddressProperty);
					if (e.ChildObject == AvgAddress) PropertyHasChanged(AvgAddressProperty);
					if (e.ChildObject == ZoomGainAddress) PropertyHasChanged(ZoomGainAddressProperty);
					if (e.ChildObject == ZoomOffsetAddress) PropertyHasChanged(ZoomOffsetAddressProperty);
					if (e.ChildObject == MinValueAddress) PropertyHasChanged(MinValueAddressProperty);
					if (e.ChildObject == MaxValueAddress) PropertyHasChanged(MaxValueAddressProperty);
				}
			}

			base.OnChildChanged(e);
		}

		/// <summary>
		/// Registers the statistics and zoom addresses as address references, each tied to the
		/// switch properties that decide whether the reference is in use.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);

			referenceRelations.Add(new ReferenceRelationInfo(MinAddressProperty, UseStatisticsProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(MaxAddressProperty, UseStatisticsProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(AvgAddressProperty, UseStatisticsProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(ZoomGainAddressProperty, new IPropertyInfo[] { UseCalculateProperty, ZoomGainValueTypeProperty }, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(ZoomOffsetAddressProperty, new IPropertyInfo[] { UseCalculateProperty, ZoomOffsetValueTypeProperty }, ReferenceTypes.Address));
		}

		/// <summary>
		/// Answers per property whether it currently applies: statistics addresses need a
		/// non-string type with UseStatistics on; zoom addresses need an integer type, UseCalculate
		/// on and a Variable value type; anything else defers to the base.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == MinAddressProperty ||
				property == MaxAddressProperty ||
				property == AvgAddressProperty)
			{
				return DataType != DataType.String && UseStatistics;
			}
			if (property == ZoomGainAddressProperty)
			{
				// Only Int16, UInt16, Int32 and UInt32 channels can use gain and offset addresses;
				// a Double channel with UseCalculate on still gets false.
				if (DataType == DataType.Int32 || DataType == DataType.UInt32 || DataType == DataType.Int16 || DataType == DataType.UInt16)
				{
					if (UseCalculate)
					{
						return ZoomGainValueType == NumericCharValueType.Variable;
					}
				}
				return false;
			}
			if (property == ZoomOffsetAddressProperty)
			{
				if (DataType == DataType.Int32 || DataType == DataType.UInt32 || DataType == DataType.Int16 || DataType == DataType.UInt16)
				{
					if (UseCalculate)
					{
						return ZoomOffsetValueType == NumericCharValueType.Variable;
					}
				}
				return false;
			}
			return base.IsPropertyEffective(property);
		}
		#endregion

        /// <summary>
        /// Private so instances come only from the data portal calls in CreateAsChild and
        /// FetchAsChild.
        /// </summary>
        private SimpleHistoryDataChannelInfo()
        {
            /* Require use of factory method */
        }

        #region Child Create

        /// <summary>
        /// Goes through the data portal, which calls Child_Create with the same three arguments.
        /// </summary>
        public static SimpleHistoryDataChannelInfo CreateAsChild(int channelId, DataType dataType, string channelAddress)
        {
            return DataPortal.CreateChild<SimpleHistoryDataChannelInfo>(channelId, dataType, channelAddress);
        }

        /// <summary>
        /// Builds a new channel: every address child is created so the lambda rules can read
        /// Abbreviation, value types start as Constant, and the limits start at the data type's
        /// full default range.
        /// </summary>
        [UsedImplicitly, System.Reflection.Obfuscation]
        private void Child_Create(int channelId,DataType dataType, string channelAddress)
        {
            using (BypassPropertyChecks)
            {
                ChannelId = channelId;
                DataType = dataType;
                ChannelAddress = channelAddress;

				// Statistics and zoom addresses start as word addresses from
				// AddressInfoDto.GetWordAddress.
				MinAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				MaxAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				AvgAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

				ZoomGainValueType = NumericCharValueType.Constant;
				ZoomGainAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

				ZoomOffsetValueType = NumericCharValueType.Constant;
				ZoomOffsetAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

				DisplayDataType = NumericCharDataType.Binary16;
				// A value of 4 falls within the Binary16 cap of 16 set on the line above.
				IntgerValue = 4;

                MinValueAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				MaxValueAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());

                // Limit addresses take the channel's data type and have DataTypeIsEnabled cleared
                // so that type stays bound to the channel.
                MinValueAddress.DataType = dataType;
                MaxValueAddress.DataType = dataType;

                MinValueAddress. DataTypeIsEnabled = false;
				MaxValueAddress.DataTypeIsEnabled = false;

                // An Int16 channel starts with limits -32768 and 32767, which pass the upper-limit
                // comparison rule; a type with no case in either method starts at 0 and 0.
                MinValueConstant = GetDefaultMin(dataType);
                MaxValueConstant = GetDefaultMax(dataType);
            }

            // Called after the bypass block closes, so the parameterless Child_Create sees the
            // fully initialized state.
            Child_Create();
        }

		/// <summary>
		/// Goes through the data portal, which calls Child_Fetch with the transfer object.
		/// </summary>
		public static SimpleHistoryDataChannelInfo FetchAsChild(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
        {
            return DataPortal.FetchChild<SimpleHistoryDataChannelInfo>(simpleHistoryDataChannelInfoDto);
        }

		/// <summary>
		/// Loads a stored channel, filling defaults for missing parts; it can modify the passed
		/// transfer object, both for legacy versions and for the limit addresses' data type.
		/// </summary>
		[UsedImplicitly, System.Reflection.Obfuscation]
		private void Child_Fetch(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
        {
			// Transfer objects below version 1 get Hex32 display, IsDisplayDataType off and 4
			// digits before anything is copied; Save always writes version 2.
			if (simpleHistoryDataChannelInfoDto.Version < 1)
			{
				simpleHistoryDataChannelInfoDto.DisplayDataType = NumericCharDataTypeDto.Hex32;
				simpleHistoryDataChannelInfoDto.IsDisplayDataType = false;
				simpleHistoryDataChannelInfoDto.IntgerValue = 4;
			}

            // DataType is assigned before the limit addresses because their transfer objects are
            // stamped with DataType.ToDto below.
            using (BypassPropertyChecks)
			{
				ChannelId = simpleHistoryDataChannelInfoDto.ChannelId;
				DataType = simpleHistoryDataChannelInfoDto.DataType.FromDto();
				ChannelAddress = simpleHistoryDataChannelInfoDto.ChannelAddress;

				UseStatistics = simpleHistoryDataChannelInfoDto.UseStatistics;
				// A missing statistics address in the transfer object gets a word address, as in
				// Child_Create, since the address rules read its Abbreviation.
				if (simpleHistoryDataChannelInfoDto.MinAddress != null)
				{
					MinAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.MinAddress);
				}
				else
				{
					MinAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				}
				if (simpleHistoryDataChannelInfoDto.MaxAddress != null)
				{
					MaxAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.MaxAddress);
				}
				else
				{
					MaxAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				}
				if (simpleHistoryDataChannelInfoDto.AvgAddress != null)
				{
					AvgAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.AvgAddress);
				}
				else
				{
					AvgAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
				}

				if (simpleHistoryDataChannelInfoDto.MinValueAddress != null)
				{
					// The stored data type of the limit address is overwritten with the channel's
					// own type before it is loaded.
					simpleHistoryDataChannelInfoDto.MinValueAddress.DataType = DataType.ToDto();
					MinValueAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.MinValueAddress);
				}
				else
				{
					// A missing limit address is created with CreateAsChild, not as a word address
					// like the statistics addresses.
					MinValueAddress = AddressInfo.CreateAsChild();
				}
				// Runs on both branches, so a loaded or new lower-limit address always has its
				// data type locked.
				MinValueAddress.DataTypeIsEnabled = false;

				if (simpleHistoryDataChannelInfoDto.MaxValueAddress != null)
				{
					simpleHistoryDataChannelInfoDto.MaxValueAddress.DataType = DataType.ToDto();
					MaxValueAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.MaxValueAddress);
				}
				else
				{
					MaxValueAddress = AddressInfo.CreateAsChild();
				}
				MaxValueAddress.DataTypeIsEnabled = false;

				IsLowerLowerLimit = simpleHistoryDataChannelInfoDto.IsLowerLowerLimit;
				IsExceedUpperLimit = simpleHistoryDataChannelInfoDto.IsExceedUpperLimit;

				MinValueType = simpleHistoryDataChannelInfoDto.MinValueType.FromDto();
				MaxValueType = simpleHistoryDataChannelInfoDto.MaxValueType.FromDto();
				LowerLimitColor = simpleHistoryDataChannelInfoDto.LowerLimitColor ?? "Blue";
				UpperLimitColor = simpleHistoryDataChannelInfoDto.UpperLimitColor ?? "Red";
				MinValueConstant = simpleHistoryDataChannelInfoDto.MinValueConstant;
				MaxValueConstant = simpleHistoryDataChannelInfoDto.MaxValueConstant;
				// Equal stored limits are treated as unset and replaced by the defaults; an Int16
				// channel stored with 0 and 0 is loaded with -32768 and 32767.
				if (MinValueConstant == MaxValueConstant)
				{
					MinValueConstant = GetDefaultMin(DataType);
					MaxValueConstant = GetDefaultMax(DataType);
				}

				UseCalculate = simpleHistoryDataChannelInfoDto.UseCalculate;
				DisplayDataType = simpleHistoryDataChannelInfoDto.DisplayDataType.FromDto();
				ZoomGainValueType = simpleHistoryDataChannelInfoDto.ZoomGainValueType.FromDto();
				ZoomGainConstant = simpleHistoryDataChannelInfoDto.ZoomGainConstant;
				// If no gain address is stored, a new empty address is created, since the gain
				// address rule reads its Abbreviation.
				if (simpleHistoryDataChannelInfoDto.ZoomGainAddress != null)
				{
					ZoomGainAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.ZoomGainAddress);
				}
				else
				{
					ZoomGainAddress = AddressInfo.CreateAsChild();
				}
				ZoomOffsetValueType = simpleHistoryDataChannelInfoDto.ZoomOffsetValueType.FromDto();
				ZoomOffsetConstant = simpleHistoryDataChannelInfoDto.ZoomOffsetConstant;
				if (simpleHistoryDataChannelInfoDto.ZoomOffsetAddress != null)
				{
					ZoomOffsetAddress = AddressInfo.FetchAsChild(simpleHistoryDataChannelInfoDto.ZoomOffsetAddress);
				}
				else
				{
					ZoomOffsetAddress = AddressInfo.CreateAsChild();
				}

				IsDisplayDataType = simpleHistoryDataChannelInfoDto.IsDisplayDataType;
				IntgerValue = simpleHistoryDataChannelInfoDto.IntgerValue;
			}
        }

        #endregion

		#region Save

		/// <summary>
		/// Writes every value into the given transfer object, reusing its existing address objects
		/// and creating new AddressInfoDto instances only where a slot is null.
		/// </summary>
		public void Save(SimpleHistoryDataChannelInfoDto simpleHistoryDataChannelInfoDto)
		{
			// A null target throws ArgumentNullException instead of being replaced, so callers
			// must supply the object to fill.
			if (simpleHistoryDataChannelInfoDto == null) throw new ArgumentNullException("simpleHistoryDataChannelInfoDto");

			simpleHistoryDataChannelInfoDto.ChannelId = ChannelId;
			simpleHistoryDataChannelInfoDto.DataType = DataType.ToDto();
			simpleHistoryDataChannelInfoDto.ChannelAddress = ChannelAddress;

			simpleHistoryDataChannelInfoDto.UseStatistics = UseStatistics;

			simpleHistoryDataChannelInfoDto.IsExceedUpperLimit = IsExceedUpperLimit;
			simpleHistoryDataChannelInfoDto.IsLowerLowerLimit = IsLowerLowerLimit;
			simpleHistoryDataChannelInfoDto.UpperLimitColor = UpperLimitColor;
			simpleHistoryDataChannelInfoDto.LowerLimitColor = LowerLimitColor;

			// An address that is null on the model leaves the matching slot in the transfer object
			// as it was.
			if (MinValueAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.MinValueAddress == null)
				{
					simpleHistoryDataChannelInfoDto.MinValueAddress = new AddressInfoDto();
				}
				MinValueAddress.Save(simpleHistoryDataChannelInfoDto.MinValueAddress);
			}

			if (MaxValueAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.MaxValueAddress == null)
				{
					simpleHistoryDataChannelInfoDto.MaxValueAddress = new AddressInfoDto();
				}
				MaxValueAddress.Save(simpleHistoryDataChannelInfoDto.MaxValueAddress);
			}
			
			if (MinAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.MinAddress == null)
				{
					simpleHistoryDataChannelInfoDto.MinAddress = new AddressInfoDto();
				}

				MinAddress.Save(simpleHistoryDataChannelInfoDto.MinAddress);
			}

			if (MaxAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.MaxAddress == null)
				{
					simpleHistoryDataChannelInfoDto.MaxAddress = new AddressInfoDto();
				}

				MaxAddress.Save(simpleHistoryDataChannelInfoDto.MaxAddress);
			}

			if (AvgAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.AvgAddress == null)
				{
					simpleHistoryDataChannelInfoDto.AvgAddress = new AddressInfoDto();
				}

				AvgAddress.Save(simpleHistoryDataChannelInfoDto.AvgAddress);
			}


			simpleHistoryDataChannelInfoDto.UseCalculate = UseCalculate;
			simpleHistoryDataChannelInfoDto.DisplayDataType = DisplayDataType.ToDto();
			simpleHistoryDataChannelInfoDto.ZoomGainValueType = ZoomGainValueType.ToDto();
			simpleHistoryDataChannelInfoDto.ZoomGainConstant = ZoomGainConstant;

			simpleHistoryDataChannelInfoDto.MinValueType = MinValueType.ToDto();
			simpleHistoryDataChannelInfoDto.MaxValueType = MaxValueType.ToDto();
			simpleHistoryDataChannelInfoDto.MinValueConstant = MinValueConstant;
			simpleHistoryDataChannelInfoDto.MaxValueConstant = MaxValueConstant;

			if (ZoomGainAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.ZoomGainAddress == null)
				{
					simpleHistoryDataChannelInfoDto.ZoomGainAddress = new AddressInfoDto();
				}

				ZoomGainAddress.Save(simpleHistoryDataChannelInfoDto.ZoomGainAddress);
			}

			simpleHistoryDataChannelInfoDto.ZoomOffsetValueType = ZoomOffsetValueType.ToDto();
			simpleHistoryDataChannelInfoDto.ZoomOffsetConstant = ZoomOffsetConstant;

			if (ZoomOffsetAddress != null)
			{
				if (simpleHistoryDataChannelInfoDto.ZoomOffsetAddress == null)
				{
					simpleHistoryDataChannelInfoDto.ZoomOffsetAddress = new AddressInfoDto();
				}

				ZoomOffsetAddress.Save(simpleHistoryDataChannelInfoDto.ZoomOffsetAddress);
			}
			simpleHistoryDataChannelInfoDto.IsDisplayDataType = IsDisplayDataType;
			simpleHistoryDataChannelInfoDto.IntgerValue = IntgerValue;

			// Marks the object with version 2; Child_Fetch applies legacy defaults only when the
			// version is below 1.
			simpleHistoryDataChannelInfoDto.Version = 2;
		}

		#endregion

		#region Override of ReadWriteChannelModel

		//获取当前区的默认最大值
		public double GetDefaultMax(DataType dataType)
		{
			// Returns the default upper bound for a data type through a switch; types without a
			// case, such as String, return 0. For example UInt16 gives 65535 and Int32 gives
			// 2147483647.
			double defaultValue = 0;
			switch (dataType)
			{
			case DataType.Byte:
				defaultValue = 9999.0;
				break;
			case DataType.Double:
				defaultValue = 99999999.0;
				break;
			case DataType.Int16:
				defaultValue = 32767.0;
				break;
			case DataType.UInt16:
				defaultValue = 65535.0;
				break;
			case DataType.Int32:
				defaultValue = 2147483647.0;
				break;
			case DataType.UInt32:
				defaultValue = 4294967295.0;
				break;
			case DataType.LongWord:
				defaultValue = 65535.0;
				break;
			case DataType.LongDWord:
				defaultValue = 4294967295.0;
				break;
			case DataType.LongInt16:
				defaultValue = 65535.0;
				break;
			case DataType.LongInt32:
				defaultValue = 4294967295.0;
				break;
			case DataType.Float:
				defaultValue = 1000000000.0;
				break;
			case DataType.Dint:
				defaultValue = 1000000000.0;
				break;
            case DataType.Real:
                defaultValue = 1000000000.0;
                break;
            case DataType.LReal:
                defaultValue = 1000000000.0;
                break;
			}

			return  defaultValue;
		}

		//获取当前区的默认最小值
		public double GetDefaultMin(DataType dataType)
		{
			// Returns the default lower bound for a data type in the same way, with 0 for types
			// without a case; signed Int16 and Int32 give their type minimums, -32768 and
			// -2147483648.
			double defaultValue = 0;
			switch (dataType)
			{
				case DataType.Byte:
					defaultValue = 0.0;
					break;
				case DataType.Double:
					defaultValue = 0.0;
					break;
				case DataType.Int16:
					defaultValue = -32768.0;
					break;
				case DataType.UInt16:
					defaultValue =  0.0;
					break;
				case DataType.Int32:
					defaultValue = -2147483648.0;
					break;
				case DataType.UInt32:
					defaultValue =  0.0;
					break;
				case DataType.LongWord:
					defaultValue =  0.0;
					break;
				case DataType.LongDWord:
					defaultValue =  0;
					break;
				case DataType.LongInt16:
					defaultValue =  0.0;
					break;
				case DataType.LongInt32:
					defaultValue =  0;
					break;
				case DataType.Float:
					defaultValue = -1000000000.0;
					break;
				case DataType.Dint:
					defaultValue = -1000000000.0;
					break;
                case DataType.Real:
                    defaultValue = 0.0;
                    break;
                case DataType.LReal:
                    defaultValue = -1000000000.0;
                    break;
			}

			return defaultValue;
		}

		#endregion

	}
}
