/*
 * Validates one text/numeric part by running a separate checker over each of its setting groups.
 * Which groups are checked depends on the part's operation mode and password flag. The
 * dynamic-graph group is checked only in one case, and the common, display, font, graph and
 * communication groups are checked for every part. Each sub-checker gets the caller's location
 * extended by one tab frame from NumericCharLocationTable, so each reported issue points at a tab.
 * NumericCharLocationManager resolves those same frames when a location is followed back to its
 * data.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.CharSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
    /// <summary>
    /// 文本器件检查器。
    /// </summary>
    public class NumericCharChecker : IChecker
    {
        /// <summary>
        /// The part being validated; it is set once in the constructor and only read afterwards.
        /// </summary>
        private readonly INumericCharModel _model;

        /// <summary>
        /// 初始化 <see cref="NumericCharChecker"/> 的新实例。
        /// </summary>
        /// <param name="model">文本器件。</param>
        public NumericCharChecker([NotNull] INumericCharModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// 使用当前检查器检查文本器件。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param>
        /// <param name="parentLocation">父级位置。</param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are rejected before any sub-checker runs, so a null argument never
            // leaves a partial set of results.
            if (ruleContext == null)
            {
                throw new ArgumentNullException(nameof(ruleContext));
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException(nameof(parentLocation));
            }

            // The mode-specific checks run first. An OperationAttrib value with no case here skips
            // them and goes straight to the checks shared by all modes.
            switch (_model.NumericCharNormalData.OperationAttrib)
            {
                case OperationAttrib.NumericDisplay:
                    // 如果是显示值
                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        // In password mode the number format tab is not validated. This applies in
                        // both display and input modes.
                        new NumericCharNumericSetChecker(_model.NumericCharNumericSetData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharNumberFormatSetting));
                    }
                    break;
                // Input mode adds the control and keyboard tabs to what display mode checks, then
                // applies the same password rule to the number format tab.
                case OperationAttrib.NumericInput:
                    // 如果是显示并设置值
                    new ControlSettingsDataChecker(_model.ControlSettingsData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharControlSetting));

                    // The keyboard checker also receives the operation mode, so it can check a
                    // numeric-input keyboard differently from a character-input one.
                    new NumericCharKeyBoardChecker(_model.KeyBoardData, _model.NumericCharNormalData.OperationAttrib).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharKeyboardSetting));

                    if (!_model.NumericCharNormalData.IsPassWord)
                    {
                        new NumericCharNumericSetChecker(_model.NumericCharNumericSetData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharNumberFormatSetting));
                    }
                    break;
                case OperationAttrib.CharInput:
                    // 如果是运算

                    new ControlSettingsDataChecker(_model.ControlSettingsData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharControlSetting));

                    new NumericCharKeyBoardChecker(_model.KeyBoardData, _model.NumericCharNormalData.OperationAttrib).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharKeyboardSetting));

                    new NumericCharCharSettingChecker(_model.NumericCharCharSettingData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharKeyboardSetting));
                    break;
                // Character display checks only the character settings, under the character-set
                // tab, with no control or keyboard checks.
                case OperationAttrib.CharDisplay:
                    // 如果是字符设置
                    new NumericCharCharSettingChecker(_model.NumericCharCharSettingData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharCharSet));
                    break;
            }

            // The dynamic graph is validated only when it is a DynamicGraphData whose
            // IsControlPostion flag is false. A null value, a different implementation, or a set
            // flag skips this check.
            if (_model.DynamicGraphData != null)
            {
                if (_model.DynamicGraphData is DynamicGraphData item)
                {
                    if (!item.IsControlPostion)
                    {
                        new DynamicGraphChecker(_model.DynamicGraphData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.DynamicGraphInfo));
                    }
                }
            }

            // From here on the checks run in every mode.
            new NumericCharNormalChecker(_model.NumericCharNormalData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharCommon));

            new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharDisplaySetting));

            // The font checker also takes the character settings and normal data alongside the
            // font style, so its rules can depend on them.
            new NumericCharFontDataChecker(_model.FontData.FontWithStyleData, _model.NumericCharCharSettingData, _model.NumericCharNormalData).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharFont));

            new GraphPropertyChecker(_model.Graph).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.Graph));

            new CommunicationSettingChecker(_model.CommunicationSettingNew).Check(ruleContext, parentLocation.AppendNew(NumericCharLocationTable.NumericCharCommunicationSetting));
        }
    }
}
