/*
 * Caliburn.Micro screen that carries a list of message lines, visibility flags for normal, import,
 * export and override choices, and a result value. The one-argument constructor sets the title
 * from a resource key, copies the messages, defaults Result to Cancel and shows only the normal
 * choice. The three-argument constructor chains to it, requires a path and turns on the export
 * flag when isNomal is false. Reading Messages rewrites a trailing comma on a lone message into a
 * full stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Services.Fs;

namespace FenviDor.HMI
{
    public sealed class ImportMessageRecord : Screen
    {
        public ImportMessageRecord(IList<string> message)
        {
            DisplayName = StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}");
            // Copying into a new List keeps later changes to the caller's list from reaching this
            // screen; a null argument makes the List constructor throw.
            Messages    = new List<string>(message);
            Result      = EnumAddressLableMsgBoxResult.Cancel;
            IsNomalVisible = true;
            IsImportVisible = false;
            IsExportVisible = false;
            IsOverrideVisible = false;
        }

        public bool IsNomalVisible { get; }

        public bool IsImportVisible { get; }

        public bool IsExportVisible { get; }

        public bool IsOverrideVisible { get; }

        public List<string> Messages
        {
            get
            {
                // Only a single non-empty message is changed, and the result is written back into
                // the list. For example, "Done," becomes "Done." and a trailing full-width comma
                // becomes a full-width full stop. Later reads find no comma and leave the text as
                // it is.
                if (_messages != null && _messages.Count == 1 && _messages[0].Length > 0)
                {
                    string s = _messages[0];

                    var l = s.Length;
                    var c = s[l - 1];
                    if (c == ',')
                    {
                        _messages[0] = s.Remove(s.Length - 1, 1) + ".";
                    }
                    else if (c == '，')
                    {
                        _messages[0] = s.Remove(s.Length - 1, 1) + "。";
                    }
                }
                return _messages;
            }
            set
            {
                _messages = value;
            }
        }

        public ImportMessageRecord(IList<string> message, [NotNull]string path, bool isNomal) : this(message)
        {
            // A null path throws ArgumentNullException with no parameter name, after the chained
            // constructor has already run.
            _path = path ?? throw new ArgumentNullException();
            if (isNomal)
            {
                IsNomalVisible = true;
                IsImportVisible = false;
                IsOverrideVisible = false;
                IsExportVisible = false;
            }
            else
            {
                IsNomalVisible = true;
                IsImportVisible = false;
                IsExportVisible = true;
                IsOverrideVisible = false;
            }
        }

        public enum EnumAddressLableMsgBoxResult
        {
            [Description("未知")]Unknow,
            [Description("跳过")]Skip,
            [Description("覆盖")]Override,
            [Description("取消")]Cancel
        }

        readonly string _path;

        private List<string> _messages = new List<string>();

        public EnumAddressLableMsgBoxResult Result { get; private set; } 
    }
}
