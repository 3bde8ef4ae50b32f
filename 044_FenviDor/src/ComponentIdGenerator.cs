using System;
using System.Linq;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign;

/// <summary>
/// 集成图形ID生成器。
/// </summary>
internal class ComponentIdGenerator : IComponentIdGenerator
{
    /// <summary>
    /// The graphics provider.
    /// </summary>
    private readonly IGraphicsProvider graphicsProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ComponentIdGenerator" /> class.
    /// </summary>
    /// <param name="graphicsProvider">The graphics provider.</param>
    /// <exception cref="System.ArgumentNullException">graphicsProvider</exception>
    public ComponentIdGenerator(IGraphicsProvider graphicsProvider)
    {
        if (graphicsProvider == null)
        {
            throw new System.ArgumentNullException("graphicsProvider");
        }

        this.graphicsProvider = graphicsProvider;
    }

    /// <summary>
    /// Generates the identifier.
    /// </summary>
    /// <param name="modelType">Type of the model.</param>
    /// <returns>
    /// The ID.
    /// </returns>
    public int GenerateId(Type modelType)
    {
        if (modelType == null)
        {
            throw new ArgumentNullException("modelType");
        }

        // Holds the highest id in the unbroken run starting at the lowest existing id.
        IComponent current = null;

        // Exact type match only, so subclasses count separately; ids are visited in ascending
        // order.
        foreach (var component in this.graphicsProvider.Graphics.Where(x => x.GetType() == modelType).OfType<IComponent>().OrderBy(x => x.ComponentId))
        {
            if (current == null)
            {
                current = component;
                continue;
            }

            // Stops at the first hole, so the id just after the run is reused. Example: ids 1, 2,
            // 5 give 3. Duplicate ids give a difference of zero and do not stop the scan.
            if (component.ComponentId - current.ComponentId > 1)
            {
                // gap
                break;
            }

            current = component;
        }

        if (current == null)
        {
            // No component of this type exists yet, so numbering begins at 1.
            return 1;
        }

        // The run is not assumed to start at 1, so ids 3, 4 give 5, not 1.
        return current.ComponentId + 1;
    }
}
