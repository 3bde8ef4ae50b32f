using System;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Hands out the component id of a new graphic of a model type.
    /// </summary>
    public interface IComponentIdGenerator
    {
        /// <summary>
        /// Returns the next free component id for graphics of <paramref name="modelType"/>.
        /// </summary>
        int GenerateId(Type modelType);
    }
}
