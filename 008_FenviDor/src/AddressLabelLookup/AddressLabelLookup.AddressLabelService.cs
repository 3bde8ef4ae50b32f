/*
 * Holds a project's address labels in a read-only collection keyed by each label's Guid Id. The
 * collection is built once from the model sequence passed to the constructor and is handed out
 * unchanged through Labels.
 */
namespace AddressLabelLookup
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    
    
    
    using Torvoto.Collection;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Rule;
    using FenviDor.Locating;
    
    
    internal class AddressLabelService : FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService
    {
        
        /// <summary>
        /// Assigned only in the constructor, so Labels returns the same collection instance for the
        /// whole life of the service.
        /// </summary>
        private readonly Torvoto.Collection.IKeyBasedReadonlyCollection<System.Guid, FenviDor.Hmi.AddressLabel.IAddressLabel> labels;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Torvoto.Collection.IKeyBasedReadonlyCollection<System.Guid, FenviDor.Hmi.AddressLabel.IAddressLabel> Labels
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return labels;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Check(FenviDor.Hmi.Rule.IRuleContext context, FenviDor.Locating.Location location)
        {
            throw new System.NotImplementedException();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddressLabelService([Torvoto.Annotations.NotNullAttribute()] System.Collections.Generic.IEnumerable<FenviDor.Hmi.Models.AddressLabel.AddressLabelModel> addressLabels)
        {
            // A null sequence is rejected here, naming the argument, before any collection is
            // built.
            if ((addressLabels == null))
            {
                throw new System.ArgumentNullException("addressLabels");
            }
            // Each model is keyed by its Id, and the IdentifierConstraint check is passed along as
            // the id validator. The last delegate builds the not-found text: a missing Guid yields
            // "Can not find the addressLabel of id:" followed by that Guid in its default
            // hyphenated form.
            this.labels = new Torvoto.Collection.KeyBasedCollection<System.Guid, FenviDor.Hmi.AddressLabel.IAddressLabel>(addressLabels, ((System.Func<FenviDor.Hmi.AddressLabel.IAddressLabel, System.Guid>)(((info) => 
                      info.Id))), new System.Action<System.Guid, String>(FenviDor.Hmi.IdentifierConstraint.AddressLabel.CheckIdArgument), ((System.Func<System.Guid, String>)(((guid) => 
                      "Can not find the addressLabel of id:" + guid.ToString()))));
        }
    }
}
