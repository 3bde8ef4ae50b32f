/*
 * Defines two event-argument types: one carrying the name of a media file that failed to open, the
 * other an array of NAudio complex FFT results.
 */
using System;
using NAudio.Dsp;

namespace FenviDor.HMIConfiguration
{
    public class MediaOpenFailedArgs : EventArgs
    {
        public string FileName { get; set; }

        public MediaOpenFailedArgs(string fileName)
        {
            this.FileName = fileName;
        }
    }
    public class FftEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerStepThrough()]
        public FftEventArgs(Complex[] result)
        {
            this.Result = result;
        }

        public Complex[] Result { get; private set; }
    }
}
