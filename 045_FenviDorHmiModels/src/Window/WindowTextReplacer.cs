using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// 窗口文本替换器。
    /// </summary>
    public class WindowTextReplacer : ITextReplacer
    {
        /// <summary>
        /// The window model that is searched for the component named by the component frame.
        /// </summary>
        private readonly IHmiWindowModel _model;
        /// <summary>
        /// The factory supplies a replacer for each component that is found, and the replacement
        /// work is handed on to it.
        /// </summary>
        private readonly ITextReplacerFactory _textReplacerFactory;

        /// <summary>
        /// 初始化 WindowTextReplacer 类的新实例。
        /// </summary>
        public WindowTextReplacer([NotNull]IHmiWindowModel model, [NotNull]ITextReplacerFactory textReplacerFactory)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (textReplacerFactory == null)
                throw new ArgumentNullException("textReplacerFactory");

            _model = model;
            _textReplacerFactory = textReplacerFactory;
        }


        /// <summary>
        /// 替换文本或文本引用。
        /// </summary>
        public void ReplaceText(LocatingContext locatingContext, string replacementText)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");
            if (replacementText == null)
                throw new ArgumentNullException("replacementText");

            // The window frame and the graphics frame are consumed first, because the next frame is
            // expected to be a component frame. Without this step the Peek would see them instead.
            locatingContext.Dequeue<WindowLocationFrame>();
            locatingContext.Dequeue<IdentityLocationFrame>();

            // Peek leaves the component frame in the context, so the component's own replacer
            // still receives it and can consume it.
            var frame = locatingContext.Peek<ComponentLocationFrame>();
            var component = _model.Find(frame.ComponentId);
            // An id that no longer matches any component is reported as a replacement failure
            // rather than being ignored.
            if (component == null)
                throw new TextReplacementException("Can not find the compoent, the component id is " + frame.ComponentId);

            // The context is passed on with the component frame still at its head.
            _textReplacerFactory.Create(component).ReplaceText(locatingContext, replacementText);
        }
    }
}
