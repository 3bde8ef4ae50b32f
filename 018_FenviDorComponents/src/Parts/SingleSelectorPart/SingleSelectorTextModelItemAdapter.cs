/*
 * Wraps one SingleSelectorLanguageTextInfo as an editable text model item. Text reads and writes
 * the info's LanguageText, and the public Font and both interface Font views all return the info's
 * FontInfo. LanguageId is copied from LanguageSN once at construction and does not follow later
 * changes to it. The static registrations raise Text and Font notifications when LanguageText or
 * FontInfo change. Alignment and margin are fixed, and their setters throw NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorTextModelItemAdapter : ReactiveObject, ITextModelItem, INotifyPropertyChanged
	{
		/// <summary>
		/// 文本内容
		/// </summary>
		public string Text
		{
			get { return LanguageTextInfo.LanguageText; }
			// Writing goes straight to the model, and the Text notification comes from the
			// registered LanguageText dependency, not from this setter.
			set { LanguageTextInfo.LanguageText = value; }
		}

		/// <summary>
		/// Both explicit Font members return the same object as the public Font, so edits through
		/// either interface change the same font info.
		/// </summary>
		IWritableFont IWritableTextModelItem.Font
		{
			get { return Font; }
		}
	
		IReadonlyFont IReadonlyTextModelItem.Font
		{ 
			get { return Font; } 
		}

		public IEditableFontInfo Font
		{
			get { return LanguageTextInfo.FontInfo; }
		}

		public int LanguageId { get; private set; }
		
		[NotNull]
		public SingleSelectorLanguageTextInfo LanguageTextInfo
		{
			get { return _languageTextInfo; }
			
			private set
			{
				if (value == _languageTextInfo)
					return;

				_languageTextInfo = value;
				OnPropertyChanged(() => LanguageTextInfo);
			}
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get { return HorizontalAlignment.Center; }
			set { throw new NotSupportedException(); }
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return VerticalAlignment.Center; }
			set { throw new NotSupportedException(); }
		}

		public Thickness Margin
		{
			get { return new Thickness(); }
			set { throw new NotSupportedException();  }
		}
		
		static SingleSelectorTextModelItemAdapter()
		{
			var register = Register<SingleSelectorTextModelItemAdapter>();
			register
				.Call(t => t.OnPropertyChanged("Text"))
				.OnChanged(t => t.LanguageTextInfo.LanguageText);
			register
				.Call(t => t.OnPropertyChanged("Font"))
				.OnChanged(t => t.LanguageTextInfo.FontInfo);
		}
		
		public SingleSelectorTextModelItemAdapter([NotNull] SingleSelectorLanguageTextInfo singleSelectorLanguageTextInfo)
		{
			if (singleSelectorLanguageTextInfo == null) throw new ArgumentNullException("singleSelectorLanguageTextInfo");
			// LanguageSN is checked before anything is stored, so an adapter is never built with
			// an id that fails the language id check.
			singleSelectorLanguageTextInfo.LanguageSN.CheckLanguageIdArgument("singleSelectorLanguageTextInfo.LanguageSN");
				
			// LanguageId is set before LanguageTextInfo, so it already holds its value when the
			// LanguageTextInfo change is raised.
			LanguageId = singleSelectorLanguageTextInfo.LanguageSN;
			LanguageTextInfo = singleSelectorLanguageTextInfo;
		}
		
		private SingleSelectorLanguageTextInfo _languageTextInfo;
	}
}
