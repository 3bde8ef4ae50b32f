using System;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Model
{
    /// <summary>
    /// Creates a set of runtime behaviors for the specified instance.
    /// </summary>
    public interface IModelBehaviorFactory
    {
        /// <summary>
        /// Creates a runtime behavior instance for the instance.
        /// A behavior instance is an implementation of functional interfaces in eneral.
        /// </summary>
        /// <param name="instance">Specifies the instance to be created with behaviors.</param>
        /// <returns>Returns a set of behaviors for the specified instance.</returns>
        [NotNull]
        IEnumerable<Object> CreateBehaviors([NotNull] Object instance);
    }
}
