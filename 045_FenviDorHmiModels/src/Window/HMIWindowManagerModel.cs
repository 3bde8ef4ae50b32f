using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// HMI画面管理模型
    /// </summary>
    [System.Serializable]
    public class HMIWindowManagerModel : ProjectModelBaseModel
    {
        /// <summary>
        /// 基本画面列表
        /// </summary>
        public List<HmiWindowModel> BasicWindows { get; set; }

        /// <summary>
        /// 公共画面列表
        /// </summary>
        public List<HmiWindowModel> PublicWindows { get; set; }

        /// <summary>
        /// 下拉画面列表
        /// </summary>
        public List<HmiWindowModel> DropDownWindows { get; set; }

        /// <summary>
        /// 9键数字键盘画面列表
        /// </summary>
        public List<HmiWindowModel> KeyboardWindows { get; set; }

        /// <summary>
        /// System画面列表
        /// </summary>
        public List<HmiWindowModel> SystemWindows { get; set; }
    }
}
