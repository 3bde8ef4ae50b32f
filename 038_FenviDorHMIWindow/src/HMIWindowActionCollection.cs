/*
 * Holds a window's actions as a child list whose order matches each action's 1-based Index.
 * FetchAsChild loads the list from DTOs through the data portal into Child_Fetch, and Save writes
 * it back as DTOs. Whenever the collection changes, OnCollectionChanged renumbers the actions. It
 * fills in any Index of 0, or renumbers every action after a move. SortByIndex moves the actions
 * back into Index order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Reflection;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Model;

namespace FenviDor.HMI.Window
{
	/// <summary>
	/// The HMIWindowActionCollection Class.
	/// </summary>
	[Serializable]
	public class HMIWindowActionCollection : XmlModelList<HMIWindowActionCollection, HMIWindowAction>
	{
		private HMIWindowActionCollection()
		{ 
		}

		/// <summary>
		/// Builds a new <see cref="HMIWindowActionCollection"/> instance.
		/// </summary>
		/// <returns>The new object instance.</returns>
		public static HMIWindowActionCollection CreateAsChild()
		{
			return DataPortal.CreateChild<HMIWindowActionCollection>();
		}

		public void SortByIndex()
		{
			// The ToArray snapshot fixes the loop order, since Move changes Items and renumbers
			// Index on every pass. Example: indexes A=3, B=1, C=2 are visited as A, C, B, and each
			// is moved to the front. The result is B, C, A.
			foreach (var hmiWindowAction in Items.OrderBy(x => x.Index).Reverse().ToArray())
			{
				var windowAction = hmiWindowAction;
				Move(IndexOf(windowAction), 0);
			}
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);
			Items.NullSafelyForEach(x=>
				{
					// An Index of 0 counts as unassigned and gets its position plus one, so an
					// item added at position 2 gets Index 3. A Move renumbers every item, and
					// other changes leave existing indexes as they are.
					if(x.Index == 0 || e.Action == NotifyCollectionChangedAction.Move)
						x.Index = IndexOf(x) + 1;
				});
		}

		/// <summary>
		/// Builds a new <see cref="HMIWindowActionCollection"/> instance.
		/// </summary>
		/// <param name="hMIWindowActionDtoList"> </param>
		/// <returns>The new object instance.</returns>
		public static HMIWindowActionCollection FetchAsChild(IEnumerable<HMIWindowActionDto> hMIWindowActionDtoList)
		{
			return
				DataPortal.FetchChild<HMIWindowActionCollection>(hMIWindowActionDtoList);
		}

		#region DataAccess

		/// <summary>
		/// Run by the data portal for FetchAsChild. Each DTO becomes a child, and each Add passes
		/// through OnCollectionChanged.
		/// </summary>
		[Obfuscation]
		private void Child_Fetch(IEnumerable<HMIWindowActionDto> hMIWindowActionDtoList)
		{
			#region Contract

			if (hMIWindowActionDtoList == null)
					throw new ArgumentNullException("hMIWindowActionDtoList");
			#endregion

			foreach (var item in hMIWindowActionDtoList)
			{
				Add(HMIWindowAction.FetchAsChild(item));
			}
		}
		#endregion

		/// <summary>
		/// Appends one new DTO per action in list order and does not clear the collection first. A
		/// null collection throws.
		/// </summary>
		public void Save(ICollection<HMIWindowActionDto> hMIWindowActionDtoList)
		{
			#region Contract

			if (hMIWindowActionDtoList == null)
				throw new ArgumentNullException("hMIWindowActionDtoList");
			#endregion

			foreach (var item in this)
			{
				var dto = new HMIWindowActionDto();
				item.Save(dto);
				
				hMIWindowActionDtoList.Add(dto);
			}
		}
	}
}
