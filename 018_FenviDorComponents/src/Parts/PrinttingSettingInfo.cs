/*
 * Holds a part's data-printing settings as a CSLA child object: a trigger flag with its trigger
 * address, optional header and footer windows with their on/off flags, and three flags for
 * printing max, min and average. CreateAsChild builds it with defaults, FetchAsChild loads it from
 * a PrinttingSettingInfoDto, and Save copies every value back into a DTO. Business rules tie the
 * address and window checks to the flags. OnChildChanged re-runs the address check when the child
 * address's abbreviation changes.
 */
using System;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Model;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 数据打印-设置信息
    /// </summary>
    [Serializable]
    public class PrinttingSettingInfo : XmlModelBase<PrinttingSettingInfo>, IPrinttingSettingModel
    {
        #region 是否触发打印
        /// <summary>
        /// UsePrintting drives the rules on TriggerAddress, HeaderWindow and FooterWindow; see
        /// AddBusinessRules.
        /// </summary>
        public static readonly PropertyInfo<bool> UsePrinttingProperty = RegisterProperty<bool>(c => c.UsePrintting);
        /// <summary>
        /// 是否触发打印
        /// </summary>
        public bool UsePrintting
        {
            get { return GetProperty(UsePrinttingProperty); }
            set { SetProperty(UsePrinttingProperty, value); }
        }
        #endregion
        #region 触发打印地址

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the AddressInfo as a child object.
        /// Its edits raise ChildChanged on this object, which OnChildChanged handles.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerAddressProperty = RegisterProperty<AddressInfo>(c => c.TriggerAddress,
            RelationshipTypes.Child);

        /// <summary>
        /// 触发打印地址
        /// </summary>
        public AddressInfo TriggerAddress
        {
            get { return GetProperty(TriggerAddressProperty); }

            set { SetProperty(TriggerAddressProperty, value); }
        }

        /// <summary>
        /// Explicit interface member that hands out the same child AddressInfo as IWritableAddress
        /// to code that only knows IPrinttingSettingModel.
        /// </summary>
        IWritableAddress IPrinttingSettingModel.TriggerAddress
        {
            get { return TriggerAddress; }
        }
        #endregion
        #region 是否打印页头
        public static readonly PropertyInfo<bool> IsPrintHeaderProperty = RegisterProperty<bool>(c => c.IsPrintHeader);
        /// <summary>
        /// 是否打印页头
        /// </summary>
        public bool IsPrintHeader
        {
            get { return GetProperty(IsPrintHeaderProperty); }
            set { SetProperty(IsPrintHeaderProperty, value); }
        }
        #endregion
        #region 选用页头

        /// <summary>
        /// Guid.Empty means no header window is chosen; Child_Create starts it that way.
        /// </summary>
        public static readonly PropertyInfo<Guid> HeaderWindowProperty = RegisterProperty<Guid>(c => c.HeaderWindow);
        /// <summary>
        /// 选用页头
        /// </summary>
        public Guid HeaderWindow
        {
            get { return GetProperty(HeaderWindowProperty); }
            set { SetProperty(HeaderWindowProperty, value); }
        }

        #endregion
        #region 是否打印页脚
        public static readonly PropertyInfo<bool> IsPrintFooterProperty = RegisterProperty<bool>(c => c.IsPrintFooter);
        /// <summary>
        /// 是否打印页脚
        /// </summary>
        public bool IsPrintFooter
        {
            get { return GetProperty(IsPrintFooterProperty); }
            set { SetProperty(IsPrintFooterProperty, value); }
        }
        #endregion
        #region 选用页脚

        public static readonly PropertyInfo<Guid> FooterWindowProperty = RegisterProperty<Guid>(c => c.FooterWindow);
        /// <summary>
        /// 选用页脚
        /// </summary>
        public Guid FooterWindow
        {
            get
            {
                return GetProperty(FooterWindowProperty);
            }
            set
            {
                SetProperty(FooterWindowProperty, value);
            }
        }

        #endregion

        #region 打印最大值
        /// <summary>
        /// The three statistic flags have no rules attached in this class; they are only copied
        /// between the DTO and this object.
        /// </summary>
        public static readonly PropertyInfo<bool> IsPrinMaxProperty = RegisterProperty<bool>(c => c.IsPrinMax);

        /// <summary>
        /// 打印最大值
        /// </summary>
        public bool IsPrinMax
        {
            get { return GetProperty(IsPrinMaxProperty); }
            set { SetProperty(IsPrinMaxProperty, value); }
        }
        #endregion
        #region 打印最小值
        public static readonly PropertyInfo<bool> IsPrinMinProperty = RegisterProperty<bool>(c => c.IsPrinMin);

        /// <summary>
        /// 打印最小值
        /// </summary>
        public bool IsPrinMin
        {
            get { return GetProperty(IsPrinMinProperty); }
            set { SetProperty(IsPrinMinProperty, value); }
        }
        #endregion
        #region 打印平均值
        public static readonly PropertyInfo<bool> IsPrinAvgProperty = RegisterProperty<bool>(c => c.IsPrinAvg);

        /// <summary>
        /// 打印平均值
        /// </summary>
        public bool IsPrinAvg
        {
            get { return GetProperty(IsPrinAvgProperty); }
            set { SetProperty(IsPrinAvgProperty, value); }
        }
        #endregion

        #region 规则

        /// <summary>
        /// 检验业务对象是否可用
        /// </summary>
        public void CheckRules()
        {
            // Runs every registered rule right away. Child_Fetch sets values with checks bypassed
            // and runs no rules, so fetched values stay unchecked until this call or a property
            // setter runs them.
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            // Dependency makes each change of UsePrintting re-run the rules on TriggerAddress.
            // Turning printing on or off therefore re-validates the address through
            // CheckAddressValidRule, which also gets UsePrintting as input.
            BusinessRules.AddRule(new Dependency(UsePrinttingProperty, TriggerAddressProperty));
            BusinessRules.AddRule(new CheckAddressValidRule(TriggerAddressProperty, new[] { UsePrinttingProperty }));
            
            // The header window rules depend on two flags, so changing either UsePrintting or
            // IsPrintHeader re-checks HeaderWindow. The footer block below follows the same
            // pattern with IsPrintFooter.
            BusinessRules.AddRule(new Dependency(UsePrinttingProperty, HeaderWindowProperty));
            BusinessRules.AddRule(new Dependency(IsPrintHeaderProperty, HeaderWindowProperty));
            BusinessRules.AddRule(new CheckDependencyWindowValidRule(HeaderWindowProperty, UsePrinttingProperty, IsPrintHeaderProperty));

            BusinessRules.AddRule(new Dependency(UsePrinttingProperty, FooterWindowProperty));
            BusinessRules.AddRule(new Dependency(IsPrintFooterProperty, FooterWindowProperty));
            BusinessRules.AddRule(new CheckDependencyWindowValidRule(FooterWindowProperty, UsePrinttingProperty, IsPrintFooterProperty));

            base.AddBusinessRules();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Only a change to the address's Abbreviation counts; other edits to the child leave
            // the TriggerAddress rules alone. PropertyHasChanged re-runs those rules and raises
            // PropertyChanged for TriggerAddress.
            if (e.ChildObject != null && e.ChildObject == TriggerAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(TriggerAddressProperty);
            }
        }

        #endregion

        #region 构造

        /// <summary>
        /// Private, so instances come only through the DataPortal factory methods below, which CSLA
        /// reaches by reflection.
        /// </summary>
        private PrinttingSettingInfo()
        {
        }

        #endregion

        #region 视图模型-有变更
        public void Refresh()
        {
            // OnUnknownPropertyChanged raises PropertyChanged with an empty property name, which
            // tells bound views to re-read every property.
            this.OnUnknownPropertyChanged();
        }
        #endregion

        #region 工厂方法

        #region from传入参数-作为子对象
        public static PrinttingSettingInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PrinttingSettingInfo>();
        }
        #endregion

        #endregion

        #region 数据传送门

        #region Child_Create

        /// <summary>
        /// Runs for CreateAsChild. Values are set with property checks bypassed, then
        /// base.Child_Create runs the business rules once over the full set.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // The flags keep their default false; only the address and the two window ids are
                // set.
                TriggerAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                HeaderWindow = Guid.Empty;
                FooterWindow = Guid.Empty;
            }

            base.Child_Create();
        }
        #endregion

        #region Child_Fetch

        public static PrinttingSettingInfo FetchAsChild(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            return DataPortal.FetchChild<PrinttingSettingInfo>(printtingSettingInfoDto);
        }

        /// <summary>
        /// Called by DataPortal.FetchChild, which finds this private method by its single DTO
        /// parameter.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            if (printtingSettingInfoDto == null)
            {
                throw new ArgumentNullException("printtingSettingInfoDto");
            }

            using (BypassPropertyChecks)
            {
                UsePrintting = printtingSettingInfoDto.UsePrintting;

                // A stored setting with no trigger address gets a new bit address instead of
                // null.
                if (printtingSettingInfoDto.TriggerAddress != null)
                {
                    TriggerAddress = AddressInfo.FetchAsChild(printtingSettingInfoDto.TriggerAddress);
                }
                else
                {
                    TriggerAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                }
                IsPrintHeader = printtingSettingInfoDto.IsPrintHeader;

                // Window ids are copied as stored, even when the matching IsPrint flag is false.
                HeaderWindow = printtingSettingInfoDto.HeaderWindow;
                IsPrintFooter = printtingSettingInfoDto.IsPrintFooter;

                FooterWindow = printtingSettingInfoDto.FooterWindow;

                IsPrinMax = printtingSettingInfoDto.IsPrinMax;
                IsPrinMin = printtingSettingInfoDto.IsPrinMin;
                IsPrinAvg = printtingSettingInfoDto.IsPrinAvg;
            }
        }
        #endregion

        #endregion

        #region 公共方法

        #region Save

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="printtingSettingInfoDto"></param>
        public void Save(PrinttingSettingInfoDto printtingSettingInfoDto)
        {
            // Save writes into the caller's DTO rather than creating one. A null DTO throws before
            // anything is written.
            if (printtingSettingInfoDto == null)
            {
                throw new ArgumentNullException("printtingSettingInfoDto");
            }

            printtingSettingInfoDto.UsePrintting = UsePrintting;

            printtingSettingInfoDto.IsPrintHeader = IsPrintHeader;

            printtingSettingInfoDto.HeaderWindow = HeaderWindow;
            printtingSettingInfoDto.IsPrintFooter = IsPrintFooter;

            printtingSettingInfoDto.FooterWindow = FooterWindow;

            printtingSettingInfoDto.IsPrinMax = IsPrinMax;
            printtingSettingInfoDto.IsPrinMin = IsPrinMin;
            printtingSettingInfoDto.IsPrinAvg = IsPrinAvg;
            // A DTO without an address object gets a new AddressInfoDto, so TriggerAddress.Save
            // has something to write into. An existing one is reused and overwritten.
            if (printtingSettingInfoDto.TriggerAddress == null)
            {
                printtingSettingInfoDto.TriggerAddress = new AddressInfoDto();
            }
            // TriggerAddress must not be null here; Child_Create and Child_Fetch always set it.
            TriggerAddress.Save(printtingSettingInfoDto.TriggerAddress);
        }
        #endregion
        #endregion //公共方法

    }
}
