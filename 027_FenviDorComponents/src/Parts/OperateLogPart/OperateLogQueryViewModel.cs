/*
 * Presents an OperateLogQueryInfo model as a screen and keeps its validation and search-register
 * size in step with edits. The constructor subscribes to change events on the model and its three
 * address objects, and OnDeactivate detaches the same four handlers. A change to the query type,
 * or to the search register's data type, register, device or abbreviation, recomputes the
 * register's word count and then re-raises the note text that describes its range. The CSV and PDF
 * storage properties re-read the current project's HMI configuration on every get. Locate removes
 * a leading CSV export frame before deferring to the base screen.
 */
#region

using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Csla.Core;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.View;
using ICSharpCode.Core;

#endregion

namespace FenviDor.Components.Parts.OperateLogPart
{
	public class OperateLogQueryViewModel : ScreenBase<OperateLogQueryInfo>
	{
		#region Data section

		/// <summary>
		/// These fields hold the last value found in the configuration or set directly. A getter
		/// returns the stored value unchanged only when no configuration entry matches the current
		/// project.
		/// </summary>
		private bool isSDCard;
		private int usbs;
		private bool isSDCardPDF;
		private int usbsPDF;

		#endregion Data section

		#region Ctor

		public OperateLogQueryViewModel(OperateLogQueryInfo model)
		{
			// The display name is resolved from a resource key through StringParser, so it follows
			// the active resource language.
			DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogQuery.DisplayName}");
			Model = model;
			// The four subscriptions below have exactly matching removals in OnDeactivate; a new
			// handler added here needs a removal there too.
			Model.RegisterControlAddress.PropertyChanged += RegisterControlAddress_PropertyChanged;
			Model.TriggerBitAddress.PropertyChanged += TriggerBitAddress_PropertyChanged;
			Model.SearchRegisterAddress.PropertyChanged += SearchRegisterAddress_PropertyChanged;
			Model.PropertyChanged += Model_PropertyChanged;
		}

		/// <summary>
		/// Only a QueryType change matters here, because the search register size depends on the
		/// query type.
		/// </summary>
		private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == OperateLogQueryInfo.QueryTypeProperty.Name)
			{
				UpdateSearchRegisterAddressWordCount();
			}
		}

		/// <summary>
		/// The word count is chosen from data type, then address width, then query type. For
		/// example, BCD on a Word-width register with ByTimeRange gives 4 * 4 = 16, and BYTE_String
		/// on a Byte-width register with ByUsername gives 6 * 2 * 4 = 48.
		/// </summary>
		private void UpdateSearchRegisterAddressWordCount()
		{
			// Without register info nothing is set and the note is not re-raised.
			if (Model.SearchRegisterAddress.RegInfo != null)
			{
				if (Model.SearchRegisterAddress.DataType == DataType.BCD || Model.SearchRegisterAddress.DataType == DataType.UBCD ||
					Model.SearchRegisterAddress.DataType == DataType.BCD_Bit || Model.SearchRegisterAddress.DataType == DataType.UBCD_Bit)
				{
					if (Model.SearchRegisterAddress.RegInfo.AddressWidth == AddressWidthType.Byte || Model.SearchRegisterAddress.RegInfo.AddressWidth == AddressWidthType.None)
					{
						if (Model.QueryType == OperateLogQueryType.ByUsername || Model.QueryType == OperateLogQueryType.CustomString)
						{
							Model.SearchRegisterAddress.SetWordCount(3 * 4);
						}
						else if (Model.QueryType == OperateLogQueryType.ByDate)
						{
							Model.SearchRegisterAddress.SetWordCount(3);
						}
						else if (Model.QueryType == OperateLogQueryType.ByTimeRange)
						{
							Model.SearchRegisterAddress.SetWordCount(2 * 4);
						}
						else
						{
							Model.SearchRegisterAddress.SetWordCount(1);
						}
					}
					else if (Model.SearchRegisterAddress.RegInfo.AddressWidth == AddressWidthType.Word)
					{
						if (Model.QueryType == OperateLogQueryType.ByUsername || Model.QueryType == OperateLogQueryType.CustomString)
						{
							Model.SearchRegisterAddress.SetWordCount(6 * 4);
						}
						else if (Model.QueryType == OperateLogQueryType.ByDate)
						{
							Model.SearchRegisterAddress.SetWordCount(6);
						}
						else if (Model.QueryType == OperateLogQueryType.ByTimeRange)
						{
							Model.SearchRegisterAddress.SetWordCount(4 * 4);
						}
						else
						{
							Model.SearchRegisterAddress.SetWordCount(2);
						}
					}
				}
				else if (Model.SearchRegisterAddress.DataType == DataType.BYTE_String || Model.SearchRegisterAddress.DataType == DataType.Unicode_BIG_String)
				{
					if (Model.SearchRegisterAddress.RegInfo.AddressWidth == AddressWidthType.Byte || Model.SearchRegisterAddress.RegInfo.AddressWidth == AddressWidthType.None)
					{
						if (Model.QueryType == OperateLogQueryType.ByUsername || Model.QueryType == OperateLogQueryType.CustomString)
						{
							Model.SearchRegisterAddress.SetWordCount(6 * 2 * 4);
						}
						else if (Model.QueryType == OperateLogQueryType.ByDate)
						{
							Model.SearchRegisterAddress.SetWordCount(6 * 2);
						}
						else if (Model.QueryType == OperateLogQueryType.ByTimeRange)
						{
							Model.SearchRegisterAddress.SetWordCount(4 * 2 * 4);
						}
						else
						{
							Model.SearchRegisterAddress.SetWordCount(2 * 2);
						}
					}
				}
				else if (Model.QueryType == OperateLogQueryType.ByUsername || Model.QueryType == OperateLogQueryType.CustomString)
				{
					Model.SearchRegisterAddress.SetWordCount(3 * 2 * 4);
				}
				else if (Model.QueryType == OperateLogQueryType.ByDate)
				{
					Model.SearchRegisterAddress.SetWordCount(3 * 2);
				}
				else if (Model.QueryType == OperateLogQueryType.ByTimeRange)
				{
					Model.SearchRegisterAddress.SetWordCount(2 * 2 * 4);
				}
				else
				{
					Model.SearchRegisterAddress.SetWordCount(1 * 2);
				}

				// The note text depends on address width, so it is re-raised after every recompute
				// that had register info.
				NotifyOfPropertyChange(() => SearchRegisterAddressNote);
			}
		}

		#endregion Ctor

		#region 导出CSV（单文件模式）

		/// <summary>
		/// Each read scans the configuration collection for the entry whose ID equals the current
		/// project's HMI ID and stops at the first match.
		/// </summary>
		public bool IsSDCard
		{
			get
			{
				foreach (
				HMIWizard.Configurations.HMIConfig c in HMIWizard.Configurations.HMIConfigCollection.Instance)
				{
					if (c.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
					{
						isSDCard = c.HasSDCard;
						break;
					}
				}
				return isSDCard;
			}
			set
			{
				isSDCard = value;
				NotifyOfPropertyChange(() => IsSDCard);
			}
		}

		/// <summary>
		/// Same lookup as IsSDCard, but it returns the configured USB host count.
		/// </summary>
		public int USBs
		{
			get
			{
				foreach (
				HMIWizard.Configurations.HMIConfig c in HMIWizard.Configurations.HMIConfigCollection.Instance)
				{
					if (c.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
					{
						usbs = c.USBHostCount;
						break;
					}
				}
				return usbs;
			}
			set
			{
				usbs = value;
				NotifyOfPropertyChange(() => USBs);
			}
		}

		#endregion 导出CSV（单文件模式）

		#region 导出PDF（单文件模式）

		/// <summary>
		/// Same lookup and caching as IsSDCard, kept in a separate field for the PDF export panel.
		/// </summary>
		public bool IsSDCardPDF
		{
			get
			{
				foreach (
				HMIWizard.Configurations.HMIConfig c in HMIWizard.Configurations.HMIConfigCollection.Instance)
				{
					if (c.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
					{
						isSDCardPDF = c.HasSDCard;
						break;
					}
				}
				return isSDCardPDF;
			}
			set
			{
				isSDCardPDF = value;
				NotifyOfPropertyChange(() => IsSDCardPDF);
			}
		}

		public int USBsPDF
		{
			get
			{
				foreach (
				HMIWizard.Configurations.HMIConfig c in HMIWizard.Configurations.HMIConfigCollection.Instance)
				{
					if (c.ID == Project.FsProjectService.CurrentProject.HMIInfo.ID)
					{
						usbsPDF = c.USBHostCount;
						break;
					}
				}
				return usbsPDF;
			}
			set
			{
				usbsPDF = value;
				NotifyOfPropertyChange(() => USBsPDF);
			}
		}

		#endregion 导出PDF（单文件模式）

		#region Properties

		/// <summary>
		/// The note shows the abbreviations at indexes 0 and 11 joined by "~", followed by a
		/// localized description. For a Word-width register, every "12" in that description is
		/// replaced with "24". With no register info the note is empty.
		/// </summary>
		public string SearchRegisterAddressNote
		{
			get
			{
				if (Model.SearchRegisterAddress.RegInfo != null)
				{
					string startIndexAbbrevation = Model.SearchRegisterAddress.GetRegAbbreviation(0);
					string endIndexAbbrevation = Model.SearchRegisterAddress.GetRegAbbreviation(11);
					var resultRegAbbrevation = string.Format("{0}~{1}", startIndexAbbrevation, endIndexAbbrevation);
					string registerControlDescription = StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogQuery.SearchRegisterAddress_RegisterControlDescription}");
					if (Model.SearchRegisterAddress.RegInfo.AddressWidth != AddressWidthType.Word)
					{
						return resultRegAbbrevation + registerControlDescription;
					}
					else
					{
						return resultRegAbbrevation + registerControlDescription.Replace("12", "24");
					}
				}
				else
				{
					return string.Empty;
				}
			}
		}

		#endregion Properties

		#region Overrides

		/// <summary>
		/// Supplies the view whose Locate method routes locating frames to its named child
		/// elements.
		/// </summary>
		protected override object CreateView()
		{
			return new OperateLogQueryView();
		}

		/// <summary>
		/// Handlers are attached only in the constructor, so after deactivation this instance no
		/// longer revalidates or resizes on model edits, even if it is reactivated.
		/// </summary>
		protected override void OnDeactivate(bool close)
		{
			base.OnDeactivate(close);
			Model.RegisterControlAddress.PropertyChanged -= RegisterControlAddress_PropertyChanged;
			Model.TriggerBitAddress.PropertyChanged -= TriggerBitAddress_PropertyChanged;
			Model.SearchRegisterAddress.PropertyChanged -= SearchRegisterAddress_PropertyChanged;
			Model.PropertyChanged -= Model_PropertyChanged;
		}

		#endregion Overrides

		#region Event handlers

		/// <summary>
		/// Any property change on the register control address re-runs the rules for that model
		/// property.
		/// </summary>
		private void RegisterControlAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Model.CheckRulesAndNotifyChanged(OperateLogQueryInfo.RegisterControlAddressProperty);
		}

		private void TriggerBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Model.CheckRulesAndNotifyChanged(OperateLogQueryInfo.TriggerBitAddressProperty);
		}

		/// <summary>
		/// For the four listed properties, the word count is recomputed before validation runs.
		/// Validation then runs for every property change, whichever property it was.
		/// </summary>
		private void SearchRegisterAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == AddressInfo.DataTypeProperty.Name ||
				e.PropertyName == AddressInfo.RegisterIdProperty.Name ||
				e.PropertyName == AddressInfo.DeviceIdProperty.Name ||
				e.PropertyName == AddressInfo.AbbreviationProperty.Name)
			{
				UpdateSearchRegisterAddressWordCount();
			}

			Model.CheckRulesAndNotifyChanged(OperateLogQueryInfo.SearchRegisterAddressProperty);
		}

		#endregion Event handlers

		#region Methods

		/// <summary>
		/// Runs every rule on the model, not just those for one property.
		/// </summary>
		public void CheckRulesForUseSearchFunction()
		{
			Model.CheckRules();
		}

		/// <summary>
		/// A query type change re-validates the register control address, the property whose rules
		/// are checked here.
		/// </summary>
		public void CheckRulesForQueryType()
		{
			Model.CheckRulesAndNotifyChanged(OperateLogQueryInfo.RegisterControlAddressProperty);
		}

		/// <summary>
		/// Peek returns the front frame without removing it. A front frame that is not an
		/// IdentityLocationFrame becomes null and matches nothing.
		/// </summary>
		public override Task Locate(LocatingContext locatingContext, CancellationToken token, System.Action<Error> errorCallback)
		{
			var frame = locatingContext.Peek() as IdentityLocationFrame;
			// When the front frame is the CSV export frame, it is consumed before the base call.
			// The remaining frames can then resolve against the export panel's own fields. Any
			// other frame is passed on with the queue unchanged.
			if (frame == OperateLogQueryLocationTable.ExportCsvInfo)
			{
				locatingContext.Dequeue<IdentityLocationFrame>();
				return base.Locate(locatingContext, token, errorCallback);
			}
			return base.Locate(locatingContext, token, errorCallback);
		}

		#endregion Methods
	}
}
