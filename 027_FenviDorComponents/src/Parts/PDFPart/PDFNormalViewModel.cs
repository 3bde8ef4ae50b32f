/*
 * Edit screen for a PDF component's general settings. It wraps a PDFNormalInfo model, takes its
 * tab title from a resource key, and builds a PDFNormalView when the screen asks for its view.
 * PDFViewModel adds it as a tab and finds it by type when locating.
 */
using System;
using FenviDor.Asynchronous;
using FenviDor.View;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.PDFPart
{
    /// <summary>
    /// PDF常见显示类型
    /// </summary>
    /// <seealso cref="FenviDor.View.ScreenBase{PDFNormalInfo}" />
    public class PDFNormalViewModel : ScreenBase<PDFNormalInfo>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="info">PDF控件的常见信息</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public PDFNormalViewModel([NotNull]PDFNormalInfo info)
        {
            // A null model is rejected before anything is assigned, so this constructor never sets
            // a null Model.
            if(info == null) { throw new ArgumentNullException("info");}
            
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
            // A new view instance is created on each call.
            return new PDFNormalView();
        }

        #endregion
    }
}
