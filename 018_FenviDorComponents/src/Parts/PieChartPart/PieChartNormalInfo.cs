/*
 * Holds a pie chart's settings as a CSLA child object: channel count, display mode, font, angles,
 * sector width, border, channel colours, a read address and an optional command address. New
 * objects get their defaults through CreateAsChild and Child_Create. Stored ones are loaded from a
 * PieChartNormalDto through FetchAsChild and Child_Fetch, and Save writes them back with Version
 * set to 1. A rule requires an abbreviation on the command address while percentage writing is on.
 * Colour edits go into a temporary list, which ApplyChannelColorList copies into the live list and
 * ResetChannelColorList discards.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// 饼图通道模型
    /// </summary>
    [Serializable]
    public class PieChartNormalInfo : XmlModelBase<PieChartNormalInfo>, IPieChartNormalModel
    {
        /// <summary>
        /// Set by ApplyChannelColorList and cleared by ResetChannelColorList. A Reset that comes
        /// straight after an Apply keeps the temporary list instead of restoring it from the live
        /// list.
        /// </summary>
        private bool isApplyColorChange;

        /// <summary>
        /// Registers two rules. The Dependency reruns the command address's rules whenever
        /// IsPresentationPercentageWrite changes, so turning writing on or off adds or clears the
        /// missing-abbreviation error at once.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(PieChartDataPresentationPercentageWrite, CommandOperationAddressProperty));
            AddControlAddressRule();
        }

        /// <summary>
        /// Attaches a lambda rule to CommandOperationAddressProperty, so any error it adds is
        /// reported against that property.
        /// </summary>
        private void AddControlAddressRule()
        {
            var rule = new Lambda(CommandOperationAddressProperty, (RuleContext t) =>
            {
                var target = t.Target as PieChartNormalInfo;
                // Example: with writing on and an address whose Abbreviation is "" or null, the
                // error is added. With writing off, or with no address object at all, the rule
                // passes.
                if (target.IsPresentationPercentageWrite && target.CommandOperationAddress != null
                    && string.IsNullOrEmpty(target.CommandOperationAddress.Abbreviation))
                {
                    // The message text is looked up from a resource key at the moment the rule
                    // runs.
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Edits inside the command address, such as typing its abbreviation, only raise a child
        /// change. Rerunning the property's rules here keeps the abbreviation error in step with
        /// those edits.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (ReferenceEquals(e.ChildObject, CommandOperationAddress))
            {
                CheckRulesAndNotifyChanged(CommandOperationAddressProperty);
            }
        }

        /// <summary>
        /// The command address counts as in effect only while percentage writing is on. Every other
        /// property falls back to the base decision.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (ReferenceEquals(property, CommandOperationAddressProperty))
            {
                return IsPresentationPercentageWrite;
            }
            return base.IsPropertyEffective(property);
        }

        #region 属性
        /// <summary>
        /// 显示通道数
        /// </summary>
        private static readonly PropertyInfo<int> ChannelNumProperty =
            RegisterProperty<int>(c => c.ChannelNum);
        /// <summary>
        /// Child_Create defaults this to 4.
        /// </summary>
        public int ChannelNum
        {
            get { return GetProperty(ChannelNumProperty); }
            set { SetProperty(ChannelNumProperty, value); }
        }

        /// <summary>
        /// 显示图样式
        /// </summary>
        private static readonly PropertyInfo<PieChartDataType> PieChartDataTypeProperty =
            RegisterProperty<PieChartDataType>(c => c.PieChartDataType);

        public PieChartDataType PieChartDataType
        {
            get { return GetProperty(PieChartDataTypeProperty); }
            set { SetProperty(PieChartDataTypeProperty, value); }
        }

        /// <summary>
        /// 字体
        /// </summary>
        private static readonly PropertyInfo<FontInfo> DataFontInfoProperty =
            RegisterProperty<FontInfo>(c => c.DataFontInfo);

        public FontInfo DataFontInfo
        {
            get { return GetProperty(DataFontInfoProperty); }
            set { SetProperty(DataFontInfoProperty, value); }
        }

        /// <summary>
        /// 进度方向（顺）
        /// </summary>
        private static readonly PropertyInfo<BarSectorDirection> SectorDirectionProperty =
            RegisterProperty<BarSectorDirection>(c => c.SectorDirection);
        /// <summary>
        /// Child_Create defaults this to Clockwise.
        /// </summary>
        public BarSectorDirection SectorDirection
        {
            get { return GetProperty(SectorDirectionProperty); }
            set { SetProperty(SectorDirectionProperty, value); }
        }

        /// <summary>
        /// 满角度显示
        /// </summary>
        private static readonly PropertyInfo<bool> IsFullAngleProperty =
         RegisterProperty<bool>(c => c.IsFullAngle);

        /// <summary>
        /// Child_Create defaults this to true, with StartAngle 0 and EndAngle 360.
        /// </summary>
        public bool IsFullAngle
        {
            get { return GetProperty(IsFullAngleProperty); }
            set { SetProperty(IsFullAngleProperty, value); }
        }
        /// <summary>
        /// 起始角度
        /// </summary>
        private static readonly PropertyInfo<int> StartAngleProperty =
            RegisterProperty<int>(c => c.StartAngle);

        public int StartAngle
        {
            get { return GetProperty(StartAngleProperty); }
            set { SetProperty(StartAngleProperty, value); }
        }

        /// <summary>
        /// 结束角度
        /// </summary>
        private static readonly PropertyInfo<int> EndAngleProperty =
            RegisterProperty<int>(c => c.EndAngle);

        public int EndAngle
        {
            get { return GetProperty(EndAngleProperty); }
            set { SetProperty(EndAngleProperty, value); }
        }

        /// <summary>
        /// 扇宽
        /// </summary>
        private static readonly PropertyInfo<int> SecterWidthProperty =
            RegisterProperty<int>(c => c.SecterWidth);

        /// <summary>
        /// Child_Create defaults this to 50.
        /// </summary>
        public int SecterWidth
        {
            get { return GetProperty(SecterWidthProperty); }
            set { SetProperty(SecterWidthProperty, value); }
        }

        /// <summary>
        /// 是否显示空心边框
        /// </summary>
        private static readonly PropertyInfo<bool> IsBorderProperty =
            RegisterProperty<bool>(c => c.IsBorder);

        public bool IsBorder
        {
            get { return GetProperty(IsBorderProperty); }
            set { SetProperty(IsBorderProperty, value); }
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        private static readonly PropertyInfo<string> BorderColorProperty =
            RegisterProperty<string>(c => c.BorderColor);
        /// <summary>
        /// Holds a colour string, "#000000" by default.
        /// </summary>
        public string BorderColor
        {
            get { return GetProperty(BorderColorProperty); }
            set { SetProperty(BorderColorProperty, value); }
        }

        /// <summary>
        /// 通道颜色
        /// </summary>
        private static readonly PropertyInfo<List<string>> ChannelColorListProperty =
            RegisterProperty<List<string>>(c => c.ChannelColorList);

        /// <summary>
        /// The live channel colours. Save copies them to the DTO, and ApplyChannelColorList
        /// replaces them with the temporary list.
        /// </summary>
        public List<string> ChannelColorList
        {
            get { return GetProperty(ChannelColorListProperty); }
            set { SetProperty(ChannelColorListProperty, value); }
        }

        /// <summary>
        /// 通道颜色临时
        /// </summary>
        private static readonly PropertyInfo<List<string>> ChannelColorTempListProperty =
            RegisterProperty<List<string>>(c => c.ChannelColorTempList);

        /// <summary>
        /// The editing buffer for channel colours. It starts as a separate copy of
        /// ChannelColorList, so edits here leave the live colours alone until they are applied.
        /// </summary>
        public List<string> ChannelColorTempList
        {
            get { return GetProperty(ChannelColorTempListProperty); }
            set { SetProperty(ChannelColorTempListProperty, value); }
        }

        /// <summary>
        /// 读地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadAddressProperty =
            RegisterProperty<AddressInfo>(c => c.ReadAddress, RelationshipTypes.Child);

        /// <summary>
        /// The setter is private, so the address object is replaced only in Child_Create and
        /// Child_Fetch. Callers edit the existing object instead.
        /// </summary>
        public AddressInfo ReadAddress
        {
            get { return GetProperty(ReadAddressProperty); }
            private set { SetProperty(ReadAddressProperty, value); }
        }

        /// <summary>
        /// 通道颜色改变属性
        /// </summary>
        private static readonly PropertyInfo<bool> IsPropertyChangeProperty =
            RegisterProperty<bool>(c => c.IsPropertyChange, RelationshipTypes.Child);

        /// <summary>
        /// Its value carries no meaning. OnChannelColorListChanged flips it so that every call
        /// changes the value and so raises a property change.
        /// </summary>
        public bool IsPropertyChange
        {
            get { return GetProperty(IsPropertyChangeProperty); }
            private set { SetProperty(IsPropertyChangeProperty, value); }
        }

        /// <summary>
        /// Exposes the AddressInfo child through the interface type, so interface users cannot
        /// replace it.
        /// </summary>
        IWritableAddress IPieChartNormalModel.ReadAddress
        {
            get { return this.ReadAddress; }
        }

        IFontModel IPieChartNormalModel.DataFontInfo
        {
            get { return this.DataFontInfo; }
        }

        #endregion

        #region 工厂方法
        /// <summary>
        /// DataPortal.CreateChild builds the object through Child_Create, so it comes back with all
        /// the defaults set below.
        /// </summary>
        public static PieChartNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<PieChartNormalInfo>();
        }

        /// <summary>
        /// DataPortal.FetchChild passes the DTO to Child_Fetch. A null DTO leads to an
        /// ArgumentNullException there.
        /// </summary>
        public static PieChartNormalInfo FetchAsChild(PieChartNormalDto pieChartNormalInfoDto)
        {
            return DataPortal.FetchChild<PieChartNormalInfo>(pieChartNormalInfoDto);
        }

        #region 写指令
        /// <summary>
        /// 是否写指令
        /// </summary>
        public static readonly PropertyInfo<bool> PieChartDataPresentationPercentageWrite = RegisterProperty<bool>(c => c.IsPresentationPercentageWrite);

        /// <summary>
        /// Drives both the missing-abbreviation rule and whether CommandOperationAddress is in
        /// effect. Save also keeps the command address only while this is true.
        /// </summary>
        public bool IsPresentationPercentageWrite
        {
            get { return GetProperty(PieChartDataPresentationPercentageWrite); }
            set { SetProperty(PieChartDataPresentationPercentageWrite, value); }
        }

        /// <summary>
        /// 控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CommandOperationAddressProperty = RegisterProperty<AddressInfo>(c => c.CommandOperationAddress, RelationshipTypes.Child);
        /// <summary>
        /// A child property, so edits inside the address reach OnChildChanged.
        /// </summary>
        public AddressInfo CommandOperationAddress
        {
            get { return GetProperty(CommandOperationAddressProperty); }
            set { SetProperty(CommandOperationAddressProperty, value); }
        }

        IWritableAddress IPieChartNormalModel.CommandOperationAddress
        {
            get { return this.CommandOperationAddress; }
        }

        #endregion

        #region 显示数据
        /// <summary>
        /// 显示数据
        /// </summary>
        public static readonly PropertyInfo<bool> IsPieChartPresentationDisplaysDataProperty = RegisterProperty<bool>(c => c.IsPieChartPresentationDisplaysData);
        public bool IsPieChartPresentationDisplaysData
        {
            get { return GetProperty(IsPieChartPresentationDisplaysDataProperty); }
            set { SetProperty(IsPieChartPresentationDisplaysDataProperty, value); }
        }

        /// <summary>
        /// 显示百分比占比
        /// </summary>
        public static readonly PropertyInfo<string> PercentageVisibilityProperty =
            RegisterProperty<string>(c => c.PercentageVisibility);
        /// <summary>
        /// Stores the name of a Visibility value as text, for example "Visible", rather than the
        /// enum itself.
        /// </summary>
        public string PercentageVisibility
        {
            get
            {
                return GetProperty(PercentageVisibilityProperty);
            }
            set
            {
                SetProperty(PercentageVisibilityProperty, value);
            }
        }

        /// <summary>
        /// 数据显示
        /// </summary>
        public static readonly PropertyInfo<string> RegisterDesVisibilityProperty =
            RegisterProperty<string>(c => c.RegisterDesVisibility);
        public string RegisterDesVisibility
        {
            get
            {
                return GetProperty(RegisterDesVisibilityProperty);
            }
            set
            {
                SetProperty(RegisterDesVisibilityProperty, value);
            }
        }
        /// <summary>
        /// 创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks sets the defaults without running rules or sending notices for
            // each one. The base Child_Create is called afterwards, once the object is complete.
            using (BypassPropertyChecks)
            {
                ChannelNum = 4;
                SectorDirection = BarSectorDirection.Clockwise;
                PieChartDataType = PieChartDataType.OnlyReadPercentageData;
                // The font child must exist before its size and alignment can be set on the next
                // two lines.
                DataFontInfo = FontInfo.CreateAsChild();
                DataFontInfo.FontSize = 10;
                DataFontInfo.Alignment = FontAlignment.Center;
                IsFullAngle = true;
                StartAngle = 0;
                EndAngle = 360;
                SecterWidth = 50;
                IsBorder = false;
                BorderColor = "#000000";
                // Two separate empty lists, so the live and temporary colours never share one
                // instance.
                ChannelColorList = new List<string>();
                ChannelColorTempList = new List<string>();
                ReadAddress = AddressInfo.CreateAsChild();
                IsPresentationPercentageWrite = false;
                IsPieChartPresentationDisplaysData = false;
                // The command address always exists, even while writing is off. The rule and Save
                // check for null, but this object never starts without one.
                CommandOperationAddress = AddressInfo.CreateAsChild();
                // Turns off DataTypeIsEnabled on the command address. Child_Fetch does the same.
                CommandOperationAddress.DataTypeIsEnabled = false;
                PercentageVisibility = Visibility.Visible.ToString();
                RegisterDesVisibility = Visibility.Collapsed.ToString();
            }
            base.Child_Create();
        }
        #endregion

        /// <summary>
        /// DTO->对象
        /// </summary>
        /// <param name="pieChartNormalInfoDto"></param>
        private void Child_Fetch(PieChartNormalDto pieChartNormalInfoDto)
        {
            // Fetch refuses a null DTO, whereas Save ignores one.
            if (pieChartNormalInfoDto == null)
            {
                throw new ArgumentNullException("pieChartNormalInfoDto");
            }
            using (BypassPropertyChecks)
            {
                ChannelNum = pieChartNormalInfoDto.ChannelNum;
                SectorDirection = pieChartNormalInfoDto.SectorDirection;
                PieChartDataType = pieChartNormalInfoDto.PieChartDataType;
                DataFontInfo = FontInfo.FetchAsChild(pieChartNormalInfoDto.DataFontInfo);
                IsFullAngle = pieChartNormalInfoDto.IsFullAngle;
                StartAngle = pieChartNormalInfoDto.StartAngle;
                EndAngle = pieChartNormalInfoDto.EndAngle;
                SecterWidth = pieChartNormalInfoDto.SecterWidth;
                IsBorder = pieChartNormalInfoDto.IsBorder;
                BorderColor = pieChartNormalInfoDto.BorderColor;
                // An empty or missing colour list leaves both colour lists empty, as on a new
                // chart.
                ChannelColorList = new List<string>();
                ChannelColorTempList = new List<string>();
                // Each stored colour is added to both lists, so both start with equal contents but
                // stay independent. Example: ["#FF0000","#00FF00"] gives two separate lists
                // holding those two entries.
                if (pieChartNormalInfoDto.ChannelColorList != null && pieChartNormalInfoDto.ChannelColorList.Count > 0)
                {
                    pieChartNormalInfoDto.ChannelColorList.ForEach(item =>
                    {
                        ChannelColorList.Add(item);
                        ChannelColorTempList.Add(item);
                    });
                }
                // The read address is built from whatever the DTO holds here. This method never
                // replaces it with a fresh default.
                ReadAddress = AddressInfo.FetchAsChild(pieChartNormalInfoDto.ReadAddress);
                IsPresentationPercentageWrite = pieChartNormalInfoDto.PresentationPercentageWrite;
                IsPieChartPresentationDisplaysData = pieChartNormalInfoDto.IsPieChartPresentationDisplaysData;
                // A DTO with Version below 1 or no command address gets a new empty address. Its
                // percentage visibility is then worked out from the data type: Visible for
                // OnlyReadPercentageData, Collapsed otherwise. Save always writes Version 1 and a
                // non-null address, so its output takes the else branch.
                if (pieChartNormalInfoDto.Version < 1 || pieChartNormalInfoDto.CommandOperationAddress == null)
                {
                    CommandOperationAddress = AddressInfo.CreateAsChild();
                    PercentageVisibility = pieChartNormalInfoDto.PieChartDataType == PieChartDataType.OnlyReadPercentageData
                        ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
                }
                else
                {
                    // This changes the caller's DTO in place, setting its command address type to
                    // Bit before the child is built from it.
                    pieChartNormalInfoDto.CommandOperationAddress.DataType = DataTypeDto.Bit;
                    CommandOperationAddress = AddressInfo.FetchAsChild(pieChartNormalInfoDto.CommandOperationAddress);
                    PercentageVisibility = pieChartNormalInfoDto.PercentageVisibility;
                }
                // Runs on both branches, so a loaded command address always has DataTypeIsEnabled
                // off, just as a new one does.
                CommandOperationAddress.DataTypeIsEnabled = false;
                RegisterDesVisibility = pieChartNormalInfoDto.RegisterDesVisibility;
            }
        }

        /// <summary>
        /// 对象->DTO
        /// </summary>
        /// <param name="pieChartNormalInfoDto"></param>
        public void Save(PieChartNormalDto pieChartNormalInfoDto)
        {
            // A null DTO makes Save do nothing, without an error.
            if (pieChartNormalInfoDto != null)
            {
                pieChartNormalInfoDto.ChannelNum = ChannelNum;
                pieChartNormalInfoDto.SectorDirection = SectorDirection;
                pieChartNormalInfoDto.PieChartDataType = PieChartDataType;
                if (DataFontInfo != null)
                {
                    // Missing child DTOs are created before use, so the font and address children
                    // can write their fields into an existing object.
                    if (pieChartNormalInfoDto.DataFontInfo == null)
                    {
                        pieChartNormalInfoDto.DataFontInfo = new FontInfoDto();
                    }
                    DataFontInfo.SaveTo(pieChartNormalInfoDto.DataFontInfo);
                }
                pieChartNormalInfoDto.IsFullAngle = IsFullAngle;
                pieChartNormalInfoDto.StartAngle = StartAngle;
                pieChartNormalInfoDto.EndAngle = EndAngle;
                pieChartNormalInfoDto.SecterWidth = SecterWidth;
                pieChartNormalInfoDto.IsBorder = IsBorder;
                pieChartNormalInfoDto.BorderColor = BorderColor;
                pieChartNormalInfoDto.ChannelColorList = ChannelColorList;
                if (ReadAddress != null)
                {
                    if (pieChartNormalInfoDto.ReadAddress == null)
                    {
                        pieChartNormalInfoDto.ReadAddress = new AddressInfoDto();
                    }
                    ReadAddress.Save(pieChartNormalInfoDto.ReadAddress);
                }
                pieChartNormalInfoDto.PresentationPercentageWrite = IsPresentationPercentageWrite;
                // With writing off, the DTO gets a new empty command address and any stored one is
                // dropped. On the next fetch, Version 1 and that non-null address select the else
                // branch, so an address is built from the empty DTO.
                if (IsPresentationPercentageWrite)
                {
                    if (CommandOperationAddress != null)
                    {
                        if (pieChartNormalInfoDto.CommandOperationAddress == null)
                        {
                            pieChartNormalInfoDto.CommandOperationAddress = new AddressInfoDto();
                        }
                        CommandOperationAddress.Save(pieChartNormalInfoDto.CommandOperationAddress);
                    }
                }
                else
                {
                    pieChartNormalInfoDto.CommandOperationAddress = new AddressInfoDto();
                }
                pieChartNormalInfoDto.IsPieChartPresentationDisplaysData = IsPieChartPresentationDisplaysData;
                pieChartNormalInfoDto.PercentageVisibility = PercentageVisibility;
                pieChartNormalInfoDto.RegisterDesVisibility = RegisterDesVisibility;
                // Marks the DTO so that Child_Fetch reads the command address and
                // PercentageVisibility from it, instead of falling back to defaults.
                pieChartNormalInfoDto.Version = 1;
            }
        }
        #endregion

        /// <summary>
        /// 通道颜色改变事件
        /// </summary>
        public void OnChannelColorListChanged()
        {
            // Flipping the flag ensures the value always changes, so each call reports a change.
            // Example: false becomes true, and a second call turns it back to false.
            this.IsPropertyChange = !IsPropertyChange;
        }

        /// <summary>
        /// 应用通道颜色修改
        /// </summary>
        public void ApplyChannelColorList()
        {
            // Clears and refills the existing live list instead of swapping in a new one, so
            // anything holding that list sees the new colours. Example: temporary
            // ["#111111","#222222"] gives live ["#111111","#222222"].
            ChannelColorList.Clear();
            ChannelColorTempList.ForEach(item =>
            {
                ChannelColorList.Add(item);
            });
            isApplyColorChange = true;
        }

        /// <summary>
        /// 还原颜色修改
        /// </summary>
        public void ResetChannelColorList()
        {
            // Restores the temporary list from the live list unless Apply has run since the last
            // Reset. Example: live ["#A"], temporary edited to ["#B"], Reset makes the temporary
            // list ["#A"]. After an Apply, this Reset leaves the temporary list alone and only
            // clears the flag.
            if (!isApplyColorChange)
            {
                ChannelColorTempList.Clear();
                ChannelColorList.ForEach(item =>
                {
                    ChannelColorTempList.Add(item);
                });
            }
            isApplyColorChange = false;
        }

        /// <summary>
        /// A public entry point that forwards to the base implementation, so code outside the class
        /// can rerun a property's rules and raise its change notice. OnChildChanged uses it for the
        /// command address.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        public PieChartNormalInfo()
        {
        }
    }
}
