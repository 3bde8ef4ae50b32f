/*
 * Holds one search-and-replace result as a bindable object: a location fixed at construction, plus
 * mutable fields for the target text, selection, address details, a result identifier and error
 * state. Each setter stores the value and reports the change through NotifyOfPropertyChange,
 * naming the property by a lambda. Most setters return early when the new value equals the stored
 * one, so repeated assignments raise nothing. Address, AddressText and Message report on every
 * assignment, even an unchanged one.
 */
using System;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Locating;
using PropertyChangedBase = Torvoto.Model.PropertyChangedBase;
namespace FenviDor.Hmi.SearchAndReplace
{
  public class SearchResultItem : PropertyChangedBase
  {
    /// <summary>
    /// Readonly and checked in the constructor, so Location never returns null for a constructed
    /// item.
    /// </summary>
    [NotNull]
    private readonly Location _location;
    private string _target;
    private bool _isSelected;
    private FenviDor.Models.HMI.AddressInfo _address;
    private string _sourceTag;
    private string _addressText;
    private string _addressDescription;
    private Guid _resultId;
    private bool _isError;
    private string _message;
    /// <summary>
    /// Both arguments are checked before anything is stored. Target is set through its property
    /// rather than the field, so its change notification already runs during construction: _target
    /// starts null and target is non-null, so the equality check never returns early here.
    /// </summary>
    public SearchResultItem([NotNull] Location location, [NotNull] string target)
    {
      if ((object) location == null)
        throw new ArgumentNullException("location");
      if (target == null)
        throw new ArgumentNullException("target");
      this._location = location;
      this.Target = target;
    }
    [NotNull]
    public Location Location
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._location;
      }
    }
    public string Target
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._target;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // String == compares contents, so assigning an equal but distinct string raises no
        // notification. Later assignments may pass null, which only the constructor rejects.
        if (value == this._target)
          return;
        this._target = value;
        this.NotifyOfPropertyChange<string>(() => this.Target);
      }
    }
    public bool IsSelected
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._isSelected;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Setting true twice in a row notifies once, because the second call returns here.
        if (value == this._isSelected)
          return;
        this._isSelected = value;
        this.NotifyOfPropertyChange<bool>(() => this.IsSelected);
      }
    }
    public FenviDor.Models.HMI.AddressInfo Address
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._address;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // No equality check here: every assignment notifies, even when the same reference is
        // assigned again.
        this._address = value;
        this.NotifyOfPropertyChange<FenviDor.Models.HMI.AddressInfo>(() => this.Address);
      }
    }
    public string SourceTag
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._sourceTag;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (value == this._sourceTag)
          return;
        this._sourceTag = value;
        this.NotifyOfPropertyChange<string>(() => this.SourceTag);
      }
    }
    public string AddressText
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._addressText;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this._addressText = value;
        this.NotifyOfPropertyChange<string>(() => this.AddressText);
      }
    }
    public string AddressDescription
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._addressDescription;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (value == this._addressDescription)
          return;
        this._addressDescription = value;
        this.NotifyOfPropertyChange<string>(() => this.AddressDescription);
      }
    }
    public Guid ResultId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._resultId;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Guid == compares by value, so an equal identifier produced elsewhere counts as unchanged
        // and raises nothing.
        if (value == this._resultId)
          return;
        this._resultId = value;
        this.NotifyOfPropertyChange<Guid>(() => this.ResultId);
      }
    }
    public bool IsError
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._isError;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        if (value == this._isError)
          return;
        this._isError = value;
        this.NotifyOfPropertyChange<bool>(() => this.IsError);
      }
    }
    public string Message
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this._message;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Like Address and AddressText, this setter notifies unconditionally.
        this._message = value;
        this.NotifyOfPropertyChange<string>(() => this.Message);
      }
    }
  }
}
