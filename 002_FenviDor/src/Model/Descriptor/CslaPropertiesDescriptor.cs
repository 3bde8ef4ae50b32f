/*
 * Builds a list of descriptors for the CSLA properties in one object graph that have a reference
 * relation of the given ReferenceType. Both public methods call GetPropertiesCore, which asks
 * ModelHelper.EnumerateDescendants for owner and property pairs and passes each pair to CallBack
 * together with a fresh result list. The effective variant also requires that the property is
 * effective. A new list is built on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.Descriptor;
using Csla.Core;
using System.Collections;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;

namespace FenviDor.Model.Descriptor
{
    public class CslaPropertiesDescriptor<T> : IPropertiesDescriptor<T>
    {
        private readonly object _instance;
        private readonly ReferenceType _referenceType;

        /// <summary>
        /// A null instance or referenceType throws ArgumentNullException here, so the readonly
        /// fields never hold null.
        /// </summary>
        public CslaPropertiesDescriptor(object instance, ReferenceType referenceType)
        {
            if (instance == null) { throw new ArgumentNullException("instance"); }
            if (referenceType == null) { throw new ArgumentNullException("referenceType"); }

            _instance = instance;
            _referenceType = referenceType;
        }

        public IEnumerable<IPropertyDescriptor<T>> GetProperties()
        {
            return GetPropertiesCore(_instance, _referenceType, false);
        }

        public IEnumerable<IPropertyDescriptor<T>> GetEffectiveProperties()
        {
            return GetPropertiesCore(_instance, _referenceType, true);
        }

        private static IEnumerable<IPropertyDescriptor<T>> GetPropertiesCore(object instance, ReferenceType referenceType, bool checkEffective)
        {
            var result = new List<IPropertyDescriptor<T>>();
            ModelHelper.EnumerateDescendants(
                instance,
                (properties, info) => CallBack(properties, result, info, referenceType, checkEffective));

            return result;
        }

        /// <summary>
        /// Throws ArgumentNullException unless properties implements both IHasReferenceRelation and
        /// ICheckProperties. A relation matches when its ReferenceType is non-null, its Property ==
        /// info, its ReferenceType == referenceType, and, if checkEffective is true,
        /// IsPropertyEffective returns true. For example, one matching relation on a property that
        /// is not effective adds a descriptor when checkEffective is false and adds nothing when it
        /// is true. Any stops at the first match, so each call adds at most one descriptor.
        /// </summary>
        internal static void CallBack(IManageProperties properties, IList<IPropertyDescriptor<T>> result, IPropertyInfo info, ReferenceType referenceType, bool checkEffective)
        {
            if (properties == null) { throw new ArgumentNullException("properties"); }
            if (result == null) { throw new ArgumentNullException("result"); }
            if (info == null) { throw new ArgumentNullException("info"); }
            if (referenceType == null) { throw new ArgumentNullException("referenceType"); }

            var hasReferenceRelation = properties as IHasReferenceRelation;
            if (!(properties is IHasReferenceRelation)) { throw new ArgumentNullException("hasReferenceRelation"); }

            var checkProperties = properties as ICheckProperties;
            if (checkProperties == null) { throw new ArgumentNullException("checkProperties"); }

            var referenceRelations = hasReferenceRelation.GetReferenceRelations();
            var any = referenceRelations.Any(t => t.ReferenceType != null
                    && t.Property == info
                    && t.ReferenceType == referenceType
                    && (!checkEffective || checkProperties.IsPropertyEffective(t.Property)));
            if (any)
            {
                result.Add(new CslaPropertyDescriptor<T>(properties, info));
            }
        }
    }
}
