/*
 * Bundles a WPF designer DesignContext and DesignSurface with a wrapper around the context's
 * service container. All three are fixed in the constructor and exposed read-only through
 * properties with private setters.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using System;
using System.Runtime.CompilerServices;

#nullable disable
namespace GraphicsDesignHost;

internal class GraphicsDesignContext : IGraphicsDesignContext
{
  private GraphicsDesignServiceContainer services;
  private DesignSurface designSurface;
  private DesignContext designContext;

  public GraphicsDesignServiceContainer Services
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.services;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.services = value;
  }

  public DesignSurface DesignSurface
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.designSurface;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.designSurface = value;
  }

  public DesignContext DesignContext
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.designContext;
    [MethodImpl(MethodImplOptions.NoInlining)] private set => this.designContext = value;
  }

  /// <summary>
  /// Both arguments are checked first, so a null throws ArgumentNullException before the context's
  /// services are read or any property is set.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public GraphicsDesignContext([NotNull] DesignContext designContext, [NotNull] DesignSurface designSurface)
  {
    if (designContext == null)
      throw new ArgumentNullException(nameof (designContext));
    if (designSurface == null)
      throw new ArgumentNullException(nameof (designSurface));
    // The cast requires DesignContext.Services to be a ServiceContainer; any other implementation
    // throws InvalidCastException here, before DesignContext and DesignSurface are assigned.
    this.Services = new ServiceContainerWrapper((ServiceContainer) GraphicsDesignContext.GetServices(designContext));
    this.DesignContext = designContext;
    this.DesignSurface = designSurface;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetServices(object designContext)
  {
    return ((DesignContext) designContext).Services;
  }
}
