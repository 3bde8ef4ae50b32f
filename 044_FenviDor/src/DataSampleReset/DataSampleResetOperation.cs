/*
 * Clears the data-sample properties of a set of graphics as one paste step. For each graphic it
 * asks the injected provider for a properties descriptor, flattens all their properties, and
 * writes Guid.Empty into each one. It runs through OperationBase.Run, which calls Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Descriptor;
using PasteOperations;

namespace DataSampleReset
{
    /// <summary>
    /// 清空图形元素的数据采样属性
    /// </summary>
    class DataSampleResetOperation : OperationBase
    {
        private readonly IEnumerable<IGraphic> _graphics;
        private readonly IPropertiesDescriptorProvider<Guid> _descriptorProvider;

        public DataSampleResetOperation([NotNull] IEnumerable<IGraphic> graphics, [NotNull] IPropertiesDescriptorProvider<Guid> dataSamplePropertiesDescriptorProvider)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (dataSamplePropertiesDescriptorProvider == null)
            {
                throw new ArgumentNullException("dataSamplePropertiesDescriptorProvider");
            }

            _graphics = graphics;
            _descriptorProvider = dataSamplePropertiesDescriptorProvider;
        }

        /// <summary>
        /// 执行粘贴方法
        /// </summary>
        protected override void Execute()
        {
            // The query is lazy, so graphics are only enumerated and descriptors only fetched when
            // the loop below pulls items. An empty graphics sequence leaves nothing to write.
            IEnumerable<IPropertyDescriptor<Guid>> properties = this._graphics.Select(this.GetServiceDescriptor)
                .SelectMany(descriptor => descriptor.GetProperties());
            foreach (IPropertyDescriptor<Guid> property in properties)
            {
                property.SetValue(Guid.Empty);
            }
        }

        /// <summary>
        /// Used as a method group in Select, so each graphic maps to its descriptor from the stored
        /// provider.
        /// </summary>
        private IPropertiesDescriptor<Guid> GetServiceDescriptor(IGraphic graphic)
        {
            return this._descriptorProvider.GetDescriptor(graphic);
        }
    }
}
