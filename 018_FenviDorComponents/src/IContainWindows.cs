/*
 * Implemented by items that report the Guid identifiers of windows.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Components
{
    public interface IContainWindows
    {
        IEnumerable<Guid> GetWindowsIds();
    }
}
