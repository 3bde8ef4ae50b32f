/*
 * Runs the address rule checks for a file manager model. It builds a FileManagerAddressProvider
 * over the model and passes each search result for parentLocation to AddressUtils.Check, so the
 * checks see only the addresses the provider reports under the current switches.
 */
using System;

using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.CustomFileManager
{
    /// <summary>
    ///     FileTransfers Checker
    /// </summary>
    public class FileManagerChecker : IChecker
    {
        private readonly IFileManager _model;

        #region Constructor

        /// <summary>
        ///     initialize instance.
        /// </summary>
        public FileManagerChecker(IFileManager model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        #endregion

        #region IChecker Members

        /// <summary>
        ///     Checks the specified rule context.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are checked before the provider is built, so nothing is checked when
            // either is null.
            if (ruleContext == null) throw new ArgumentNullException("ruleContext");
            if (parentLocation == null) throw new ArgumentNullException("parentLocation");

            var provider = new FileManagerAddressProvider(_model);
            // Each result carries both the address and its location, so every check is given the
            // location of the entry it came from.
            foreach (var result in provider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location);
            }
        }

        #endregion
    }
}
