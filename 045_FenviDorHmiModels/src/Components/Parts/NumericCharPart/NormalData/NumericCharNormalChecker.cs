/*
 * Validates every address of a numeric/char normal-mode part. It enumerates the addresses through
 * NumericCharNormalAddressProvider under the parent location and passes each one, with its own
 * location, to AddressUtils.Check.
 */
using System;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NormalData;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NormalData
{
    /// <summary>
    /// 数值--正常方式校验器
    /// </summary>
    public class NumericCharNormalChecker : IChecker
    {
        private readonly INumericCharNormal _model;

        public NumericCharNormalChecker(INumericCharNormal model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            // Each search result carries an address and the location it was found at, and both are
            // passed to the check.
            foreach (var search in new NumericCharNormalAddressProvider(_model).GetAddresses(parentLocation))
            {
                // Stays false for any address that is not an adapter, has no NewAddress, or whose
                // parent is not a NumericCharNormalData.
                var readWrite=false;
                //（检验地址范围时，当操作属性为读时，不检验写地址，当操作属性为写时，不检验度地址）
                var adapter = search.Address as NewAddressToWriteableAddressAdapter;
                if (adapter != null)
                {
                    var addressData = adapter.NewAddress;
                    // The parent of the adapted address, not the checker's model, decides the
                    // operation attribute.
                    var normalData = addressData != null ? addressData.Parent as NumericCharNormalData : null;
                    if (normalData != null)
                    {
                        // For example, NumericInput or CharInput gives true, and any other
                        // operation attribute leaves false.
                        readWrite = normalData.OperationAttrib == OperationAttrib.NumericInput ||
                                    normalData.OperationAttrib == OperationAttrib.CharInput;
                    }
                }

                AddressUtils.Check(search.Address, ruleContext, search.Location,readWrite);

            }
        }
    }
}
