


namespace App.Serialization.Registry
{
  partial class ComponentRegistry : EntryCollection<KSHyE8UrD2SA4d8DYxv>
  {

    public ComponentRegistry() : base()
    {
      // Runs after the base constructor, so the collection is fully built before it is handed on.
      wLjxLiMdt99g1xABxSIq(this);
    }
  }
}
