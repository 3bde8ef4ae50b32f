/*
 * Describes one property that holds a reference, optionally tagged with a ReferenceType, together
 * with the properties listed as its triggers. The three constructors differ only in how the
 * trigger list starts: empty, a single property, or a copy of a given sequence. Property is always
 * required.
 */
using System;
using System.Collections.Generic;

using Csla.Core;

using Torvoto.Annotations;
using FenviDor.Hmi.Reference;

namespace FenviDor.Reference
{
    public class ReferenceRelationInfo
    {
        /// <summary>
        /// Non-null after any constructor; no member adds to it after construction.
        /// </summary>
        private readonly IList<IPropertyInfo> _triggerProperties;

        [NotNull]
        public IPropertyInfo Property { get; private set; }

        /// <summary>
        /// Null when no type is given, since every constructor defaults it to null.
        /// </summary>
        [CanBeNull]
        public ReferenceType ReferenceType { get; private set; }

        [NotNull]
        public IEnumerable<IPropertyInfo> TriggerProperties
        {
            get
            {
                return _triggerProperties;
            }
        }

        public ReferenceRelationInfo([NotNull] IPropertyInfo property, [CanBeNull] ReferenceType referenceType = null)
        {
            if (property == null) throw new ArgumentNullException("property");
            Property = property;
            ReferenceType = referenceType;
            _triggerProperties = new List<IPropertyInfo>();
        }

        public ReferenceRelationInfo([NotNull] IPropertyInfo property, [NotNull] IPropertyInfo affectProperty, [CanBeNull] ReferenceType referenceType = null)
        {
            if (property == null) throw new ArgumentNullException("property");
            if (affectProperty == null) throw new ArgumentNullException("affectProperty");
            Property = property;
            _triggerProperties = new List<IPropertyInfo> { affectProperty };
            ReferenceType = referenceType;
        }

        public ReferenceRelationInfo([NotNull] IPropertyInfo property, [NotNull] IEnumerable<IPropertyInfo> affectProperties, [CanBeNull] ReferenceType referenceType = null)
        {
            if (property == null) throw new ArgumentNullException("property");
            if (affectProperties == null) throw new ArgumentNullException("affectProperties");
            Property = property;
            // The sequence is copied, so later changes to the caller's collection do not alter
            // TriggerProperties.
            _triggerProperties = new List<IPropertyInfo>(affectProperties);
            ReferenceType = referenceType;
        }
    }
}
