/*
 * Builds a StatePartCollection with one StatePart for each entry in the graph's GraphStatuses, in
 * index order. For each position it looks up the first state model whose Index matches that
 * position. It passes null when none matches or when states is null, and hands the status and
 * state to StatePartBuilder.Build along with the owner, size and context.
 */
namespace SwitchStateBuilding
{
  internal static class StateCollectionBuilder
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static StatePartCollection BuildStateCollection(
      this object graph,
      object owner,
      System.Windows.Size size,
      System.Collections.Generic.IEnumerable<FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel> states,
      object context)
    {
      StatePartCollection collection = new StatePartCollection()
      {
        Parts = new DefaultStateBag()
      };
      // Count is read once, so the loop relies on GraphStatuses keeping its size while the parts
      // are built.
      int count = ((FenviDor.Hmi.Models.GraphModel) graph).GraphStatuses.Count;
      for (int index = 0; index < count; index++)
      {
        FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel matchingState = 
          states != null ? 
            System.Linq.Enumerable.FirstOrDefault<FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel>(states, 
              state => state.Index == index) : 
            (FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel) null;
        ((ListSerializers.ListSerializer<StatePart>) collection.Parts).GetItems().Add(
          StatePartBuilder.Build(
            ((FenviDor.Hmi.Models.GraphModel) graph).GraphStatuses[index], 
            graph, owner, size, matchingState, context));
      }
      return collection;
    }
  }
}
