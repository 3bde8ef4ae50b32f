/*
 * Serializable settings of a PDF component's normal info: display options, feature flags and four
 * addresses, converted from and to PDFNormalInfoDto. Load copies every field from the DTO,
 * converting the document type with FromDto and each address with AddressModel.Load, and Save
 * writes them back into the given DTO. UsePageControl, UseAdapterControl and UseZoom decide which
 * addresses the PDF address provider and location manager treat as active. Load and Save carry all
 * four addresses whatever the flags.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	[Serializable]
	public class PDFNormalModel : ModelBaseModel, IPDFNormalModel
	{
		#region Properties

		/// <summary>
		/// 背景色
		/// </summary>
		public string BackgroundColor { get; set; }

		/// <summary>
		/// 文档类型
		/// </summary>
		public DocumentType DocumentType { get; set; }

		/// <summary>
		/// 显示滚动条
		/// </summary>
		public bool UseScrollBar { get; set; }

		/// <summary>
		/// 使用滑屏
		/// </summary>
		public bool UseSlidingScreen { get; set; }

		/// <summary>
		/// 控制PDF文件连续翻页
		/// </summary>
		public bool UsePageControl { get; set; }

		/// <summary>
		/// 当前页
		/// </summary>
		public AddressModel CurrentPageAddress { get; set; }


		/// <summary>
		/// 累计张始数
		/// </summary>
		public AddressModel TotalPageAddress { get; set; }

		/// <summary>
		/// 适配控件
		/// </summary>
		public bool UseAdapterControl { get; set; }


		/// <summary>
		/// Listed, searched and located only while UseAdapterControl is set, but still loaded and
		/// saved otherwise.
		/// </summary>
		public AddressModel AdapterControlAddress { get; set; }

		/// <summary>
		/// Only copied by Load and Save; no other member of these PDF types reads it.
		/// </summary>
		public bool UseTouchControl { get; set; }


		/// <summary>
		/// Gates ZoomControlAddress in the address provider and location manager.
		/// </summary>
		public bool UseZoom { get; set; }

		/// <summary>
		/// 缩放控制地址
		/// </summary>
		public AddressModel ZoomControlAddress { get; set; }
	
		#region Implementation of IPDFNormalModel

		/// <summary>
		/// 当前页
		/// </summary>
		IWritableAddress IPDFNormalModel.CurrentPageAddress => CurrentPageAddress;

		/// <summary>
		/// 累计张始数
		/// </summary>
		IWritableAddress IPDFNormalModel.TotalPageAddress => TotalPageAddress;
	
		/// <summary>
		/// 适配控制
		/// </summary>
		IWritableAddress IPDFNormalModel.AdapterControlAddress => AdapterControlAddress;
		/// <summary>
		/// 缩放控制地址
		/// </summary>
		IWritableAddress IPDFNormalModel.ZoomControlAddress => ZoomControlAddress;
		#endregion
		#endregion

		#region Implementation

		[NotNull]
		public static PDFNormalModel Load(PDFNormalInfoDto pdfNormalInfoDto)
		{
			if (pdfNormalInfoDto == null)
			{
				throw new ArgumentNullException(nameof(pdfNormalInfoDto));
			}
			PDFNormalModel pdfNormalModel = new PDFNormalModel();
			pdfNormalModel.LoadCore(pdfNormalInfoDto);
			return pdfNormalModel;
		}

		/// <summary>
		/// Every field is overwritten, including addresses whose flag is off, so flags and
		/// addresses round-trip independently.
		/// </summary>
		private void LoadCore(PDFNormalInfoDto pdfNormalInfoDto)
		{
			this.BackgroundColor = pdfNormalInfoDto.BackgroundColor;
			// The document type goes through FromDto here and ToDto in Save.
			this.DocumentType = pdfNormalInfoDto.DocumentType.FromDto();
			this.UseScrollBar = pdfNormalInfoDto.UseScrollBar;
			this.UseSlidingScreen = pdfNormalInfoDto.UseSlidingScreen;
			this.UsePageControl = pdfNormalInfoDto.UsePageControl;
			this.CurrentPageAddress = AddressModel.Load(pdfNormalInfoDto.CurrentPageAddress);
			this.TotalPageAddress = AddressModel.Load(pdfNormalInfoDto.TotalPageAddress);
			this.UseAdapterControl = pdfNormalInfoDto.UseAdapterControl;
			this.AdapterControlAddress = AddressModel.Load(pdfNormalInfoDto.AdapterControlAddress);
			this.UseTouchControl = pdfNormalInfoDto.UseTouchControl;
			this.UseZoom = pdfNormalInfoDto.UseZoom;
			this.ZoomControlAddress = AddressModel.Load(pdfNormalInfoDto.ZoomControlAddress);
		}

		/// <summary>
		/// Writes into the given DTO and returns the same instance. Existing address DTOs are
		/// reused and saved into. All four address models must be non-null, because Save is called
		/// on each one.
		/// </summary>
		public PDFNormalInfoDto Save(PDFNormalInfoDto pdfNormalInfoDto)
		{
			if (pdfNormalInfoDto == null)
			{
				throw new ArgumentNullException(nameof(pdfNormalInfoDto));
			}
			pdfNormalInfoDto.BackgroundColor = this.BackgroundColor;
			pdfNormalInfoDto.DocumentType = this.DocumentType.ToDto();
			pdfNormalInfoDto.UseScrollBar = this.UseScrollBar;
			pdfNormalInfoDto.UseSlidingScreen = this.UseSlidingScreen;
			pdfNormalInfoDto.UsePageControl = this.UsePageControl;
			// Example: for a DTO with all four addresses null, Save creates four empty
			// AddressInfoDto objects, one before each address is saved.
			if (pdfNormalInfoDto.CurrentPageAddress == null)
			{ 
				pdfNormalInfoDto.CurrentPageAddress =
				new AddressInfoDto
				 {
				 };
			}
 
			this.CurrentPageAddress.Save(pdfNormalInfoDto.CurrentPageAddress);
			if (pdfNormalInfoDto.TotalPageAddress == null)
			{
				pdfNormalInfoDto.TotalPageAddress =
					new AddressInfoDto
					{
					};
			} 
			this.TotalPageAddress.Save(pdfNormalInfoDto.TotalPageAddress);
			pdfNormalInfoDto.UseAdapterControl = this.UseAdapterControl;
			if (pdfNormalInfoDto.AdapterControlAddress == null)
			{
				pdfNormalInfoDto.AdapterControlAddress =
				new AddressInfoDto
				 {
				 };
			} 
			this.AdapterControlAddress.Save(pdfNormalInfoDto.AdapterControlAddress);
			pdfNormalInfoDto.UseTouchControl = this.UseTouchControl;
			pdfNormalInfoDto.UseZoom = this.UseZoom;
			if (pdfNormalInfoDto.ZoomControlAddress == null)
			{
				pdfNormalInfoDto.ZoomControlAddress =
				new AddressInfoDto
				 {
				 };
			} 
			this.ZoomControlAddress.Save(pdfNormalInfoDto.ZoomControlAddress);

			return pdfNormalInfoDto;
		}
		#endregion
	}
}
