namespace FenviDor.Model
{
    /// <summary>
    /// Defines interface of checked-rules includes
    /// a helper method for checking rules recrusively
    /// </summary>
    public interface ICheckRulesEx
    {
        /// <summary>
        /// Checks rules recrusively of any propoery which data type also
        /// impl the <see cref="ICheckRulesEx"/> interface.
        /// </summary>
        void CheckRulesRecursively();
    }
}
