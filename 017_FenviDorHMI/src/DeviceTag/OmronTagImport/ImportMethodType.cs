/*
 * Import source choice with explicit codes: None is 0 and is the default, File is 1 and Context is
 * 2. A cast from an unlisted integer still gives a value that no member names.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Timers;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models;
using FenviDor.View;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Caliburn.Micro;
using Csla;
using Torvoto.Obdetor.Commons;
using FenviDor.Models;
using MessageBox = System.Windows.MessageBox;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    #region ImportMethodType
    /// <summary>
    /// 导入方式类型
    /// </summary>
	public enum ImportMethodType
    {
        None = 0,
        File = 1,
        Context = 2
    }
    #endregion
}
