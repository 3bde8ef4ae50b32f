namespace FenviDor.Hmi.DeviceTag
{
    using System;
    using System.Linq.Expressions;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Models.DeviceTag;
    using FenviDor.Model;

    /// <summary>
    /// The DataTypeCategoryInfo List.
    /// </summary>
    public class DataTypeCategoryInfoList : DataModelListBase<DataTypeCategoryInfoList, DataTypeCategoryInfo, DataTypeCategoryDataList>
    {
        /// <summary>
        /// The IDependencyResolver.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeCategoryInfoList"/> class.
        /// </summary>
        /// <param name="resolver">The IDependencyResolver.</param>
        public DataTypeCategoryInfoList([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }

            this._resolver = resolver;
        }

        /// <summary>
        /// Load data.
        /// </summary>
        /// <param name="data">The DataTypeCategoryDataList.</param>
        /// <returns>The DataTypeCategoryInfoList object.</returns>
        [NotNull]
        public DataTypeCategoryInfoList Load([NotNull] DataTypeCategoryDataList data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            this.Data = data;
            // SuppressSyncData keeps each Add during loading from being pushed back into the data
            // list the items came from.
            using (this.SuppressSyncData)
            {
                foreach (var item in data)
                {
                    // Each item gets a freshly resolved DataTypeCategoryInfo, so no instance is
                    // shared between lists.
                    this.Add(this._resolver.Resolve<DataTypeCategoryInfo>().Load(item));
                }
            }

            return this;
        }
    }
}
