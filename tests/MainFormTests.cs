/*
 * Drives a fresh MainForm through its private fields, reached by reflection: tests type into input
 * boxes, tick check boxes and pick list items, then read the result labels. xUnit builds a new
 * instance, and so a new form, for each test, and Dispose releases that form unless the test
 * already did. Results are checked as exact text or as numbers within a tolerance.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ValEdit;
using Xunit;

namespace PrinoVel.Tests {
	public class MainFormTests : IDisposable {
		private MainForm form = new MainForm();

		public void Dispose() {
			if (!form.IsDisposed)
				form.Dispose();
		}

		/// <summary>
		/// A misspelt field name makes GetField return null, so the GetValue call throws.
		/// </summary>
		private T Get<T>(string field) {
			return (T)typeof(MainForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private void Type(string box, object text) {
			Get<ValEditBox>(box).Text = text.ToString();
		}

		private void Tick(string box) {
			Get<CheckBox>(box).Checked = true;
		}

		private string Text(string label) {
			return Get<Label>(label).Text;
		}

		/// <summary>
		/// Labels that can hold a message such as Probe fault must be read with Text instead, since
		/// double.Parse throws on them.
		/// </summary>
		private double Number(string label) {
			return double.Parse(Text(label));
		}

		/// <summary>
		/// Visible is false while the form is hidden or the tab is not selected, so the form is
		/// shown and the tab page two parents up is selected first.
		/// </summary>
		private bool Shows(string panel) {
			Control control = Get<Control>(panel);
			form.Show();
			Get<TabControl>("tabControl1").SelectedTab = (TabPage)control.Parent.Parent;
			return control.Visible;
		}

		[Fact]
		public void OpensWithVersionAndDeletesTheLibraryOnDispose() {
			// The file named by the elrilix field must exist while the form lives and be gone
			// after Dispose.
			string library = Get<string>("elrilix");
			Assert.True(File.Exists(library));
			Assert.Equal("Version 1.0.0", Text("lVersion"));
			Assert.Equal("Version 1.0.0", form.VersionString);
			form.Dispose();
			Assert.False(File.Exists(library));
		}

		[Fact]
		public void O2CalcGivesOxygenFromEmfAndBack() {
			Type("veEMF1", 100);
			Type("veTemp1", 700);
			Assert.Equal("0.178", Text("lOxy"));
			Type("veOxy2", 0.178);
			Type("veTemp2", 700);
			Assert.Equal(100, Number("lEMF"), 0.2);
			Tick("cbPPMs");
			Assert.Equal(1777.5, Number("lOxy"), 0.5);
			// Text that doesn't parse keeps the last value, so the result stays.
			Type("veEMF1", "abc");
			Assert.Equal(1777.5, Number("lOxy"), 0.5);
		}

		[Fact]
		public void ProbeOxygenFollowsReferenceAirFluePressureAndUnits() {
			Type("vEMF_32", 100);
			Assert.Equal("20.62", Text("lRefO2_32"));
			Assert.Equal("0.175", Text("lOxygen_32"));
			Tick("cbZeroRH");
			Assert.Equal("20.95", Text("lRefO2_32"));
			Assert.False(Shows("pAmbRH_32"));
			Tick("cbPPM_32");
			double dry = Number("lOxygen_32");
			Type("vFluePres_32", 20);
			// 20, taken as mbar, scales the oxygen by 1013.25 / 1033.25, about 0.981.
			Assert.Equal(dry * 1013.25 / 1033.25, Number("lOxygen_32"), 1.0);
			string oxygen = Text("lOxygen_32");
			// Index 2 is kPa: 20 mbar reads 2.0 kPa and the oxygen stays the same.
			Get<ComboBox>("cbFPUnits_32").SelectedIndex = 2;
			Assert.Equal("2.0", Get<ValEditBox>("vFluePres_32").Text);
			Assert.Equal(oxygen, Text("lOxygen_32"));
			Tick("cbFahrenheit");
			// 700 °C reads 1292 °F, as 700 × 1.8 + 32.
			Assert.Equal(1292, Get<ValEditBox>("vTemp_32").Value);
			Assert.Equal(oxygen, Text("lOxygen_32"));
		}

		[Fact]
		public void Tab1732GivesCombustionFiguresAndFillsTheFuel() {
			Tick("cbZeroRH");
			Type("vEMF_32", 40.7);
			Assert.Equal(3, Number("lOxygen_32"), 0.05);
			Assert.Equal(0, Number("lOxyDef"));
			Assert.Equal(10, Number("lCO2"), 0.5);
			double efficiency = Number("lBoilerEff");
			Assert.Equal(92, efficiency, 1.0);
			Type("vEMF_32", 900);
			Assert.Equal(2, Number("lOxyDef"), 0.5);
			Assert.True(Number("lBoilerEff") < efficiency - 5);
			// Index 14 is Bituminous coal.
			Get<ComboBox>("cbFuelSelect").SelectedIndex = 14;
			Assert.Equal(new[] { 116.88, 0.74, 0.05, 0, 0, 0.03 },
				new[] { "fuel_A", "fuel_H", "fuel_S", "fuel_N", "fuel_O", "fuel_M" }.Select(box => Get<ValEditBox>(box).Value));
		}

		[Fact]
		public void Tab1734GivesCarbonFromTheGeneratorGas() {
			Tick("cbZeroRH");
			Type("vEMF_34", 1150);
			Type("vTemp_34", 925);
			double natural = Number("lCarbon_34");
			Assert.Equal(0.96, natural, 0.02);
			ComboBox gas = Get<ComboBox>("cbGenGas");
			gas.SelectedIndex = 1;
			Assert.Equal(natural * 4.91 / 4.225, Number("lCarbon_34"), 0.005);
			Assert.False(Shows("PFurnaceCO_34"));
			gas.SelectedIndex = 2;
			Assert.True(Shows("PFurnaceCO_34"));
			Assert.Equal(natural * 20 / 20.37, Number("lCarbon_34"), 0.005);
		}

		[Fact]
		public void Tab1735GivesHumidityInEachDryO2Mode() {
			Tick("cbZeroRH");
			Type("vEMF1_35", 7.0);
			Assert.Equal(28.4, Number("lWatVap_35"), 0.1);
			Assert.Equal(68, Number("lDewPoint_35"), 0.5);
			Assert.Equal(14, Number("lDryerRH_35"), 0.5);
			Get<ComboBox>("cbWVModeSelect").SelectedIndex = 1;
			Assert.True(Shows("pProbe2In_35"));
			Assert.False(Shows("pFixedO2_35"));
			Type("vEMF2_35", 0);
			Assert.Equal(28.4, Number("lWatVap_35"), 0.1);
		}

		[Fact]
		public void Tab1738GivesDewPointFromEitherHydrogenInput() {
			double dewPoint = Number("lDewPoint_38");
			Assert.Equal(25.6, dewPoint, 0.1);
			Get<RadioButton>("rbVarH_38").Checked = true;
			Assert.True(Shows("pVarH_38"));
			// 12 mA is halfway from 4 to 20 mA, so a 0 to 150 % range gives 75 %, the fixed
			// default, and the dew point stays.
			Type("vVarHSpan_38", 150);
			Assert.Equal(dewPoint, Number("lDewPoint_38"));
			Tick("cbFahrenheit");
			Assert.Equal(dewPoint * 1.8 + 32, Number("lDewPoint_38"), 0.2);
			// 900 °F is about 482 °C.
			Type("vTemp_38", 900);
			Assert.Equal("Probe fault", Text("lDewPoint_38"));
		}
	}
}
