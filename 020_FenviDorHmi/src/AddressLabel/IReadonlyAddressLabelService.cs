using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.AddressLabel
{
    /// <summary>
    /// use it when using old Plc(Semantic Address Label)
    /// </summary>
    public interface IReadonlyAddressLabelService
    {
        /// <summary>
        /// Never null; the labels keyed by their Id.
        /// </summary>
        [NotNull]
        IKeyBasedReadonlyCollection<Guid, IAddressLabel> Labels { get; }
        /// <summary>
        /// Reports rule problems for the labels into the given context, under the given parent
        /// location.
        /// </summary>
        void Check( [NotNull]IRuleContext ruleContext, [NotNull] Location parentLocation);
    }
}
