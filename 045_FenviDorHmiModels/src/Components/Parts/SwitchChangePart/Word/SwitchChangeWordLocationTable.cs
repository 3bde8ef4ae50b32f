using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word
{
    /// <summary>
    /// 所有控件模型的位置框架表。
    /// </summary>
    public static class SwitchChangeWordLocationTable
    {
        /// <summary>
        /// 控件所引用的文本库条目的位置框架。
        /// </summary>
        public static IdentityLocationFrame LableResource = new IdentityLocationFrame("LableResource");

        /// <summary>
        /// 接收方引用地址失败时通知比较的地址的引用地址。
        /// </summary>
        public static IdentityLocationFrame ErrorAddress = new IdentityLocationFrame("ErrorAddress");
    }
}
