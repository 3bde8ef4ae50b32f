/*
 * Walks up a business object's parent chain to find the nearest object that is an IComponent.
 * GetComponent tests each link in turn, and GetParent supplies the next link.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Csla;
using Csla.Core;
using ICSharpCode.WpfDesign.Designer.Xaml;

namespace FenviDor.GraphicsDesign
{
    public static class ModelBaseExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IComponent GetComponent(this IBusinessObject src)
        {
            var e = src;
            while (e != null)
            {
                var comp = e as IComponent;
                if (comp != null) return comp;
                // The loop stops with null once a parent is missing or is not an IBusinessObject.
                e = e.GetParent() as IBusinessObject;
            }
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static IParent GetParent(this object e)
        {
            var csla = e as BusinessBase;
            if (csla != null) return csla.Parent;
            // Only list objects are probed by reflection, through a public property named Parent;
            // any other object has no parent here.
            if (e is IList)
            {
                var prop = e.GetType().GetProperty("Parent");
                if (prop != null)
                    return prop.GetValue(e, null) as IParent;
            }
            return null;
        }
    }
}
