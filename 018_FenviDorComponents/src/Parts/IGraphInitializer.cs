/*
 * Initializes a given GraphPropertyInfo, which must not be null.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchPart;

namespace FenviDor.Components.Parts
{
    public interface IGraphInitializer
    {
        void Init([NotNull] GraphPropertyInfo graphPropertyInfo);
    }
}
