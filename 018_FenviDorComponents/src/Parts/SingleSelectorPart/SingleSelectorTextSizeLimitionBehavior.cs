/*
 * Subscribes to the selector info's Referenced and UnReferenced events in the constructor and does
 * not detach them. A Referenced event does nothing, and an UnReferenced event clears the held text
 * size limiter.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorTextSizeLimitionBehavior
	{
		public SingleSelectorTextSizeLimitionBehavior([NotNull] SingleSelectorInfo singleSelectorInfo)
		{
			if (singleSelectorInfo == null) throw new ArgumentNullException("singleSelectorInfo");

			_singleSelectorInfo = singleSelectorInfo;
			// These subscriptions keep this object reachable from the selector info for as long as
			// the info is alive.
			_singleSelectorInfo.Referenced += OnReferenced;
			_singleSelectorInfo.UnReferenced += OnUnReferenced;
		}
	
		private void OnReferenced(object sender, ReferenceEventArgs e)
		{
		}
		
		private void OnUnReferenced(object sender, EventArgs e)
		{
			_textSizeLimiter = null;
		}
		
		private readonly SingleSelectorInfo _singleSelectorInfo;
		[UsedImplicitly]
		private TextSizeLimiter _textSizeLimiter;
	}
}
