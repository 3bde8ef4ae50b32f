/*
 * Exposes the language texts of one selector state as an ITextModel. The constructor builds Items
 * as a live ContinuousLinq query over the setting info's state infos. The query takes the state
 * whose Id equals the status id, flattens its language text infos, drops those with LanguageSN
 * zero or less, and wraps each remaining one in a SingleSelectorTextModelItemAdapter. AddItem
 * appends to that state's language list and then finds the new wrapper in Items, and lookups
 * search Items by language id. Alignment and margin are fixed, and the static registrations
 * re-raise UsingType and TextLibraryId when the underlying settings change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorTextModelAdapter : ReactiveObject, ITextModel
	{
		public TextUsingType UsingType 
		{ 
			// This is converted from the setting's text source type on every read and is not
			// cached.
			get { return SingleSelectorSettingInfo.TextSourceUsingType.TextSourceUsingTypeConverter(); } 
		}

		public bool IsLanguageIndependent { get { return false; } }
	
		public Guid TextLibraryId { get { return SingleSelectorSettingInfo.TextLibId; } }
		/// <summary>
		/// This is fixed at construction and selects which state's texts this model exposes.
		/// </summary>
		public int TextLibraryStatusId { get { return _statusId; } }
		
		public ReadOnlyContinuousCollection<ITextModelItem> Items
		{
			get { return _items; }
			
			private set
			{
				if (value == _items)
					return;

				_items = value;
				OnPropertyChanged(() => (Items));
			}
		}
	
		public IWritableTextModelItem CreateItem(ILanguageConfigItem languageConfigItem)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// The explicit interface form forwards to the public lookup, so both interfaces share one
		/// search.
		/// </summary>
		IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
		{
			return TryGetTextModelItem(languageId);
		}
		
		public ITextModelItem TryGetTextModelItem(int languageId)
		{
			languageId.CheckLanguageIdArgument("languageId");
			
			// Returns null when no item has that language id, including languages whose LanguageSN
			// was zero or less and so was filtered out of Items.
			return Items.FirstOrDefault(t => t.LanguageId == languageId);
		}
		
		/// <summary>
		/// 文本位置属性的设置方式，是否以当前项的设置为准，还是对所有项的设置生效，默认false。
		/// </summary>
		public bool UsePositionSettingsOfItem
		{
			get { return false; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// 内部未使用，目的为防止进入运行态后，手动去调用设置属性
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return HorizontalAlignment.Center; }
			// The setter silently ignores the value, unlike the item adapter, whose alignment and
			// margin setters throw.
			set { }
		}

		/// <summary>
		/// 内部未使用，目的为防止进入运行态后，手动去调用设置属性
		/// </summary>
		public VerticalAlignment VerticalAlignment
		{
			get { return VerticalAlignment.Center; }
			set { }
		}

		/// <summary>
		/// 内部未使用，目的为防止进入运行态后，手动去调用设置属性
		/// </summary>
		public Thickness Margin
		{
			get { return new Thickness(); }
			set {  }
		}

		IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items { get { return Items; } }	
		
		public ITextModelItem AddItem(ILanguageConfigItem languageConfig)
		{
			// Finds the state by the stored status id; if several states share that id,
			// FirstOrDefault takes the first.
			var singleSelectorStateInfo = SingleSelectorSettingInfo.SingleSelectorStateInfos.FirstOrDefault(t => t.Id == _statusId);
			// A missing state is reported as an ArgumentNullException named
			// singleSelectorStateInfo rather than a null reference.
			if (singleSelectorStateInfo == null)
				throw new ArgumentNullException("singleSelectorStateInfo");
				
			singleSelectorStateInfo.LanguageTextInfos.Add(languageConfig);
			
			// Expects the live Items query to already hold a wrapper for the new entry. Single
			// throws if no item, or more than one item, has languageConfig.Id as its language id,
			// for example when that language was already present in the state.
			return Items.Single(t => t.LanguageId == languageConfig.Id);
		}
		
		[NotNull]
		public SingleSelectorSettingInfo SingleSelectorSettingInfo
		{
			get { return _singleSelectorSettingInfo; }
			
			private set
			{
				if (value == _singleSelectorSettingInfo)
					return;

				_singleSelectorSettingInfo = value;
				OnPropertyChanged(() => SingleSelectorSettingInfo);
			}
		}

		static SingleSelectorTextModelAdapter()
		{
			var register = Register<SingleSelectorTextModelAdapter>();
			// UsingType and TextLibraryId are computed pass-throughs, so these registrations are
			// what make bindings on them update.
			register
				.Call(t => t.OnPropertyChanged("UsingType"))
				.OnChanged(t => t.SingleSelectorSettingInfo.TextSourceUsingType);
			register
				.Call(t => t.OnPropertyChanged("TextLibraryId"))
				.OnChanged(t => t.SingleSelectorSettingInfo.TextLibId);
		}

		public SingleSelectorTextModelAdapter([NotNull] SingleSelectorSettingInfo singleSelectorSettingInfo, int statusId)
		{
			if (singleSelectorSettingInfo == null) throw new ArgumentNullException("singleSelectorSettingInfo");
			statusId.CheckStatusIdArgument("statusId");
			
			// _statusId is stored because TextLibraryStatusId and AddItem read it later; the query
			// below captures the statusId parameter directly.
			_statusId = statusId;
			SingleSelectorSettingInfo = singleSelectorSettingInfo;
			
			// Example: with states of Id 1 and 2 and statusId 2, only state 2's language texts are
			// used. An entry with LanguageSN 0 is left out, and one with LanguageSN 3 becomes an
			// item whose LanguageId is 3.
			Items = this.SingleSelectorSettingInfo.SingleSelectorStateInfos
				.Where(t => t.Id == statusId)
				.SelectMany(t => t.LanguageTextInfos)
				.Where(t => t.LanguageSN > 0)
				.Select(t => (ITextModelItem)new SingleSelectorTextModelItemAdapter(t));
		}

		private readonly int _statusId;
		private ReadOnlyContinuousCollection<ITextModelItem> _items;
		private SingleSelectorSettingInfo _singleSelectorSettingInfo;
	}
}
