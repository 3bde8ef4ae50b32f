/*
 * Turns a switch-change graphic model into the sequence of font-and-text pairs it displays. The
 * entry method casts the model, picks the bit or word branch by its operation type, and then picks
 * a path by the model's language-independence flag. Language-independent paths give exactly one
 * item per state from AsReadonlyTextWithServices. Localized paths wrap each state in a writable
 * text adapter and flatten every readonly text that EffectiveTextManager returns for it. The
 * results are lazy LINQ sequences, so services are fetched and texts are resolved only when the
 * caller enumerates them.
 */
namespace SwitchChangeTexts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit;
    using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word;
    using FenviDor.Hmi.Models.Components.Text;

    /// <summary>
    /// Build strategy for switch-change components. It keeps no state, so one instance can serve
    /// any number of builds.
    /// </summary>
    internal class SwitchChangeTextBuilder : 
        ComponentRendering.GraphicBuildStrategy
    {
        /// <summary>
        /// Dispatches on SwitchChangeType. Only Bit and Word are handled, and each reads its own
        /// info object from the model.
        /// </summary>
        public override IEnumerable<FontItems.FontText> BuildGraphics(
            IGraphicModel target, 
            BuildContexts.IBuildContext buildContext)
        {
            // The cast is expected to fail if the target is not a SwitchChangeModel, so this
            // strategy must only be given switch-change models.
            var model = 
                global::GraphicExtensions.GraphicModelExtensions.CastTo<SwitchChangeModel>(
                    target);

            switch (model.SwitchChangeNormalInfo.SwitchChangeType)
            {
                case 
                    SwitchChangeType.Bit: 
                    return this.BuildBitTexts(
                        model.SwitchChangeBitInfo, 
                        buildContext);

                case 
                    SwitchChangeType.Word: 
                    return this.BuildWordTexts(
                        model.SwitchChangeWordInfo, 
                        buildContext);

                // Any other operation type, such as a new enum member, throws rather than
                // returning an empty sequence. The message carries the offending value.
                default: 
                    throw new InvalidOperationException("切换开关操作类型异常:" + model.SwitchChangeNormalInfo.SwitchChangeType);
            }
        }

        private IEnumerable<FontItems.FontText> BuildBitTexts(
            SwitchChangeBitModel info, 
            BuildContexts.IBuildContext buildContext)
        {
            // Language-independent texts skip the localized lookup and give one text per state.
            if (info.IsLanguageIndependent)
            {
                return BuildIndependentBitTexts(info, buildContext);
            }

            return BuildLocalizedBitTexts(info, buildContext);
        }

        /// <summary>
        /// 获取描述元素集合。
        /// </summary>
        /// <param name="a">
        /// 开关切换按钮Model。
        /// </param>
        /// <param name="b">
        /// 构建信息对象的上下文。
        /// </param>
        /// <returns>
        /// 描述元素集合。
        /// </returns>
        private static IEnumerable<FontItems.FontText> BuildLocalizedBitTexts(
            object a, 
            object b)
        {
            // These casts run as soon as the method is called, not when the sequence is
            // enumerated. A wrong argument type therefore fails straight away.
            SwitchChangeBitModel info = (SwitchChangeBitModel)a;
            BuildContexts.IBuildContext buildContext = (BuildContexts.IBuildContext)b;
            // Each state id becomes an adapter, and SelectMany flattens all texts found for it. If
            // three states each yield two texts, six FontText items result, ordered by state. A
            // state that yields no texts adds nothing.
            return info.SwitchChangeStateInfos
                .Select(stateInfo => 
                    new 
                      SwitchChangeWritableTextModelAdapter(info, stateInfo.Id))
                .SelectMany(
                    textModelAdapter => 
                    EffectiveTextManager.GetReadonlyTexts(
                        textModelAdapter, 
                        buildContext.Services.LanguageService(), 
                        buildContext.Services.TextLibraryService()), 
                    (textModelAdapter, text) => 
                    new 
                      FontItems.FontText(
                        text.Font, 
                        text.Text));
        }

        private static IEnumerable<FontItems.FontText> BuildIndependentBitTexts(
            object a, 
            object b)
        {
            SwitchChangeBitModel info = (SwitchChangeBitModel)a;
            BuildContexts.IBuildContext buildContext = (BuildContexts.IBuildContext)b;
            // Select maps each state to a single text, so three states give exactly three items.
            // The language and text library services are fetched again for every state during
            // enumeration.
            return info.SwitchChangeStateInfos
                .Select(stateInfo =>
                    SwitchChangeRendering.SwitchChangeExtensions.AsReadonlyTextWithServices(
                        info,
                        stateInfo.Id,
                        buildContext.Services.LanguageService(),
                        buildContext.Services.TextLibraryService()))
                .Select(
                    textModelAdapter => 
                    new 
                    FontItems.FontText(
                        textModelAdapter.Font,
                        textModelAdapter.Text));
        }

        /// <summary>
        /// Mirrors BuildBitTexts for word-type switches, using the word model's own states and
        /// flag.
        /// </summary>
        private IEnumerable<FontItems.FontText> BuildWordTexts(
            SwitchChangeWordModel info, 
            BuildContexts.IBuildContext buildContext)
        {
            // The same flag rule applies as for bit switches, with the flag read from the word
            // model.
            if (info.IsLanguageIndependent)
            {
                return BuildIndependentWordTexts(info, buildContext);
            }
            
            return BuildLocalizedWordTexts(info, buildContext);
        }

        /// <summary>
        /// 获取描述元素集合。
        /// </summary>
        /// <param name="a">
        /// 开关切换按钮Model。
        /// </param>
        /// <param name="b">
        /// 构建信息对象的上下文。
        /// </param>
        /// <returns>
        /// 描述元素集合。
        /// </returns>
        private static IEnumerable<FontItems.FontText> BuildLocalizedWordTexts(
            object a, 
            object b)
        {
            // As in the bit path, these casts fail at call time if the argument has the wrong
            // type.
            SwitchChangeWordModel info = (SwitchChangeWordModel)a;
            BuildContexts.IBuildContext buildContext = (BuildContexts.IBuildContext)b;
            // Same flattening as the bit version. The adapter takes the word model here, so the
            // texts come from the word model's states.
            return info.SwitchChangeStateInfos
                .Select(stateInfo => 
                    new 
                      SwitchChangeWritableTextModelAdapter(info, stateInfo.Id))
                .SelectMany(
                    textModelAdapter => 
                    EffectiveTextManager.GetReadonlyTexts(
                        textModelAdapter, 
                        buildContext.Services.LanguageService(), 
                        buildContext.Services.TextLibraryService()), 
                    (textModelAdapter, text) => 
                    new 
                      FontItems.FontText(
                        text.Font, 
                        text.Text));
        }

        private static IEnumerable<FontItems.FontText> BuildIndependentWordTexts(
            object a, 
            object b)
        {
            SwitchChangeWordModel info = (SwitchChangeWordModel)a;
            BuildContexts.IBuildContext buildContext = (BuildContexts.IBuildContext)b;
            // One text per word state, built from that state's id with the two services looked up
            // again for each state.
            return info.SwitchChangeStateInfos
                .Select(stateInfo =>
                    SwitchChangeRendering.SwitchChangeExtensions.AsReadonlyTextWithServices(
                        info,
                        stateInfo.Id,
                        buildContext.Services.LanguageService(),
                        buildContext.Services.TextLibraryService()))
                .Select(
                    textModelAdapter => 
                    new 
                    FontItems.FontText(
                        textModelAdapter.Font,
                        textModelAdapter.Text));
        }
    }
}
