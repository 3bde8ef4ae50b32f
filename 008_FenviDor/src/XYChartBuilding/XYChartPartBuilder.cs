/*
 * Wraps an XY chart model as a layout build item. Given an offset and build context, it yields
 * exactly one pair: the fixed number 1794 with the structure built from the model.
 */
namespace XYChartBuilding
{
	using System;
	using System.Windows;
	using System.Collections.Generic;
	using Torvoto.Annotations;
	using FenviDor.Build.Common;
	using FenviDor.Hmi.Models.Components.Parts.XYChartPart;
	
	
	internal class	XYChartPartBuilder		:	
		LayoutBuild.ILayoutBuildItems
	{
		
		private readonly XYChartModel	xyChartModel;
		
				public		XYChartPartBuilder  ( [NotNull]  XYChartModel		model ) 
		{
			if  ( ((object) model) == (( object )null)) throw new ArgumentNullException ( "model" );

						xyChartModel = model;
		}
		
				public		IEnumerable<Tuple<uint, StructBase>>  CollectBuildItems  ( Vector		offset, BuildContexts.IBuildContext		buildContext ) 
		{
			// The iterator defers this work, so the build runs only when the sequence is
			// enumerated, and again on each enumeration.
			yield return  new  Tuple<uint, StructBase>  ( 1794, XYChartBuilder.XYChartBuildExtensions.BuildCmpXy ( xyChartModel, buildContext , offset ) );

		}
	}

	}
