/*
 * Walks a tree of CSLA business objects and gathers the address values it reaches. Each value is
 * returned with a readable location path and a chain of selector steps leading from the root
 * object to it. GetAddresses and GetNewAddresses start the walk with an identity step and an empty
 * path, call the matching Collect method, and then drop descriptors whose Address compares equal.
 * Both Collect methods recurse the same way: a list recurses into each business-object element by
 * index, and any other object recurses into its effective managed properties of object or list
 * type. AddressInfo or AddressData values are collected as leaves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using EucVJxcMm7d4BKv2VRo;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace ComponentAddressExtractors
{
    /// <summary>
    /// 元件地址提取器 
    /// </summary>
    class ComponentAddressExtractor : IComponentAddressExtractor
    {
        /// <summary>
        /// Comparer for the results of the first walk, built on first use and then reused by this
        /// instance.
        /// </summary>
        private readonly Lazy<AddressDescriptorComparer> DistinctComparerInst = new Lazy<AddressDescriptorComparer>(() => new AddressDescriptorComparer());

        private readonly Lazy<NewAddressDescriptorComparer> DistinctNewAddressComparerInst = new Lazy<NewAddressDescriptorComparer>(() => new NewAddressDescriptorComparer());

        public IList<ComponentAddressDescriptor> GetAddresses(object a)
        {
           // The seed step returns its input unchanged, so the selector chain starts at the root
           // object a. Distinct keeps the first descriptor found for each Address, in walk order.
           return CollectAddresses((IBusinessObject)a, new[] { new SelectorStep((o, p) => o, null) }, "").Distinct(DistinctComparerInst.Value).ToArray();
        }

        /// <summary>
        /// Same as GetAddresses, but collects AddressData leaves and uses the comparer for the new
        /// descriptors.
        /// </summary>
        public IList<ComponentNewAddressDescriptor> GetNewAddresses(object a)
        {
            return CollectNewAddresses((IBusinessObject)a,
                    new[] { new SelectorStep((o, p) => o, null) }, "")
                .Distinct(DistinctNewAddressComparerInst.Value).ToArray();
        }

        /// <summary>
        /// d is the location path built so far and b is the list of steps from the root to a. Both
        /// are extended only for the recursive calls, so sibling branches never see each other's
        /// steps. A location-bearing object adds its Location plus an arrow: a root at "Screen1"
        /// holding "Button2" gives "Screen1→Button2→" before the abbreviation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<ComponentAddressDescriptor> CollectAddresses(IBusinessObject a, SelectorStep[] b, string d)
        {
            var r = new List<ComponentAddressDescriptor>();

            if (a is ILocationDescriptor)
            {
                d += ((ILocationDescriptor)a).Location;
                d += "→";
            }

            var p = a as IManageProperties;
            var c = a as IList;

            // A list returns straight after its elements, so its own managed properties, if it has
            // any, are not scanned.
            if (c != null)
            {
                for (var i = 0; i < c.Count; i++)
                {
                    // The index is stored as the step's Argument rather than captured by the
                    // lambda. The step casts the parent back to IList to pick that element.
                    int idx = i;
                    var o = c[i];

                    // Elements that are not business objects, such as plain values or nulls, are
                    // skipped.
                    if (o is IBusinessObject)
                    {
                        var manageProperties = o as IManageProperties;
                        var list = o as IList;

                        if (manageProperties != null)
                        {
                            // SelectorStep does not override Equals and each step is a new
                            // instance, so Union here simply appends the step to the chain.
                            r.AddRange(CollectAddresses((IBusinessObject)manageProperties, b.Union(new[] { new SelectorStep((el, index) => (IBusinessObject)((IList)el)[(int)index], idx) }).ToArray(), d));
                        }
                        if (list != null)
                        {
                            r.AddRange(CollectAddresses((IBusinessObject)list, b.Union(new[] { new SelectorStep((el, index) => (IBusinessObject)((IList)el)[(int)index], idx) }).ToArray(), d));
                        }
                    }

                }
                return r;
            }


            // Only properties that the object reports as effective are visited.
            foreach (var prop in p.GetManagedProperties().Where(q => ((ICheckProperties)p).IsPropertyEffective(q)))
            {
                if (prop.Type == typeof(AddressInfo))
                {
                    var info = p.ReadProperty(prop) as AddressInfo;
                    if (info != null)
                    {
                        // Leaf: the path gets a space and the address abbreviation. The final step
                        // reads this property from the owning object and casts the result to
                        // AddressInfo.
                        r.Add(new ComponentAddressDescriptor(info, d + " " + info.Abbreviation, b.Union(new[] { new SelectorStep((o, tag) => (AddressInfo)((IManageProperties)o).ReadProperty((IPropertyInfo)tag), prop) }).ToArray()));
                    }
                }
                else if (typeof(IManageProperties).IsAssignableFrom(prop.Type) ||
                         typeof(System.Collections.IList).IsAssignableFrom(prop.Type))
                {

                    // Nested objects and lists are read and walked with a step that reads the same
                    // property. A null value ends that branch.
                    var value = p.ReadProperty(prop);

                    if (value != null)
                    {

                        r.AddRange(CollectAddresses((IBusinessObject)value, b.Union(new[] { new SelectorStep((o, tag) => ((IManageProperties)o).ReadProperty((IPropertyInfo)tag), prop) }).ToArray(), d));
                    }
                }
            }

            return r;

        }
        /// <summary>
        /// Same walk as CollectAddresses, but collects AddressData leaves and builds
        /// ComponentNewAddressDescriptor results.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<ComponentNewAddressDescriptor> CollectNewAddresses(IBusinessObject a, SelectorStep[] b, string d)
        {
            var r = new List<ComponentNewAddressDescriptor>();

            if (a is ILocationDescriptor)
            {
                d += ((ILocationDescriptor)a).Location;
                d += "→";
            }

            var p = a as IManageProperties;
            var c = a as IList;

            if (c != null)
            {
                for (var i = 0; i < c.Count; i++)
                {
                    int idx = i;
                    var o = c[i];

                    if (o is IBusinessObject)
                    {
                        var manageProperties = o as IManageProperties;
                        var list = o as IList;

                        if (manageProperties != null)
                        {
                            r.AddRange(CollectNewAddresses((IBusinessObject)manageProperties, b.Union(new[] { new SelectorStep((el, index) => (IBusinessObject)((IList)el)[(int)index], idx) }).ToArray(), d));
                        }
                        if (list != null)
                        {
                            r.AddRange(CollectNewAddresses((IBusinessObject)list, b.Union(new[] { new SelectorStep((el, index) => (IBusinessObject)((IList)el)[(int)index], idx) }).ToArray(), d));
                        }
                    }

                }
                return r;
            }

            foreach (var prop in p.GetManagedProperties().Where(q => ((ICheckProperties)p).IsPropertyEffective(q)))
            {
                if (prop.Type == typeof(FenviDor.Hmi.Models.Address.AddressData))
                {
                    var info = p.ReadProperty(prop) as FenviDor.Hmi.Models.Address.AddressData;
                    if (info != null)
                    {

                        // The abbreviation is computed from the address using the device and label
                        // services of the project that is current at call time, instead of being
                        // read from the value.
                        r.Add(new ComponentNewAddressDescriptor(info, d + " " + FenviDor.Hmi.Address.AddressHelper.GetAbbreviation(info, FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.DeviceService, FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.AddressLabelService), b.Union(new[] { new SelectorStep((o, tag) => (FenviDor.Hmi.Models.Address.AddressData)((IManageProperties)o).ReadProperty((IPropertyInfo)tag), prop) }).ToArray()));
                    }
                }
                else if (typeof(IManageProperties).IsAssignableFrom(prop.Type) ||
                         typeof(System.Collections.IList).IsAssignableFrom(prop.Type))
                {
                    var value = p.ReadProperty(prop);



                    if (value != null)
                    {
                        r.AddRange(CollectNewAddresses((IBusinessObject) value , b.Union(new[] { new SelectorStep((o, tag) => ((IManageProperties)o).ReadProperty((IPropertyInfo)tag), prop) }).ToArray(), d));
                    }
                }
            }

            return r;
        }


        /// <summary>
        /// Treats descriptors as equal when their Address values compare equal with ==, and hashes
        /// on the same Address so that Distinct groups them.
        /// </summary>
        private class AddressDescriptorComparer : IEqualityComparer<ComponentAddressDescriptor>
        {
            public bool Equals(ComponentAddressDescriptor a, ComponentAddressDescriptor b)
            {
                return a.Address == b.Address;
            }

            public int GetHashCode(ComponentAddressDescriptor a)
            {
                return a.Address.GetHashCode();
            }

        }

        /// <summary>
        /// Same rule as the first comparer, applied to the AddressData descriptors.
        /// </summary>
        private class NewAddressDescriptorComparer : IEqualityComparer<ComponentNewAddressDescriptor>
        {
            public bool Equals(ComponentNewAddressDescriptor a, ComponentNewAddressDescriptor b)
            {
                return a.Address == b.Address;
            }

            public int GetHashCode(ComponentNewAddressDescriptor a)
            {
                return a.Address.GetHashCode();
            }

        }

        /// <summary>
        /// One hop in the path from the root to an address. Selector takes the object reached so
        /// far together with Argument, which is an element index or an IPropertyInfo, and returns
        /// the next object.
        /// </summary>
        public class SelectorStep
        {
            public SelectorStep(Func<object, object, object> selector, object argument)
            {
                Selector = selector;
                Argument = argument;
            }

            public Func<object, object, object> Selector { get; set; }

            public object Argument { get; set; }
        }


    }
}
