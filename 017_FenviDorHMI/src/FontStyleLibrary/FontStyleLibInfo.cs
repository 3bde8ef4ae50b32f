/*
 * CSLA-based model wrapping the font style library data and exposing its items as a child list of
 * item wrappers. Load stores the data object and builds the item list from it through the
 * dependency resolver. It returns the same instance, so creation and loading can be chained.
 * Reload repeats the load from the stored data and raises a blanket property-changed notification.
 */
using System;
using System.Linq.Expressions;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Hmi.Models.FontStyleLibrary;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleLibInfo :
        DataModelBase<FontStyleLibInfo, FontStyleLibData>
    {
        private readonly IDependencyResolver _resolver;

        #region FontStyleItems

        /// <summary>
        /// Registered with a child relationship, so CSLA treats the item list as owned by this
        /// object.
        /// </summary>
        public static readonly PropertyInfo<FontStyleItemInfoList> FontStyleItemsProperty =
            RegisterProperty<FontStyleItemInfoList>(
                (Expression<Func<FontStyleLibInfo, object>>)(c => c.FontStyleItems),
                RelationshipTypes.Child);

        /// <summary>
        /// Gets / sets the FontStyleItems value.
        /// </summary>
        [NotNull]
        public FontStyleItemInfoList FontStyleItems
        {
            get => GetProperty<FontStyleItemInfoList>(FontStyleItemsProperty);
            set => SetProperty<FontStyleItemInfoList>(FontStyleItemsProperty, value);
        }

        #endregion


        #region ctors
        
        public FontStyleLibInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion


        #region methods

        [NotNull]
        public FontStyleLibInfo Load([NotNull] FontStyleLibData data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Property checks are bypassed while the item list is replaced during loading.
            using (BypassPropertyChecks)
            {
                FontStyleItems = _resolver.Resolve<FontStyleItemInfoList>().Load(data.FontStyleItems);
            }

            // Returned for chaining, as in Resolve<FontStyleLibInfo>().Load(data).
            return this;
        }

        public void Reload()
        {
            Load(Data);
            // Raised after the load so that bindings on every property refresh, since the item
            // list has just been rebuilt.
            this.OnUnknownPropertyChanged();
        }

        #endregion
    }
}
