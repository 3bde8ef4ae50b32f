namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// The half of the partial GrapiscModelExtension that its constructor calls into.
    /// </summary>
    public partial class GrapiscModelExtension
    {
        /// <summary>
        /// The holder keeps no state of its own (the id lives on each element through IdProperty), so an
        /// instance has nothing to set up.
        /// </summary>
        static void InitializeInstance(GrapiscModelExtension instance)
        {
        }
    }
}
