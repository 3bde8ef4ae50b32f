/*
 * Returns the initializer for a component key, or null if there is none.
 */
using Torvoto.Annotations;

namespace FenviDor.Components.Parts
{
    public interface IGraphInitializerFactory
    {
        [CanBeNull]
        IGraphInitializer GetInitializer(string componentKey);
    }
}
