using System.Runtime.CompilerServices;

namespace SegmentBuilding {

internal abstract partial class SegmentBuilderBase : BuildCommon.IBuildStarter
{
  /// <summary>
  /// The base only validates its argument; overrides are expected to keep this null check, either
  /// by calling the base or repeating it.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public virtual void Build(FenviDor.Build.Common.Structs.StartSeg startSeg)
  {
    if (startSeg == null)
    {
      throw new System.ArgumentNullException("startSeg");
    }
  }
  [MethodImpl(MethodImplOptions.NoInlining)]
  protected SegmentBuilderBase()
  {
    // Runs the warmup on every construction, before the two-letter-named call receives this
    // instance.
    InitializeBuildContext();
    oGGRXOZVAOv02r7qoPr(this);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  static SegmentBuilderBase()
  {
    // Runs once per type, before the first instance or static member is used.
    InitializeStaticState();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool IsSupported() => true;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static bool IsSkipped() => false;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void InitializeBuildContext()
    => Startup.StartupHelper.Warmup();

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void InitializeStaticState()
  {
    EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
  }
}
}
