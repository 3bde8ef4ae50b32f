/*
 * Describes an IXamlSerializable type to System.Xaml. Its members come from the type's CSLA
 * property registrations, each wrapped in a DefaultXamlMember. Instances are created by
 * DefaultTypeInvoker without constructor arguments. Collection types list no members, and their
 * lookups by name go to the base class. The constructor runs static constructors so that the
 * registrations exist before any member is looked up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using Csla.Core;
using System.Xaml.Schema;
using System.Xaml;

namespace FenviDor.Xaml
{
    internal class DefaultXamlType : XamlType
    {

        /// <summary>
        /// Is null when the type was built with a schema context of another class, which leaves
        /// DefaultTypeInvoker with a null fetch argument.
        /// </summary>
        public DefaultXamlSchemaContext DefaultXamlSchemaContext
        {
            get { return SchemaContext as DefaultXamlSchemaContext; }
        }

        public DefaultXamlType(Type underlyingType, XamlSchemaContext schemaContext)
            : base(underlyingType, schemaContext)
        {
            if (!Xaml.DefaultXamlSchemaContext.IsXamlSerializableType(underlyingType))
            {
                throw new InvalidOperationException("underlyingType must be IXamlSerializable");
            }
            // Runs static constructors up the chain while the type is still serializable, so
            // properties registered in static fields exist before members are listed. Example: for
            // C : B : A, with A and B serializable and A's base not, the static constructors of C,
            // B and A run.
            for (var type = UnderlyingType; type != null && Xaml.DefaultXamlSchemaContext.IsXamlSerializableType(type); type = type.BaseType)
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
        }

        /// <summary>
        /// Builds a new member list on each call; for a type that does not implement
        /// IXamlSerializingSupport it returns null instead.
        /// </summary>
        protected override IEnumerable<XamlMember> LookupAllMembers()
        {
            if (IsCollection) return Enumerable.Empty<XamlMember>();
            if (IsXamlSerializingSupportType(UnderlyingType))
            {
                return Csla.Core.FieldManager.PropertyInfoManager.GetRegisteredProperties(UnderlyingType)
                                   .Select(propertyInfo => new DefaultXamlMember(propertyInfo, this))
                                   .Cast<XamlMember>()
                                   .ToList();
            }
            return null;
        }

        protected override XamlMember LookupMember(string name, bool skipReadOnlyCheck)
        {
            if (IsCollection) return base.LookupMember(name, skipReadOnlyCheck);
            if (IsXamlSerializingSupportType(UnderlyingType))
            {
                // Matches names with ordinal, case-sensitive comparison and takes the first match;
                // an unknown name gives null.
                var propertyInfo = Csla.Core.FieldManager.PropertyInfoManager.GetRegisteredProperties(UnderlyingType)
                                               .FirstOrDefault(t => t.Name == name);
                if (propertyInfo == null) return null;
                return new DefaultXamlMember(propertyInfo, this);
            }
            return null;
        }

        protected override XamlTypeInvoker LookupInvoker()
        {
            return new DefaultTypeInvoker(this);
        }

        /// <summary>
        /// Together with the next override, tells System.Xaml it may create instances without
        /// arguments, which DefaultTypeInvoker does.
        /// </summary>
        protected override bool LookupIsConstructible()
        {
            return true;
        }

        protected override bool LookupConstructionRequiresArguments()
        {
            return false;
        }

        private static bool IsXamlSerializingSupportType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            return typeof(IXamlSerializingSupport).IsAssignableFrom(type);
        }
    }
}
