/*
 * Holds one selector state's display fields as a serializable, bindable object: id, index,
 * corresponding value, item data, copy text and font. Each setter stores its value and raises
 * PropertyChanged with the property's name. The event is raised even when the new value equals the
 * old one.
 */
using System;
using System.ComponentModel;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	[Serializable]
	public class SingleSelectorStateInfoForShow : INotifyPropertyChanged
	{     
		private int _id;
		private string _index;
		private string _correspondingValue;
		private string _itemData;
		private string _copy;
		private FontInfo _fontInfo;
		
		public int Id
		{
			get { return _id; }
			set { _id = value; NotifyPropertyChanged( "Id" ); }
		}

		public string Index
		{
			get { return _index; }
			set { _index = value; NotifyPropertyChanged("Index"); }
		}

		public string CorrespondingValue
		{
			get { return _correspondingValue; }
			set { _correspondingValue = value; NotifyPropertyChanged( "CorrespondingValue" ); }
		}

		public string ItemData
		{
			get { return _itemData; }
			set { _itemData = value; NotifyPropertyChanged( "ItemData" ); }
		}

		public string Copy
		{
			get { return _copy; }
			set { _copy = value; NotifyPropertyChanged( "Copy" ); }
		}

		public FontInfo FontInfo
		{
			get { return _fontInfo; }
			set { _fontInfo = value; NotifyPropertyChanged( "FontInfo" ); }
		}

		/// <summary>
		/// The event's backing field is excluded from serialization, so subscribers are not
		/// serialized with the object and a deserialized instance starts with no handlers.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged( string propertyName )
		{
			// The null check makes raising the event a no-op when nobody is subscribed.
			if ( PropertyChanged != null ) PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
