/*
 * Aligns design items by their centers. Run builds the action from the primary and selected items
 * and applies it, and GetOffset gives the shift that moves a source rectangle's center onto the
 * target rectangle's center.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace CenterAlignment
{
	internal class CenterAlignAction : Actions.AlignActionBase
	{
		public static void Run()
		{
			new CenterAlignAction(AlignmentContext.ClipboardCommandBase.GetPrimaryItem(),
			                      AlignmentContext.ClipboardCommandBase.GetSelectedItems()).Apply();
		}

		public CenterAlignAction(DesignItem designItem,ICollection<DesignItem> designItems)
		:base(designItem,designItems){}
		
		protected override Vector GetOffset(Rect targetRect,Rect sourceRect)
		{
			// For example, target (0,0,100,50) and source (10,10,20,10) give (30,10), moving the
			// source center from (20,15) to (50,25).
			return new Vector(targetRect.X+targetRect.Width/2-sourceRect.X-sourceRect.Width/2,
			                  targetRect.Y+targetRect.Height/2-sourceRect.Y-sourceRect.Height/2);
		}
		
		protected override string DisplayName
		{
			get { return "${res:中心对齐}"; }
		}
	}
}
