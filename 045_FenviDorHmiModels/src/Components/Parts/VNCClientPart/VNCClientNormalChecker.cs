namespace FenviDor.Hmi.Models.Components.Parts.VNCClientPart
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Parts.VNCClientPart;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Rule;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;

    /// <summary>
    /// The checker for the <see cref="VNCClientNormalModel"/>.
    /// </summary>
    /// <remarks>
    /// This object represents the behavior used to check.
    /// Any concreted checking method must use this object as checker.
    /// </remarks>
    public class VNCClientNormalChecker : IChecker
    {
        private readonly IVNCClientNormalModel _model;

        /// <summary>
        /// Initializes an instance of the <see cref="VNCClientNormalChecker"/> class via the specified model.
        /// </summary>
        public VNCClientNormalChecker([NotNull] IVNCClientNormalModel model)
        {
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <inheritdoc />
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            // The provider is created per check, so the addresses checked always reflect the
            // model's current variable-type settings.
            var addressProvider = new VNCClientNormalAddressProvider(_model);
            // Only addresses in use are checked: a setting held as a fixed value is skipped along
            // with its address.
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                // Each address is reported against its own location so a rule failure can be
                // traced to the exact input view.
                AddressUtils.Check(result.Address, ruleContext, result.Location, true);
            }
        }
    }
}
