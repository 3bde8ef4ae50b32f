/*
 * Holds the newer dynamic graph settings as a CSLA business object. Each setting is a registered
 * managed property, read and written through GetProperty and SetProperty, and the control address
 * is registered as a child. The object is built from a DynamicGraphDto and written back with
 * SaveTo. Loading takes the flags and address only while UseDynamicGraph is true, and saving
 * writes the address only then. It also serves the IDynamicGraph interface read by the address
 * provider, checker and location manager of this namespace.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Csla;

namespace FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew
{
    [Serializable]
    public class DynamicGraphData : ReversableBusinessBase<DynamicGraphData>, Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph
    {
        #region Properties

        /// <summary>
        /// Each PropertyInfo is registered once as a static field; the lambda names the property
        /// that the field backs.
        /// </summary>
        public static readonly PropertyInfo<bool> UseDynamicGraphProperty = RegisterProperty<bool>(c => c.UseDynamicGraph);
        public bool UseDynamicGraph
        {
            get { return GetProperty(UseDynamicGraphProperty); }
            set { SetProperty(UseDynamicGraphProperty, value); }
        }

       public static readonly PropertyInfo<bool> IsControlPostionProperty = RegisterProperty<bool>(c => c.IsControlPostion);
        public bool IsControlPostion
        {
            get { return GetProperty(IsControlPostionProperty); }
            set { SetProperty(IsControlPostionProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlSizeProperty = RegisterProperty<bool>(c => c.IsControlSize);
        public bool IsControlSize
        {
            get { return GetProperty(IsControlSizeProperty); }
            set { SetProperty(IsControlSizeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlRotateProperty = RegisterProperty<bool>(c => c.IsControlRotate);
        public bool IsControlRotate
        {
            get { return GetProperty(IsControlRotateProperty); }
            set { SetProperty(IsControlRotateProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA manages the AddressData as a child of
        /// this object rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<AddressData> ControlAddressProperty = RegisterProperty<AddressData>(c => c.ControlAddress, RelationshipTypes.Child);
        [CanBeNull]
        public AddressData ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            set { SetProperty(ControlAddressProperty, value); }
        }

        /// <summary>
        /// Exposes the same AddressData as INewAddress to the interface, which is where the address
        /// provider and location manager pick it up.
        /// </summary>
        INewAddress Hmi.Components.Graphicses.DynamicGraphNew.IDynamicGraph.ControlAddress => ControlAddress;

        #endregion
        public DynamicGraphData(DynamicGraphDto dto)
        {
            // BypassPropertyChecks lets the initial values go in without CSLA authorization and
            // business-rule checks.
            using (BypassPropertyChecks)
            {
                UseDynamicGraph = dto.UseDynamicGraph;                
                // When the graph is off, the flags stay false and ControlAddress stays null. For
                // example, a DTO with UseDynamicGraph false and IsControlSize true gives an object
                // whose IsControlSize is false.
                if (UseDynamicGraph)
                {
                    IsControlPostion = dto.IsControlPostion;
                    IsControlSize = dto.IsControlSize;
                    IsControlRotate = dto.IsControlRotate;
                    ControlAddress = new AddressData(dto.ControlAddress);                    
                }
            }
        }

        public DynamicGraphDto SaveTo()
        {
            var dto = new DynamicGraphDto
            {
                UseDynamicGraph = UseDynamicGraph,              
                IsControlSize = IsControlSize,
                IsControlPostion = IsControlPostion,
                IsControlRotate = IsControlRotate,
             
            };
            // The flags are written even when the graph is off, but the address only when it is
            // on. For an object built from a DTO with the graph off, SaveTo returns
            // UseDynamicGraph false, three false flags and ControlAddress left unset.
            if (UseDynamicGraph)
            {
                dto.ControlAddress = ControlAddress.SaveTo();                
            }
            return dto;
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Adds ControlAddress after the base relations, tagged as a NewAddress reference.
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, ReferenceTypes.NewAddress));            
        }
    }
}
