/*
 * Validates the range form of an address search. One rule checks that the upper bound does not
 * come before the lower bound. A wrapper property rule runs its inner rule only while ByRange is
 * set.
 */
namespace FenviDor.Hmi.SearchAndReplace.Address {
	
	
	[global::System.SerializableAttribute()]
	public partial class AddressSearchModel : global::FenviDor.Hmi.SearchAndReplace.Address.AddressModelBase<global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchModel> {
		
		#region Business Rules
        
		/// <summary>
		/// Adds an error when the upper address comes before the lower one: main addresses are
		/// compared first, and sub addresses only break a tie.
		/// </summary>
		private class AddressRangeOrderRule : global::Csla.Rules.CommonRules.CommonBusinessRule {

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void Execute(global::Csla.Rules.RuleContext context) {
				global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchModel target = ((global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchModel)(context.Target));
				if ((target.Register == null)) {
					return;
				}
				if ((target.ByRange == false)) {
					return;
				}
				long mainDiff = (target.MainAddressOfUpper - ((int)(target.MainAddressOfLower)));
				bool haveSub;
				// Sub addresses count only when AddressType is NONE; then a word register used as
				// bits always has one, and otherwise the register decides.
				if ((target.AddressType != global::FenviDor.Hmi.Address.AddressType.NONE)) {
					haveSub = false;
				}
				else {
					if (target.UseWordRegisterAsBit) {
						haveSub = true;
					}
					else {
						haveSub = target.Register.HasSubAddr;
					}
				}
				long subDiff = (target.SubAddressOfUpper - ((int)(target.SubAddressOfLower)));
				// Example: main 10 to 10 with sub 5 to 3 gives mainDiff 0 and subDiff -2, so with
				// sub addresses the rule fails.
				if (((mainDiff >= 0) && (((haveSub == false) || (mainDiff != 0)) || (subDiff >= 0)))) {
					return;
				}
                context.AddErrorResult(global::FenviDor.Services.Fs.StringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
			}
		}
		
		private partial class AddressChainRule : global::Csla.Rules.PropertyRule {

			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void Execute(global::Csla.Rules.RuleContext context) {
				global::Csla.Rules.RuleContext ctx = default(global::Csla.Rules.RuleContext);
				// Without ByRange the inner rule is skipped and adds no result.
				if (((global::FenviDor.Hmi.SearchAndReplace.Address.AddressSearchModel)(context.Target)).ByRange) {
					ctx = context.GetChainedContext(((global::Csla.Rules.IBusinessRule)(InnerRule)));
					((global::Csla.Rules.IBusinessRule)(InnerRule)).Execute(ctx);
				}
			}
		}
		
		#endregion
	}
}
