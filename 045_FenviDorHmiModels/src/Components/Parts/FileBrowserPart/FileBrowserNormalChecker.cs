/*
 * Runs the shared address rules over the file browser part's enabled addresses and reports any
 * finding to the rule context at that address's own location.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.FileBrowserPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.FileBrowserPart
{
    public class FileBrowserNormalChecker : IChecker
    {
        #region Fields (1)

        private readonly IFileBrowserNormalModel _model;

        #endregion Fields

        #region Constructors (1)

        public FileBrowserNormalChecker([NotNull] IFileBrowserNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            this._model = model;
        }

        #endregion Constructors
        #region Methods (1)

        // Public Methods (1)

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

            // A new provider is built on each call, so the addresses checked follow the model's
            // current flags. Each result pairs an address with the location that a reported
            // problem is attached to.
            foreach (var searchResult in new FileBrowserNoramlAddressProvider(this._model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, true);
            }
        }

        #endregion Methods
    }
}
