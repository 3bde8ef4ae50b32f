/*
 * CSLA list of DeviceTagInfo objects built from a DeviceTagDataList. Load wraps each data element
 * in a DeviceTagInfo taken from the resolver.
 */
using System;
using System.Windows.Controls;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Model;


namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceTagInfoList : DataModelListBase<DeviceTagInfoList, DeviceTagInfo, DeviceTagDataList>
    {
        #region Ioc
        private readonly IDependencyResolver _resolver;
        #endregion


        #region Ctor

        /// <summary>
        /// A null resolver throws ArgumentNullException.
        /// </summary>
        public DeviceTagInfoList ( [Torvoto.Annotations.NotNull] IDependencyResolver resolver ) : base ()
        {
            if ( resolver == null )
                throw new ArgumentNullException ( "resolver" );

            _resolver = resolver;
        }
        #endregion

        #region 加载数据
        [Torvoto.Annotations.NotNull]
        public DeviceTagInfoList Load ( [Torvoto.Annotations.NotNull] DeviceTagDataList data )
        {
            if ( data == null )
                throw new ArgumentNullException ( "data" );

            // Keeps a reference to the source list.
            Data = data;

            // Items are added inside the SuppressSyncData scope. Load does not clear existing
            // items, so each call adds one DeviceTagInfo per element of data.
            using ( SuppressSyncData )
            {
                foreach ( var child in data )
                {
                    Add ( _resolver.Resolve<DeviceTagInfo> ().Load ( child ) );
                }
            }
            return this;
        }
        #endregion

    }
}
