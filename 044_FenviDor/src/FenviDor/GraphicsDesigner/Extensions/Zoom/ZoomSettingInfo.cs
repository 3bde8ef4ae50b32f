/*
 * Holds the one shared zoom factor for the designer as a CSLA business object, created on first
 * use through the data portal with a starting value of 1.0. ZoomIn and ZoomOut move it by 0.25
 * within 0.5 to 2.0, and an InputManagerEvent delivered through the weak event pattern resets it.
 * ZoomService reads the value from here, and the steps match the choices that ZoomCollection
 * lists.
 */
namespace FenviDor.GraphicsDesigner.Extensions.Zoom
{
    using System;
    using System.Windows;
    using Csla;

    /// <summary>
    /// 缩放设置
    /// </summary>
    [Serializable]
    public class ZoomSettingInfo : BusinessBase<ZoomSettingInfo>, IWeakEventListener
    {
        #region Fields

        /// <summary>
        /// 最大缩放比例
        /// </summary>
        public const double MaxZoom = 2.0;
        /// <summary>
        /// 默认缩放比例
        /// </summary>
        public const double DefaultZoom = 1.0;
        /// <summary>
        /// 最小缩放比例
        /// </summary>
        public const double MinZoom = 0.5;
        /// <summary>
        /// 缩放步长
        /// </summary>
        public const double ZoomStep = 0.25;

        private static ZoomSettingInfo _instance = null;

        /// <summary>
        /// CSLA registration backing CurrentZoom; SetProperty through it raises change
        /// notification, while LoadProperty sets the value without it.
        /// </summary>
        public static readonly PropertyInfo<double> CurrentZoomProperty = RegisterProperty<double>(c => c.CurrentZoom);

        #endregion

        #region Properies

        /// <summary>
        /// 获取单例实例
        /// </summary>
		public static ZoomSettingInfo Instance
        {
            get
            {
                // Built on first access; DataPortal.Fetch calls DataPortal_Fetch below to load the
                // starting value.
                if (_instance == null)
                    _instance = DataPortal.Fetch<ZoomSettingInfo>();
                return _instance;
            }
        }

        /// <summary>
        /// 获取或设置当前组态的缩放比例
        /// </summary>
        public double CurrentZoom
        {
            get { return GetProperty<double>(CurrentZoomProperty); }
            set { SetProperty<double>(CurrentZoomProperty, value); }
        }

        #endregion

        #region Constructors

        private ZoomSettingInfo()
        {
        }

        #endregion Constructors

        #region DataAccess

        /// <summary>
		/// 通过数据门户获取新对象，初始化数据
		/// </summary>
        protected void DataPortal_Fetch()
        {
            // LoadProperty sets 1.0 without marking the new object as changed.
            LoadProperty(CurrentZoomProperty, ZoomSettingInfo.DefaultZoom);
        }

        #endregion

        #region Methods

        /// <summary>
        /// 组态放大
        /// </summary>
		public void ZoomIn()
        {
            // The bound is checked before the step, so from 1.75 one call reaches 2.0 and any
            // further call leaves the value unchanged.
            if (this.CurrentZoom < ZoomSettingInfo.MaxZoom)
                this.CurrentZoom += ZoomSettingInfo.ZoomStep;
        }

        /// <summary>
        /// 组态缩小
        /// </summary>
        public void ZoomOut()
        {
            // Mirrors ZoomIn: from 0.75 one call reaches 0.5, and at 0.5 the value stays
            // unchanged.
            if (this.CurrentZoom > ZoomSettingInfo.MinZoom)
                this.CurrentZoom -= ZoomSettingInfo.ZoomStep;
        }

        #endregion

        #region IWeakEventListener Members

        /// <summary>
        /// 接收弱实例事件
        /// </summary>
        /// <param name="managerType">实例类型</param>
        /// <param name="sender">引发事件的对象；如果事件没有源，则为引用。根据事件和侦听器的处理方式，该对象可以为 null。</param>
        /// <param name="e">包含事件数据的 System.Windows.IWeakEventListener.ReceiveWeakEvent(System.Type,System.Object,System.EventArgs) 事件数据。</param>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only InputManagerEvent is handled: it resets the zoom to 1.0 and returns true; any
            // other manager type returns false, meaning the event was not handled.
            if (managerType == typeof(InputManagerEvent))
            {
                this.CurrentZoom = ZoomSettingInfo.DefaultZoom;
                return true;
            }
            return false;
        }

        #endregion
    }
}
