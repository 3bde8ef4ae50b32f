/*
 * Each new instance adds the integers 1 through 64 in ascending order, so it starts with exactly
 * 64 entries.
 */
using System.Collections.ObjectModel;

namespace FenviDor.HMI
{
	/// <summary>
	/// 可选的语种数量（1 至 64）
	/// </summary>
	public class LanguageCountCollection : ObservableCollection<int>
	{
		public LanguageCountCollection()
		{
			for (int count = 1; count <= 64; count++)
			{
				Add(count);
			}
		}
	}
}
