using System;
using Csla;
using Csla.Core;
using Torvoto;
using System.Data.SQLite;

namespace FenviDor.Model
{
    /// <summary>
    /// XmlModelBase class.
    /// </summary>
    [Serializable]
    public abstract class XmlModelBase<T> : ModelBase<T> 
        where T : XmlModelBase<T>
    {
        #region DataAccessPortal

        /// <summary>
        /// 当加载Xml之前被调用
        /// </summary>
        protected virtual void OnFetching()
        {
        }

        /// <summary>
        /// 当加载Xml之后被调用
        /// </summary>
        protected virtual void OnFetched()
        {
        }
        #endregion
    }
}
