/*
 * Makes an FE2070 screen profile for the given id, sized 800 by 480.
 */
namespace Fe2070Screens
{
    internal class Fe2070ScreenFactory : ScreenFactoryBase
    {
        public ScreenProfile CreateScreen(int id)
        {
            return new Fe2070ScreenProfile(id, "FE2070", 800, 480);
        }
    }
}
