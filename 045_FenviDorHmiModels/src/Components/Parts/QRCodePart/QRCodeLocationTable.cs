/*
 * Supplies the location frames that name the parts of a QR code part: three tab frames for its
 * sections and two identity frames for the two addresses in its basic section. Each property
 * builds a new frame on every call, so code matching them must compare frames by content.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
    /// <summary>
    /// QRCode画面部品の位置指定子の情報を保持するクラスです。
    /// </summary>
    public static class QRCodeLocationTable
    {
        /// <summary>
        /// 基本情報の位置指定子のタブを取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame NormalInfo
        {
            get { return new TabItemLocationFrame("NormalInfo"); }
        }

        /// <summary>
        /// 表示設定情報の位置指定子のタブを取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DisplaySetting
        {
            get { return new TabItemLocationFrame("DisplaySetting"); }
        }

        /// <summary>
        /// モニタ情報の位置指定子のタブを取得します。
        /// </summary>
        [NotNull]
        public static TabItemLocationFrame DynamicGraphInfo
        {
            get { return new TabItemLocationFrame("DynamicGraphInfo"); }
        }

        /// <summary>
        /// トリガアドレスの位置指定子のタブを取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame TriggerAddress
        {
            // QRCodeNormalAddressProvider appends these identity frames after the parent location,
            // one per address, so each search hit points at a single field.
            get { return new IdentityLocationFrame("TriggerAddress"); }
        }

        /// <summary>
        /// 読込アドレスの位置指定子を取得します。
        /// </summary>
        [NotNull]
        public static IdentityLocationFrame Address
        {
            get { return new IdentityLocationFrame("Address"); }
        }


    }
}
