using Csla.Core;

namespace FenviDor.Model
{
	/// <summary>
	/// Define interface of validating properties.
	/// </summary>
	public interface ICheckProperties
	{
		/// <summary>
		/// Get a boolean value to indicate whether the specified
		/// property is valid or not.
		/// </summary>
		/// <param name="property"></param>
		/// <returns></returns>
		bool IsPropertyEffective(IPropertyInfo property);
	}
}
