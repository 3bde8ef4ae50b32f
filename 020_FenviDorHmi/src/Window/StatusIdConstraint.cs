/*
 * Validates window status ids: zero and every positive value are accepted, and negatives are
 * rejected.
 */
using Torvoto.Annotations;

namespace FenviDor.Hmi.Window
{
    public static class StatusIdConstraint
    {
        public static bool IsStatusIdValid(int statusId)
        {
            return statusId >= 0;
        }

        public static void VerifyStatusId(int statusId)
        {
            if (IsStatusIdValid(statusId) == false)
            {
                // VerifyStatusId throws InvalidOperationException, while CheckStatusIdArgument
                // throws ArgumentException carrying the caller's parameter name; both use the same
                // message text.
                throw new System.InvalidOperationException($"The {nameof(statusId)} can not less than zero.");
            }
        }

        public static void CheckStatusIdArgument(this int statusId, [InvokerParameterName]string paramName)
        {
            if (IsStatusIdValid(statusId) == false)
            {
                throw new System.ArgumentException($"The {nameof(statusId)} can not less than zero.", paramName);
            }
        }
    }
}
