/*
 * Creates instances of a serializable type for the XAML object writer by fetching them through
 * CSLA's ChildDataPortal, with the schema context as the fetch argument; any constructor arguments
 * from XAML are ignored.
 */
using System;
using Csla.Server;

using System.Xaml.Schema;

namespace FenviDor.Xaml
{
    internal class DefaultTypeInvoker : XamlTypeInvoker
    {
        private readonly DefaultXamlType _xamlType;

        public DefaultTypeInvoker(DefaultXamlType xamlType)
        {
            if (xamlType == null)
            {
                throw new ArgumentNullException("xamlType");
            }

            _xamlType = xamlType;
        }

       public override object CreateInstance(object[] arguments)
       {
            var child = new ChildDataPortal();
            return child.Fetch(_xamlType.UnderlyingType, _xamlType.DefaultXamlSchemaContext);
       }
    }
}
