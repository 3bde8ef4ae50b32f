/*
 * Wraps an extended-property model passed to Inititalize and exposes three of its flags as
 * pass-through properties. Each property reads the stored model on every access, so reading one
 * before Inititalize throws NullReferenceException. A later Inititalize call replaces the model
 * and changes what they all return.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.ExtendedProperty;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;

namespace FenviDor.Build.Configurations {
    /// <summary>
    /// 扩展属性配置服务
    /// </summary>
    public class ExtendedPropertyInfoService : IExtendedPropertyInfoService {

        private ExtendedPropertyModel _extendedPropertyModel;

        /// <inheritdoc />
        public void Inititalize([NotNull]ExtendedPropertyModel extendedPropertyModel) {
            if (extendedPropertyModel == null) {
                throw new ArgumentNullException(nameof(extendedPropertyModel));
            }
            _extendedPropertyModel = extendedPropertyModel;
        }

        /// <inheritdoc />
        public Boolean IsDefaultSlidingAround => _extendedPropertyModel.IsDefaultSlidingAround;

        /// <inheritdoc />
        public ComponentInitDisplayType InitDisplayType => _extendedPropertyModel.InitDisplayType;

        /// <inheritdoc />
        public Boolean IsShowErrorIcon => _extendedPropertyModel.IsShowErrorIcon;
    }
}
