/*
 * CSLA business object for one device, holding its DeviceId, its tag address list and its data
 * type category tree. Load copies a DeviceTagData into these properties and builds the two child
 * lists through the IoC container. Both lists are registered as child relationships, which lets
 * CSLA include them in the device's state and raise ChildChanged events from them, the events
 * DataTypeViewModel listens to.
 */
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ContinuousLinq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using System;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Services.Fs;
using System.Reflection;
using Csla.Reflection;
using Torvoto.Services;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Services;

namespace FenviDor.Hmi.DeviceTag
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class DeviceTagInfo : DataModelBase<DeviceTagInfo, DeviceTagData>
    {
        #region Ioc
        private readonly IDependencyResolver _resolver;
        #endregion


        #region Ctor

        /// <summary>
        /// A null resolver throws ArgumentNullException.
        /// </summary>
        public DeviceTagInfo ( [NotNull] IDependencyResolver resolver ) : base ()
        {
            if ( resolver == null )
                throw new ArgumentNullException ( "resolver" );

            _resolver = resolver;
        }
        #endregion

        #region Model
        /// <summary>
        /// 设备ID
        /// </summary>
        public static readonly PropertyInfo<int> DeviceIdProperty = RegisterProperty<int> ( c => c.DeviceId );
        public int DeviceId
        {
            get
            {
                return GetProperty ( DeviceIdProperty );
            }
            set
            {
                SetProperty ( DeviceIdProperty, value );
            }
        }
        /// <summary>
        /// 该设备的标签地址
        /// </summary>
        public static readonly PropertyInfo<DeviceTagItemInfoList> TagInfoItemsProperty = RegisterProperty<DeviceTagItemInfoList> ( c => c.TagInfoItems, RelationshipTypes.Child );
        /// <summary>
        /// Marked not-null, and Load always assigns a freshly loaded list.
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public DeviceTagItemInfoList TagInfoItems
        {
            get { return GetProperty ( TagInfoItemsProperty ); }
            private set { SetProperty ( TagInfoItemsProperty, value ); }
        }

        /// <summary>
        /// 该设备的数据类型树
        /// </summary>
        public static readonly PropertyInfo<DataTypeCategoryInfoList> ChildrenProperty = RegisterProperty<DataTypeCategoryInfoList> ( c => c.Children, RelationshipTypes.Child );

        public DataTypeCategoryInfoList Children
        {
            get { return GetProperty ( ChildrenProperty ); }
            // The setter is private, so only Load can replace the category list. Callers edit the
            // existing list instead.
            private set { SetProperty ( ChildrenProperty, value ); }
        }
        #endregion

        #region 加载数据
        [Torvoto.Annotations.NotNull]
        public DeviceTagInfo Load ( [Torvoto.Annotations.NotNull] DeviceTagData data )
        {
            if ( data == null )
                throw new ArgumentNullException ( "data" );

            // Keeps a reference to the source data before the properties are filled from it.
            Data = data;

            // Properties are set inside BypassPropertyChecks, so loading does not go through the
            // property checks that normal setting does.
            using ( BypassPropertyChecks )
            {
                DeviceId = data.DeviceId;

                TagInfoItems = Torvoto.Infrastructure.IoC.Resolve<DeviceTagItemInfoList> ().Load ( data.TagItemsData );
                // Each call to Load builds a new category list from data.Children, replacing the
                // previous one.
                Children = Torvoto.Infrastructure.IoC.Resolve<DataTypeCategoryInfoList> ().Load ( data.Children );
            }

            return this;
        }
        #endregion
    }
}
