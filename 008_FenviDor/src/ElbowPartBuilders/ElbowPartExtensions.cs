/*
 * Builds the result for an elbow part model: a container whose definition carries the part's
 * position, shifted by a vector offset, and its effective condition, plus the current status
 * index. The layout, style, anchor, bounds and graphics source services all come from the build
 * context's service host. After the base result exists, graphics are loaded to fill in its width.
 * A graph state and a dynamic graph are attached only when the model enables them. Any failure
 * after the context check is rethrown as a location exception that points at the component and its
 * graphics property tab.
 */
using System;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;

namespace ElbowPartBuilders
{
	internal static class ElbowPartExtensions
	{
		/// <summary>
		/// The buildContext check runs before the try block, so a null context surfaces as
		/// ArgumentNullException rather than being turned into a location exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Vl1BuVvVDovsIxv254H.ElbowBuildResult BuildElbowComponent(
			[NotNull]
			this FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowComponentModel obj, 
			[NotNull]
			ServiceHost.BuildContext buildContext, System.Windows.Vector offset)
		{
			if( buildContext is null )
			{
				throw new System.ArgumentNullException("buildContext");
			}
			try
			{
				// EffectiveCondition is null when the settings' condition control is Immutable,
				// because BuildIfEffective returns null in that case.
				var result = new Vl1BuVvVDovsIxv254H.ElbowBuildResult
				{
					Container = new YoZBXJvUmmw3sIeYEBa.ComponentContainer
					{
						Definition = new FFcFjOvSHO1h525V2fR.ElbowPartDefinition
						{
							Position = OffsetPosition(GetPosition(GetDisplaySettings(obj)), offset),
							EffectiveCondition =
								BuildEffectiveItem(
									GetSettings(GetDisplaySettings(obj)), 
									GetPartLayout(GetServices(buildContext)), 
									GetPartStyle(GetServices(buildContext)), 
									GetPartAnchor(GetServices(buildContext)), 
									GetPartBounds(GetServices(buildContext))), 
						},
					}, 
					StatusIndex = GetStatusIndex(GetGraphProperty(obj)),	
				};
				// Width is set only inside the callback, so it holds whatever value the graph
				// state service passes to it. The size is taken from the model's own position, not
				// from the offset one.
				iGIwsV8dhmtKGswsXcU.GraphStateService.LoadGraphics(GetGraphProperty(obj), GetPartSize(GetPosition(GetDisplaySettings(obj))), GetPartSource(GetServices(buildContext)), new System.Action<uint>(width =>
				{
					result.Width = width;
				}));
				// The status index selects the graph state to test: with StatusIndex 2,
				// GraphStateInfos[2] decides whether a graph state is built. An index outside the
				// list throws and ends in the catch below.
				if( UsesShadowEffects(((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)GetGraphProperty(obj)).GraphStateInfos[GetStatusIndex(GetGraphProperty(obj))]) )
				{
					((YoZBXJvUmmw3sIeYEBa.ComponentContainer)result.Container).GraphState = BuildGraphState(GetGraphProperty(obj), GetStatusIndex(GetGraphProperty(obj)), buildContext);
				}
				// The dynamic graph uses the same four service parts as the effective condition.
				// It is set on the definition only when the model enables it.
				if( UsesDynamicGraph(GetDynamicGraphInfo(obj)) )
				{
					((FFcFjOvSHO1h525V2fR.ElbowPartDefinition)((YoZBXJvUmmw3sIeYEBa.ComponentContainer)result.Container).Definition).DynamicGraph = BuildDynamicGraph(GetDynamicGraphInfo(obj), GetPartLayout(GetServices(buildContext)), GetPartStyle(GetServices(buildContext)), GetPartAnchor(GetServices(buildContext)), GetPartBounds(GetServices(buildContext)));
				}
				return result;
			}
			catch(System.Exception )
			{
				// Any exception from the build, including failed casts and index errors, is
				// replaced by a location exception that records the component's frame and the
				// graphics property tab. The caught exception itself is not kept.
				var exception = new LocationState.ComponentLocationException();
				SetLocationFrame(exception, GetComponentFrame(obj));
				SetTabLocation(exception, FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowLocationTable.GraphicsesProperty);
				throw exception;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetDisplaySettings(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowComponentModel)model).DisplaySettings;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPosition(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)model).Position;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  OffsetPosition(  object  position, System.Windows.Vector offset)
		{
			return PositionHelpers.PositionHelper.Offset(position, offset);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetSettings(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)model).Settings;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetServices(  object  context)
		{
			// Every service lookup below goes through this method, so the context's Services is
			// read again on each use.
			return ((ServiceHost.BuildContext)context).Services;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPartLayout(  object  services)
		{
			return ((AddressBook.ServiceHost)services).PartLayout;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPartStyle(  object  services)
		{
			return ((AddressBook.ServiceHost)services).PartStyle;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPartAnchor(  object  services)
		{
			return ((AddressBook.ServiceHost)services).PartAnchor;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPartBounds(  object  services)
		{
			return ((AddressBook.ServiceHost)services).PartBounds;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  BuildEffectiveItem(  object  settings, object layout, object style, object anchor, object bounds)
		{
			// Returns null when the effective type is Immutable, which leaves the definition
			// without an effective condition.
			return ConditionControls.ConditionBuildExtensions.BuildIfEffective(settings, layout, style, anchor, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetGraphProperty(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowComponentModel)model).GraphicsesProperty;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static int GetStatusIndex(  object  model)
		{
			// The status index both fills StatusIndex on the result and picks the graph state
			// entry that is tested for shadow effects.
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty.GraphPropertyModel)model).StatusIndex;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static System.Windows.Size GetPartSize(  object  position)
		{
			// The size is derived through the graphic position interface, so the position must
			// implement IReadonlyGraphicPosition or the cast throws.
			return FenviDor.GraphicsDesign.GraphicsPositionExtensions.GetSize((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetPartSource(  object  services)
		{
			return ((AddressBook.ServiceHost)services).PartSource;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static bool UsesShadowEffects(  object  state)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphStateModel)state).UseShadowEffects;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  BuildGraphState(  object  graphProperty, int statusIndex, object context)
		{
			return iGIwsV8dhmtKGswsXcU.GraphStateService.BuildGraphState(graphProperty, statusIndex, context);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetDynamicGraphInfo(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.ElbowPart.ElbowComponentModel)model).DynamicGraphInfo;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static bool UsesDynamicGraph(  object  model)
		{
			return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)model).UseDynamicGraph;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  BuildDynamicGraph(  object  model, object layout, object style, object anchor, object bounds)
		{
			return drGTXEypijRWl7pWVh1.DynamicGraphFactory.Create(model, layout, style, anchor, bounds);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static  object  GetComponentFrame(  object  model)
		{
			// The frame comes from the component base model and identifies the failing component
			// in the rethrown exception.
			return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static void SetLocationFrame(  object  exception, object frame)
		{
			((LocationState.ComponentLocationException)exception).SetComponentFrame((FenviDor.Hmi.Models.Components.ComponentLocationFrame)frame);
		}
		/// <summary>
		/// Records which tab item the error belongs to. The only caller passes the graphics
		/// property entry of the elbow location table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		
		internal static void SetTabLocation(  object  exception, object frame)
		{
			((LocationState.ComponentLocationException)exception).SetTabItemFrame((FenviDor.Locating.TabItemLocationFrame)frame);
		}
	}
}
