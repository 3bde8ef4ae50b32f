/*
 * Holds the display data for one switch state as a serializable, bindable object: an id, index,
 * value, numeric value, content text, a last-item flag and font settings. Each setter stores the
 * new value and then raises PropertyChanged with that property's name. It does this even when the
 * value is unchanged, because none of the setters compares the new value with the old one.
 */
using System;
using System.ComponentModel;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
  [Serializable]
  public class StateInfoForShow : INotifyPropertyChanged
  {
    private int _id;
    private string _index;
    private string _value;
    private int _numValue;
    private string _content;
    private bool _isLastOne;
    private FontInfo _fontInfo;

    public int Id
    {
      get => _id;
      set
      {
        _id = value;
        NotifyPropertyChanged(nameof(Id));
      }
    }

    public string Index
    {
      get => _index;
      set
      {
        _index = value;
        NotifyPropertyChanged(nameof(Index));
      }
    }

    public string Value
    {
      get => _value;
      set
      {
        _value = value;
        NotifyPropertyChanged(nameof(Value));
      }
    }

    public int NumValue
    {
      get => _numValue;
      set
      {
        _numValue = value;
        NotifyPropertyChanged(nameof(NumValue));
      }
    }

    public string Content
    {
      get => _content;
      set
      {
        _content = value;
        NotifyPropertyChanged(nameof(Content));
      }
    }

    public bool IsLastOne
    {
      get => _isLastOne;
      set
      {
        _isLastOne = value;
        NotifyPropertyChanged(nameof(IsLastOne));
      }
    }

    public FontInfo FontInfo
    {
      get => _fontInfo;
      set
      {
        _fontInfo = value;
        NotifyPropertyChanged(nameof(FontInfo));
      }
    }

    /// <summary>
    /// Subscribers are kept out of serialization, so a deserialized copy starts with no listeners.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Public, so callers can also raise a change for any name. With no subscribers the call does
    /// nothing.
    /// </summary>
    public void NotifyPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
