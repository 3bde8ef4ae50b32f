/*
 * Runs the shared address check on every status address the email address provider exposes, using
 * each result's location so errors point at the right field. The provider yields addresses only
 * when email is used and output mode is on, so in any other state this checker reports nothing.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Utility;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 邮件配置检查器。
	/// </summary>
	public class EmailConfigChecker : IChecker
	{
		/// <summary>
		/// 初始化<see cref="EmailConfigChecker"/>类的新实例。
		/// </summary>
		/// <param name="model">邮件配置信息。</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> 为 null</exception>
		public EmailConfigChecker([NotNull] IEmailConfigModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		/// <summary>
		/// 检查规则的有效性。
		/// </summary>
		/// <param name="ruleContext">规则检查上下文。</param>
		/// <param name="parentLocation">父级定位器。</param>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			//HMI.03.06.001
			if (ruleContext == null) throw new ArgumentNullException("ruleContext");
			if (parentLocation == null) throw new ArgumentNullException("parentLocation");

			// The provider is built fresh from the same model, so the check sees the model's
			// current flags and addresses.
			var provider = new EmailConfigAddressProvider(_model);
			var resultes = provider.GetAddresses(parentLocation);
			foreach (var result in resultes)
			{
				// Each address is checked with the rule context and its own location; false is
				// passed through unchanged as the last argument.
				AddressUtils.Check(result.Address, ruleContext, result.Location, false);
			}
		}

		readonly IEmailConfigModel _model;
	}
}
