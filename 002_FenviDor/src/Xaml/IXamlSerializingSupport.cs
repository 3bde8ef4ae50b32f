#region Namespaces and Assemblies

using System;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Model;

#endregion



namespace FenviDor.Xaml
{

    /// <summary>
    /// Defines interface of xaml serialization support.
    /// </summary>
    public interface IXamlSerializingSupport
        : IXamlSerializable,
          IManageProperties
    {
        /// <summary>
        /// Returns false for properties that are to be left out of the XAML output.
        /// </summary>
        Boolean ShouldSerializeProperty(IPropertyInfo propertyInfo);
    }
}
