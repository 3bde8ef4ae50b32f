/*
 * Validates the common property addresses by running AddressChecker on each one and reporting
 * problems into the rule context at a location under the caller's parent location. It follows the
 * same inclusion rule as CommonAddressProvider: the write address is checked only for numeric
 * display or input parts with separate read and write addresses, and the read address is always
 * checked.
 */
namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Common
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.Common;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;

    public class NumericCharCommonChecker
    {
        public NumericCharCommonChecker([NotNull] INumericCharCommonPropertyModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this._model = model;
        }

        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            if (this._model.OPAttrib == OperationAttrib.NumericDisplay || this._model.OPAttrib == OperationAttrib.NumericInput)
            {
                if (this._model.IsReadAndWriteAddressDifferent)
                {
                    new AddressChecker(this._model.WriteAddress).Check(ruleContext, parentLocation.AppendNew(NumercCharCommonLocationTable.WriteAddress));
                }
            }

            // The frames appended here match those used by FindAddressesCore, so a reported error
            // points at the same place a search hit would.
            new AddressChecker(this._model.ReadAddress).Check(ruleContext, parentLocation.AppendNew(NumercCharCommonLocationTable.ReadAddress));
        }

        private readonly INumericCharCommonPropertyModel _model;
    }
}
