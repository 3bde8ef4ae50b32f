/*
 * A plain data holder of seven string settings, each set in the constructor to "Visible", the name
 * text of Visibility.Visible, so every item starts out shown.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public class ControlDisplayModel
    {
        public string CondEnable { get; set; }
        public string Sound { get; set; }
        public string KeyBoard { get; set; }
        public string SecurityPress { get; set; }
        public string SecurityOperate { get; set; }
        public string Notific { get; set; }
        public string KeyboardFocus { get; set; }

        public ControlDisplayModel()
        {
            // Each property holds the enum's name as text rather than a Visibility value, so any
            // other state is kept as its text too.
            CondEnable = Visibility.Visible.ToString();
            Sound = Visibility.Visible.ToString();
            KeyBoard = Visibility.Visible.ToString();
            SecurityPress = Visibility.Visible.ToString();
            SecurityOperate = Visibility.Visible.ToString();
            Notific = Visibility.Visible.ToString();
            KeyboardFocus = Visibility.Visible.ToString();
        }
    }
}
