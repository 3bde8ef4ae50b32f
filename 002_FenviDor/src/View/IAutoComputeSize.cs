using System;
using System.Windows;

namespace FenviDor.View
{
    /// <summary>
    /// Defines interface of auto-computing size.
    /// </summary>
    public interface IAutoComputeSize
    {
        /// <summary>
        /// When true, the size is computed from the content rather than set by hand.
        /// </summary>
        Boolean AutoComputeSize { get; set; }
    }
}
