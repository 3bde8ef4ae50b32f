namespace FenviDor.View
{
    /// <summary>
    /// Defines interface of an object which hosts a model object.
    /// </summary>
    public interface IModelHost
    {
        /// <summary>
        /// The model object this host presents.
        /// </summary>
        object Model { get; }
    }
}
