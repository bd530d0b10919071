using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using ValEdit;

namespace PrinoVel {
	public partial class MainForm {

		/// <summary>
		/// The temperature boxes and °C/°F labels that cbFahrenheit switches; the labelNN fields,
		/// handed out as captions and units, and lT1..lT14, as the temperature boxes' units.
		/// </summary>
		private List<ValEditBox> temps = new List<ValEditBox>();
		private List<Label> tempUnits = new List<Label>();
		private Queue<Label> labels = new Queue<Label>(), lTs = new Queue<Label>();

		/// <summary>
		/// Creates every control field, then places them in rows.
		/// </summary>
		private void InitializeComponent() {
			foreach (FieldInfo field in typeof(MainForm).GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				if (!field.FieldType.IsSubclassOf(typeof(Control)))
					continue;
				field.SetValue(this, Activator.CreateInstance(field.FieldType));
				if (field.Name.StartsWith("label") || field.Name.StartsWith("lT"))
					(field.Name.StartsWith("lT") ? lTs : labels).Enqueue((Label)field.GetValue(this));
			}
			miFileExit = new MenuItem("E&xit", miFileExit_Click);
			miHelpAbout = new MenuItem("&About", miHelpAbout_Click);
			menuItem1 = new MenuItem("&File", new MenuItem[] { miFileExit });
			menuItem3 = new MenuItem("&Help", new MenuItem[] { miHelpAbout });
			mainMenu1 = new MainMenu(new MenuItem[] { menuItem1, menuItem3 });
			Menu = mainMenu1;
			Text = "PrinoVel";
			ClientSize = new Size(650, 560);

			Add(this, panel2, "", 0, 0, 650);
			Add(panel2, pictureBox1, "", 6, 3, 32);
			Add(panel2, lVersion, "", 44, 3, 200);
			Add(this, pStdOptions, "", 0, 28, 650);
			Add(pStdOptions, cbFahrenheit, "Fahrenheit", 6, 0, 100).CheckedChanged += cbFahrenheit_CheckedChanged;
			Add(pStdOptions, cbZeroRH, "Zero RH", 120, 0, 100).CheckedChanged += cbZeroRH_CheckedChanged;
			Add(this, tabControl1, "", 0, 52, 650).Height = 508;
			tabControl1.TabPages.AddRange(new TabPage[] { tpO2Calc, tp1732, tp1734, tp1735, tp1738 });
			tpO2Calc.Text = "O2 Calc";
			tp1732.Text = "1732";
			tp1734.Text = "1734";
			tp1735.Text = "1735";
			tp1738.Text = "1738";

			Add(tpO2Calc, gbOxygen, "Oxygen from EMF", 6, 6, 310);
			In(gbOxygen, "EMF", veEMF1, 100, "mV");
			In(gbOxygen, "Probe temperature", veTemp1, 700, "°C");
			Add(gbOxygen, cbPPMs, "ppm", 6, Y(gbOxygen), 100).CheckedChanged += Recalc;
			Out(gbOxygen, "Oxygen", lOxy, "%");
			Add(tpO2Calc, gbEMF, "EMF from oxygen", 322, 6, 310);
			In(gbEMF, "Oxygen", veOxy2, 3, "%");
			In(gbEMF, "Probe temperature", veTemp2, 700, "°C");
			Out(gbEMF, "EMF", lEMF, "mV");

			Add(tp1732, groupBox4, "Inputs", 6, 6, 310);
			Probe(groupBox4, vEMF_32, 40, vTemp_32, vLowO2Cal_32, vAmbTemp_32, pAmbRH_32, vAmbRH_32, vFluePres_32, cbFPUnits_32);
			In(groupBox4, "Flue gas temperature", vFlTemp_32, 200, "°C");
			Add(groupBox4, cbPPM_32, "ppm", 6, Y(groupBox4), 100).CheckedChanged += Recalc;
			Add(tp1732, p1732Outputs, "Outputs", 322, 6, 310);
			Out(p1732Outputs, "Oxygen", lOxygen_32, "%");
			Out(p1732Outputs, "Reference air O2", lRefO2_32, "%");
			Out(p1732Outputs, "Oxygen deficiency", lOxyDef, "%");
			Out(p1732Outputs, "Combustibles", lCombust, "%");
			Out(p1732Outputs, "CO2", lCO2, "%");
			Out(p1732Outputs, "Boiler efficiency", lBoilerEff, "%");
			Add(tp1732, pFuelCoeffs, "Fuel", 322, p1732Outputs.Bottom + 6, 310);
			List(pFuelCoeffs, cbFuelSelect, 150, Caption(pFuelCoeffs, "Fuel"), 150, cbFuelSelect_SelectedIndexChanged,
				"Blast furnace gas", "Coke oven gas", "Producer gas", "Natural gas", "Propane", "Butane", "Refinery gas",
				"Kerosene", "Fuel oil No. 2", "Fuel oil No. 4", "Fuel oil No. 5", "Fuel oil No. 6", "Residual oil",
				"Landfill gas", "Bituminous coal", "Anthracite", "Coke");
			In(pFuelCoeffs, "A (stoich. O2 × 100)", fuel_A, 0);
			In(pFuelCoeffs, "H (hydrogen)", fuel_H, 0);
			In(pFuelCoeffs, "S (sulphur)", fuel_S, 0);
			In(pFuelCoeffs, "N (nitrogen)", fuel_N, 0);
			In(pFuelCoeffs, "O (oxygen)", fuel_O, 0);
			In(pFuelCoeffs, "M (moisture)", fuel_M, 0);

			Add(tp1734, groupBox7, "Inputs", 6, 6, 310);
			Probe(groupBox7, vEMF_34, 1050, vTemp_34, vLowO2Cal_34, vAmbTemp_34, pAmbRH_34, vAmbRH_34, vFluePres_34, cbFPUnits_34);
			Add(groupBox7, cbPPM_34, "ppm", 6, Y(groupBox7), 100).CheckedChanged += Recalc;
			List(groupBox7, cbGenGas, 150, Caption(groupBox7, "Generator gas"), 150, cbGenGas_SelectedIndexChanged,
				"Natural gas", "Propane", "Other");
			Row(groupBox7, PFurnaceCO_34);
			In(PFurnaceCO_34, "Furnace CO", vFurnaceCO_34, 20, "%");
			Add(tp1734, p1734Outputs, "Outputs", 322, 6, 310);
			Out(p1734Outputs, "Oxygen", lOxygen_34, "%");
			Out(p1734Outputs, "Reference air O2", lRefO2_34, "%");
			Out(p1734Outputs, "Carbon", lCarbon_34, "%");

			Add(tp1735, p1735Inputs, "Inputs", 6, 6, 310);
			Probe(p1735Inputs, vEMF1_35, 7, vTemp1_35, vLowO2Cal1_35, vAmbTemp_35, pAmbRH_35, vAmbRH_35, vFluePres_35, cbFPUnits_35);
			List(p1735Inputs, cbWVModeSelect, 150, Caption(p1735Inputs, "Dry O2 from"), 150, cbWVModeSelect_SelectedIndexChanged,
				"Fixed dry O2", "Second probe", "External dry O2");
			Row(p1735Inputs, pFixedO2_35);
			In(pFixedO2_35, "Dry O2", vFixedO2_35, 20.95, "%");
			Add(p1735Inputs, pExtDryO2_35, "", 2, pFixedO2_35.Top, 304);
			In(pExtDryO2_35, "External dry O2", vExtDryO2_35, 20.95, "%");
			Row(p1735Inputs, pDryerTemp_35);
			In(pDryerTemp_35, "Dryer temperature", vDryerTemp_35, 120, "°C");
			Add(p1735Inputs, pExtDryerTemp_35, "", 2, pDryerTemp_35.Top, 304);
			In(pExtDryerTemp_35, "External dryer temp.", vExtDryerTemp_35, 120, "°C");
			Row(p1735Inputs, pRGSTemp_35);
			In(pRGSTemp_35, "Recirculated gas temp.", vRGSTemp_35, 150, "°C");
			Row(p1735Inputs, pProbe2In_35);
			In(pProbe2In_35, "EMF probe 2", vEMF2_35, 0, "mV");
			In(pProbe2In_35, "Probe 2 temperature", vTemp2_35, 700, "°C");
			Row(p1735Inputs, pProbe2InAdv);
			In(pProbe2InAdv, "Low O2 cal. offset 2", vLowO2Cal2_35, 0, "mV");
			Add(tp1735, p1735Outputs, "Outputs", 322, 6, 310);
			Out(p1735Outputs, "Oxygen probe 1", lOxygen1_35, "%");
			Row(p1735Outputs, pProbe2Out_35);
			Out(pProbe2Out_35, "Oxygen probe 2", lOxygen2_35, "%");
			Out(p1735Outputs, "Reference air O2", lRefO2_35, "%");
			Out(p1735Outputs, "Water vapour", lWatVap_35, "%");
			Out(p1735Outputs, "Dew point", lDewPoint_35, "°C");
			Out(p1735Outputs, "RH at dryer temp.", lDryerRH_35, "%");
			Out(p1735Outputs, "Absolute humidity", lDryerAH_35, "g/m³");
			Out(p1735Outputs, "Specific humidity", lSpcHumidity_35, "g/kg");
			Out(p1735Outputs, "Mixing ratio", lMixingRatio_35, "g/kg");

			Add(tp1738, groupBox9, "Inputs", 6, 6, 310);
			Probe(groupBox9, vEMF_38, 1100, vTemp_38, vLowO2Cal_38, vAmbTemp_38, pAmbRH_38, vAmbRH_38, vFluePres_38, cbFPUnits_38);
			Add(groupBox9, cbPPM_38, "ppm", 6, Y(groupBox9), 100).CheckedChanged += Recalc;
			Row(groupBox9, panel3);
			Add(panel3, rbFixedH_38, "Fixed H2", 6, 0, 100).CheckedChanged += rbFixedH_38_CheckedChanged;
			Add(panel3, rbVarH_38, "Variable H2", 150, 0, 120);
			Row(groupBox9, pFixedH_38);
			In(pFixedH_38, "Hydrogen", vFixedH_38, 75, "%");
			Add(groupBox9, pVarH_38, "", 2, pFixedH_38.Top, 304);
			In(pVarH_38, "H2 analyser signal", vVarH_38, 12, "mA");
			In(pVarH_38, "H2 at 4 mA", vVarHZero_38, 0, "%");
			In(pVarH_38, "H2 at 20 mA", vVarHSpan_38, 100, "%");
			Add(tp1738, p1738Outputs, "Outputs", 322, 6, 310);
			Out(p1738Outputs, "Oxygen", lOxygen_38, "%");
			Out(p1738Outputs, "O2 partial pressure", lPROxy_38, "atm");
			Out(p1738Outputs, "Reference air O2", lRefO2_38, "%");
			Out(p1738Outputs, "Dew point", lDewPoint_38, "°C");
		}

		/// <summary>
		/// Gives c its text and bounds in p and grows p, and each panel or group box holding p, to
		/// hold it.
		/// </summary>
		private T Add<T>(Control p, T c, string text, int x, int y, int w) where T : Control {
			c.Text = text;
			c.SetBounds(x, y, w, c is Panel ? 0 : c is GroupBox ? 24 : 21);
			p.Controls.Add(c);
			for (Control q = c; !(q.Parent is TabPage || q.Parent is Form); q = q.Parent)
				q.Parent.Height = Math.Max(q.Parent.Height, q.Bottom + (q.Parent is GroupBox ? 6 : 0));
			return c;
		}

		private int Y(Control p) {
			int y = p is GroupBox ? 20 : 0;
			foreach (Control c in p.Controls)
				y = Math.Max(y, c.Bottom + 3);
			return y;
		}

		private void Row(Control p, Panel panel) {
			Add(p, panel, "", 2, Y(p), 304);
		}

		/// <summary>
		/// Starts a row in p with its caption and returns the row's top.
		/// </summary>
		private int Caption(Control p, string text) {
			int y = Y(p);
			Add(p, labels.Dequeue(), text, 6, y, 140);
			return y;
		}

		/// <summary>
		/// An input row: caption, box starting at value, unit; a °C box joins the temperatures.
		/// </summary>
		private int In(Control p, string text, ValEditBox box, double value) {
			int y = Caption(p, text);
			Add(p, box, "", 150, y, 80).Value = value;
			box.ValueChanged += Recalc;
			return y;
		}

		private void In(Control p, string text, ValEditBox box, double value, string units) {
			bool temperature = units == "°C";
			if (temperature)
				temps.Add(box);
			Unit(p, temperature && lTs.Count > 0 ? lTs.Dequeue() : labels.Dequeue(), units, In(p, text, box, value));
		}

		/// <summary>
		/// An output row: caption, result and unit, which the result keeps as its Tag.
		/// </summary>
		private void Out(Control p, string text, Label result, string units) {
			int y = Caption(p, text);
			Add(p, result, "", 150, y, 80).Tag = Unit(p, labels.Dequeue(), units, y);
		}

		private Label Unit(Control p, Label unit, string units, int y) {
			if (units == "°C")
				tempUnits.Add(unit);
			return Add(p, unit, units, 234, y, 70);
		}

		private void List(Control p, ComboBox list, int x, int y, int w, EventHandler changed, params string[] items) {
			Add(p, list, "", x, y, w).DropDownStyle = ComboBoxStyle.DropDownList;
			list.Items.AddRange(items);
			list.SelectedIndexChanged += changed;
		}

		/// <summary>
		/// The inputs that every probe tab shares; the flue pressure's unit is the list of
		/// fpu_table's units in row order, which knows its box by Tag.
		/// </summary>
		private void Probe(Control p, ValEditBox emf, double mV, ValEditBox temp, ValEditBox offset, ValEditBox ambTemp,
			Panel ambRH, ValEditBox rh, ValEditBox flue, ComboBox units) {
			In(p, "EMF", emf, mV, "mV");
			In(p, "Probe temperature", temp, 700, "°C");
			In(p, "Low O2 cal. offset", offset, 0, "mV");
			In(p, "Ambient temperature", ambTemp, 25, "°C");
			Row(p, ambRH);
			In(ambRH, "Ambient RH", rh, 50, "%");
			List(p, units, 234, In(p, "Flue pressure", flue, 0), 70, cbFPUnits_SelectedIndexChanged,
				"mbar", "atm", "kPa", "psi", "inH2O", "mmH2O");
			units.Tag = flue;
		}
	}
}
