/*
 * Turns a switch-change word model into state-change records and text structures for the build.
 * CreateStateChanges walks the word's states and pairs each one with the graph state whose Index
 * equals the state Id, but only when the graph property uses graphics. It then builds one
 * StateChangeItem per state. Each item's text comes either from a language-independent lookup or
 * from a per-language build, in which every configured language adds a font entry and a position
 * entry; a text source chosen by the word's setting follows. CreateTagLayout packs the word's tag
 * alignment into bit flags and margins, and the small internal helpers cast their object arguments
 * to model types and read one property or forward one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
namespace SwitchChangeConverters
{
    internal static class SwitchChangeConverterHelpers
    {
        /// <summary>
        /// Builds the collection for word model a with one item per entry of
        /// SwitchChangeStateInfos, in that order, so an empty list gives an empty collection.
        /// Argument b is the data type used to convert state values, c is the graph property model,
        /// and e is the build context passed on to text and style building.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static iyNQ9yyiHkASWKOpL1q.ChangeStateCollection CreateStateChanges(this object a, FenviDor.Hmi.DataType b, object c, object e)
        {
            iyNQ9yyiHkASWKOpL1q.ChangeStateCollection f = default(iyNQ9yyiHkASWKOpL1q.ChangeStateCollection);
            f = new iyNQ9yyiHkASWKOpL1q.ChangeStateCollection();
            foreach (FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeStateModel stateInfo in ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).SwitchChangeStateInfos)
            {
                FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel graphStateInfo = null;
                // When the graph property does not use graphics, graphStateInfo stays null, so the
                // item gets no shadow flag and ResolveStyle receives null.
                if (UsesGraph(c))
                {
                    // FirstOrDefault matches on Index against the state Id. With no match the
                    // result is null, and with duplicate indexes the first one wins. For state Id
                    // 2 and graph states with Index 0, 1 and 2, the third is taken.
                    graphStateInfo = ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)c).GraphStateInfos.FirstOrDefault(t => t.Index == stateInfo.Id);
                }
                // The argument order differs from this method's own: the state comes first, then
                // the word, graph state, context and data type, matching the a, b, c, e, f of
                // CreateStateChangeItem.
                f.GetItems().Add((D0xtbCypd1Dl2girbKc.StateChangeItem)CreateStateChangeItemObject(stateInfo, a, graphStateInfo, e, b));
            }
            return f;
        }
        /// <summary>
        /// Combines two independent bit groups into LI1JMexth3. Horizontal Left, Center and Right
        /// add 0, 256 and 512; vertical Top, VerticlalCenter and Bottom add 0, 4096 and 8192. For
        /// example, Center with Bottom gives 256 | 8192 = 8448, and Left with Top adds no bits. Any
        /// other enum value throws InvalidOperationException, with a message made of a fixed prefix
        /// plus the value's name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VQDjfNB5eDabTJTft5S.PositionItem CreateTagLayout(this object a)
        {
            VQDjfNB5eDabTJTft5S.PositionItem b = default(VQDjfNB5eDabTJTft5S.PositionItem);
            FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType c = default(FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType);
            FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType f = default(FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType);
            b = new VQDjfNB5eDabTJTft5S.PositionItem();
            c = GetTagHorizontalAlignment(GetTagHorizontalPosition(a));
            switch (c)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Left:
                    {
                        b.LI1JMexth3 |= 0u;
                        break;
                    }
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Center:
                    {
                        b.LI1JMexth3 |= 256u;
                        break;
                    }
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType.Right:
                    {
                        b.LI1JMexth3 |= 512u;
                        break;
                    }
                default:
                        // The position is read again for the message, so the text shows the same
                        // value that failed the switch.
                        throw new InvalidOperationException((string)ConcatStrings("标签水平位置异常:", GetTagHorizontalAlignment(GetTagHorizontalPosition(a)).ToString()));
            }
            f = GetTagVerticalAlignment(GetTagVerticalPosition(a));
            switch (f)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top:
                    {
                        b.LI1JMexth3 |= 0u;
                        break;
                    }
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Bottom:
                    {
                        b.LI1JMexth3 |= 8192u;
                        break;
                    }
                case FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.VerticlalCenter:
                    {
                        b.LI1JMexth3 |= 4096u;
                        break;
                    }
                default:
                        throw new InvalidOperationException((string)ConcatStrings("标签垂直位置异常:", GetTagVerticalAlignment(GetTagVerticalPosition(a)).ToString()));
            }
            // Convert.ToUInt16 rounds to the nearest integer and sends halves to the even
            // neighbour, so 12.5 gives 12 and 13.5 gives 14. It throws OverflowException for a
            // margin below -0.5 or at or above 65535.5.
            b.PX1J8u7tVr = ToUInt16(GetHorizontalMargin(GetTagHorizontalPosition(a)));
            b.vUlJCBNOx1 = ToUInt16(GetVerticalMargin(GetTagVerticalPosition(a)));
            return b;
        }
        /// <summary>
        /// Builds one item for state a of word b. Here c is the matching graph state or null, e is
        /// the build context, and f is the data type for value conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static D0xtbCypd1Dl2girbKc.StateChangeItem CreateStateChangeItem(this object a, object b, object c, object e, FenviDor.Hmi.DataType f)
        {
            D0xtbCypd1Dl2girbKc.StateChangeItem g = default(D0xtbCypd1Dl2girbKc.StateChangeItem);
            g = new D0xtbCypd1Dl2girbKc.StateChangeItem();
            // The null check must come first, because a graph state exists only when the graph
            // property uses graphics and a matching Index was found. When shadow effects are on,
            // the value 4 is ORed into dxYTgeE6hf.
            if (c != null && UsesShadowEffects(c))
            {
                g.dxYTgeE6hf |= 4u;
            }
            g.gkKTzI3Hsi = BuildStateText(a, b, e);
            // A state whose Id equals the word's States value gets a null zveV92cmon and no
            // conversion; every other state converts its Value through ResolveValue. With States
            // 3, the state with Id 3 gets null, while Id 0 is converted.
            g.zveV92cmon = GetStateId(a) == GetStates(b) ? null : ResolveValue(f, GetStateValue(a));
            g.jFAVD5c8tT = ResolveStyle(c, e);
            return g;
        }
        /// <summary>
        /// Chooses the text build from the word's IsLanguageIndependent flag; a is the state, b the
        /// word and c the build context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Text CreateStateText(object a, object b, object c)
        {
            if (IsLanguageIndependent(b))
            {
                return (FenviDor.Build.Common.Structs.Text)BuildIndependentText(a, b, c);
            }
            return (FenviDor.Build.Common.Structs.Text)BuildLanguageDependentText(a, b, c);
        }
        /// <summary>
        /// Adds one font entry and one position entry for each language from the profile service,
        /// in Languages order, so both lists stay parallel and end with the same length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Text CreateLanguageDependentText(object a, object b, object c)
        {
            FenviDor.Build.Common.Structs.Text e = default(FenviDor.Build.Common.Structs.Text);
            e = new FenviDor.Build.Common.Structs.Text();
            foreach (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem item in (System.Collections.Generic.IEnumerable<FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem>)((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetServiceContainer(GetServices(c))).Languages)
            {
                // SingleOrDefault returns null when the state has no text for this language. It
                // throws InvalidOperationException when the state has more than one entry with the
                // same LanguageSN.
                FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel i = System.Linq.Enumerable.SingleOrDefault<FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel>(((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeStateModel)a).LanguageTextInfos, t => t.LanguageSN == item.Id);
                // A language-specific FontInfo overrides the language's default Font, and
                // whichever one is used is then combined with the build context by
                // FontStyleMapper.
                e.Fonts.Add((wrbxIPB81HSnFs6ee8V.FontEntry)((object)i != null ? MergeFonts(GetFontInfo(i), c) : MergeFonts(GetItemFont(item), c)));
                // When per-language positions are allowed, a language without a text entry gets an
                // empty layout. Otherwise each language gets a layout recomputed from the word's
                // tag settings, which can throw for an unknown alignment.
                if (AllowsDifferentPosition(b))
                {
                    e.Styles().Add((VQDjfNB5eDabTJTft5S.PositionItem)((object)i == null ? CreateEmptyTagLayout() : CreateFontEntry(i)));
                }
                else
                {
                    e.Styles().Add((VQDjfNB5eDabTJTft5S.PositionItem)CreateTagLayoutFromBinding(b));
                }
            }
            // The text source is set after the loop and does not depend on the languages iterated.
            e.RootReference = BuildTextSource(a, b, c);
            return e;
        }
        /// <summary>
        /// Looks up the text for the state Id within word b and builds it with the service
        /// container, so the per-language font and position lists are not filled here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Text CreateIndependentText(object a, object b, object c)
        {
            return TextBuildRules.TextBuilder.BuildText((FenviDor.Hmi.Components.Text.IReadonlyText)LookupText(b, GetStateId(a), c),
                (BuildContexts.ServiceContainer)c);
        }
        /// <summary>
        /// Picks the text source from the word's setting. A data string yields an empty writer; the
        /// current-language mode resolves the state's own language texts; the library mode resolves
        /// by the word's TextLibId and the state Id. Any other value throws
        /// InvalidOperationException naming it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Serialization.Blocks.BlockNodeWriter CreateTextSource(object a, object b, object c)
        {
            FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType e = GetTextSourceUsingType(b);
            switch (e)
            {
                case FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType.UsingDataString:
                    {
                        return new Serialization.Blocks.BlockNodeWriter();
                    }
                case FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType.UsingCurrentLanguage:
                    {
                        return ((GQEeF4KiA9llQdvUb9u.StringResolver)GetTextResources(GetServices(c))).GetTStr(CreateLanguageTextCollection(((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeStateModel)a).LanguageTextInfos));
                    }
                case FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType.UsingLanguageLib:
                    {
                        return (Serialization.Blocks.BlockNodeWriter)GetTextByLibrary(GetTextResources(GetServices(c)), GetTextLibId(b), GetStateId(a));
                    }
                default:
                    throw new InvalidOperationException((string)ConcatStrings("未知的使用方式：", GetTextSourceUsingType(b).ToString()));
            }
        }
        /// <summary>
        /// Copies each LanguageText, in input order, into a new FontItem inside a fresh list. Only
        /// the text is kept, not the LanguageSN, so position in the list is the only link to the
        /// language. An empty input gives an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static KMGBsdBcDy5OLIRwrci.LanguageTextCollection CreateLanguageTextCollection(System.Collections.Generic.IEnumerable<FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel> a)
        {
            KMGBsdBcDy5OLIRwrci.LanguageTextCollection b = new KMGBsdBcDy5OLIRwrci.LanguageTextCollection()
            {
                JYRJswtyvu = new WnETKvBpoJk6GjHstkV.XG7OPABjrIF6m5HV7Yb()
            };
            foreach (FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel e in a)
            {
                ((App.Serialization.SerializableList<zKaFLxBdnGgNI1bwCKd.FontItem>)b.JYRJswtyvu).GetItems().Add(new zKaFLxBdnGgNI1bwCKd.FontItem()
                {
                    FCoFtus1lm = e.LanguageText
                });
            }
            return b;
        }
        /// <summary>
        /// Reads UseGraph from a graph property model; if a is of another type, the cast throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesGraph(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)a).UseGraph;
        }
        /// <summary>
        /// Forwards to CreateStateChangeItem, and CreateStateChanges casts the object result back
        /// to StateChangeItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateStateChangeItemObject(object a, object b, object c, object e, FenviDor.Hmi.DataType f)
        {
            return CreateStateChangeItem(a, b, c, e, f);
        }
        /// <summary>
        /// Returns the word's horizontal position model, which GetTagHorizontalAlignment and
        /// GetHorizontalMargin then read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTagHorizontalPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).TagHorizontalPosition;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagHorizontalAlignmentType GetTagHorizontalAlignment(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagHorizontalPositionModel)a).TagHorizontalAlignmentType;
        }
        /// <summary>
        /// Both arguments are cast to string. String concatenation treats a null argument as empty,
        /// while a non-string argument throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            return (string)a + (string)b;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTagVerticalPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).TagVerticalPosition;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType GetTagVerticalAlignment(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagVerticalPositionModel)a).TagVerticalAlignmentType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetHorizontalMargin(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagHorizontalPositionModel)a).Margin;
        }
        /// <summary>
        /// Rounding and overflow follow Convert.ToUInt16, as traced at the margin assignments in
        /// CreateTagLayout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16(double a)
        {
            return System.Convert.ToUInt16(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetVerticalMargin(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagVerticalPositionModel)a).Margin;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool UsesShadowEffects(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)a).UseShadowEffects;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildStateText(object a, object b, object c)
        {
            return CreateStateText(a, b, c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStateId(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeStateModel)a).Id;
        }
        /// <summary>
        /// Returns the word's States value, which CreateStateChangeItem compares with each state Id
        /// to decide whether a value is converted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStates(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).States;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStateValue(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeStateModel)a).Value;
        }
        /// <summary>
        /// Forwards to the value converter with the data type first and the raw state value second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveValue(FenviDor.Hmi.DataType a, object b)
        {
            return k2NQIVfj1eh4ZMrRbo.ValueConverter.Kwp1rg6xyk(a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveStyle(object a, object b)
        {
            return fyrBiamD5Yff4Xtfa18.DefaultValueProvider.Ynd7X4QAvb(a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLanguageIndependent(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).IsLanguageIndependent;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildIndependentText(object a, object b, object c)
        {
            return CreateIndependentText(a, b, c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildLanguageDependentText(object a, object b, object c)
        {
            return CreateLanguageDependentText(a, b, c);
        }
        /// <summary>
        /// Reads Services from the build context, and callers cast the result to AppServices.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((BuildContexts.ServiceContainer)a).Services;
        }
        /// <summary>
        /// Returns ProfileService, which CreateLanguageDependentText casts to the language
        /// configuration service to enumerate Languages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceContainer(object a)
        {
            return ((ServiceHost.AppServices)a).ProfileService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemFont(object a)
        {
            return ((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem)a).Font;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MergeFonts(object a, object b)
        {
            return FontStyleMapping.FontStyleMapper.BuildTextStyle(a, b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFontInfo(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLanguageTextModel)a).FontInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AllowsDifferentPosition(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).IsAllowSettingDifferentPosition;
        }
        /// <summary>
        /// Builds a position entry from a state's language text model, used only when per-language
        /// positions are allowed and a text entry exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFontEntry(object a)
        {
            return I7PPH8YS4BuLpqOY46f.ItemFactory.EPZ2mJPSpq(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateEmptyTagLayout()
        {
            return I7PPH8YS4BuLpqOY46f.ItemFactory.UHv2Zl57qA();
        }
        /// <summary>
        /// Delegates to CreateTagLayout, so the word's alignment and margins are recomputed on each
        /// call, once per language in the language-dependent build.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateTagLayoutFromBinding(object a)
        {
            return CreateTagLayout(a);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BuildTextSource(object a, object b, object c)
        {
            return CreateTextSource(a, b, c);
        }
        /// <summary>
        /// Forwards word b, the state Id and the build context to the text lookup, and
        /// CreateIndependentText casts the result to IReadonlyText.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LookupText(object a, int b, object c)
        {
            return GivmogYf4HN1Oc1o3kK.TextLookup.G63fRrlOJS(a, b, c);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType GetTextSourceUsingType(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).SwitchChangeTextSourceUsingType;
        }
        /// <summary>
        /// Returns ProjectService, which both resolving branches of CreateTextSource cast to
        /// StringResolver.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextResources(object a)
        {
            return ((ServiceHost.AppServices)a).ProjectService;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Guid GetTextLibId(object a)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel)a).TextLibId;
        }
        /// <summary>
        /// Resolves a library string from the library Guid and the state Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTextByLibrary(object a, System.Guid b, int c)
        {
            return ((GQEeF4KiA9llQdvUb9u.StringResolver)a).GetTStr(b, c);
        }
    }
}
