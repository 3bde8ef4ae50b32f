/*
 * Builds a QueryResult from a user-right query property model and a service host, or returns null
 * when the model's IsUsedQuery flag is false. Each of the two result fields comes from passing one
 * model value, either the trigger bit or the register, together with four providers read from the
 * host's Services object, to BindingFactory.PMelgM4bNH. The helpers take object and cast to the
 * expected type, so an argument of another type throws InvalidCastException.
 */
using System.Runtime.CompilerServices;
using ArrayMutator = FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty.UserRightQueryPropertyModel;
using QueryProperty = iHXbPQ1UWtUfeYq465;
using ResultProperty = ooCxq8b4PwomdEVI6nf;
using SourceProperty = s9g641kOjde4m1CNda;

namespace UserRightsQuery {
	internal static class UserRightQueryMapper {
		/// <summary>
		/// obj must be the query property model and para a ServiceHost; callers must handle the
		/// null result for an unused query.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] public static ResultProperty.QueryResult ToQueryResult(this object obj, object para) {
			ResultProperty.QueryResult query = null;
			if (IsQueryUsed(obj)) {
				query = new ResultProperty.QueryResult();
				// Services is read again for each provider, and the providers always go in the
				// order primary, secondary, tertiary, fallback.
				query.H4UCdYqyne = InvokeQuery(GetQueryTriggerBit(obj), GetPrimaryProvider(GetServices(para)), GetSecondaryProvider(GetServices(para)), GetTertiaryProvider(GetServices(para)), GetFallbackProvider(GetServices(para)));
				// Uses the same four providers as the line above, with the register in place of
				// the trigger bit.
				query.a2pC59WBEn = InvokeQuery(GetQueryRegister(obj), GetPrimaryProvider(GetServices(para)), GetSecondaryProvider(GetServices(para)), GetTertiaryProvider(GetServices(para)), GetFallbackProvider(GetServices(para)));
			} return query;
		}
		[MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsQueryUsed(object src) { return ((ArrayMutator) src).IsUsedQuery; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetQueryTriggerBit(object src) { return ((ArrayMutator) src).QueryTriggerBit; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetServices(object src) { return ((QueryProperty.ServiceHost) src).Services; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPrimaryProvider(object src) { return ((SourceProperty.BuildServices) src).YunUSBT4L6; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSecondaryProvider(object src) { return ((SourceProperty.BuildServices) src).Aw6UFXn5rc; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTertiaryProvider(object src) { return ((SourceProperty.BuildServices) src).d9fUihVc9o; }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFallbackProvider(object src) { return ((SourceProperty.BuildServices) src).rGZqbnLGYi; }
		/// <summary>
		/// Argument order is the model value first, then the four providers, which is the order
		/// ToQueryResult passes them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeQuery(object a, object b, object c, object d, object e) { return jvQCxygrPhubURLJuJZ.BindingFactory.PMelgM4bNH(a, b, c, d, e); }
		[MethodImpl(MethodImplOptions.NoInlining)] internal static object GetQueryRegister(object src) { return ((ArrayMutator) src).QueryRegister; }
	}
}
