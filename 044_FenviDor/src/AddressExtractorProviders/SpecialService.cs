/*
 * Walks a business object graph depth first and collects the addresses it holds, in two parallel
 * forms: AddressInfo values through GetAddresses and AddressData values through GetNewAddresses.
 * Each recursive call carries a location label built from the ILocationDescriptor objects met on
 * the way down. It also carries an array of IAddressGetter steps that records how each child was
 * reached, by list index or by property. The two public Extract methods start the walk with a
 * single identity step and an empty label, then drop descriptors that share the same Address
 * object, using the lazily built comparers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddressExtraction;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
using FenviDor.Locating;

namespace AddressExtractorProviders
{
    // 重复元素过滤
    class SpecialService : IAddressExtractor
    {
        /// <summary>
        /// Both comparers are built on first use and then reused for every later extract call on
        /// this instance.
        /// </summary>
        private readonly Lazy<ComponentAddressDescriptorEqualityComparer> _addressComparer = new Lazy<ComponentAddressDescriptorEqualityComparer>(() => new ComponentAddressDescriptorEqualityComparer());

        private readonly Lazy<ComponentNewAddressDescriptorEqualityComparer> _newAddressComparer = new Lazy<ComponentNewAddressDescriptorEqualityComparer>(() => new ComponentNewAddressDescriptorEqualityComparer());


        public IList<ComponentAddressDescriptor> ExtractAddresses(object businessObject)
        {
            // The root step returns its input unchanged and takes no argument, so every step array
            // begins with it. The returned IList is an array, so callers can replace entries but
            // cannot add or remove them.
            return GetAddresses((Csla.Core.IBusinessObject)businessObject, new IAddressGetter[] { new IAddressGetter((object o, object _) => o, null) },"").Distinct(_addressComparer.Value).ToArray();
        }
        public IList<ComponentNewAddressDescriptor> ExtractNewAddresses(object businessObject)
        {
            // Same root step and duplicate filtering as ExtractAddresses, applied to the
            // AddressData walk.
            return GetNewAddresses((Csla.Core.IBusinessObject)businessObject, new IAddressGetter[]
            {
                new IAddressGetter((object o, object _) => o, null)
            }, "").Distinct(_newAddressComparer.Value).ToArray();
        }

        /// <summary>
        /// Returns the AddressInfo descriptors under businessObject in the order they are reached.
        /// A list is handled only through its items, and its own properties are not read. Any other
        /// object must implement IManageProperties and ICheckProperties, because both casts below
        /// are unchecked.
        /// </summary>
        public IList<ComponentAddressDescriptor> GetAddresses(Csla.Core.IBusinessObject businessObject,
            IAddressGetter[] parameters, string location)
        {
            var result = new List<ComponentAddressDescriptor>();
            if (businessObject is ILocationDescriptor loc)
            {
                // location is a string passed by value, so this segment reaches only this call and
                // its children, not sibling calls. Example: starting from "" and passing objects
                // whose Location is "S1" and then "B2" gives "S1→B2→".
                location += loc.Location;
                location += "→";
            }
            var managed = businessObject as FenviDor.Model.IManageProperties;


            var collection = businessObject as System.Collections.IList;
            if (collection != null)
            {
                for (var i = 0; i < collection.Count; ++i)
                {
                    var item = collection[i];
                    // Items that are not business objects, null included, contribute nothing.
                    if (item is Csla.Core.IBusinessObject)
                    {
                        
                            var itemProperties = item as FenviDor.Model.IManageProperties;
                            var itemList = item as System.Collections.IList;
                        // An item that is both managed and a list is walked by both branches. The
                        // recursive call takes the list branch either way, so the same walk runs
                        // twice. The Distinct in the public methods drops the repeats only where
                        // the Address is the same object.
                        if (itemProperties != null)
                        {
                            // The index is stored as the step's boxed Argument, and the accessor
                            // unboxes it to index the list again, so the lambda itself captures
                            // nothing.
                            var j = i;
                            // Union keeps the existing steps in order and appends the new one.
                            // IAddressGetter does not override equality, so a fresh instance is
                            // never dropped as a duplicate, and Union acts as a plain append here.
                            var itemAddresses = GetAddresses((Csla.Core.IBusinessObject)itemProperties,
                                  parameters.Union(new[] { new IAddressGetter((object o,
                                         object p) => (Csla.Core.IBusinessObject)((System.Collections.IList)o)[(int)p], j) }).ToArray(), location);
                            result.AddRange(itemAddresses);
                        }
                        if (itemList != null)
                        {
                            var j = i;
                            var listAddresses = GetAddresses((Csla.Core.IBusinessObject)itemList,
                                  parameters.Union(new[] { new IAddressGetter((object o,
                                         object p) => (Csla.Core.IBusinessObject)((System.Collections.IList)o)[(int)p], j) }).ToArray(), location);
                            result.AddRange(listAddresses);
                        }
                    }
                }
                return result;
            }
            var m = managed;
            // Only the properties the object reports as effective are visited, in the order
            // GetManagedProperties returns them.
            foreach (var property in m.GetManagedProperties().Where(p => ((FenviDor.Model.ICheckProperties)m).IsPropertyEffective(p)))
            {

                // The type must match exactly, so a property declared as a subclass of AddressInfo
                // is not treated as an address here.
                if (property.Type == typeof(FenviDor.Models.HMI.AddressInfo))
                {
                    var s = m.ReadProperty(property) as FenviDor.Models.HMI.AddressInfo;
                    if (s != null)
                    {
                        // The label is the accumulated location, a space, then the abbreviation,
                        // for example "S1→B2→ A1". The last step reads this same property back.
                        // Applying each step's Accessor to the previous result with its Argument,
                        // starting at the root, therefore ends at this address.
                        result.Add(new ComponentAddressDescriptor(
                                        s,
                                        location + " " + s.Abbreviation,
                                        parameters.Union(new[] { new IAddressGetter((object o,
                                         object p) => (FenviDor.Models.HMI.AddressInfo)((FenviDor.Model.IManageProperties)o).ReadProperty((Csla.Core.IPropertyInfo)p), property) }).ToArray()));
                    }
                }
                else if (typeof(FenviDor.Model.IManageProperties).IsAssignableFrom(property.Type) ||
                    typeof(System.Collections.IList).IsAssignableFrom(property.Type))
                {
                    // A null child, or a list that is not a business object (a plain list or a byte
                    // array), is skipped, as the list branch skips such items, and its branch
                    // contributes nothing.
                    var value = m.ReadProperty(property);
                    if (value is Csla.Core.IBusinessObject)
                    {
                        // The new step reads the child back through the same property, so the
                        // child's own steps continue the path from here.
                        var childAddresses = GetAddresses((Csla.Core.IBusinessObject)value,
                                 parameters.Union(new[] { new IAddressGetter((object o,
                                         object p) => ((FenviDor.Model.IManageProperties)o).ReadProperty((Csla.Core.IPropertyInfo)p), property) })
                                .ToArray(), location);
                        result.AddRange(childAddresses);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Follows GetAddresses step for step but collects AddressData into
        /// ComponentNewAddressDescriptor. The two methods share no code, so each keeps its own copy
        /// of the walk.
        /// </summary>
        public IList<ComponentNewAddressDescriptor> GetNewAddresses(Csla.Core.IBusinessObject businessObject,
            IAddressGetter[] parameters, string location)
        {
            var result = new List<ComponentNewAddressDescriptor>();
            if (businessObject is ILocationDescriptor loc)
            {
                location += loc.Location;
                location += "→";
            }
            var managed = businessObject as FenviDor.Model.IManageProperties;


            var collection = businessObject as System.Collections.IList;
            if (collection != null)
            {
                for (var i = 0; i < collection.Count; ++i)
                {
                    var item = collection[i];
                    if (item is Csla.Core.IBusinessObject)
                    {
                        
                            var itemProperties = item as FenviDor.Model.IManageProperties;
                            var itemList = item as System.Collections.IList;
                        
                        if (itemProperties != null)
                        {
                            var j = i;
                            var itemAddresses = GetNewAddresses((Csla.Core.IBusinessObject)itemProperties,
                                parameters.Union(new[] {new IAddressGetter((object o, object p) => (Csla.Core.IBusinessObject)((System.Collections.IList) o)[(int) p], j)}).ToArray(),location);
                            result.AddRange(itemAddresses);
                        }

                        if (itemList != null)
                        {
                            var j = i;
                            var listAddresses = GetNewAddresses((Csla.Core.IBusinessObject)itemList,
                                parameters.Union(new[] {new IAddressGetter((object o, object p) => (Csla.Core.IBusinessObject)((System.Collections.IList) o)[(int) p], j)}).ToArray(),location);
                            result.AddRange(listAddresses);
                        }
                    }
                }
                return result;
            }

            var m = managed;
            foreach (var property in m.GetManagedProperties().Where(p => ((FenviDor.Model.ICheckProperties)m).IsPropertyEffective(p)))
            {


                if (property.Type == typeof(FenviDor.Hmi.Models.Address.AddressData))
                {
                    var s = m.ReadProperty(property) as FenviDor.Hmi.Models.Address.AddressData;

                    if (s != null)
                    {
                        // The label comes from AddressHelper.GetAbbreviation, using the services
                        // of the current project. These are looked up again for each address, so
                        // the labels depend on which project is current while the walk runs.
                        result.Add(new ComponentNewAddressDescriptor(
                            s, location + " "+FenviDor.Hmi.Address.AddressHelper.GetAbbreviation(s,FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService, FenviDor.Hmi.Services.HmiServices
                            .ProjectService.CurrentProject.Services
                            .AddressLabelService, 0u, false, ""),
                            parameters.Union(new[] {new IAddressGetter((object o, object p) => (FenviDor.Hmi.Models.Address.AddressData)((FenviDor.Model.IManageProperties)o).ReadProperty((Csla.Core.IPropertyInfo)p), property)}).ToArray()));
                    }
                }
                else if (typeof(FenviDor.Model.IManageProperties).IsAssignableFrom(property.Type) ||
                    typeof(System.Collections.IList).IsAssignableFrom(property.Type))
                {
                    var value = m.ReadProperty(property);
                    if (value is Csla.Core.IBusinessObject)
                    {
                        var childAddresses = GetNewAddresses((Csla.Core.IBusinessObject) value,
                            parameters.Union(new[] {new IAddressGetter((object o, object p) => ((FenviDor.Model.IManageProperties)o).ReadProperty((Csla.Core.IPropertyInfo)p), property)})
                                .ToArray(),location);
                        result.AddRange(childAddresses);
                    }
                }
            }
            return result;
        }

        private sealed class ComponentAddressDescriptorEqualityComparer : IEqualityComparer<ComponentAddressDescriptor>
        {
            public bool Equals(ComponentAddressDescriptor a, ComponentAddressDescriptor b)
            {
                // Addr returns object, so == compares references. Two descriptors match only when
                // they hold the same Address instance, even if the Address type defines value
                // equality.
                return Addr(a) == Addr(b);
            }

            public int GetHashCode(ComponentAddressDescriptor a)
            {
                // Equal references always share a hash code, so this hash stays consistent with
                // the reference comparison in Equals.
                return Addr(a).GetHashCode();
            }

            private static object Addr(object a)
            {
                return ((ComponentAddressDescriptor) a).Address;
            }
        }

        private sealed class ComponentNewAddressDescriptorEqualityComparer : IEqualityComparer<ComponentNewAddressDescriptor>
        {
            public bool Equals(ComponentNewAddressDescriptor a, ComponentNewAddressDescriptor b)
            {
                // Same reference comparison as the AddressInfo comparer, applied to AddressData.
                return Addr(a) == Addr(b);
            }

            public int GetHashCode(ComponentNewAddressDescriptor a)
            {
                return Addr(a).GetHashCode();
            }

            private static object Addr(object a)
            {
                return ((ComponentNewAddressDescriptor) a).Address;
            }
        }

        /// <summary>
        /// One step of the path from the root object to an address. Accessor takes the current
        /// object and Argument and returns the next object. Argument is a boxed list index for list
        /// steps, the IPropertyInfo for property steps, and null for the root step.
        /// </summary>
        public class IAddressGetter
        {
            public IAddressGetter(Func<object, object, object> accessor, object argument)
            {
                Accessor = accessor;
                Argument = argument;
            }

            public Func<object, object, object> Accessor { get; set; }
            public object Argument { get; set; }
        }
    }
}
