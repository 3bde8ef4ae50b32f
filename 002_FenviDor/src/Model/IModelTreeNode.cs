namespace FenviDor.Model
{
    /// <summary>
    /// Defines interface a model object which located
    /// in smallest possible unit of model tree.
    /// </summary>
    public interface IModelTreeNode
    {
        /// <summary>
        /// Gets the corresponding model object.
        /// </summary>
        object Model { get; }
    }
}
