/*
 * Result codes for a content import with explicit values 0 to 2. None is 0, so a new or unset
 * field of this type reads as None. A cast from any other integer gives a value no member names.
 */
using System.ComponentModel.DataAnnotations;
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
	#region ContentImportResType
    /// <summary>
    /// 内容导入结果
    /// </summary>
    public enum ContentImportResType
    {
        None = 0,
        Ok = 1,
        FileOpen = 2
    }


	#endregion
}
