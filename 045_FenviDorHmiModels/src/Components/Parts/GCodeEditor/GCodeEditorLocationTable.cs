/*
 * Defines the named location frames for the G-code editor. The tab frames name the settings tabs
 * that the location manager, address provider and checker append to or match against. The identity
 * frames name single address fields within the editor. Each field is one shared static instance,
 * so paths built from a field are compared against that same object.
 */
using FenviDor.Locating;
namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorLocationTable
    {
        /// <summary>
        /// 代码编辑器
        /// </summary>
        public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame("NormalInfo");

        /// <summary>
        /// 键盘设置
        /// </summary>
        public static TabItemLocationFrame KeyBoardSettings = new TabItemLocationFrame("KeyBoardSettings");

        /// <summary>
        /// 字体设置
        /// </summary>
        public static TabItemLocationFrame FontSettings = new TabItemLocationFrame("FontSettings");

        /// <summary>
        /// 扩展属性
        /// </summary>
        public static TabItemLocationFrame ExpandPropety = new TabItemLocationFrame("ExpandPropety");

        /// <summary>
        /// 显示条件
        /// </summary>
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

        /// <summary>
        /// Identity frames name a single address field rather than a tab, and the string given is
        /// the frame's name.
        /// </summary>
        public static IdentityLocationFrame PathRegisterAddress = new IdentityLocationFrame("PathRegisterAddress");

        public static IdentityLocationFrame FileOperationAddress = new IdentityLocationFrame("FileOperationAddress");

        public static IdentityLocationFrame FileDownloadAddress = new IdentityLocationFrame("FileDownloadAddress");

        public static IdentityLocationFrame TextNameAddress = new IdentityLocationFrame("TextNameAddress");


        public static IdentityLocationFrame RowColumnAddress = new IdentityLocationFrame("RowColumnAddress");

        /// <summary>
        /// 目标值
        /// </summary>
        public static IdentityLocationFrame TargetPLCValue = new IdentityLocationFrame("TargetPLCValue");

        public static IdentityLocationFrame FileWindowOpen = new IdentityLocationFrame("FileWindowOpen");
        public static IdentityLocationFrame FileWindowSave = new IdentityLocationFrame("FileWindowSave");
    }
}
