/*
 * Converts the retry choice, Retry or Cut, between the device enum and the Dto enum in the
 * HMIWizard namespace, in both directions. Each member maps to its namesake and back, and any
 * other value throws InvalidCastException.
 */
namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class RetryTypeExtension.
    /// </summary>
    public static class RetryTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="retryType">Type of the retry.</param>
        /// <returns>FenviDor.HMIWizard.RetryTypeDto.</returns>
        public static global::FenviDor.HMIWizard.RetryTypeDto ToDto(this RetryType retryType)
        {
            // Two cases only and no default, so any cast number other than these two members goes
            // to the throw.
            switch (retryType)
            {
                case RetryType.Retry:
                    return global::FenviDor.HMIWizard.RetryTypeDto.Retry;
                case RetryType.Cut:
                    return global::FenviDor.HMIWizard.RetryTypeDto.Cut;
            }

            throw new InvalidCastException("unknown type:"
                + retryType.GetType()?.ToString()
                + "."
                + retryType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="retryTypeDto">The retry type dto.</param>
        /// <returns>RetryType.</returns>
        public static RetryType FromDto(this global::FenviDor.HMIWizard.RetryTypeDto retryTypeDto)
        {
            // Mirror of ToDto, matched by member so the numeric values may differ between the
            // enums.
            switch (retryTypeDto)
            {
                case global::FenviDor.HMIWizard.RetryTypeDto.Retry:
                    return RetryType.Retry;
                case global::FenviDor.HMIWizard.RetryTypeDto.Cut:
                    return RetryType.Cut;
            }

            // The message shows the full type name and the value's text for the unmatched input.
            throw new InvalidCastException("unknown type:"
                + retryTypeDto.GetType()?.ToString()
                + "."
                + retryTypeDto.ToString());
        }

        #endregion Public methods
    }
}
