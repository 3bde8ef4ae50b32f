using System;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;

namespace WindowLookups
{
    /// <summary>
    /// The project's windows as the build looks them up: the window model and its build id by id or by type and number.
    /// </summary>
    internal interface IWindowLookup
    {
        HmiWindowModel GetWindow(Guid id);

        uint GetWindowBuildId(Guid id);

        uint GetWindowBuildId(WindowType type, int windowId);

        uint GetWindowBuildIdV2(WindowType type, int windowId);

        bool Exists(Guid id);

        bool Exists(WindowType windowType, Guid id);

        int GetWindowCountByWindowType(WindowType windowType);

        int GetWindowId(WindowType windowType, int windowIndex);

        int GetWindowIndexByWindowTypeAndUniqueId(WindowType windowType, Guid uniqueId);
    }
}
