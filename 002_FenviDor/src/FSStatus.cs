/*
 * Keeps one static read-write flag, IsFSStop, shared across the process.
 */
using FenviDor.Services.Fs;

namespace FenviDor
{
    public class FSStatus
    {
        public static bool IsFSStop { get; set; }
    }
}
