/*
 * Holds a read-only set of address labels keyed by Guid, built once in the constructor from the
 * supplied label models and then only exposed through Labels.
 */
namespace AddressLabels
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;
    using Torvoto.Collection;
    using FenviDor.Hmi;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Models.AddressLabel;

    internal class AddressLabelService : IReadonlyAddressLabelService
    {
        /// <summary>
        /// Each label's Id is its key; the collection is assigned only in the constructor.
        /// </summary>
        private readonly IKeyBasedReadonlyCollection<Guid, IAddressLabel> labels;

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="addressLabels">地址标签模型集合</param>
        /// <exception cref="ArgumentNullException"></exception>
        public AddressLabelService([NotNull] IEnumerable<AddressLabelModel> addressLabels)
        {
            // A null argument is rejected before any collection is built, so Labels is never left
            // unset.
            if (addressLabels == null)
            {
                throw new ArgumentNullException("addressLabels");
            }

            // Each label is keyed by its Id, each id goes through
            // IdentifierConstraint.AddressLabel.CheckIdArgument, and a failed lookup reports the
            // missing Guid in its message.
            this.labels = new KeyBasedCollection<Guid, IAddressLabel>((IEnumerable<IAddressLabel>)addressLabels, (info) => info.Id,
                                                                      IdentifierConstraint.AddressLabel.CheckIdArgument, (guid) => string.Concat("Can not find the addressLabel of id:", guid.ToString()));
        }

        /// <summary>
        ///     地址标签集合
        /// </summary>
        public IKeyBasedReadonlyCollection<Guid, IAddressLabel> Labels { get { return this.labels; } }
    }
}
