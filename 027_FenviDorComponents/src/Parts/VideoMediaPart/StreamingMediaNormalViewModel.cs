/*
 * Edits the general settings of a streaming media component and keeps a fixed port within range.
 * While the view is open it listens to the model's PropertyChanged. When Port changes and its type
 * is Fixed, constant text that does not parse is reset to "0", and a number outside 0 to 65535 is
 * clamped. The format list is fetched anew on every read of its property.
 */
using Csla.Core;
using ICSharpCode.Core;
using FenviDor.Components.Parts.VideoMediaPart.DataSource;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.View;
using System;
using System.ComponentModel;
using System.Linq;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    public class StreamingMediaNormalViewModel : ScreenBase<StreamingMediaNormalInfo>
    {
        /// <summary>
        /// Static, so the resource text is parsed once per process, when the type is first used.
        /// </summary>
        private static string DISPLAY_NAME = StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.StreamingMediaNormal.DISPLAY_NAME}");

        public StreamingMediaNormalViewModel(StreamingMediaNormalInfo info)
        {
            DisplayName = DISPLAY_NAME;
            Model = info;
        }

        public StreamingMediaFormatNVCollection StreamingMediaFormatNVCollection
        {
            get
            {
                // Each read calls Fetch and returns a new list.
                return StreamingMediaFormatNVCollection.Fetch();
            }
        }

        protected override object CreateView()
        {
            return new StreamingMediaNormalView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Paired with the removal in OnViewClosed. Removing with a new delegate works because
            // delegates compare equal by target and method.
            this.Model.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            this.Model.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StreamingMediaNormalInfo.PortProperty.Name)
            {
                if (Model.Port.Type == StringInfoType.Fixed)
                {
                    int port = 0;
                    // When parsing fails, port stays 0, so the range check below is skipped.
                    if (!int.TryParse(Model.Port.Constant, out port))
                    {
                        Model.Port.Constant = "0";
                    }
                    // For example, "70000" becomes "65535" and "-5" becomes "0".
                    if (port < 0 || port > 65535)
                    {
                        port = Math.Max(0, port);
                        port = Math.Min(65535, port);
                        Model.Port.Constant = port.ToString();
                    }
                }
            }
        }
    }
}
