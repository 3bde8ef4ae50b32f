using System.ComponentModel;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 排列方向
    /// </summary>
    public enum ArrangeDirectionType
    {
        /// <summary>
        /// 从上到下
        /// </summary>
        FromUpToDown = 0,//"从上到下",
        /// <summary>
        /// 从左到右
        /// </summary>
        FromLeftToRight = 1//"从左到右"
    }

    /// <summary>
    /// 选择框类型
    /// </summary>
    public enum SelectionBoxType
    {
        /// <summary>
        /// 单点选择
        /// </summary>
        SingleSelection = 0,//"单点选择",
        /// <summary>
        /// 多选
        /// </summary>
        MultiSelection = 1//"多选"
    }

    /// <summary>
    /// 识别非法值设定
    /// </summary>
    public enum SingleSelectorIllegalInputType
    {
        /// <summary>
        /// 显示错误状态
        /// </summary>
        ShowErrorState = 0,
        /// <summary>
        /// 保持原来状态
        /// </summary>
        KeepCurrentState = 1
    }

    /// <summary>
    /// 数据来源
    /// </summary>
    [TypeConverter(typeof(DataSourceRootTypeConverter))]
    public enum DataSourceRootType
    {
        /// <summary>
        /// 元件属性
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.ComponentSetting")]
        ComponentSetting = 0, //"元件属性"
        /// <summary>
        /// 用户名称
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.UserName")]
        UserName = 1,
        /// <summary>
        /// 用户权限
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.UserPurview")]
        UserPurview = 2,
        /// <summary>
        /// 语言设定
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.LanguageSetting")]
        LanguageSetting = 3,
        /// <summary>
        /// 项目地址
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.ProjectAddress")]
        ProjectAddress = 4,
        /// <summary>
        /// 取样历史
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.SamplingHistory")]
        SamplingHistory = 5,
        /// <summary>
        /// 报警和事件时间
        /// </summary>
        [ResourceKey("FenviDor.Components.Parts.SingleSelectorPart.DataSourceRootType.AlarmAndEventTime")]
        AlertAndEventTime = 6,
        /// <summary>
        /// This key does not follow the pattern of the other members and must match its resource
        /// entry exactly.
        /// </summary>
        [ResourceKey("FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name")]
        RecipeGroupName = 7,
        VariableAddress,
        AliasAddress,
        DynamicVariableAddress,
        AuthorizedAddress,
        AllNumbersBitAddress,
        ObtainSampleColumn,
        无数据源,
        绑定字符文本,
        工程数据库,
        绑定字符文本表Text,
        绑定字符文本表Symbol,
        绑定字符文本表Conditional,
        RelativeFilesList,
        PicList,
        MultiLanguagePLCTag,
        PageSelect,
        PickUpWindow,
        // Read by 030's batch address replace, which collects a selector's read/write addresses
        // by these data sources; no plain pairing with the sources above.
        AddressBlock,
        Recipe,
        Crafts,
        RecipeAddresses,
        ControlSetValue,
        Local
    }
}
