/*
 * A drop-down list of colors, built from the known colors that are not system colors, have
 * saturation above 0.3 and have brightness below 0.7. The static constructor builds that list once
 * per process. Each instance then copies the list into its Items during construction, after
 * InitializeComponent.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalraRex
{
	public class ComboBoxColor: ComboBox
	{
		#region design
		private System.ComponentModel.IContainer components = null;

		public ComboBoxColor() {
			InitializeComponent();
			Prepare();
		}

		public ComboBoxColor(System.ComponentModel.IContainer container) {
			// Registering with the container lets the container dispose this control together with
			// its other components.
			container.Add(this);
			InitializeComponent();
			Prepare();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion

		#region class

		/// <summary>
		/// Runs once, before the first instance is created, so AvailableColors is filled before any
		/// Prepare call reads it.
		/// </summary>
		static ComboBoxColor() {
			Array ColorList = Enum.GetValues(typeof(KnownColor));
			AvailableColors = new Collection<Color>();
			for (int Counter = 0; Counter < ColorList.Length; Counter++) {
				if (!Color.FromKnownColor((KnownColor)ColorList.GetValue(Counter)).IsSystemColor) {
					if (Color.FromKnownColor((KnownColor)ColorList.GetValue(Counter)).GetSaturation() > 0.3) {
						if (Color.FromKnownColor((KnownColor)ColorList.GetValue(Counter)).GetBrightness() < 0.7) {
							AvailableColors.Add(Color.FromKnownColor((KnownColor)ColorList.GetValue(Counter)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Items are copied from this list only at construction, so changing it later affects only
		/// controls created afterwards.
		/// </summary>
		public static Collection<Color> AvailableColors;

		private void Prepare() {
			for (int Counter = 0; Counter < AvailableColors.Count; Counter++) {
				Items.Add(AvailableColors[Counter]);
			}
		}
		#endregion
	}
}
