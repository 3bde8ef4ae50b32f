namespace FenviDor.Hmi.Device
{
    using System;

    /// <summary>
    /// Class CpuConnectionTypeExtension.
    /// </summary>
    public static class CpuConnectionTypeExtension
    {
        #region Public methods

        /// <summary>
        /// To the dto.
        /// </summary>
        /// <param name="cpuConnectionType">The cpu connection type.</param>
        /// <returns>FenviDor.HMIWizard.CpuConnectionTypeDto.</returns>
        public static global::FenviDor.HMIWizard.CpuConnectionTypeDto ToDto(this CpuConnectionType cpuConnectionType)
        {
            // PG, OP, PC and BackPlane are converted; each is matched by name so the numbering of the
            // two enums may differ.
            switch (cpuConnectionType)
            {
                case CpuConnectionType.PG:
                    return global::FenviDor.HMIWizard.CpuConnectionTypeDto.PG;
                case CpuConnectionType.OP:
                    return global::FenviDor.HMIWizard.CpuConnectionTypeDto.OP;
                case CpuConnectionType.PC:
                    return global::FenviDor.HMIWizard.CpuConnectionTypeDto.PC;
                case CpuConnectionType.BackPlane:
                    return global::FenviDor.HMIWizard.CpuConnectionTypeDto.BackPlane;
            }

            // Any other value reaches this throw; the message is the enum type name, a dot and the
            // value.
            throw new InvalidCastException("unknown type:"
                + cpuConnectionType.GetType()?.ToString()
                + "."
                + cpuConnectionType.ToString());
        }

        /// <summary>
        /// From the dto.
        /// </summary>
        /// <param name="cpuConnectionTypeDto">The cpu connection type dto.</param>
        /// <returns>CpuConnectionType.</returns>
        public static CpuConnectionType FromDto(this global::FenviDor.HMIWizard.CpuConnectionTypeDto cpuConnectionTypeDto)
        {
            // Counterpart of ToDto, keeping a saved CPU link type identical after a round trip.
            switch (cpuConnectionTypeDto)
            {
                case global::FenviDor.HMIWizard.CpuConnectionTypeDto.PG:
                    return CpuConnectionType.PG;
                case global::FenviDor.HMIWizard.CpuConnectionTypeDto.OP:
                    return CpuConnectionType.OP;
                case global::FenviDor.HMIWizard.CpuConnectionTypeDto.PC:
                    return CpuConnectionType.PC;
                case global::FenviDor.HMIWizard.CpuConnectionTypeDto.BackPlane:
                    return CpuConnectionType.BackPlane;
            }

            // An unknown stored link type raises an InvalidCastException instead of being read as
            // PG.
            throw new InvalidCastException("unknown type:"
                + cpuConnectionTypeDto.GetType()?.ToString()
                + "."
                + cpuConnectionTypeDto.ToString());
        }

        #endregion Public methods
    }
}
