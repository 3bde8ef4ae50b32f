/*
 * Holds a screen's identity and client size, which are set once in the constructor and then read
 * through getters. The id is taken from the count passed in.
 */
using FenviDor.Components.Graphicses;

namespace ScreenModel
{
    internal class Screen2 : Fd2000Conversion.FdConfiguration
    {
        private int id;

        private int width;

        private int height;

        public int GetId()
        {
            return id;
        }

        public string Name { get; private set; }

        public int GetWidth()
        {
            return width;
        }

        public int GetHeight()
        {
            return height;
        }

        public Screen2(int scheduleLineCount, string name, int clientWidth, int clientHeight)
        {
            id = scheduleLineCount;
            Name = name;
            width = clientWidth;
            height = clientHeight;
        }
    }
}
