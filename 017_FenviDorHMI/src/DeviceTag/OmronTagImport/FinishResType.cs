/*
 * Result codes for finishing the import, with explicit values 0 to 2. None is 0 and is the
 * default. FileOpen shares the value 2 with ContentImportResType.FileOpen, but the two enums are
 * separate types.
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
    #region FinishResType
    /// <summary>
    /// 完成结果
    /// </summary>
    public enum FinishResType
    {
        None = 0,
        Import = 1,
        FileOpen = 2,
    }
    #endregion
}
