/*
 * View model for a QR code component's general tab. It wraps a QRCodeNormalInfo model, offers
 * trigger-mode choices from TriggerTypeNameValuePairCollection, and creates QRCodeNormalView. Its
 * two public methods, QrCode and BarCode, reset the model's character count to a default for the
 * code type. Each does nothing unless the model already holds the matching type.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;
using FenviDor.View;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
namespace FenviDor.Components.Parts.QRCodePart
{
    /// <summary>
    /// 常规的显示视图模型
    /// </summary>
    /// <seealso cref="FenviDor.View.ScreenBase{QRCodeNormalInfo}" />
    public class QRCodeNormalViewModel : ScreenBase<QRCodeNormalInfo>
    {
        #region Properties

        /// <summary>
        /// 显示的触发方式的类型
        /// </summary>
        [NotNull]
        public Dictionary<TriggerMode, string> TriggerModes
        {
            // No value is stored in this view model; each read calls GetDataSource.
            get { return TriggerTypeNameValuePairCollection.GetDataSource(); }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info">二维码显示的信息</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public QRCodeNormalViewModel([NotNull] QRCodeNormalInfo info)
        {
            if (info == null) { throw new ArgumentNullException("info"); }

            DisplayName = "${res:FileBrowserPart.NormalInfo.TagName}".Parse();

            Model = info;
        }

        #region implement abstract methods

        /// <summary>
        /// 创建View
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            return new QRCodeNormalView();
        }

        #endregion

        #region public command method

        /// <summary>
        /// 二维码
        /// </summary>
        public void QrCode()
        {
            // Acts only when CodeType is already QRCode, so the code type must be set before this
            // is called.
            if (Model.CodeType == CodeType.QRCode)
            {
                // Example: with UseUnicode true the count becomes 512, otherwise 1024, so Unicode
                // halves the count.
                Model.CharacterCount = Model.UseUnicode ? 512 : 1024;
            }
        }

        /// <summary>
        /// 条形码
        /// </summary>
        public void BarCode()
        {
            if (Model.CodeType == CodeType.BarCode)
            {
                // Bar codes get 16 with Unicode and 32 without, the same halving as for QR codes.
                Model.CharacterCount = Model.UseUnicode ? 16 : 32;
            }
        }
        #endregion
    }
}
