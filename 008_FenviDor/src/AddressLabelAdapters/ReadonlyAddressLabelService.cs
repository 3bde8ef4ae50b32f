/*
 * Wraps a sequence of address label models in a read-only collection keyed by each label's Guid Id
 * and exposes it through Labels. The collection is built once in the constructor and held in a
 * readonly field, so Labels returns the same instance for the life of the service.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Models.AddressLabel;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Build.Common;
using static FenviDor.Hmi.IdentifierConstraint;
using Torvoto.Collection;
using Torvoto.Annotations;
namespace AddressLabelAdapters
{
    using FenviDor.Build.Common;

    class ReadonlyAddressLabelService : IReadonlyAddressLabelService
    {
        public IKeyBasedReadonlyCollection<Guid, IAddressLabel> Labels
        {
            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {
                return this.labels;
            }
        }

        /// <summary>
        /// Assigned only in the constructor and never null afterwards.
        /// </summary>
        private readonly IKeyBasedReadonlyCollection<Guid, IAddressLabel> labels;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Check(IRuleContext context, Location location)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReadonlyAddressLabelService([NotNull] IEnumerable<AddressLabelModel> addressLabels)
        {
            // A null sequence is rejected before any collection is built.
            if (addressLabels == null)
            {
                throw new ArgumentNullException("addressLabels");
            }
            // Labels are keyed by their Id; the second delegate hands a Guid and an id to
            // IdentifierConstraint.AddressLabel.CheckIdArgument, and the third formats a "Can not
            // find" message that contains the requested Guid.
            this.labels = (new KeyBasedCollection<Guid, IAddressLabel>(addressLabels, info => info.Id, (guid, id) => FenviDor.Hmi.IdentifierConstraint.AddressLabel.CheckIdArgument(guid, id), guid => string.Concat("Can not find the addressLabel of id:", guid.ToString())));
        }
    }
}
