namespace TextOperationFactories
{
    using System;
    using ICSharpCode.WpfDesign;
    using Binders.SwitchPart;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.GraphicsDesigner.Operations.Text;
    using FenviDor.Hmi.Configurations.Language;

    /// <summary>
    /// Represents the process of handling text.
    /// </summary>
    internal class TextOperationFactoryImpl : IHandleTextOperationFactory
    {
        #region Fields

        /// <summary>
        /// The service of dependency resolver.
        /// </summary>
        private readonly IDependencyResolver resolver;

        /// <summary>
        /// The service of language configuration.
        /// </summary>
        private ILanguageConfigurationService languageConfigurationService;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextOperationFactoryImpl"/> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        /// <exception cref="System.ArgumentNullException">Ignore.</exception>
        public TextOperationFactoryImpl([NotNull]IDependencyResolver resolver)
        {
            // The resolver is required because every operation returned by GetOperation is
            // resolved through it.
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            this.resolver = resolver;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Initializes the operation factory with the specified language configuration service.
        /// </summary>
        /// <param name="languageConfigurationService">The language configuration service.</param>
        public void Initialize([NotNull]ILanguageConfigurationService languageConfigurationService)
        {
            // Initialize must run before GetOperation. Until then, handlers are initialised with a
            // null language configuration service.
            if (languageConfigurationService == null)
            {
                throw new ArgumentNullException("languageConfigurationService");
            }

            // Calling Initialize again replaces the service for later operations only. Handlers
            // already returned keep the service they were given.
            this.languageConfigurationService = languageConfigurationService;
        }

        /// <summary>
        /// Gets the handle text operation for the specified design item.
        /// </summary>
        /// <param name="designItem">The design item.</param>
        /// <param name="textAreaLength">The length of textarea.</param>
        /// <param name="textSize">The text size.</param>
        /// <returns>
        /// The operation.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Ignore.</exception>
        public IHandleTextOperation GetOperation(
            DesignItem designItem,
            int textAreaLength,
            int textSize)
        {
            if (designItem == null)
            {
                throw new ArgumentNullException("designItem");
            }

            // The match is on the exact component type, so a subclass of a listed shape does not
            // get a handler.
            var componentType = designItem.ComponentType;

            if (componentType == typeof(System.Windows.Shapes.Rectangle))
            {
                // Each call resolves a new handler from the resolver and initialises it with the
                // current item and sizes.
                var handler = this.resolver.Resolve<HandleRectangleTextOperation>();
                handler.Initialize(designItem, this.languageConfigurationService, textAreaLength, textSize);
                return handler;
            }

            if (componentType == typeof(System.Windows.Shapes.Ellipse))
            {
                // Ellipse items are handled by SwitchPartBinder and not by a text operation class
                // of their own.
                var handler = this.resolver.Resolve<SwitchPartBinder>();
                handler.Initialize(designItem, this.languageConfigurationService, textAreaLength, textSize);
                return handler;
            }

            if (componentType == typeof(System.Windows.Controls.Button))
            {
                var handler = this.resolver.Resolve<HandleButtonTextOperation>();
                handler.Initialize(designItem, this.languageConfigurationService, textAreaLength, textSize);
                return handler;
            }

            if (componentType == typeof(System.Windows.Shapes.Polygon))
            {
                var handler = this.resolver.Resolve<HandlePolygonTextOperation>();
                handler.Initialize(designItem, this.languageConfigurationService, textAreaLength, textSize);
                return handler;
            }

            // Any other component type gives null, so callers must treat null as meaning the item
            // has no text handling.
            return null;
        }
        #endregion
    }
}
