using Csla;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// The window kinds the window dialog offers, keyed by type with their names. A new window whose type may still be
    /// chosen is offered the kinds a user creates (basic and keyboard windows, as the project tree's new-window nodes
    /// create them); a window of a fixed type is shown among every kind.
    /// </summary>
    public class HMIWindowTypeCollection : NameValueListBase<WindowType, string>
    {
        private HMIWindowTypeCollection()
        {
        }

        public static HMIWindowTypeCollection Fetch(bool allTypes)
        {
            return DataPortal.Fetch<HMIWindowTypeCollection>(allTypes);
        }

        private void DataPortal_Fetch(bool allTypes)
        {
            var types = allTypes
                ? new[] { WindowType.Basic, WindowType.Public, WindowType.Keyboard, WindowType.System, WindowType.DropDown, WindowType.RightDown }
                : new[] { WindowType.Basic, WindowType.Keyboard };
            foreach (var type in types)
            {
                Items.Add(new NameValuePair(type, HmiWindowHelper.GetDefaultWindowName(type)));
            }
        }
    }
}
