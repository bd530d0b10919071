// Stand-in for the ValEdit control library, which can't be had here: only what MainForm uses.
using System;
using System.Windows.Forms;

namespace ValEdit {
	/// <summary>
	/// A TextBox for one number; text that is no number leaves Value as it was.
	/// </summary>
	public class ValEditBox : TextBox {
		private double value;

		public event EventHandler ValueChanged;

		public double Value {
			get { return value; }
			set { this.value = value; Text = value.ToString(); }
		}

		protected override void OnTextChanged(EventArgs e) {
			base.OnTextChanged(e);
			double typed;
			if (double.TryParse(Text, out typed) && typed != value) {
				value = typed;
				if (ValueChanged != null) ValueChanged(this, e);
			}
		}

		protected override void OnLostFocus(EventArgs e) {
			base.OnLostFocus(e);
			Value = value;
		}
	}
}
