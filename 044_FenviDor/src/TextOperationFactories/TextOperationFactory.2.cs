/*
 * Chooses the text-handling operation for a design item by matching its exact component type
 * against four known shapes. For a match, it resolves a new instance from the dependency resolver,
 * initializes it with the stored language service and both language ids, and returns it. Any other
 * component type yields null. The language service comes from SetLanguageConfigService, so that
 * call must come first, or operations are initialized with a null service.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.Hmi.Configurations.Language;
using ICSharpCode.WpfDesign;

using StaticTextBinding;
using SwitchBinding;

namespace TextOperationFactories
{
	/// <summary>
	/// Represent a factory of handle text operation.
	/// </summary>
	internal class TextOperationFactory : IHandleTextOperationFactory
	{
		private readonly IDependencyResolver _dependencyResolver;
		/// <summary>
		/// Stays null until SetLanguageConfigService runs, and is handed unchanged to every
		/// operation that GetOperation initializes.
		/// </summary>
		private ILanguageConfigurationService _service;
		/// <summary>
		/// Initialize a new instance of the <see cref="TextOperationFactory"/>
		/// </summary>
		/// <param name="resolver"></param>
		public TextOperationFactory([NotNull]IDependencyResolver resolver)
		{
			if (resolver == null)
				throw new ArgumentNullException("resolver");
			_dependencyResolver = resolver;
		}

		/// <summary>
		/// Install a specified language configuration service.
		/// </summary>
		public void SetLanguageConfigService([NotNull] ILanguageConfigurationService languageConfigurationService)
		{
			if (languageConfigurationService == null)
				throw new ArgumentNullException("languageConfigurationService");
			_service = languageConfigurationService;
		}

		/// <summary>
		/// Get a operation.
		/// </summary>
		/// <param name="designItem">a design item.</param>
		public IHandleTextOperation GetOperation(DesignItem designItem, int default_language_id, int select_language_id)
		{
			if (designItem == null)
				throw new ArgumentNullException("designItem");
            // The checks compare Type with ==, so a subclass of one of these shapes matches none
            // of them and falls through to null.
            if (designItem.ComponentType == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText))
            {
                var staticText = _dependencyResolver.Resolve<StaticTextBinder>();
                staticText.Initialize(designItem, _service, default_language_id, select_language_id);
                return staticText;
            }
            if (designItem.ComponentType == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.TextBlock))
            {
                // TextBlock has no dedicated binder here and uses the general
                // DefaultTextOperation.
                var textBlock = _dependencyResolver.Resolve<DefaultTextOperation>();
                textBlock.Initialize(designItem, _service, default_language_id, select_language_id);
                return textBlock;
            }
            if (designItem.ComponentType == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Switch))
            {
                var @switch = _dependencyResolver.Resolve<SwitchBinder>();
                @switch.Initialize(designItem, _service, default_language_id, select_language_id);
                return @switch;
            }
            // ReadOut uses ComboTextOperation, not a binder defined alongside StaticTextBinder and
            // SwitchBinder.
            if (designItem.ComponentType == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.ReadOut))
            {
                var readOut = _dependencyResolver.Resolve<ComboTextOperation>();
                readOut.Initialize(designItem, _service, default_language_id, select_language_id);

                return readOut;
            }
			// Callers get no operation for an unrecognized component type and must handle null.
			return null;
		}

		
	}
}
