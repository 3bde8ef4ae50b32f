/*
 * Wraps one StaticTextContentInfo entry as a text-model item, exposing its label text, font,
 * alignment and margin, with setters writing back to the entry. The font comes from a named style
 * in the current project's font-style library when UseFontStyle is set, and from the entry's own
 * font otherwise. Both branches fall back to a default NewFontDto. Three Font properties, two of
 * them explicit interface members, build the same adapter from the same expression. The static
 * constructor raises PropertyChanged for each exposed property when its source path changes.
 * LanguageId is captured once, from the validated LanguageSN.
 */
using System;
using System.Windows;
using ContinuousLinq.Reactive;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using Torvoto.Annotations;

namespace FenviDor.Components.Graphicses
{
    public class StaticTextTextModelItemAdapter:ReactiveObject,ITextModelItem,IWritableTextModelItem,IReadonlyTextModelItem
    {
        private StaticTextContentInfo _staticTextContentInfo;

        public string Text
        {
            get => StaticTextContentInfo.LabelContent;
            set => StaticTextContentInfo.LabelContent = value;
        }

        /// <summary>
        /// Every read builds a new adapter, so two reads never return the same instance. With
        /// UseFontStyle true and no open project, the null-conditional chain yields null and the
        /// default font is used. A style name the library does not resolve gives the same default.
        /// </summary>
        IWritableFont IWritableTextModelItem.Font =>
            new NewFontInfoToEditableFontInfoAdapter(
                StaticTextContentInfo.FontStyleInfo.UseFontStyle
                ? (HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(
                    StaticTextContentInfo.FontStyleInfo.FontStyleName))
                  ?? new NewFontData(FenviDor.Font.NewFontDto.Default())
                : StaticTextContentInfo.FontStyleInfo.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default()));

        /// <summary>
        /// Same expression as the writable Font above; changes to one must be mirrored in the other
        /// two.
        /// </summary>
        IReadonlyFont IReadonlyTextModelItem.Font =>
            new NewFontInfoToEditableFontInfoAdapter(
                StaticTextContentInfo.FontStyleInfo.UseFontStyle
                ? (HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(
                    StaticTextContentInfo.FontStyleInfo.FontStyleName))
                  ?? new NewFontData(FenviDor.Font.NewFontDto.Default())
                : StaticTextContentInfo.FontStyleInfo.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default()));

        /// <summary>
        /// Public form of the same font lookup, with the same fallbacks.
        /// </summary>
        public IEditableFontInfo Font =>
            new NewFontInfoToEditableFontInfoAdapter(
                StaticTextContentInfo.FontStyleInfo.UseFontStyle
                ? (HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.GetNewFontByFontStyleName(
                    StaticTextContentInfo.FontStyleInfo.FontStyleName))
                  ?? new NewFontData(FenviDor.Font.NewFontDto.Default())
                : StaticTextContentInfo.FontStyleInfo.Font ?? new NewFontData(FenviDor.Font.NewFontDto.Default()));
        
        public HorizontalAlignment HorizontalAlignment
        {
            get => StaticTextContentInfo.Position.LeftRightPosition.GetHorizontalAlignment();
            set => StaticTextContentInfo.Position.LeftRightPosition = value.GetHorizontalAlignment();
        }

        public VerticalAlignment VerticalAlignment
        {
            get => StaticTextContentInfo.Position.TopBottomPosition.GetVerticalAlignment();
            set => StaticTextContentInfo.Position.TopBottomPosition = value.GetVerticalAlignment();
        }

        /// <summary>
        /// Margin is derived from the Position object, so setting it changes the stored margin
        /// values and raises Margin through the registration below.
        /// </summary>
        public Thickness Margin
        {
            get => StaticTextContentInfo.Position.GetMargin();
            set => StaticTextContentInfo.Position.SetMargin(value);
        }

        static StaticTextTextModelItemAdapter()
        {
            // Font is raised when the FontStyleInfo object itself is replaced and when any of the
            // three fields the Font getter reads changes. Margin is also raised by alignment
            // changes, as in the parent adapter.
            Register<StaticTextTextModelItemAdapter>()
                .Call(t => t.OnPropertyChanged(() => t.Text))
                .OnChanged(t => t.StaticTextContentInfo.LabelContent)
                .Call(t => t.OnPropertyChanged(() => t.Font))
                .OnChanged(t => t.StaticTextContentInfo.FontStyleInfo)
                .OnChanged(t => t.StaticTextContentInfo.FontStyleInfo.UseFontStyle)
                .OnChanged(t => t.StaticTextContentInfo.FontStyleInfo.FontStyleName)
                .OnChanged(t => t.StaticTextContentInfo.FontStyleInfo.Font)
                .Call(t => t.OnPropertyChanged(() => t.HorizontalAlignment))
                .OnChanged(t => t.StaticTextContentInfo.Position.LeftRightPosition)
                .Call(t => t.OnPropertyChanged(() => t.VerticalAlignment))
                .OnChanged(t => t.StaticTextContentInfo.Position.TopBottomPosition)
                .Call(t => t.OnPropertyChanged(() => t.Margin))
                .OnChanged(t => t.StaticTextContentInfo.Position.LeftMargin)
                .OnChanged(t => t.StaticTextContentInfo.Position.TopMargin)
                .OnChanged(t => t.StaticTextContentInfo.Position.LeftRightPosition)
                .OnChanged(t => t.StaticTextContentInfo.Position.TopBottomPosition);
        }

        public StaticTextTextModelItemAdapter([NotNull] StaticTextContentInfo staticTextContentInfo)
        {
            if (staticTextContentInfo == null) throw new ArgumentNullException(nameof(staticTextContentInfo));

            // Checked before any state is set, so an invalid id aborts construction.
            LanguageIdConstraint.CheckLanguageIdArgument(staticTextContentInfo.LanguageSN,"staticTextContentInfo.LanguageSN");

            // LanguageId is copied here and never updated, and no registration watches LanguageSN,
            // so a later change to the entry's LanguageSN is not reflected.
            LanguageId = staticTextContentInfo.LanguageSN;
            StaticTextContentInfo = staticTextContentInfo;
        }

        public int LanguageId { get; private set; }

        [NotNull]
        public StaticTextContentInfo StaticTextContentInfo
        {
            get => _staticTextContentInfo;
            private set
            {
                // Re-assigning the same instance raises no notification.
                if (value == _staticTextContentInfo) return;
                _staticTextContentInfo = value;
                OnPropertyChanged(() => StaticTextContentInfo);
            }
        }
    }
}
