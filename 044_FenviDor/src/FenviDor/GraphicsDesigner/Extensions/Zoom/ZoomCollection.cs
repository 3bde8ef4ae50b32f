/*
 * Builds one shared, read-only list of zoom choices, loaded on first use through the CSLA data
 * portal; each entry pairs a zoom factor with its percent label, from 0.5 to 2.0 in quarter steps.
 */
namespace FenviDor.GraphicsDesigner.Extensions.Zoom
{
    using System;
    using Csla;

    /// <summary>
    /// 缩放设置的集合
    /// </summary>
    [Serializable]
    public class ZoomCollection : NameValueListBase<Double, String>
    {
        #region Static Fields

        private static ZoomCollection _instance = null;

        #endregion Static Fields

        #region Constructors
        
        private ZoomCollection()
        {
        }

        #endregion Constructors

        #region Properties
		
        /// <summary>
        /// 获取该集合单例实例
        /// </summary>
        public static ZoomCollection Instance
        {
            get
            {
                // Created on first access by DataPortal.Fetch, which runs DataPortal_Fetch below;
                // later calls return the same list.
                if (_instance == null)
                    _instance = DataPortal.Fetch<ZoomCollection>();
                return _instance;
            }
        }

        #endregion Properties
		
		#region DataAccess

        /// <summary>
        /// 初始化缩放比例列表
        /// </summary>
        protected void DataPortal_Fetch()
        {
            // List-change events are switched off and the list is opened for writing only while it
            // is filled, then both are restored, so readers see one finished read-only list.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            // Quarter steps are exact in binary, so i reaches 2.0 exactly and the loop adds seven
            // entries, from 0.5 as "50%" to 2 as "200%".
            for (double i = 0.5; i <= 2.0; i += 0.25)
            {
                // 设置缩放比例
                this.Add(new NameValuePair(i, (i * 100).ToString() + "%"));
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        #endregion
    }
}
