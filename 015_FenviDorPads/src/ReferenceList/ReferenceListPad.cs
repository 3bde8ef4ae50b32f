/*
 * Provides a SharpDevelop pad whose Control property returns one ContentControl, built in the
 * constructor with placeholder text and reused on every read.
 */
using ICSharpCode.SharpDevelop.Gui;
using System;
using System.Windows.Controls;

namespace FenviDor.Pads.ReferenceList
{
    class ReferenceListPad : AbstractPadContent
    {
        private readonly ContentControl _control;

        public override Object Control
        {
            get { return _control; }
        }

        public ReferenceListPad()
        {
            _control = new ContentControl
            {
                Content = "Comming Later..."
            };
        }
    }
}
