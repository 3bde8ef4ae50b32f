/*
 * Holds seven string-valued display settings. The constructor sets each one to the name of the WPF
 * Visibility.Visible member, so a new instance marks every setting as visible until a caller
 * assigns another value.
 */
using System.Windows;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public class ControlDisplayModel
    {
        #region エラー表示許可

        /// <summary>
        /// 常に表示するかどうか
        /// </summary>
        public string CondEnable { get; set; }

        /// <summary>
        /// 音設定
        /// </summary>
        public string Sound { get; set; }

        /// <summary>
        ///  キーボード設定
        /// </summary> 
        public string KeyBoard { get; set; }
       
        /// <summary>
        /// 安全
        /// </summary>
        public string SecurityPress { get; set; }

        /// <summary>
        /// オペレート
        /// </summary>
        public string SecurityOperate { get; set; }

        /// <summary>
        /// 通知
        /// </summary>
        public string Notific { get; set; }

        /// <summary>
        /// キーボードタブ
        /// </summary>
        public string KeyboardFocus { get; set; }

        #endregion

        /// <summary>
        /// エラー表示許可設定画面のモデルの新しいインスタンスを初期化します。
        /// </summary>
        public ControlDisplayModel()
        {
            // Visibility.Visible.ToString() yields the member name "Visible", so these properties
            // hold text rather than Visibility values, and any consumer must compare or convert
            // the string.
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
