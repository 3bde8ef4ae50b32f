/*
 * Pairs a source RegisterInfo with a target RegisterInfo; both start as null.
 */
using FenviDor.Models.HMI;

namespace FenviDor.HMIWizard
{
    public class RegisterMapping
    {
        public RegisterInfo Source { get; set; }

        public RegisterInfo Target { get; set; }
    }
}
