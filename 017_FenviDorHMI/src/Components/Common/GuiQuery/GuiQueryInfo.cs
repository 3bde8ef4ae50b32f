/*
 * Wraps a stored GuiQueryData record as an editable CSLA business object holding a query's on/off
 * switch, its search type and the device addresses that type needs. Load copies the record in and
 * builds each address child through the resolver, with rules bypassed. Which addresses it builds,
 * and with what data-type case, depends on UseQuery and QureyType. After loading, two property
 * rules keep the address set in step with edits. Switching the query off or leaving a type caches
 * the dropped addresses in the _pre fields and clears them; switching back restores the cached
 * ones or builds defaults. Load must run before such edits, since the rules read the services it
 * sets.
 */
using System;
using Csla;
using Csla.Rules;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Common.GuiQuery
{
	/// <summary>
	/// DataModelBase pairs this object with its GuiQueryData record, which Load assigns to Data.
	/// </summary>
	public class GuiQueryInfo : DataModelBase<GuiQueryInfo, GuiQueryData>, IGuiQuery
	{
		public static readonly PropertyInfo<bool> UseQueryProperty = RegisterProperty<bool>(c => c.UseQuery);
		public static readonly PropertyInfo<SearchType> QureyTypeProperty = RegisterProperty<SearchType>(c => c.QureyType);
		/// <summary>
		/// The address properties are registered as child relationships, so edits made inside an
		/// address reach OnChildChanged below.
		/// </summary>
		public static readonly PropertyInfo<NewAddressInfo> TriggerAddressProperty = RegisterProperty<NewAddressInfo>(c => c.TriggerAddress, RelationshipTypes.Child);
		public static readonly PropertyInfo<NewAddressInfo> ControlAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);
		public static readonly PropertyInfo<NewAddressInfo> SearchAddressProperty = RegisterProperty<NewAddressInfo>(c => c.SearchAddress, RelationshipTypes.Child);
		public static readonly PropertyInfo<NewAddressInfo> KeywordSearchAddressProperty = RegisterProperty<NewAddressInfo>(c => c.KeywordSearchAddress, RelationshipTypes.Child);
		public static readonly PropertyInfo<NewAddressInfo> SearchExtensionAddressProperty = RegisterProperty<NewAddressInfo>(c => c.SearchExtensionAddress, RelationshipTypes.Child);
		public static readonly PropertyInfo<NewAddressInfo> ParameterAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ParameterAddress, RelationshipTypes.Child);
		/// <summary>
		/// Supplies a new NewAddressInfo each time an address is built, both in Load and in the two
		/// rules.
		/// </summary>
		private readonly IDependencyResolver _resolver;
		/// <summary>
		/// The _pre fields cache addresses the rules remove, so turning the query or a type back on
		/// restores what was there rather than a fresh default. ControlAddress has no such cache,
		/// and neither rule touches it.
		/// </summary>
		private NewAddressInfo _preTriggerAddress;
		private NewAddressInfo _preSearchAddress;
		private NewAddressInfo _preKeywordSearchAddress;
		private NewAddressInfo _preSearchExtensionAddress;
		private NewAddressInfo _preParameterAddress;

    	/// <summary>
    	/// 事件处理接口
    	/// </summary>
    	public IEventAggregator EventAggregator { get; private set; }

		/// <summary>
		/// 设备相关
		/// </summary>
		public IDeviceService DeviceService { get; private set; }

		/// <summary>
		/// 地址标签
		/// </summary>
		public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Setting this outside Load fires UseQueryRule, which adds or removes the addresses.
        /// </summary>
        public bool UseQuery
		{
			get { return GetProperty(UseQueryProperty); }
			set { SetProperty(UseQueryProperty, value); }
		}
		/// <summary>
		/// Setting this outside Load fires QueryTypeRule.
		/// </summary>
		public SearchType QureyType
		{
			get { return GetProperty(QureyTypeProperty); }
			set { SetProperty(QureyTypeProperty, value); }
		}
		/// <summary>
		/// Built only by Load and only for SearchType.JobDisplay; otherwise it stays null.
		/// </summary>
		public NewAddressInfo ControlAddress
		{
			get { return GetProperty(ControlAddressProperty); }
			set { SetProperty(ControlAddressProperty, value); }
		}
		public NewAddressInfo TriggerAddress
		{
			get { return GetProperty(TriggerAddressProperty); }
			set { SetProperty(TriggerAddressProperty, value); }
		}


        public NewAddressInfo SearchAddress
		{
			get { return GetProperty(SearchAddressProperty); }
			set { SetProperty(SearchAddressProperty, value); }
		}
        public NewAddressInfo KeywordSearchAddress
		{
			get { return GetProperty(KeywordSearchAddressProperty); }
			set { SetProperty(KeywordSearchAddressProperty, value); }
		}
        public NewAddressInfo SearchExtensionAddress
		{
			get { return GetProperty(SearchExtensionAddressProperty); }
			set { SetProperty(SearchExtensionAddressProperty, value); }
		}
        public NewAddressInfo ParameterAddress
		{
			get { return GetProperty(ParameterAddressProperty); }
			set { SetProperty(ParameterAddressProperty, value); }
		}

        /// <summary>
        /// Read-only interface view that returns the same child instances as the public properties.
        /// </summary>
        INewAddress IGuiQuery.ControlAddress
		{
            get { return ControlAddress; }
		}
        INewAddress IGuiQuery.TriggerAddress
		{
            get { return TriggerAddress; }
		}
        INewAddress IGuiQuery.SearchAddress
		{
            get { return SearchAddress; }
		}
        INewAddress IGuiQuery.KeywordSearchAddress
		{
            get { return KeywordSearchAddress; }
		}
        INewAddress IGuiQuery.SearchExtensionAddress
		{
            get { return SearchExtensionAddress; }
		}
        INewAddress IGuiQuery.ParameterAddress
		{
            get { return ParameterAddress; }
		}

        /// <summary>
        /// The services are not set here and stay null until Load, yet both rules read them.
        /// </summary>
        public GuiQueryInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

		public GuiQueryInfo Load(
			[NotNull] GuiQueryData data,
			[NotNull] IEventAggregator eventAggregator,
			[NotNull] IDeviceService deviceService,
			[NotNull] IAddressLabelService addressLabelService
			)
		{
			Data = data ?? throw new ArgumentNullException(nameof(data));
			DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
			AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
			EventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

			// BypassPropertyChecks keeps the assignments below from running UseQueryRule and
			// QueryTypeRule, which would otherwise replace or clear the addresses being loaded
			// from data.
			using (BypassPropertyChecks)
			{
				UseQuery = data.UseQuery;
                QureyType = data.QureyType;

                // With UseQuery false no address is built, so all six address properties stay
                // null.
                if (data.UseQuery)
                {
                    // 当类型为 ID 增加控制地址
                    if (QureyType == SearchType.JobDisplay)
                    {
                        // Both the control and trigger addresses are loaded as local bit
                        // addresses.
                        ControlAddress = _resolver.Resolve<NewAddressInfo>().Load(data.ControlAddress, deviceService, addressLabelService, DataTypeCase.LocalBit, true, true);
                    }

                    // Every enabled query gets a trigger and a search address, whatever its type.
                    TriggerAddress = _resolver.Resolve<NewAddressInfo>().Load(data.TriggerAddress, deviceService, addressLabelService, DataTypeCase.LocalBit, true, true);


                    // 搜索地址和关键字SQL
                    var searchAddressCase = QureyType == SearchType.Keyword || QureyType == SearchType.MultiSearchCondition ? DataTypeCase.LocalString : DataTypeCase.LocalWord;
                    // Keyword and MultiSearchCondition read the search value as a string and every
                    // other type as a word; e.g. Recipe gives LocalWord, while Keyword gives
                    // LocalString.
                    SearchAddress = _resolver.Resolve<NewAddressInfo>().Load(data.SearchAddress, deviceService, addressLabelService, searchAddressCase, true, true);

                    if (QureyType == SearchType.Keyword)
                    {
                        KeywordSearchAddress = _resolver.Resolve<NewAddressInfo>().Load(data.KeywordSearchAddress, deviceService, addressLabelService, DataTypeCase.LocalWord, true, true);
                    }

                    // 当类型为配方子配方时需要子配方名和参数
                    if (QureyType == SearchType.MultiSearchCondition)
                    {
                        // MultiSearchCondition needs two more addresses: this string extension
                        // address and a LocalBits parameter address, which is the only one loaded
                        // with false as its first flag.
                        SearchExtensionAddress = _resolver.Resolve<NewAddressInfo>().Load(data.SearchExtensionAddress, deviceService, addressLabelService, DataTypeCase.LocalString, true, true);

                        // 参数
                        ParameterAddress = _resolver.Resolve<NewAddressInfo>().Load(data.ParameterAddress, deviceService, addressLabelService, DataTypeCase.LocalBits, false, true);
                    }
                }
			}
			
			// Returns the same instance so a caller can resolve and load it in one expression.
			return this;
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// Each rule runs only when its own property changes or on a full CheckRules, per the
			// flags set in its constructor.
			BusinessRules.AddRule(new UseQueryRule());
			BusinessRules.AddRule(new QueryTypeRule());
			// Dependency marks QureyType as affected whenever UseQuery changes.
			BusinessRules.AddRule(new Dependency(UseQueryProperty, QureyTypeProperty));
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			// Only a change to UseWordRegisterAsBit on the keyword address's Raw object is
			// forwarded. The match is by reference, so a Raw belonging to any other address is
			// ignored. The message carries no data, so handlers must read the current state
			// themselves.
			if (e.ChildObject != null)
			{
                // 模糊搜素值改变时. 同步关键字地址和查询值
                if (KeywordSearchAddress?.Raw != null && e.ChildObject == KeywordSearchAddress.Raw && e.PropertyChangedArgs.PropertyName== AddressRawInfo.UseWordRegisterAsBitProperty.Name)
                {
                    EventAggregator.Publish(new KeywordUseWordAsBitChangedMessage());
                }
            }
		}


		#region Rules

		/// <summary>
		/// Runs when UseQuery changes or on CheckRules, but not when another rule lists UseQuery as
		/// affected. It writes the five addresses it lists as affected.
		/// </summary>
		private class UseQueryRule : PropertyRule
		{
			public UseQueryRule() : base(UseQueryProperty)
			{
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(TriggerAddressProperty);
				AffectedProperties.Add(SearchAddressProperty);
				AffectedProperties.Add(KeywordSearchAddressProperty);
				AffectedProperties.Add(SearchExtensionAddressProperty);
				AffectedProperties.Add(ParameterAddressProperty);
			}

			protected override void Execute(RuleContext context)
			{
				GuiQueryInfo target = (GuiQueryInfo)context.Target;

				// Turning on always restores the trigger and search addresses; it restores the
				// keyword address, or the extension and parameter addresses, only for their own
				// type.
				if (target.UseQuery)
				{
					// Each address comes from its cache if one exists, else from a new default.
					// E.g. on the first switch-on after a Load with UseQuery false, every cache is
					// null, so a new bit trigger address is built from AddressData.CreateBit.
					target.AddOutValueAndSyncData(context, TriggerAddressProperty, target._preTriggerAddress??
						target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalBit, true, true));
					// The default search address is built with LocalString whatever the current
					// type.
					target.AddOutValueAndSyncData(context, SearchAddressProperty, target._preSearchAddress??
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalString, true, true));
					if (target.QureyType == SearchType.Keyword)
					{
						target.AddOutValueAndSyncData(context, KeywordSearchAddressProperty, target._preKeywordSearchAddress??
							target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWordAsBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalWord, true, true));
					}

					if (target.QureyType == SearchType.MultiSearchCondition)
					{
						target.AddOutValueAndSyncData(context, SearchExtensionAddressProperty, target._preSearchExtensionAddress??
                            target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalString, true, true));
                        target.AddOutValueAndSyncData(context, ParameterAddressProperty, target._preParameterAddress??
							target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalBits, false, true));
						// 子配方参数地址不能改data-type
						((NewAddressInfo)context.OutputPropertyValues[ParameterAddressProperty]).IsDataTypeEditable = false;
					}
				}
				else
				{
					// Each current value is copied into its cache before being cleared, even when
					// it is null. E.g. switching off while Keyword keeps the keyword address in
					// its cache; switching off while Recipe sets that cache to null.
					target._preTriggerAddress = target.TriggerAddress;
					target.AddOutValueAndSyncData(context, TriggerAddressProperty, null);

					target._preSearchAddress = target.SearchAddress;
					target.AddOutValueAndSyncData(context, SearchAddressProperty, null);

					target._preKeywordSearchAddress = target.KeywordSearchAddress;
					target.AddOutValueAndSyncData(context, KeywordSearchAddressProperty, null);

					target._preSearchExtensionAddress = target.SearchExtensionAddress;
					target.AddOutValueAndSyncData(context, SearchExtensionAddressProperty, null);

					target._preParameterAddress = target.ParameterAddress;
					target.AddOutValueAndSyncData(context, ParameterAddressProperty, null);
				}


			}
		}

		/// <summary>
		/// Runs when QureyType changes or on CheckRules. It adds or removes the type-specific
		/// addresses, then sets the search address's data-type case.
		/// </summary>
		private class QueryTypeRule : PropertyRule
		{
			public QueryTypeRule() : base(QureyTypeProperty)
			{
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(KeywordSearchAddressProperty);
				AffectedProperties.Add(SearchExtensionAddressProperty);
				AffectedProperties.Add(ParameterAddressProperty);
			}

			/// <summary>
			/// Handles the keyword address first, then the extension and parameter pair, and last
			/// the search address, which that final step needs to be non-null.
			/// </summary>
			protected override void Execute(RuleContext context)
			{
				GuiQueryInfo target = (GuiQueryInfo)context.Target;

				// Keyword gets its cached keyword address or a new word-as-bit default.
				if (target.QureyType == SearchType.Keyword)
				{
					target.AddOutValueAndSyncData(context, KeywordSearchAddressProperty, target._preKeywordSearchAddress ??
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWordAsBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalWord, true, true));
					target._preKeywordSearchAddress = target._preKeywordSearchAddress ??
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWordAsBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalWord, true, true);
				}
				else
				{
					// When the current keyword address is null but a cache exists, the cache is
					// put back first, so the next line keeps it instead of overwriting it with
					// null. E.g. current null and cache A leaves cache A and output null.
					if (target.KeywordSearchAddress == null && target._preKeywordSearchAddress != null)
					{
						target.KeywordSearchAddress = target._preKeywordSearchAddress;
					}

					target._preKeywordSearchAddress = target.KeywordSearchAddress;
					target.AddOutValueAndSyncData(context, KeywordSearchAddressProperty, null);
				}
				if (target.QureyType == SearchType.MultiSearchCondition)
				{
					target.AddOutValueAndSyncData(context, SearchExtensionAddressProperty, target._preSearchExtensionAddress ??
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalString, true, true));
					target.AddOutValueAndSyncData(context, ParameterAddressProperty, target._preParameterAddress ??
						target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), target.DeviceService, target.AddressLabelService, DataTypeCase.LocalBits, false, true));
				}
				else
				{
					// The ?? keeps an earlier cache when the current address is null, so passing
					// through a type without these addresses does not lose them.
					target._preSearchExtensionAddress = target.SearchExtensionAddress ?? target._preSearchExtensionAddress;
					target.AddOutValueAndSyncData(context, SearchExtensionAddressProperty, null);

					target._preParameterAddress = target.ParameterAddress ?? target._preParameterAddress;
					target.AddOutValueAndSyncData(context, ParameterAddressProperty, null);
				}

                // With query off the search address is null and there is no data type to set.
                if (target.SearchAddress == null)
                {
                    return;
                }
                //如果类型为配方SQL
                if (target.QureyType == SearchType.Recipe)
                {
                    // Recipe reads the search value as a word, and a ReverseLocalWord data type is
                    // reset to plain Word.
                    target.SearchAddress.DataTypeCase = DataTypeCase.LocalWord;
                    if (target.SearchAddress.DataType == Hmi.DataType.ReverseLocalWord)
                    {
                        target.SearchAddress.DataType = Hmi.DataType.Word;
                    }
                }
                else
                {
                    // Every other type, JobDisplay included, gets LocalString here.
                    target.SearchAddress.DataTypeCase = DataTypeCase.LocalString;
                }
            }
		}

		#endregion
	}
}
