using Torvoto.Annotations;

namespace FenviDor.Hmi.Configurations.Language
{
    /// <summary>
    /// The single rule for language ids: language numbers start at 1, so 0 and negatives are rejected.
    /// </summary>
    public static class LanguageIdConstraint
    {
        public static bool CheckLanguageId(int languageId)
        {
            return languageId > 0;
        }

        /// <summary>
        /// Use this for argument checks. It throws ArgumentException carrying paramName.
        /// </summary>
        public static void CheckLanguageIdArgument(this int languageId, [InvokerParameterName]string paramName)
        {
            if (CheckLanguageId(languageId) == false)
            {
                throw new System.ArgumentException($"The {nameof(languageId)} must be greater than zero.", paramName);
            }
        }
    }
}
