using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Core.FieldManager;

namespace FenviDor.Model
{

    /// <summary>
    /// Contains directives to manage fields
    /// for this implmicted object.
    /// </summary>
    public interface IManageProperties
    {
        /// <summary>
        /// Get all managed properties of the object.
        /// </summary>
        List<IPropertyInfo> GetManagedProperties();

        /// <summary>
        /// GetProperty and SetProperty are the checked accessors, while ReadProperty and
        /// LoadProperty read and write the field directly, following CSLA conventions.
        /// </summary>
        Object GetProperty(IPropertyInfo propertyInfo);
        Object ReadProperty(IPropertyInfo propertyInfo);
        P ReadProperty<P>(PropertyInfo<P> propertyInfo);
        void SetProperty(IPropertyInfo propertyInfo, Object newValue);

        /// <summary>
        /// LoadProperty stores the value without the checks that SetProperty performs.
        /// </summary>
        void LoadProperty(IPropertyInfo propertyInfo, Object newValue);
        void LoadProperty<P>(PropertyInfo<P> propertyInfo, P newValue);

        List<Object> GetChildren();

        /// <summary>
        /// Get the <see cref="FieldDataManager"/> of the model object.
        /// </summary>
        FieldDataManager FieldManager { get; }
    }
}
