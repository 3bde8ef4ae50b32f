/*
 * Holds the editable settings of a single selector and converts them to and from
 * SingleSelectorSettingInfoDto. Load first upgrades an older DTO by writing defaults for the
 * fields it lacks. It then copies every field across, creating nested address, font, data and
 * character models only where the DTO has them. Save writes the fields back, reusing nested DTOs
 * that are already present, and stamps the DTO as version 4. The explicit interface members expose
 * the concrete models through read-only interface types, and GetItemById finds one state entry by
 * its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.CharAddress;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using Reversible;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting
{
    /// <summary>
    /// 单选器设置模型。
    /// </summary>
    [Serializable]
    public class SingleSelectorSettingModel : ModelBaseModel, ISingleSelectorSettingModel
    {
        #region Properties

        /// <summary>
        /// 获取或设置当前数据源的根类型。
        /// </summary>
        public DataSourceRootType CurrentDataSourceRootType { get; set; }

        /// <summary>
        /// 获取或设置语言数据的指示数据是否是语言无关的。
        /// </summary>
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// 获取或设置选项个数。
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// 获取或设置各行之间的间距。
        /// </summary>
        public int RowLineSpace { get; set; }

        /// <summary>
        /// 获取或设置选中项的颜色。
        /// </summary>
        public String SelectedColor { get; set; }

        /// <summary>
        /// 获取或设置单选器背景颜色。
        /// </summary>
        public String BackColor { get; set; }

        /// <summary>
        /// 获取或设置单选器边界颜色。
        /// </summary>
        public String BorderColor { get; set; }

        /// <summary>
        /// 获取或设置弹出窗口类型。
        /// </summary>
        public PopupType PopupType { get; set; }

        /// <summary>
        /// 获取或设置指示是否启用选择框。
        /// </summary>
        public bool IsUsedSelectionBox { get; set; }

        /// <summary>
        /// 获取或设置选择框类型。
        /// </summary>
        public SelectionBoxType SelectionBoxType { get; set; }

        /// <summary>
        /// 获取或设置列表排列方向的类型。
        /// </summary>
        public ArrangeDirectionType ArrangeDirectionType { get; set; }

        /// <summary>
        /// 获取或设置多行排列时的每行个数。
        /// </summary>
        public int ColumnLinesNum { get; set; }

        /// <summary>
        /// 获取或设置多行排列时每行的行间距。
        /// </summary>
        public int ColumnLineSpace { get; set; }

        /// <summary>
        /// 获取或设置文本来源类型。
        /// </summary>
        public SingleSelectorTextSourceType TextSourceUsingType { get; set; }

        /// <summary>
        /// 获取或设置选中项的语言。
        /// </summary>
        public int Language { get; set; }

        /// <summary>
        /// 获取或设置文本库识别符。
        /// </summary>
        public Guid TextLibId { get; set; }

        /// <summary>
        /// 获取或设置指示选项是否已全部显示。
        /// </summary>
        public bool IsDecisionTagOverflow { get; set; }

        /// <summary>
        /// 获取或设置单选器状态信息集合。
        /// </summary>
        public List<SingleSelectorStateModel> SingleSelectorStateInfos { get; set; }

        /// <summary>
        /// Returns the same list instance, not a copy, typed as an enumerable; it is null until a
        /// list is set or loaded.
        /// </summary>
        IEnumerable<ISingleSelectorStateModel> ISingleSelectorSettingModel.SingleSelectorStateInfos
        {
            get { return this.SingleSelectorStateInfos; }
        }

        /// <summary>
        /// 获取或设置操作非法时的类型。
        /// </summary>
        public SingleSelectorIllegalInputType SingleSelectorIllegalInputType { get; set; }

        /// <summary>
        /// 获取或设置指示是否启用数据错误报警功能。
        /// </summary>
        public bool IsErrorNotice { get; set; }

        /// <summary>
        /// 获取或设置错误地址模型。
        /// </summary>
        public AddressModel ErrorAddress { get; set; }

        /// <summary>
        /// 获取或设置指示是否启用控制单选器使能状态的地址。
        /// </summary>
        public bool IsUseEnableControlAddress { get; set; }

        /// <summary>
        /// 取或设置控制单选器使能状态地址模型。
        /// </summary>
        public AddressModel EnableControlAddress { get; set; }

        /// <summary>
        /// 获取或设置字体模型。
        /// </summary>
        public FontModel FontModel { get; set; }

        /// <summary>
        /// 获取或设置工程数据模型。
        /// </summary>
        public DataModel ProjectDataInfo { get; set; }

        /// <summary>
        /// 获取或设置字符地址模型。
        /// </summary>
        public CharAddressModel CharAddressInfo { get; set; }

        /// <summary>
        /// 获取或设置刷新控制模型。
        /// </summary>
        public AddressModel RefreshAddress { get; set; }

        /// <summary>
        /// 获取或设置指示是否自动通知。
        /// </summary>
        public bool IsAutoNotify { get; set; }

        /// <summary>
        /// 获取或设置指示描述文件是否为Ascii格式。
        /// </summary>
        public bool IsAscii { get; set; }

        /// <summary>
        /// Each explicit member below returns the concrete model typed as its interface, so
        /// interface callers cannot replace it; a null property yields null.
        /// </summary>
        IWritableAddress ISingleSelectorSettingModel.ErrorAddress
        {
            get { return this.ErrorAddress; }
        }

        IWritableAddress ISingleSelectorSettingModel.EnableControlAddress
        {
            get { return this.EnableControlAddress; }
        }

        /// <summary>
        /// FontInfo is public rather than explicit, and it mirrors FontModel.
        /// </summary>
        public IFontModel FontInfo
        {
            get { return this.FontModel; }
        }

        IDataModel ISingleSelectorSettingModel.ProjectDataInfo
        {
            get { return this.ProjectDataInfo; }
        }

        ICharAddressModel ISingleSelectorSettingModel.CharAddressInfo
        {
            get { return this.CharAddressInfo; }
        }

        IWritableAddress ISingleSelectorSettingModel.RefreshAddress
        {
            get { return this.RefreshAddress; }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Load throws on a null DTO instead of returning null. Because LoadCore writes upgrade
        /// defaults into the DTO it receives, loading an old DTO also changes the caller's object.
        /// </summary>
        [NotNull]
        public static SingleSelectorSettingModel Load(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
        {
            if (singleSelectorSettingInfoDto == null)
            {
                throw new ArgumentNullException("singleSelectorSettingInfoDto");
            }

            var settingInfo = new SingleSelectorSettingModel();
            settingInfo.LoadCore(singleSelectorSettingInfoDto);
            return settingInfo;
        }

        /// <summary>
        /// The upgrade steps run before any copying, so the field assignments below always see a
        /// complete DTO. The steps are cumulative: a version 1 DTO gets the font default, the
        /// version 3 fields and IsAscii set to true, while a version 3 DTO gets only IsAscii set to
        /// true.
        /// </summary>
        void LoadCore(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
        {
            /* version 2 加载字体属性 */
            if (singleSelectorSettingInfoDto.Version < 2)
            {
                // DTOs older than version 2 carry no font data, so a default font is put on the
                // DTO and then loaded like any other.
                singleSelectorSettingInfoDto.FontInfo = FenviDor.Models.HMI.FontInfoDto.Default();
            }

            if (singleSelectorSettingInfoDto.Version < 3)
            {
                // DTOs older than version 3 get a constant project-data entry with a word variable
                // address. They also get a default character address with its address-reference
                // option hidden, a bit refresh address, and automatic notify turned off.
                singleSelectorSettingInfoDto.ProjectDataInfo = new FenviDor.Models.HMI.DataInfoDto()
                {
                    Type = FenviDor.Models.HMI.NumberTypeDto.Constant, 
                    Constant = "10", 
                    Enable = true, 
                    Variable = FenviDor.Models.HMI.AddressInfoDto.GetWordAddress()
                };

                singleSelectorSettingInfoDto.CharAddressInfo = FenviDor.Models.HMI.CharAddressInfoDto.Default();
                singleSelectorSettingInfoDto.CharAddressInfo.AddressInfo.UseAddressReferenceIsVisible = false;

                singleSelectorSettingInfoDto.RefreshAddress = FenviDor.Models.HMI.AddressInfoDto.GetBitAddress();
                singleSelectorSettingInfoDto.IsAutoNotify = false;
            }

            if (singleSelectorSettingInfoDto.Version < 4)
            {
                // Before version 4, the Ascii flag is forced on; newer DTOs keep the flag they
                // were saved with.
                singleSelectorSettingInfoDto.IsAscii = true;
            }

            // Enum-like settings pass through FromDto conversions, while numbers, colors, ids and
            // flags copy directly.
            CurrentDataSourceRootType = singleSelectorSettingInfoDto.CurrentDataSourceRootType.FromDto();
            ItemCount = singleSelectorSettingInfoDto.ItemCount;
            RowLineSpace = singleSelectorSettingInfoDto.RowLineSpace;
            SelectedColor = singleSelectorSettingInfoDto.SelectedColor;
            BackColor = singleSelectorSettingInfoDto.BackColor;
            BorderColor = singleSelectorSettingInfoDto.BorderColor;
            PopupType = singleSelectorSettingInfoDto.PopupType.FromDto();
            IsUsedSelectionBox = singleSelectorSettingInfoDto.IsUsedSelectionBox;
            SelectionBoxType = singleSelectorSettingInfoDto.SelectionBoxType.FromDto();
            ArrangeDirectionType = singleSelectorSettingInfoDto.ArrangeDirectionType.FromDto();
            ColumnLinesNum = singleSelectorSettingInfoDto.ColumnLinesNum;
            ColumnLineSpace = singleSelectorSettingInfoDto.ColumnLineSpace;
            TextSourceUsingType = singleSelectorSettingInfoDto.TextSourceUsingType.FromDto();
            Language = singleSelectorSettingInfoDto.Language;
            TextLibId = singleSelectorSettingInfoDto.TextLibId;
            IsDecisionTagOverflow = singleSelectorSettingInfoDto.IsDecisionTagOverflow;
            
            if (singleSelectorSettingInfoDto.SingleSelectorStateInfos != null)
            {
                // Each state DTO goes through SingleSelectorStateModel.Load, keeping the DTO's
                // order. With no state list in the DTO, the property stays null.
                SingleSelectorStateInfos = singleSelectorSettingInfoDto.SingleSelectorStateInfos.Select(
                                                    SingleSelectorStateModel.Load).ToList();
            }

            SingleSelectorIllegalInputType = singleSelectorSettingInfoDto.SingleSelectorIllegalInputType.FromDto();
            IsErrorNotice = singleSelectorSettingInfoDto.IsErrorNotice;

            // Nested models are created only when the DTO carries them; otherwise the property
            // keeps its current value, which on a new model is null.
            if (singleSelectorSettingInfoDto.ErrorAddress != null)
            {
                ErrorAddress = AddressModel.Load(singleSelectorSettingInfoDto.ErrorAddress);
            }

            IsUseEnableControlAddress = singleSelectorSettingInfoDto.IsUseEnableControlAddress;

            if (singleSelectorSettingInfoDto.EnableControlAddress != null)
            {
                EnableControlAddress = AddressModel.Load(singleSelectorSettingInfoDto.EnableControlAddress);
            }

            // this.FontModel names the property, while FontModel.Load on the right calls the
            // static method of the type that shares its name.
            if (singleSelectorSettingInfoDto.FontInfo != null)
            {
                this.FontModel = FontModel.Load(singleSelectorSettingInfoDto.FontInfo);
            }

            IsLanguageIndependent = singleSelectorSettingInfoDto.IsLanguageIndependent;

            if (singleSelectorSettingInfoDto.ProjectDataInfo != null)
            {
                ProjectDataInfo = DataModel.Load(singleSelectorSettingInfoDto.ProjectDataInfo);
            }

            if (singleSelectorSettingInfoDto.CharAddressInfo != null)
            {
                CharAddressInfo = CharAddressModel.Load(singleSelectorSettingInfoDto.CharAddressInfo);
            }

            if (singleSelectorSettingInfoDto.RefreshAddress != null)
            {
                RefreshAddress = AddressModel.Load(singleSelectorSettingInfoDto.RefreshAddress);
            }

            IsAutoNotify = singleSelectorSettingInfoDto.IsAutoNotify;
            IsAscii = singleSelectorSettingInfoDto.IsAscii;
        }

        /// <summary>
        /// Save fills an existing DTO in place. A model property that is null does not clear the
        /// matching DTO field, which keeps whatever value it held.
        /// </summary>
        public void Save(SingleSelectorSettingInfoDto singleSelectorSettingInfoDto)
        {
            if (singleSelectorSettingInfoDto == null)
            {
                throw new ArgumentNullException("singleSelectorSettingInfoDto");
            }

            // The assignments mirror LoadCore field for field, converting enum-like settings with
            // ToDto.
            singleSelectorSettingInfoDto.CurrentDataSourceRootType = CurrentDataSourceRootType.ToDto();
            singleSelectorSettingInfoDto.ItemCount = ItemCount;
            singleSelectorSettingInfoDto.RowLineSpace = RowLineSpace;
            singleSelectorSettingInfoDto.SelectedColor = SelectedColor;
            singleSelectorSettingInfoDto.BackColor = BackColor;
            singleSelectorSettingInfoDto.BorderColor = BorderColor;
            singleSelectorSettingInfoDto.PopupType = PopupType.ToDto();
            singleSelectorSettingInfoDto.IsUsedSelectionBox = IsUsedSelectionBox;
            singleSelectorSettingInfoDto.SelectionBoxType = SelectionBoxType.ToDto();
            singleSelectorSettingInfoDto.ArrangeDirectionType = ArrangeDirectionType.ToDto();
            singleSelectorSettingInfoDto.ColumnLinesNum = ColumnLinesNum;
            singleSelectorSettingInfoDto.ColumnLineSpace = ColumnLineSpace;
            singleSelectorSettingInfoDto.TextSourceUsingType = TextSourceUsingType.ToDto();
            singleSelectorSettingInfoDto.Language = Language;
            singleSelectorSettingInfoDto.TextLibId = TextLibId;
            singleSelectorSettingInfoDto.IsDecisionTagOverflow = IsDecisionTagOverflow;

            if (SingleSelectorStateInfos != null)
            {
                // Each state is saved into a new DTO, so the state list is rebuilt rather than
                // merged with the DTO's previous entries.
                singleSelectorSettingInfoDto.SingleSelectorStateInfos = SingleSelectorStateInfos.Select(t =>
                                                                                    {
                                                                                        SingleSelectorStateInfoDto entity =
                                                                                            new SingleSelectorStateInfoDto();
                                                                                        t.Save(entity);
                                                                                        return entity;
                                                                                    }).ToList();  
            }
            
            singleSelectorSettingInfoDto.SingleSelectorIllegalInputType = SingleSelectorIllegalInputType.ToDto();
            singleSelectorSettingInfoDto.IsErrorNotice =  IsErrorNotice;

            if (ErrorAddress != null)
            {
                // An existing nested DTO is reused and overwritten; a new one is created only when
                // it is missing. The same pattern repeats for each nested model below.
                if (singleSelectorSettingInfoDto.ErrorAddress == null)
                {
                    singleSelectorSettingInfoDto.ErrorAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                ErrorAddress.Save(singleSelectorSettingInfoDto.ErrorAddress);
            }

            singleSelectorSettingInfoDto.IsUseEnableControlAddress = IsUseEnableControlAddress;

            if (EnableControlAddress != null)
            {
                if (singleSelectorSettingInfoDto.EnableControlAddress == null)
                {
                    singleSelectorSettingInfoDto.EnableControlAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                EnableControlAddress.Save(singleSelectorSettingInfoDto.EnableControlAddress);
            }

            if (this.FontModel != null)
            {
                if (singleSelectorSettingInfoDto.FontInfo == null)
                {
                    singleSelectorSettingInfoDto.FontInfo = new FenviDor.Models.HMI.FontInfoDto();
                }

                this.FontModel.Save(singleSelectorSettingInfoDto.FontInfo);
            }

            singleSelectorSettingInfoDto.IsLanguageIndependent = IsLanguageIndependent;

            if (ProjectDataInfo != null)
            {
                if (singleSelectorSettingInfoDto.ProjectDataInfo == null)
                {
                    singleSelectorSettingInfoDto.ProjectDataInfo = new FenviDor.Models.HMI.DataInfoDto();
                }

                ProjectDataInfo.Save(singleSelectorSettingInfoDto.ProjectDataInfo);
            }

            if (CharAddressInfo != null)
            {
                if (singleSelectorSettingInfoDto.CharAddressInfo == null)
                {
                    singleSelectorSettingInfoDto.CharAddressInfo = new FenviDor.Models.HMI.CharAddressInfoDto();
                }

                CharAddressInfo.Save(singleSelectorSettingInfoDto.CharAddressInfo);
            }

            if (RefreshAddress != null)
            {
                if (singleSelectorSettingInfoDto.RefreshAddress == null)
                {
                    singleSelectorSettingInfoDto.RefreshAddress = new FenviDor.Models.HMI.AddressInfoDto();
                }

                RefreshAddress.Save(singleSelectorSettingInfoDto.RefreshAddress);
            }

            singleSelectorSettingInfoDto.IsAutoNotify = IsAutoNotify;
            singleSelectorSettingInfoDto.IsAscii = IsAscii;

            // Stamping version 4 makes a later Load skip every upgrade step, since all three
            // checks test for versions below 4.
            singleSelectorSettingInfoDto.Version = 4;
        }

        /// <summary>
        /// StatusIdConstraint checks the id first. Single then throws if no state or more than one
        /// state has that id, or if the state list is null.
        /// </summary>
        public ISingleSelectorStateModel GetItemById(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            return this.SingleSelectorStateInfos.Single(t => t.Id == statusId);
        }
        #endregion
    }
}
