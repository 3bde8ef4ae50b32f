/*
 * Numeric/char part model, the widest one here. It joins the component, graphic and comment
 * contracts with property models for common options, number format, display, key setting, control,
 * font, graph, dynamic graph and communication, all marked NotNull. A second group of seven
 * members, from NumericCharNormalData on, carries no NotNull mark. It covers much the same ground
 * in another shape: normal data, numeric and character settings, positioned font, keyboard,
 * control settings and dynamic graph.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.Font;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySetting;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumberFormat;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public interface INumericCharModel : IComponentModel, IGraphicModel, IHasComment {
        [NotNull]
        INumericCharCommonPropertyModel Common { get; }
        [NotNull]
        INumericCharNumberFormatPropertyModel NumberFormat { get; }
        [NotNull]
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
        [NotNull]
        INumericCharKeySettingPropertyModel CharKeySetting { get; }
        [NotNull]
        IControlSettingsPropertyModel ControlSettings { get; }
        [NotNull]
        INumericCharFontPropertyModel CharFont { get; }
        [NotNull]
        IGraphPropertyModel Graph { get; }
        [NotNull]
        IDynamicGraphModel DynamicGraph { get; }
        [NotNull]
        ICommunicationSettingModel CommunicationSetting { get; }
        /// <summary>
        /// CommunicationSetting and CommunicationSettingNew sit side by side with types from two
        /// namespaces, and both are declared NotNull.
        /// </summary>
        [NotNull]
        ICommunicationSettingData CommunicationSettingNew { get; }
        INumericCharNormal NumericCharNormalData { get; }
        INumericCharNumericSet NumericCharNumericSetData { get; }
        INumericCharCharSetting NumericCharCharSettingData { get; }
        /// <summary>
        /// Same font type as the G-code editor's FontData, and KeyBoardData below matches its
        /// keyboard type too.
        /// </summary>
        INewFontWithPostion FontData { get; }
        INumericCharKeyBoard KeyBoardData { get; }
        IControlSettingsData ControlSettingsData { get; }
        IDynamicGraph DynamicGraphData { get; }
    }
}
