/*
 * Code-behind for the indicator property editor. It exposes its data grid's content column through
 * IIndicatorPropertyView and its word condition box through a public property. It supports
 * locating by mapping location-table frames to the named controls that
 * LocatingHelper.LocateOnViewLoaded receives. The control fields used here come from the XAML
 * markup loaded by InitializeComponent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// IndicatorPropertyViewNew.xaml 的交互逻辑
    /// </summary>
    public partial class IndicatorPropertyViewNew : IIndicatorPropertyView, ILocator
    {
        #region Constructors

        public IndicatorPropertyViewNew()
        {
            InitializeComponent();
        }

        #endregion

        #region IIndicatorPropertyView

        /// <summary>
        /// 获取内容列
        /// </summary>
        System.Windows.Controls.DataGridTextColumn IIndicatorPropertyView.ContentColumn
        {
            // The column is exposed only through the interface, so callers must hold an
            // IIndicatorPropertyView reference to reach it.
            get { return ContentColumn; }
        }

        #endregion

        /// <summary>
        /// 定位
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a lambda, so the dictionary is built only when the helper calls
            // it and not at this call. Six frames are mapped: the bit, word, multi-combine and
            // invalid-input notification address controls, the data grid dg for the collection
            // frame, and wordConditionBox1. A frame missing from the map has no control here to
            // resolve to. Unlike SwitchFormulaTransferView.Locate, this method does not check
            // locatingContext for null before the call.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                                                                                                {
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.BitAddress,
                                                                                                        BitAddress
                                                                                                    },
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.WordAddress,
                                                                                                        WordAddress
                                                                                                    },
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.MultiCombineAddress,
                                                                                                        MultiCombineAddress
                                                                                                    }, 
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.InvalidInputNotificationAddress,
                                                                                                        InvalidInputNotificationAddress
                                                                                                    }, 
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.Collection,
                                                                                                        dg
                                                                                                    }, 
                                                                                                    {
                                                                                                        IndicatorPropertyLocationTable.wordConditionBox1,
                                                                                                        wordConditionBox1
                                                                                                    },
                                                                                                });
        }

        /// <summary>
        /// Gives outside code typed access to the XAML-named wordConditionBox1, which is otherwise
        /// reachable only inside this class.
        /// </summary>
        public FenviDor.HMI.Controls.WordConditionBox WordConditionBox
        {
            get { return wordConditionBox1; }
        }
    }
}
