/*
 * Integrates reservoir water-quality concentrations over sub-steps of each calculation interval.
 * Lect_DGEmbalses first builds one Emb per reservoir. Lect_GeomEmbalses and then ordena_geom_emb
 * fill its level, surface and volume table. Lect_Embalses sets the starting volume, and
 * conc_ini_emb sets the initial concentrations. Each interval, calculo_emb reads the current
 * volume from the shared results dictionary and picks an empty, refilling or normal case; in the
 * normal case it calls calcula_uno per contaminant and sub-step, which fills sol_int by
 * Runge-Kutta. The static series and sw_emb are shared by all reservoirs, and sw_emb must be
 * opened by abre_res_par_emb before partial rows are written.
 */
using AqtCal.Comunes;
using aqtDatos;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace AqtCal.Embalses
{
    /// <summary>
    /// Para cada embalse, hay que extraer las diferentes geometrias: Area - Cota - Volumen
    /// Area en individual
    /// Cota y Volumen relacionados 
    /// 
    /// El punto de partida de cada intervalo debe estar siempre en las condiciones del anterior
    /// por lo tanto: en cada paso hago dos copias de los arrays (ant y planificacion)
    /// ant son los que ya tenia, que seran prioritarios
    /// </summary>
    public class Emb
    {
        /// <summary>
        /// Number of sub-steps per interval; it sizes every sol_int array, so it must be set before
        /// crea_aux, and Lect_DGEmbalses keeps it at least 1.
        /// </summary>
        public int incr_g = 0;

        /// <summary>
        /// Sub-step length in seconds, recomputed by calculo_emb each interval and used as dt in
        /// the Runge-Kutta step.
        /// </summary>
        public double incr_t = 0;

        /// <summary>
        /// When true, calcula_uno adds the sediment flux series as an extra load.
        /// </summary>
        public bool op_sedim = false;

        /// <summary>
        /// Enables this reservoir's sub-step rows, but only together with the global
        /// Control.op_res_par switch.
        /// </summary>
        public bool op_respar = false;

        /// <summary>
        /// Bathymetry table; vol_cota interpolates by index, so the level and volume lists must be
        /// ascending and of equal length. Only the first surface entry is used, as the reservoir
        /// area.
        /// </summary>
        public List<double> bat_cota = new List<double>();
        public List<double> bat_vol = new List<double>();
        public List<double> bat_sup= new List<double>();

        /// <summary>
        /// Concentration per contaminant code at the end of the last interval; C_t_ant keeps the
        /// value before it so reinicia_conc can roll back.
        /// </summary>
        public Dictionary<int, double> C_t = new Dictionary<int, double>();
        public Dictionary<int, double> C_t_ant = new Dictionary<int, double>();

        /// <summary>
        /// Per contaminant code, one concentration per sub-step of the current interval; later
        /// sub-steps and other contaminants read earlier entries.
        /// </summary>
        public Dictionary<int, double[]> sol_int = new Dictionary<int, double[]>();

        // el volumen inicial
        public double v_t = 0;

        public double sup_sed = 0;

        /// <summary>
        /// Dimensiona y crea los arrays auxiliares 
        /// </summary>
        public void crea_aux()
        {

            // Adds one zeroed array of incr_g entries per contaminant; Dictionary.Add throws on a
            // repeated code or a second call, so this runs once per reservoir after incr_g is set.
            for (int k = 0; k < Co.num_cont; k++)
            {
                int codc = Co.cod_cont[k];
                sol_int.Add(codc, new double[incr_g]);

                for (int i = 0; i < incr_g; i++)
                {
                    sol_int[codc][i] = 0;
                }
            }
        }

        public void reinicia_conc()
        {
            // Restores current concentrations from C_t_ant, returning to the state before the last
            // calculo_emb; every code must be present in C_t_ant or the indexer throws.
            for (int k = 0; k < Co.num_cont; k++)
            {
                int codc = Co.cod_cont[k];
                C_t[codc] = C_t_ant[codc];
            }
        }

    }

    /// <summary>
    /// Algoritmo para dar soluciones en una malla regular temporal
    /// </summary>
    public static class Calc_Emb
    {
        /// <summary>
        /// Shared writer for sub-step rows, opened by abre_res_par_emb and closed by
        /// cierra_res_par_emb.
        /// </summary>
        public static StreamWriter sw_emb;

        /// <summary>
        /// Source of the temperature and sediment flux series read by calcula_uno; it must be
        /// assigned before calculo_emb runs.
        /// </summary>
        public static CargaSeriesCSV series;

        /// <summary>
        /// Advances one reservoir by one interval, updating C_t, C_t_ant, v_t and the outgoing mass
        /// nd.Ms, and returns 0 on every path. The current volume comes from result key 322 of this
        /// element, while v_t holds the volume at the start of the interval.
        /// </summary>
        public static int calculo_emb(Emb emb, Nodo nd, int codelem, Dictionary<string, double> rs)
        {

            // Preparo
            double v_ant = rs[ll(codelem, 322)] * Control.und_v;

            double q_ent = nd.qe;
            double q_sal = nd.qs;
            double q_min = 0d;
            // A missing key 326 or 327, or any lookup failure, leaves that flow at zero; q_max is
            // later passed to calcula_uno as an extra outflow.
            try { q_min = rs[ll(codelem, 326)]; } catch { q_min = 0; } ;
            double q_max = 0d;
            try { q_max = rs[ll(codelem, 327)]; } catch { q_max = 0; } ;

            // paso del motor = paso calidad serie de vector
            int ni = emb.incr_g;

            // Sub-step length in seconds: the interval in days divided by incr_g, times 86400.
            emb.incr_t = Convert.ToDouble(Control.incr_s / emb.incr_g) * 86400;
            // 86400/num_inc = paso del motor = paso calidad serie de vector

            // necesario salvar el incr de volumen
            double area = emb.bat_sup[0] * 10000;
            // Net rate of volume change; a positive value means the reservoir is filling.
            double incr_v = q_ent - q_sal - q_min - q_max;

            double delta_v;

            // Volume is now zero: concentrations and outgoing mass are zeroed with no reactions,
            // and the old concentration is kept in C_t_ant.
            if (v_ant == 0)
            {
                // la condición post embalse es q_ent = q_sal, -> Vol = 0
                // calcula el vol despues del primer incremento y usa un valor medio
                // como constante en los incrementos sucesivos
                // no calcula reaccion

                for (int k = 0; k < Co.num_cont; k++)
                {
                    int codc = Co.cod_cont[k];

                    for (int i = 0; i < ni; i++)
                    {
                        emb.sol_int[codc][i] = 0;
                    }

                    emb.C_t_ant[codc] = emb.C_t[codc];
                    emb.C_t[codc] = 0;
                    nd.Ms[codc] = 0;
                }

                if (Control.op_res_par == 1 && emb.op_respar)
                {
                    res_parc_emb_linea(emb, codelem, nd.nom);
                }

                // Stores the zero volume, so the next call with water takes the refill branch.
                emb.v_t = rs[ll(codelem, 322)] * Control.und_v;

                return (0);

            }
            else if (emb.v_t == 0)
            {
                // la condición previa era Vol = 0
                // la calcula mediante mediciones aguas arriba sin incr_v ni reacciones

                for (int k1 = 0; k1 < Co.num_cont; k1++)
                {
                    int codc = Co.cod_cont[k1];

                    double cp = 0;

                    // Previous volume was zero, so the concentration is inflow mass over inflow
                    // discharge, held constant over all sub-steps, or 0 with no inflow. For
                    // example, Me 50 and qe 10 give 5 in every sub-step and Ms = 5 * qs.
                    if (nd.qe > 0) cp = nd.Me[codc] / nd.qe;
                    for (int ip = 0; ip < ni; ip++)
                    {
                        emb.sol_int[codc][ip] = cp;
                    }

                    emb.C_t_ant[codc] = emb.C_t[codc];
                    emb.C_t[codc] = cp;
                    nd.Ms[codc] = cp * nd.qs;
                }

                if (Control.op_res_par == 1 && emb.op_respar)
                {
                    res_parc_emb_linea(emb, codelem, nd.nom);
                }

                // The current volume becomes the start volume of the next interval.
                emb.v_t = rs[ll(codelem, 322)] * Control.und_v;

                return (0);
            }


            // --------------------------------------------

            delta_v = emb.v_t + (incr_v * 86400 * Control.incr_s / ni) / 2d;
            // delta_v starts half a sub-step of volume change past v_t and grows by a whole
            // sub-step each pass, so each sub-step uses its midpoint volume: v_t 1000 with 200 per
            // sub-step gives 1100, 1300, 1500. The order inside a sub-step matters: oxygen (2) is
            // solved first, then 4, 5 and 6, then algae (3). This is because 5 reads 4, 6 reads 5,
            // and 3 reads 2 and 5 from the same sub-step.
            for (int ip = 0; ip < ni; ip++)
            {
                // calculo el volumen
                double cota = vol_cota(emb, delta_v);

                // todas las concentraciones:
                if (Co.eutro_od > 0)
                {
                    // 2 OD
                    calcula_uno(2, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);

                    // nitr/nitif, amoni y nitr
                    if (Co.eutro_nitr > 0)
                    {
                        // nitreif
                        calcula_uno(4, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);
                        // amonio
                        calcula_uno(5, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);
                        // nitrato
                        calcula_uno(6, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);

                    }

                    // fitoplancton
                    calcula_uno(3, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);

                }

                // Codes above 9 go through the generic decay-and-settling branch of calcula_uno;
                // codes 2 to 6 are solved above only when Co.eutro_od is positive.
                for (int k = 0; k < Co.num_cont; k++)
                {
                    int codc = Co.cod_cont[k];
                    if (codc > 9)
                    {
                        calcula_uno(codc, codelem, ip, emb, nd, q_sal, q_max, incr_v, delta_v, cota);

                    }
                }


                // Moves to the midpoint volume of the next sub-step.
                delta_v += (incr_v * 86400 * Control.incr_s / ni);

            }

            if (Control.op_res_par == 1 && emb.op_respar)
            {
                res_parc_emb_linea(emb, codelem, nd.nom);
            }

            // The last sub-step becomes the new concentration, and the outgoing mass uses the
            // sub-step mean: values 4 and 6 give 5 * qs.
            for (int k = 0; k < Co.num_cont; k++)
            {
                int codc = Co.cod_cont[k];
                emb.C_t_ant[codc] = emb.C_t[codc];
                emb.C_t[codc] = emb.sol_int[codc][ni - 1];
                double M = 0;
                for (int ip = 0; ip < ni; ip++)
                {
                    M += emb.sol_int[codc][ip];
                }

                M /= ni;

                nd.Ms[codc] = M * nd.qs;

            }

            // The current volume becomes the start volume of the next interval.
            emb.v_t = v_ant;

            return (0);
        }

        /// <summary>
        /// Solves one contaminant for one sub-step as dC/dt = (M + par * C) / v, with load M, loss
        /// coefficient par and volume v held fixed, and stores the result in sol_int[codc][ipaso].
        /// filtr receives q_max and z receives the level from vol_cota.
        /// </summary>
        private static void calcula_uno(int codc, int codelem, int ipaso, Emb emb, Nodo nd, double qsal, double filtr, double incr_v, double v, double z)
        {
            //  ---------------------
            //  | C(t) - emb.C_t[codc]
            //  | V(t) - z
            //  | k(t) - k * Ft (Tº)
            //  | Vs - Vs sólo sedimentable
            //  | dC/dt = 1/v.(M + (Vs/Z * As + C(t) * As * Va - k * C(t) * Vol)
            //  --------------------- 

            // area del embalse
            double area = (emb.bat_sup[0] * 10000);

            // Incremento debido al flujo de sedimentos
            string s = codc.ToString() + "_" + codelem.ToString();

            // The sediment flux is always read but only added when op_sedim is true, scaled by the
            // first surface entry times 10000 and by Control.und_difu.
            double mas_s = series.DameDatoCalidadFlujoSedimentos(codelem, codc);

            double mas_sedim = 0;
            if (emb.op_sedim)
            {
                mas_sedim = area * Control.und_difu * mas_s;
            }

            // The first sub-step starts from the previous interval's final concentration; later
            // ones chain from the previous sub-step.
            double CI = 0;
            if (ipaso == 0)
            {
                CI = emb.C_t[codc];
            }
            else
            {
                CI = emb.sol_int[codc][ipaso - 1];
            }


            double M = nd.Me[codc] + mas_sedim;
            // Outflow, extra outflow and net volume change all dilute: qsal 5, filtr 0 and incr_v
            // 2 start par at -7.
            double par = -qsal - filtr - incr_v;

            // OD y DBO y K a Tº
            double temp = series.DameDatoCalidadTemperatura(codelem, 12);
            // Temperature correction theta^(T-20) divided by Control.und_k: at 20 °C it is 1 /
            // und_k, and with theta 1.047 at 25 °C it is about 1.26 / und_k.
            double cte_temp = 1 / Control.und_k * Math.Pow(Co.ctmt[codc].tecta, temp - 20);

            //por si acaso
            int cod_od = 2;
            int cod_algas = 3;
            int cod_nitri = 4;
            int cod_amoni = 5;

            double k2, sedC;
            double k3, k4;
            double k5;
            double k6;
            double dig, dt;


            switch (codc)
            {
                case 2:
                    k2 = Co.k_d[codelem] * cte_temp;
                    sedC = Co.vs_d[codelem] * (1 / Control.und_vs);
                    /* 
                    pag 181 Ec 947 
                    una forma algé tica propuesta [Vollenweider, 1969] es kd = K20 [Cx(t)]n donde el factor de eficiencia 
                    es la razón: eff = [Cx(t)]n/([Cx(t)]n+K^n_x,1/2)
                    el exponente n se suele tomar igual a 1 y los valores de la constante de semisaturación suelen ser bajos, 2 mgO2/l 
                    */
                    if (ipaso > 0)
                    {
                        // From the second sub-step on, the rate is scaled by algae / (algae +
                        // kd_1_2) from the previous sub-step, so algae equal to the half constant
                        // halve it; the first sub-step uses the unscaled rate.
                        k2 *= emb.sol_int[cod_algas][ipaso - 1] / (emb.sol_int[cod_algas][ipaso - 1] + Control.kd_1_2);
                    }

                    // Rates are multiplied by v because the whole right side is divided by v in
                    // the integration, leaving a first-order loss.
                    par -= k2 * v;

                    // Sed en caso de embalse, siempre que haya sup en m2
                    if (z > .001)
                    {
                        // Settling applies only when the level exceeds 0.001, which also avoids
                        // dividing by a zero level; the loss rate is settling velocity over level.
                        par -= sedC * v / z; // la Vel sedim va en metros, no en Km, idem Vol
                    }

                    break;

                case 3:

                    k3 = Co.k_a[codelem] * cte_temp;
                    k4 = Co.k_d[codelem] * cte_temp;

                    // Temperature-dependent term added as a source through k3; at 20 °C it is 468
                    // / 51.5, about 9.09.
                    double tts = 468d / (31.5 + temp);

                    if (ipaso > 0)
                    {
                        k4 *= emb.sol_int[cod_algas][ipaso - 1] / (emb.sol_int[cod_algas][ipaso - 1] + Control.kd_1_2);
                    }


                    par -= k3 * v;

                    // Oxygen (code 2) of this same sub-step enters as a sink through k4, so code 2
                    // must already be solved.
                    M += -k4 * emb.sol_int[cod_od][ipaso] * v + k3 * tts * v;

                    if (Co.eutro_nitr > 0)
                    {
                        // With nitrogen on, ammonium (code 5) of this sub-step is a sink through
                        // k_nitr and Control.r_nh4_od, scaled after the first sub-step by algae /
                        // (algae + knh4_1_2).
                        double k_nitr = Co.k_nitr[codelem] * cte_temp;

                        if (ipaso > 0)
                        {
                            k_nitr *= emb.sol_int[cod_algas][ipaso - 1] / (emb.sol_int[cod_algas][ipaso - 1] + Control.knh4_1_2);
                        }

                        // (kda * od * rod²)*amonio.r_NOD   
                        M -= k_nitr * emb.sol_int[cod_amoni][ipaso] * Control.r_nh4_od * v;

                    }


                    break;

                case 4:

                    k5 = Co.k_norg[codelem] * cte_temp;
                    sedC = Co.vs_norg[codelem] * (1 / Control.und_vs);

                    par -= k5 * v;

                    // Sed en caso de embalse, siempre que haya sup en m2
                    if (z > .001)
                    {
                        par -= sedC * v / z; // la Vel sedim va en metros, no en Km, idem Vol
                    }

                    break;


                case 5:

                    k6 = Co.k_nitr[codelem] * cte_temp;
                    k2 = Co.k_norg[codelem] * cte_temp;


                    if (ipaso > 0)
                    {
                        k6 *= emb.sol_int[cod_algas][ipaso - 1] / (emb.sol_int[cod_algas][ipaso - 1] + Control.knh4_1_2);
                    }

                    par -= k6 * v;

                    // Source taken from code 4 of this same sub-step, which therefore has to be
                    // solved before code 5.
                    M += k2 * emb.sol_int[cod_nitri][ipaso] * v;
                    break;


                case 6:


                    double k8 = Co.k_nitr[codelem] * cte_temp;
                    double k9 = Co.k_desnitr[codelem] * cte_temp;


                    if (ipaso == 0)
                    {
                        // Denitrification is off in the first sub-step; later it is scaled by
                        // kno3_1_2 / (algae + kno3_1_2), which falls as algae rise.
                        k9 = 0;
                    }

                    if (ipaso > 0)
                    {
                        k8 *= emb.sol_int[cod_algas][ipaso - 1] / (emb.sol_int[cod_algas][ipaso - 1] + Control.knh4_1_2);
                        k9 *= Control.kno3_1_2 / (emb.sol_int[cod_algas][ipaso - 1] + Control.kno3_1_2);

                    }


                    par -= k9 * v;

                    // Source taken from ammonium of this sub-step at the same rate code 5 loses
                    // it.
                    M += k8 * emb.sol_int[cod_amoni][ipaso] * v;

                    break;



                // Generic rates are looked up by the string built above as codc_codelem, e.g.
                // "12_7" for code 12 in element 7.
                default:

                    // genérico:  dig
                    dig = Co.k_degr[s] * cte_temp;
                    sedC = Co.v_sed[s] * (1 / Control.und_vs);

                    par -= dig * v;

                    if (z > .001)
                    {
                        par -= sedC * v / z; // la Vel sedim va en metros, no en Km, idem Vol
                    }
                    break;


            }

            // incremento temporal (s)
            dt = emb.incr_t;


            //*********************************************************************************************************************************

            //  C: CI[codc],  delta t: dt, V: v, Carga: M, Q-Vel: par, C_t_ant[codc]

            // multipaso
            double a, b, c, d, e, t;

            // Classical fourth-order Runge-Kutta: a, c, e and f1 are the slopes at the start,
            // twice at the half step, and at the end, combined as (a + 2c + 2e + f1) / 6.
            a = 1 / v * (M + par * CI);
            b = CI + a * dt / 2;
            c = 1 / v * (M + par * b);
            d = CI + c * dt / 2;
            e = 1 / v * (M + par * d);
            t = CI + e * dt;
            double f1 = 1 / v * (M + par * t);
            double C_final = CI + (1d / 6d) * (a + 2d * c + 2d * e + f1) * dt;

            // Negative results are clipped to zero.
            emb.sol_int[codc][ipaso] = Math.Max(0, C_final);
        }

        /// <summary>
        /// Builds keys such as "7_322" for ll(7, 322); conc_ini_emb passes the contaminant first,
        /// so its keys read code_reservoir.
        /// </summary>
        private static string ll(int codelem, int codres)
        {
            return codelem.ToString() + "_" + codres.ToString();

        }

        /// <summary>
        /// Integracion por bloques de v(z)
        /// </summary>
        private static double vol_cota(Emb emb, double v)
        {
            // transforma el volumen 

            v /= Control.und_v;

            double cota = 0;

            // Without bathymetry the level is 0, which turns settling off in calcula_uno.
            if (emb.bat_cota.Count() == 0)
            {
                return 0;
            }

            // Volumes below the table give the lowest level; volumes above it give the highest
            // level.
            if (v <= emb.bat_vol.Min())
            {
                return (emb.bat_cota.Min());
            }
            if (v > emb.bat_vol.Max())
            {
                return (emb.bat_cota.Max());
            }

            // Scans for the first table volume not below v, then interpolates linearly: volumes
            // 100 and 200 at levels 10 and 20 give 15 for v = 150.
            int i = 0;

            while (v > emb.bat_vol[i])
            {
                i += 1;
            }

            cota = emb.bat_cota[i - 1] + (emb.bat_cota[i] - emb.bat_cota[i - 1]) * (v - emb.bat_vol[i - 1]) / (emb.bat_vol[i] - emb.bat_vol[i - 1]);

            return cota;
        }

        /// <summary>
        /// Appends each geometry row to the reservoir with that code, so Lect_DGEmbalses must run
        /// first, and an unknown code throws KeyNotFoundException out of this method. Rows stay in
        /// read order until ordena_geom_emb sorts them.
        /// </summary>
        public static int Lect_GeomEmbalses(Dictionary<int, Emb> embalses, string nomarch = "XD_EmbGeom.csv")
        {

            // File, directory and other I/O errors map to 1001, 1002 and 1003, leaving the file
            // name in Control.eti_error. The two specific catches must stay ahead of IOException,
            // from which they derive.
            try
            {
                if (Listas.XD_EmbGeometrias.Any())
                {
                    foreach (XD_EmbGeom r in Listas.XD_EmbGeometrias)
                    {                       
                            embalses[r.CodElemento].bat_cota.Add(r.Cota);
                            embalses[r.CodElemento].bat_sup.Add(r.Superficie);
                            embalses[r.CodElemento].bat_vol.Add(r.Volumen);
                    }
                }

                return 0;
            }
            catch (FileNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  No encuentra el fichero XD (no es fatal: error)
                return (1001);
            }
            catch (DirectoryNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  Path es eml pero falta algún fichero   
                return (1002);
            }
            catch (IOException ex)
            {
                Control.eti_error = nomarch;
                return (1003);
            }
        }


        /// <summary>
        /// Creates one Emb per row with at least one sub-step and sizes its arrays; a repeated
        /// reservoir code makes Dictionary.Add throw.
        /// </summary>
        public static int Lect_DGEmbalses(Dictionary<int, Emb> embalses, string nomarch = "Q_Emb.csv")
        {
            
            try
            {
               if (Listas.QEmbalses != null)
                {
                    foreach (Q_Emb r in Listas.QEmbalses)
                    {
                        Emb emb = new Emb();
                        emb.incr_g = Math.Max(1, r.intTpoCalculo);
                        emb.op_sedim = r.SimulaFlujoSedimentos;
                        emb.op_respar = r.ResultParciales;
                        emb.crea_aux();
                        embalses.Add(r.CodElemento, emb);

                    }
                }
               
                return 0;
            }

            catch (FileNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  No encuentra el fichero XD (no es fatal: error)
                return (1001);
            }
            catch (DirectoryNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  Path es eml pero falta algún fichero   
                return (1002);
            }
            catch (IOException ex)
            {
                Control.eti_error = nomarch;
                return (1003);
            }
        }

        public static int Lect_Embalses(Dictionary<int, Emb> embalses, CargaSeriesCSV geoseries, string nomarch = "Q_AuxEmb.csv")
        {
            // carga serie asociada al embalse
            try
            {

                foreach (var e in embalses)
                {
                    // The start volume is the first value of series 201 for the reservoir, scaled
                    // by Control.und_v like the volumes in calculo_emb.
                    e.Value.v_t = geoseries.Get_Serie(e.Key, 201, 1, eTipoDatoSerie.Instante)[0] * Control.und_v;
                }

                return 0;
            }

            catch (FileNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  No encuentra el fichero XD (no es fatal: error)
                return (1001);
            }
            catch (DirectoryNotFoundException ex)
            {
                Control.eti_error = nomarch;
                //  Path es eml pero falta algún fichero   
                return (1002);
            }
            catch (IOException ex)
            {
                Control.eti_error = nomarch;
                return (1003);
            }
        }

        /// <summary>
        /// Lee las condiciones iniciales de los contaminantes en los embalses
        /// </summary>
        /// <param name="embalses"></param>
        /// <returns></returns>
        public static int conc_ini_emb(Dictionary<int, Emb> embalses)
        {


            Dictionary<int, Emb>.KeyCollection ke = embalses.Keys;

            foreach (int res in ke)
            {
                for (int i = 0; i < Co.num_cont; i++)
                {
                    if (!embalses.ContainsKey(res))
                    {
                        Control.eti_error = res.ToString();
                        return 1023; // falta el código en el tramo
                    }

                    int codc = Co.cod_cont[i];

                    // Current and previous concentrations both get the initial value, so
                    // reinicia_conc before the first interval changes nothing; a key missing from
                    // Co.c_ini throws.
                    embalses[res].C_t[codc] = Co.c_ini[ll(codc, res)];
                    embalses[res].C_t_ant[codc] = Co.c_ini[ll(codc, res)];

                }
            }


            return 0;

        }

        public static int ordena_geom_emb(Dictionary<int, Emb> embalses)
        {


            Dictionary<int, Emb>.KeyCollection ke = embalses.Keys;

            foreach (int res in ke)
            {
                // Each list is sorted on its own, so level and volume stay paired only when both
                // grow together, which vol_cota relies on.
                embalses[res].bat_cota.Sort();
                embalses[res].bat_sup.Sort();
                embalses[res].bat_vol.Sort();
            }

            return 0;

        }




        public static int abre_res_par_emb(string nom_arch = "QS_Emb.csv")
        {

            // Deletes any earlier file so each run starts a fresh one.
            if (File.Exists(nom_arch))
            {
                File.Delete(nom_arch);
            }

            try
            {
                sw_emb = new StreamWriter(File.OpenWrite(nom_arch), Encoding.UTF8);

                string cad = "tiempo;cod;nomelem;Incrt";

                // Header columns follow the key order of Co.ctmt, while rows from
                // res_parc_emb_linea follow Co.cod_cont, so both orders must agree for the columns
                // to line up.
                Dictionary<int, Contaminante>.KeyCollection ke = Co.ctmt.Keys;

                foreach (int res in ke)
                {
                    cad += ";" + Co.ctmt[res].nom_cont;
                }
                sw_emb.WriteLine(cad);
            }

            catch (IOException ex)
            {
                Control.eti_error = nom_arch;
                // 1004 reports that the output file could not be opened, with its name in
                // eti_error.
                return (1004);
            }



            return 0;
        }
        public static int cierra_res_par_emb()
        {
            // Returns 0 without acting when the writer was never opened.
            if (sw_emb == null)
            { return 0; };

            sw_emb.Close();

            return 0;
        }


        /// <summary>
        /// Writes one row per sub-step: date, element code, name and sub-step index, then each
        /// concentration divided by its contaminant's unit factor with four decimals in
        /// Cultura.culturaInfo. It needs sw_emb opened by abre_res_par_emb.
        /// </summary>
        public static void res_parc_emb_linea(Emb emb, int codelem, string nomelem)
        {
            for (int i=0; i<emb.incr_g; i++)
            {
                sw_emb.Write(Control.fecha);
                sw_emb.Write(";");
                sw_emb.Write(codelem);
                sw_emb.Write(";");
                sw_emb.Write(nomelem);
                sw_emb.Write(";");
                sw_emb.Write(i);

                for (int k = 0; k < Co.num_cont; k++)
                {
                    int codc = Co.cod_cont[k];
                    sw_emb.Write(";");
                    sw_emb.Write(String.Format(Cultura.culturaInfo,"{0:0.0000}", (emb.sol_int[codc][i] / Co.ctmt[codc].und)));
                }

                sw_emb.WriteLine();
            }
        }

    }
}
