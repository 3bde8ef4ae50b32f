namespace FenviDor.HMI
{
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Hmi.Locating;
    using Locating;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    ///     DataSampleChannelNonSerialView.xaml 的交互逻辑
    /// </summary>
    public partial class DataSampleChannelNonSerialView : ILocator
    {
        #region Constructors

        /// <summary>
        ///     初始化 <see cref="UserControl" /> 类的新实例。
        /// </summary>
        public DataSampleChannelNonSerialView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Implementation of ILocator

        /// <summary>
        ///     定位。
        /// </summary>
        /// <param name="locatingContext"> 定位上下文。 </param>
        /// <param name="token"> 任务停止令牌。 </param>
        /// <param name="errorCallback"> 错误定位时的回调方法。 </param>
        /// <returns> The <see cref="Task" />. </returns>
        public Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token, System.Action<Asynchronous.Error> errorCallback)
        {
            // Search is deferred until the view has loaded, so both lists exist; the bit list is
            // given before the word list, and a located item is looked up in these two lists only.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new ListView[]
                {
                    ListView_Bits,
                    ListView_Words
                });
        }

        #endregion
    }
}
