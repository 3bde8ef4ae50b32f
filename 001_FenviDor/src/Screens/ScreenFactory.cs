using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Types;

namespace Screens
{
    internal class ScreenFactory : mgBwdKc5cN44USeqQTH.DeviceManager
    {
        public KKBqgTcnAWINQxALoM4.FdConfiguration CreateScreen(int scheduleLineCount)
        {
            // Screen setup for the FE2070 model at a fixed 800×480 client area; the line count
            // becomes the screen id.
            return new ScreenModel.Screen2(scheduleLineCount, "FE2070", 800, 480);
        }
    }
}
