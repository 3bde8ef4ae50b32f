/*
 * Turns the given design items into a new component in the current project's component library.
 * SaveToComponentLib first invokes the "HMI.SaveToComponentLib" application service with the
 * category id. Only when that call reports success does it clone each item's graphic, shift each
 * clone relative to the items' union bounds, add the clones to a new ComponentInfo sized to those
 * bounds, file it under the returned category and save the library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ICSharpCode.WpfDesign;
using System.Windows;
using Torvoto.Core;
using FenviDor.ComponentLibrary;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Interfaces;
using FenviDor.Project;
using DesignLayout;
using System.Collections.Generic;

namespace FenviDor.GraphicsDesigner.Operations
{
	public class SaveToComponentLibOperation
	{
		public static bool SaveToComponentLib(IEnumerable<DesignItem> designItems,Guid CategoryId)
		{
            if(designItems == null)
				throw new ArgumentNullException("designItems");
			if (designItems.Any() == false)
				throw new ArgumentOutOfRangeException("designItems.Count must be >= 1");

            // The returned result supplies the component's name and target category, and its
            // Result flag is also this method's return value, so a false result leaves the library
            // untouched.
            var result = AppService.Invoke<SaveToComponentLibResult>("HMI.SaveToComponentLib", CategoryId);
            if(result.Result)
            {
                var context=designItems.First().Context;
			    var rect=designItems.GetUnionBounds();
			    var graphicses=CreateGraphicses(rect,context,designItems);
			    ComponentInfo info=ComponentInfo.CreateAsChild();
                info.Name=result.ComponentName;
                info.Graphic.GraphicsPosition.Width=rect.Width;
                info.Graphic.GraphicsPosition.Height=rect.Height;
                info.Graphic.Graphicses.AddRange(graphicses);
                // Single throws unless exactly one category matches the returned id, and in that
                // case Save is never reached.
                FsProjectService.CurrentProject.ComponentLib.Category
                                       .Single(t=>t.Id== result.ComponentCategoryId)
                                       .Components.Add(info);
                FsProjectService.CurrentProject.ComponentLib.Save();
            }
            

            return result.Result;

		}

		/// <summary>
		/// The context must be a DesignContext. Each clone is positioned relative to the union
		/// rectangle: with rect.X = 100 and an item at X = 130, the clone gets X = 30, so the
		/// component's graphics start at its own origin.
		/// </summary>
		static IEnumerable<IGraphic> CreateGraphicses(Rect rect,object context, IEnumerable<DesignItem> designItems)
		{
			List<IGraphic> list = new List<IGraphic>(designItems.Count());
			var graphicsProvider = ServiceContainerExtension.GetGraphicsProvider(((DesignContext)context).Services);
			foreach (var item in designItems)
			{
				var itemR = item.GetDesignItemBounds();
				var g = ((ICloneable)graphicsProvider.GetGraphic(item)).Clone() as IGraphic;
				g.Position.X = itemR.X-rect.X;
				g.Position.Y = itemR.Y - rect.Y;
				list.Add(g);
			}
			return  list;
		}
    }
}
