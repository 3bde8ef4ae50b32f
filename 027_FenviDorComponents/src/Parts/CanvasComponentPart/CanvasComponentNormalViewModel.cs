/*
 * View model for the general settings tab of a canvas component. It wraps a
 * CanvasComponentNormalInfo as Model, supplies the trigger-mode choices for the view, and creates
 * CanvasComponentNormalView when the screen needs one.
 */
using FenviDor.Services.Fs;
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.HMI.Controls;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.TimerPart;
using Caliburn.Micro;
using System.ComponentModel;
using FenviDor.View;

namespace FenviDor.Components.Parts.CanvasComponentPart
{
    /// <summary>
    /// 普通属性页
    /// </summary>
    public class CanvasComponentNormalViewModel : ScreenBase<CanvasComponentNormalInfo>
    {
        ///  <summary>
        ///   触发模式
        ///  </summary>
        [NotNull]
        public Dictionary<TriggerMode, string> TriggerModes
        {
            get
            {
                // GetDataSource builds a new dictionary on every call, so each read of this
                // property returns a fresh copy.
                return TriggerTypeNameValuePairCollection.GetDataSource();
            }
        }

        /// <summary>
        ///   获取视图
        /// </summary>
        /// <returns> 视图 </returns>
        protected override object CreateView()
        {
            return new CanvasComponentNormalView();
        }

        /// <summary>
        ///   构造
        /// </summary>
        /// <param name="info"> CanvasComponentNormalInfo </param>
        public CanvasComponentNormalViewModel([NotNull]CanvasComponentNormalInfo info)
        {
            // A null model is rejected before the display name or Model are set.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // The tab title comes from a resource string, not from the model.
            DisplayName = StringParser.Parse("${res:FileBrowserPart.NormalInfo.TagName}");
            
            Model = info;
        }
    }
}
