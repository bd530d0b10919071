/* Stand-in for the maker's calculation library, which can't be had here: the functions MainForm
   binds, typed as its delegates. Temperatures in °C, oxygen in %, partial pressures in atm. */
#include <math.h>

/* Magnus: saturation vapour pressure in hPa at t °C, and the dew point of e hPa. */
static double es(double t) { return 6.112 * exp(17.62 * t / (243.12 + t)); }
static double dew_point(double e) { double l = log(e / 6.112); return 243.12 * l / (17.62 - l); }

static double log_k_co(double T) { return 14751 / T - 4.534; }

/* Per mole of carbon the fuel needs a / 100 moles of O2 and brings h H atoms, s, n, o moles of S, N,
   O and m of water. ppmc: [0] probe temperature, [1] free O2 in; [2] CO ppm, [3] H2 ppm, [4] net O2
   out, CO and H2 at equilibrium with the free O2. Returns 1 when oxygen-deficient. */
int calc_oxygen_fraction(double a, double h, double s, double n, double o, double m, double *ppmc) {
	double T = ppmc[0] + 273.15, x = ppmc[1] / 100;
	double r_co = pow(10, -log_k_co(T)) / sqrt(x), r_h2 = pow(10, 2.917 - 12930 / T) / sqrt(x);
	double co = r_co / (1 + r_co), water = h / 2 + m, h2 = water * r_h2 / (1 + r_h2), need = (co + h2) / 2;
	double rest = 1 + water + s + n / 2 + 3.76 * (a / 100 - need);
	double free = x * rest / (1 - 4.76 * x), total = rest + 4.76 * free;
	ppmc[2] = co / total * 1e6;
	ppmc[3] = h2 / total * 1e6;
	ppmc[4] = (free - need) / total * 100;
	return ppmc[4] < 0;
}

/* boiler_eff: 100 less Siegert's flue-gas loss and the heat of unburnt CO and H2 (283, 242 kJ/mol)
   against the fuel's per mole of carbon; comb_o2: the O2 the combustibles need. */
int calc_1732(double oxygen_total, double oxygen_free, double co, double h2, double nat_gas, double amb_temp,
	double amb_rh, double amb_baro, double amb_wv, double exhaust_temp, double flue_pressure, int flue_pressure_units,
	double *boiler_eff, double *comb_o2, double *comb_co2, int *min_write_efficiency, int *probe_health) {
	double a2 = nat_gas ? 0.66 : 0.68, b = nat_gas ? 0.009 : 0.007, heat = nat_gas ? 802 : 610;
	*comb_co2 = (nat_gas ? 11.7 : 15.4) * (1 - oxygen_free / 20.95);
	*comb_o2 = (co + h2) / 2e4;
	*boiler_eff = 100 - (exhaust_temp - amb_temp) * (a2 / (21 - oxygen_free) + b)
		- (283 * co + 242 * h2) / 100 / (heat * (*comb_co2 + co / 1e4));
	return 0;
}

/* adj_carbon: carbon activity pCO / (K1 K2 sqrt(pO2)) times the carbon of graphite-saturated
   austenite; CO from the feed gas burnt with air to CO and H2, or sample_co1 without one (AA 0). */
int calc_1734(double AA, double AH, double AS, double AN, double amb_temp, double amb_rh, double amb_baro,
	double stoich_2co2, double stoich_3co2, int residual, double exhaust_temp1, double sample_co1, double sample_o2_1,
	double *refer_o2_1, double ceto2corr_1, double ceto2corr_2, double *adj_carbon, double *adj_oxygen_1,
	int *adj_carrier_o2_1, int *adj_pr_carrier_1, int *AAdj_carrier_1, int *AAdj_pr_carrier_1,
	int *fake_ppm_co_warn, int *healthstatus) {
	double T = exhaust_temp1 + 273.15, co = AA > 0 ? 100 / (1 + AH / 2 + 1.88 + AN) : sample_co1;
	double activity = co / 100 / (pow(10, log_k_co(T) + 9.115 - 8916 / T) * sqrt(sample_o2_1 / 100));
	*adj_oxygen_1 = sample_o2_1;
	*adj_carbon = activity * (0.68 + (exhaust_temp1 - 738) * 1.35 / 415);
	return 0;
}

int calc_1735(double dewpT1, double ceto2corr_1, double ceto2corr_2, double amb_temp, double amb_rh, double amb_baro,
	double stoich_2co2, double stoich_3co2, double furnace_temp1, double furnace_co1, double dryer_temp1,
	double exhaust_temp1, double dryerhtr_o2, double sample_o2_1, double dewpT2, double dryera_h1, double dryerO2_1,
	double dryerO2_2, double dryer_temp2, double dryera_h2, int o2probecfg, int op2modeinselect, int HTRCO2ppmc,
	int ConverterStatus, int *healthstatus, double *refer_o21, double *refer_o22, double *pr_carrier_err1,
	double *pr_carrier_o21, double *adj_carbon1, double *adj_oxygen1, double *oxidation_rate1, double *adj_carbon2,
	double *adj_oxygen2, double *oxidation_rate2, double *qqminusdriercd, double *qminusdriercd,
	double *tqminusdriercd, double *qdriercd, double *tqdriercd, double *actualfurnaceCO) {
	/* amb_baro: flue-gas hPa; mode 2 takes dryerO2_2 and dryer_temp2. Out: qqminusdriercd water
	   vapour %, tqdriercd dew point, pr_carrier_o21 RH % at the dryer, tqminusdriercd g/m3 at
	   exhaust_temp1, qdriercd g/kg moist gas, qminusdriercd g/kg dry gas. */
	int external = op2modeinselect == 2;
	double wv = 100 * (1 - sample_o2_1 / (external ? dryerO2_2 : dryerO2_1)), e = wv / 100 * amb_baro;
	*qqminusdriercd = wv;
	*tqdriercd = dew_point(e);
	*pr_carrier_o21 = 100 * e / es(external ? dryer_temp2 : dryer_temp1);
	*tqminusdriercd = 216.7 * e / (exhaust_temp1 + 273.15);
	*qdriercd = 622 * e / (amb_baro - 0.378 * e);
	*qminusdriercd = 622 * e / (amb_baro - e);
	return 0;
}

/* Health: 1 below 600 °C, 2 H2 outside 0-100 %, 4 dew point at or above the probe; 0 healthy. */
int calc_1738(double temp1, double ref_o2, double dr_sample, double pr_sample, double gc_h2, double amb_temp,
	double amb_rh, double amb_baro, double dewpt, int healthstatus) {
	return healthstatus | (temp1 < 600) | (gc_h2 < 0 || gc_h2 > 100) << 1 | (dewpt >= temp1) << 2;
}
