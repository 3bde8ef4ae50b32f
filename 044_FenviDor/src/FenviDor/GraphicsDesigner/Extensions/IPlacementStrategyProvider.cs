/*
 * Looks up a placement strategy for a component type.
 */
using System;

using Torvoto.Annotations;
namespace FenviDor.GraphicsDesigner.Extensions
{
    public interface IPlacementStrategyProvider
    {
        /// <summary>
        /// May return null.
        /// </summary>
        [CanBeNull]IPlacementStrategy GetPlacementStrategy(
			[NotNull] Type componentType);
    }
}
