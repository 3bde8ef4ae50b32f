
/*
 * Backs the normal settings tab of the move part and adjusts its model to the current display. The
 * constructor reads the display size first, because any upper constant limit equal to 65535 is
 * replaced with the largest X or Y pixel index before the model is stored. While the view is open,
 * a change to the X or Y read address copies that address's data type onto the same axis's input
 * lower and upper variables.
 */
namespace FenviDor.Components.Parts.MovePart
{
	public class MovePartNormalViewModel : FenviDor.View.ScreenBase<MovePartNormalInfo>
	{
		public Graphicses.ScaleValueTypeCollection ValueTypeCollection { get; set; }

		public int ScreenMaxWidth { get; set; }

		public int ScreenMaxHeight { get; set; }



		public MovePartNormalViewModel(MovePartNormalInfo info)
		{
			GetScreenMaxWidth();
			GetScreenMaxHeight();
			this.ValueTypeCollection = Graphicses.ScaleValueTypeCollection.Fetch();
			this.DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.Parts.MovePart.MovePartNormal.NormalName}");

			// Example: a display 800 wide gives ScreenMaxWidth 799, so an X upper value of 65535
			// becomes 799; any other value is kept as it is.
			if (info.XAxisUpperConstantValue == 65535)
			{
				info.XAxisUpperConstantValue = this.ScreenMaxWidth;
			}
			if (info.XInputUpperConstantValue == 65535)
			{
				info.XInputUpperConstantValue = this.ScreenMaxWidth;
			}
			if (info.YAxisUpperConstantValue == 65535)
			{
				info.YAxisUpperConstantValue = this.ScreenMaxHeight;
			}
			if (info.YInputUpperConstantValue == 65535)
			{
				info.YInputUpperConstantValue = this.ScreenMaxHeight;
			}
			this.Model = info;
		}

        void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the two read-address properties trigger work; every other property change is
            // ignored.
            if (e.PropertyName == "XReadAddress")
            {
                AdjustXReadAddress(this.Model.XReadAddress.DataType);
            }
            if (e.PropertyName == "YReadAddress")
            {
                AdjustYReadAddress(this.Model.YReadAddress.DataType);
            }
        }

        void Release()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.PropertyChanged += Model_PropertyChanged;
        }

		void GetScreenMaxWidth()
		{
			int xRate = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayX");
			// The width is the display X value minus one, the highest 0-based pixel coordinate.
			this.ScreenMaxWidth = xRate - 1;
		}

		void GetScreenMaxHeight()
		{
			int xRate = Torvoto.Core.AppService.Invoke<int>("GetCurrentDisplayY");
			this.ScreenMaxHeight = xRate - 1;
		}

        void AdjustXReadAddress(FenviDor.Hmi.DataType dataType)
        {
                // DataTypeIsEnabled is switched on only for the assignment and then off again.
                // Each input variable takes the read address's type and ends with the flag false.
                this.Model.XInputUpperVariablesValue.DataTypeIsEnabled = true;
                this.Model.XInputUpperVariablesValue.DataType = dataType;
                this.Model.XInputUpperVariablesValue.DataTypeIsEnabled = false;

                this.Model.XInputLowerVariablesValue.DataTypeIsEnabled = true;
                this.Model.XInputLowerVariablesValue.DataType = dataType;
                this.Model.XInputLowerVariablesValue.DataTypeIsEnabled = false;
        }

        void AdjustYReadAddress(FenviDor.Hmi.DataType dataType)
        {
                this.Model.YInputUpperVariablesValue.DataTypeIsEnabled = true;
                this.Model.YInputUpperVariablesValue.DataType = dataType;
                this.Model.YInputUpperVariablesValue.DataTypeIsEnabled = false;

                this.Model.YInputLowerVariablesValue.DataTypeIsEnabled = true;
                this.Model.YInputLowerVariablesValue.DataType = dataType;
                this.Model.YInputLowerVariablesValue.DataTypeIsEnabled = false;
        }

		#region overrides...

		protected override object CreateView()
		{
			return new MovePartNormalView();
		}

		protected override void OnViewOpened()
		{
			base.OnViewOpened();
            // Subscribed on open and removed on close, so read-address changes are followed only
            // while the view is shown.
            Model.PropertyChanged += Model_PropertyChanged;
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
		}

		#endregion

        public string HelpContextKey
        {
            get { return "MovingElement"; }
        }
	}
}
