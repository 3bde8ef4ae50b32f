/*
 * Finds the nearest IComponent by walking up from a business object, checking the object itself
 * first and then each parent in turn, and returns null if none is found. BusinessBase objects give
 * their Parent directly, while other objects are climbed only if they are lists, through a public
 * Parent property read by reflection.
 */
using System.Collections;
using System.Collections.Generic;
using Csla.Core;

namespace FenviDor.GraphicsDesign
{
    public static class ModelBaseExtensions
    {
        public static IComponent GetComponent(this IBusinessObject src)
        {
            var p = src;
            while (p != null)
            {
                if (p is IComponent)
                    return (IComponent)p;

                // A parent that is not an IBusinessObject ends the walk, and null is returned.
                p = TryGetParent(p) as IBusinessObject;
            }
            return null;
        }

        private static IParent TryGetParent(object e)
        {
            BusinessBase b = e as BusinessBase;
            if (b != null)
                return b.Parent;

            if (!(e is IList))
                return null;

            var parentProperty = e.GetType().GetProperty("Parent");
            if (parentProperty != null)
                return parentProperty.GetValue(e, null) as IParent;

            return null;
        }
    }
}
