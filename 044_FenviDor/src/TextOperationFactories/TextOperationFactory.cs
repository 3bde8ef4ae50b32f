/*
 * Chooses a text-editing operation for a designer item by its component type, gets a binder for
 * that type from the dependency resolver, and initializes it with the item, the language
 * configuration service and the caret range before handing it back. The language service is
 * supplied separately through SetLanguageConfigurationService, and GetOperation passes whatever
 * the field holds at call time.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesigner.Operations.Text;
using FenviDor.Hmi.Configurations.Language;
using ICSharpCode.WpfDesign;
using SingleSelectorBindings;
using StaticTextBindings;
using SwitchPartBindings;
using SwitchChangeBindings;

namespace TextOperationFactories
{
    internal class TextOperationFactory : IHandleTextOperationFactory
    {
        /// <summary>
        /// Required at construction and the only source of binder instances; a null resolver is
        /// rejected.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Not readonly and not set by the constructor, so it stays null until the setter runs;
        /// calls made before then pass null to each binder's Initialize.
        /// </summary>
        private ILanguageConfigurationService _languageConfigurationService;

        public TextOperationFactory([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        public void SetLanguageConfigurationService([NotNull] ILanguageConfigurationService languageConfigurationService)
        {
            if (languageConfigurationService == null)
                throw new ArgumentNullException("languageConfigurationService");

            _languageConfigurationService = languageConfigurationService;
        }

        /// <summary>
        /// Both caret offsets are forwarded unchanged; no check of their order or range is made
        /// here.
        /// </summary>
        public IHandleTextOperation GetOperation(DesignItem designItem, int caretOffsetStart, int caretOffsetEnd)
        {
            if (designItem == null)
                throw new ArgumentNullException("designItem");

            var type = designItem.ComponentType;
            // Matching is by exact type equality, so a subclass of a listed component falls
            // through and gets no handler. Only the first matching branch runs. Each type is the
            // component whose view model the branch's binder reads.
            if (type == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText))
            {
                // Each call asks the resolver again, so whether a binder is shared or new depends
                // on how it is registered.
                var staticTextBinder = _resolver.Resolve<StaticTextBinder>();
                staticTextBinder.Initialize(designItem, _languageConfigurationService, caretOffsetStart, caretOffsetEnd);
                return staticTextBinder;
            }
            if (type == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Switch))
            {
                var switchTextBinder = _resolver.Resolve<SwitchTextBinder>();
                switchTextBinder.Initialize(designItem, _languageConfigurationService, caretOffsetStart, caretOffsetEnd);
                return switchTextBinder;
            }
            // A Move component is handled by the SwitchPartBinder.
            if (type == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Move))
            {
                var switchPartBinder = _resolver.Resolve<SwitchPartBinder>();
                switchPartBinder.Initialize(designItem, _languageConfigurationService, caretOffsetStart, caretOffsetEnd);
                return switchPartBinder;
            }
            if (type == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.SwitchChange))
            {
                var switchChangeTextBinder = _resolver.Resolve<SwitchChangeTextBinder>();
                switchChangeTextBinder.Initialize(designItem, _languageConfigurationService, caretOffsetStart, caretOffsetEnd);
                return switchChangeTextBinder;
            }
            if (type == typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.SingleSelector))
            {
                var singleSelectorBinder = _resolver.Resolve<SingleSelectorBinder>();
                singleSelectorBinder.Initialize(designItem, _languageConfigurationService, caretOffsetStart, caretOffsetEnd);
                return singleSelectorBinder;
            }

            // Any unlisted component type ends here, so callers must treat null as "no text
            // operation".
            return null;
        }
    }
}
