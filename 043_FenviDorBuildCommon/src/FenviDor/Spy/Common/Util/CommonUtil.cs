namespace FenviDor.Spy.Common.Util
{
    /// <summary>
    /// Helpers of the Spy reader.
    /// </summary>
    public static class CommonUtil
    {
        /// <summary>
        /// Id of the id-th child of parentId ("r.0" → "r.0.3"), under which the child's fields are
        /// logged. Without a parent id nothing is logged, and the child gets none either.
        /// </summary>
        public static string GenerateNewParentId(string parentId, int id, string format = "{0}.{1}")
        {
            if (string.IsNullOrEmpty(parentId))
            {
                return parentId;
            }

            return string.Format(format, parentId, id);
        }
    }
}
