/*
 * Validates one trend chart channel item's limits and addresses, and adds errors to the rule
 * context. An item that is not in use is not checked at all. A constant limit may not be negative
 * for BCD or unsigned data types. Two constant limits must keep the minimum strictly below the
 * maximum. Two variable limits may not share an address. The item's addresses are also checked
 * when dynamic line color or statistics is enabled. TrendChartChannelChecker uses the public
 * localized type names to exclude string channels.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;
using System.Linq;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Data;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;

namespace FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel
{
    public class TrendChartChannelItemChecker : IChecker
    {
        private readonly ITrendChartChannelItemModel _model;
        /// <summary>
        /// These static strings are resolved from resources once, when the type is first used. The
        /// type-name strings are compared with the model's DataType, so they only match when the
        /// model stores the same localized text.
        /// </summary>
        public static string CompareTwoDataModel = StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartChannelView.Minimun_Must_Less_Then_Maximun}");

        public static string BCD16DataTypeToString = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}");

        public static string BCD32DataTypeToString = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}");

        public static string UINT16DataTypeToString = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}");

        public static string UINT32DataTypeToString = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}");

        public static string StringDataTypeToString = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}");

        public static string MaxmumIllegal = StringParser.Parse("${res:HMI_TrendChart_Channel_Maxmum}");

        public static string MinmumIllegal = StringParser.Parse("${res:HMI_TrendChart_Channel_Minmum}");
        public TrendChartChannelItemChecker([NotNull] ITrendChartChannelItemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Checks run in sequence and each adds its own error, so one item can report several
        /// problems.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            if (_model.IsUse)
            {
                if (_model.Maximun.Type == NumberType.Constant)
                {
                    // The limit is parsed with double.Parse, so text that is not numeric throws
                    // and ends the check. For example, a UINT16 channel with a constant maximum of
                    // "-5" gets MaxmumIllegal at the maximum's location.
                    if ((_model.DataType.Equals(BCD16DataTypeToString) || _model.DataType.Equals(BCD32DataTypeToString) || _model.DataType.Equals(UINT16DataTypeToString) || _model.DataType.Equals(UINT32DataTypeToString)) && double.Parse(_model.Maximun.Constant) < 0)
                    {
                        ruleContext.AddErrorResult(MaxmumIllegal,
                                parentLocation.AppendNew(TrendChartLocationTable.ChannelMaxmum));
                    }
                }

                if (_model.Minimun.Type == NumberType.Constant)
                {
                    // Same rule for the minimum, reported at the minimum's location.
                    if ((_model.DataType.Equals(BCD16DataTypeToString) || _model.DataType.Equals(BCD32DataTypeToString) || _model.DataType.Equals(UINT16DataTypeToString) || _model.DataType.Equals(UINT32DataTypeToString)) && double.Parse(_model.Minimun.Constant) < 0)
                    {
                        ruleContext.AddErrorResult(MinmumIllegal,
                                parentLocation.AppendNew(TrendChartLocationTable.ChannelMinmum));
                    }
                }

                if (_model.Minimun.Type == NumberType.Constant && _model.Maximun.Type == NumberType.Constant)
                {
                    // Equal limits fail too. Minimum "10" with maximum "10" gives 10 >= 10, and
                    // the error is placed on the minimum.
                    if (double.Parse(_model.Minimun.Constant) >= double.Parse(_model.Maximun.Constant))
                    {
                        ruleContext.AddErrorResult(CompareTwoDataModel,
                            parentLocation.AppendNew(TrendChartLocationTable.ChannelMinmum));
                    }
                }

                // Compares variable limits by address abbreviation. The conflict is reported at
                // the location of the first address that DataAddressProvider yields for the
                // minimum.
                if (_model.Minimun.Type == NumberType.Variable && _model.Maximun.Type == NumberType.Variable
                    && _model.Minimun.Variable.Abbreviation == _model.Maximun.Variable.Abbreviation)
                {
                    ruleContext.AddErrorResult(TrendChartScaleChecker.AddressConflicted(), 
                        new DataAddressProvider(_model.Minimun).GetAddresses(parentLocation.AppendNew(TrendChartLocationTable.ChannelMinmum)).ToList()[0].Location);
                }

                if (_model.IsLine && _model.UseDynamicLineColor)
                {
                    // Checks every address the item address provider yields for this item, each at
                    // its own location.
                    var addresses = new TrendChartChannelItemAddressProvider(_model).GetAddresses(parentLocation);
                    foreach (var t in addresses)
                    {
                        AddressUtils.Check(t.Address, ruleContext, t.Location);
                    }
                }
                if (_model.UseStatistics)
                {
                    // Runs the same provider and check when statistics are enabled.
                    var addresses = new TrendChartChannelItemAddressProvider(_model).GetAddresses(parentLocation);
                    foreach (var t in addresses)
                    {
                        AddressUtils.Check(t.Address, ruleContext, t.Location);
                    }
                }
            }
        }
    }
}
