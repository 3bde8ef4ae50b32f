/*
 * Defines SearchType, a value object equal by its type string and runtime class, and
 * SearchTypePair, which couples a required SearchType with a display name that may be null.
 */
using System;
using Torvoto.Annotations;
namespace FenviDor.Hmi.SearchAndReplace
{
  public class SearchType : IEquatable<SearchType>
  {
    private readonly string _type;
    [NotNull]
    public string Type
    {
      get
      {
        return this._type;
      }
    }
    public SearchType(string type)
    {
      if (type.IsNullOrEmpty())
        throw new ArgumentException("type can not be empty.", "type");
      this._type = type;
    }
    public bool Equals(SearchType other)
    {
      // ReferenceEquals avoids the overloaded == so the null test cannot re-enter the equality
      // operators.
      if (ReferenceEquals((object) null, (object) other))
        return false;
      if (ReferenceEquals((object) this, (object) other))
        return true;
      return string.Equals(this.Type, other.Type);
    }
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != this.GetType())
        return false;
      return this.Equals((SearchType) obj);
    }
    public override int GetHashCode()
    {
      // Hashes the same string that Equals compares, keeping equal instances in the same hash
      // bucket.
      return this.Type != null ? this.Type.GetHashCode() : 0;
    }
    public static bool operator ==(SearchType left, SearchType right)
    {
      return object.Equals((object) left, (object) right);
    }
    public static bool operator !=(SearchType left, SearchType right)
    {
      return !object.Equals((object) left, (object) right);
    }
  }
  public class SearchTypePair
  {
    public SearchType SearchType { get; private set; }
    public string Name { get; private set; }
    /// <summary>
    /// Only searchType is checked; name is stored as given, null included, and both properties stay
    /// fixed because their setters are private.
    /// </summary>
    public SearchTypePair([NotNull] SearchType searchType, string name)
    {
      if (searchType == null)
        throw new ArgumentNullException("searchType");
      this.SearchType = searchType;
      this.Name = name;
    }
  }
}
