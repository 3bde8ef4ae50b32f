using System;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal
{
    /// <summary>
    /// Checks DataBlockNormalModel data.
    /// </summary>
    public class DataBlockNormaChecker
    {
        private readonly IDataBlockNormalModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataBlockNormaChecker" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="ArgumentNullException"> <paramref name="model" /> is <c>null</c> .</exception>
        public DataBlockNormaChecker([Torvoto.Annotations.NotNull] IDataBlockNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        /// <summary>
        /// Checks the validity of the model data.
        /// </summary>
        /// <param name="ruleContext">The episode context.</param>
        /// <param name="parentLocation">The parent location.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="ruleContext" /> is <c>null</c> .
        /// or
        /// <paramref name="parentLocation" /> is <c>null</c> .
        /// </exception>
        public void Check([Torvoto.Annotations.NotNull] IRuleContext ruleContext, [Torvoto.Annotations.NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // Only addresses of enabled features are checked, because the provider filters them by
            // flag, and each result keeps its location for reporting.
            foreach (var addressSearchResult in new DataBlockNormaAddressProvider(_model).GetAddresses(parentLocation))
            {
                // The false argument is passed through unchanged to AddressUtils.Check for every
                // address of this part.
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
        }
    }
}
