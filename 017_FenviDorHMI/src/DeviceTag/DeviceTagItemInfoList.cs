/*
 * CSLA list of DeviceTagItemInfo built from a DeviceTagItemDataList. Load creates one item per
 * data element through the resolver, and these items' rules read this list as their Parent.
 */
using FenviDor.Model;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using System;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceTagItemInfoList : DataModelListBase<DeviceTagItemInfoList, DeviceTagItemInfo, DeviceTagItemDataList>
    {
        #region Ioc
        private readonly IDependencyResolver _resolver;
        #endregion

        #region Ctor

        /// <summary>
        /// A null resolver throws ArgumentNullException.
        /// </summary>
        public DeviceTagItemInfoList ( [Torvoto.Annotations.NotNull] IDependencyResolver resolver ) : base ()
        {
            if ( resolver == null )
                throw new ArgumentNullException ( "resolver" );

            _resolver = resolver;
        }
        #endregion

        #region 加载数据
        [Torvoto.Annotations.NotNull]
        public DeviceTagItemInfoList Load ( [Torvoto.Annotations.NotNull] DeviceTagItemDataList data )
        {
            if ( data == null )
                throw new ArgumentNullException ( "data" );

            // Keeps a reference to the source list.
            Data = data;

            // Items are added inside the SuppressSyncData scope. Load does not clear existing
            // items, so repeated calls add duplicates.
            using ( SuppressSyncData )
            {
                foreach ( var child in data )
                {
                    Add ( _resolver.Resolve<DeviceTagItemInfo> ().Load ( child ) );
                }
            }
            return this;
        }
        #endregion

    }
}
