/*
 * Answers every device query with a new 800 by 480 screen whose id is the count passed in.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;

namespace Screens
{
    internal class ScreenFactory : FenviDor.Hmi.Transform.IDeviceManager
    {
        public Fd2000Conversion.FdConfiguration GetDeviceInfo(int scheduleLineCount)
        {
            return new ScreenModel.Screen2(scheduleLineCount, "FE2070", 800, 480);
        }
    }
}
