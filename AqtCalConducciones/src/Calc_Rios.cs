/*
 * Loads conduit settings from the shared input lists, solves each conduit's pollutant transport
 * for one time step and writes per-segment concentrations to a semicolon-separated file.
 * Lect_DGConducciones builds the Conduc dictionary and Lect_Cond_acu then adds aquifer codes to
 * it. calculo_cond builds one tridiagonal advection–dispersion matrix per call and hands a copy to
 * Calculo_cont for each contaminant; Calculo_cont adds decay, settling and source terms and solves
 * with Thomas. The static fields sw_cond and series are shared state: series must be assigned
 * before any calculation, and abre_res_par_cond must open sw_cond before partial results are
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiraRa.CSV;
using AqtCal.Comunes;
using aqtDatos;
using MiraRa.CSV.aqtcal;
using System.Linq;

/// <summary>
/// Namespace para modelización de las conducciones
/// </summary>
namespace AqtCal.Conducciones
{
    /// <summary>
    /// Clase con funciones para el cálculo de calidad en las conducciones
    /// </summary>
    public static class Calc_Rios
    {
        /// <summary>
        /// Writer for the partial-results file; opened by abre_res_par_cond, written by
        /// res_parc_cond_linea, closed by cierra_res_par_cond.
        /// </summary>
        public static StreamWriter sw_cond;

        /// <summary>
        /// Source of temperature and diffuse-load series; Corr_k and Calculo_cont read it, so it
        /// must be set before calculo_cond runs.
        /// </summary>
        public static CargaSeriesCSV series;

        /// <summary>
        /// lectura de datos de conducciones
        /// </summary>
        public static int Lect_DGConducciones(Dictionary<int, Conduc> cond, string nomarch = "Q_Conducc.csv")
        {
            // nomarch is never read from; it is only recorded in Control.eti_error as the label of
            // a failed load.
            try
            {
                // A conduction whose quality sheet was never opened has no row: it is read as that
                // sheet creates it, not simulated, as the data review takes it.
                var filas = Listas.QConducciones.Concat(Listas.ListaElementos
                    .Where(e => (int)e.CodTipoElem is 50 or 51 or 52 && !Listas.QConducciones.Any(o => o.CodElemento == e.CodElemento))
                    .Select(e => new Q_Conducc { CodElemento = e.CodElemento })).ToList();
                if (filas.Any())
                {
                    foreach (var q in filas)
                    {
                        // Copies one QConducciones record into a Conduc; Simulacion true maps to
                        // op_sim 1 and false to 0.
                        Conduc item_comp1 = new Conduc()
                        {
                            op_sim = q.Simulacion ? 1 : 0,
                            op_respar = q.ResultParciales,
                            e_disp = q.Dispersion,
                            largo = q.Longitud,
                            incre_x = q.DifCalculo,
                            op_hidr = (int)q.TipoHidraulico,
                            coef_v = q.CoefteVeloc_Manning,
                            exp_v = q.ExpVeloc_Ancho,
                            coef_h = q.CoefteCalado_PteSolera,
                            exp_h = q.ExpCalado_PteLateral,
                            op_difu = q.SimulaContaminacionDifusa
                        };
                        // crea_aux runs before the object goes into the dictionary, so every
                        // stored conduit has had it called.
                        item_comp1.crea_aux();
                        // Dictionary.Add throws ArgumentException on a repeated CodElemento; none
                        // of the catches below handle it, so it propagates to the caller.
                        cond.Add(q.CodElemento, item_comp1);
                    }
                }
                // An empty QConducciones list leaves cond untouched and still returns 0.
                return 0;
            }
            catch (FileNotFoundException)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // they must be caught first to return their own codes 1001 and 1002.
                Control.eti_error = nomarch;
                return 1001;
            }
            catch (DirectoryNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1002;
            }
            catch (IOException)
            {
                Control.eti_error = nomarch;
                return 1003;
            }
        }

        /// <summary>
        /// Lectura del código del acuífero de las conducciones
        /// </summary>
        public static int Lect_Cond_acu(Dictionary<int, Conduc> cond, string nomarch = "XDConducciones.csv")
        {
            try
            {
                // Only conduits with filtration or an aquifer connection can carry an aquifer
                // code.
                var actors = Listas.XdConducciones.Where(o => o.DefFiltracion == true || o.DefConexionAcuifero == true).ToList();

                if (actors.Count > 0)
                {
                    foreach (var actor in actors)
                    {
                        // CodAcuifero is nullable; a null compares false with 0, so those entries
                        // and non-positive codes leave cod_acu unchanged.
                        if (actor.CodAcuifero > 0)
                        {
                            // The indexer throws KeyNotFoundException if the element was not
                            // loaded by Lect_DGConducciones; the catch returns 1, and codes
                            // already assigned before the failure stay set.
                            cond[actor.CodElemento].cod_acu = actor.CodAcuifero.Value;
                        }
                    }
                }
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// función para el cálculo de los compuestos en la conducción, método Camacho
        /// </summary>
        public static int calculo_cond(Conduc cdc, Transfer trc, int codelem)
        {
            // alfa and beta weight the flows at the two cell faces in the advection terms of the
            // matrix.
            double alfa = Control.alfa;
            double beta = Control.beta;
            int numint = cdc.numint;
            // cod_acu selects the concentration used for water arriving laterally or already in
            // the conduit, through keys such as "12_3" from llav(12, 3).
            int cod_acu = cdc.cod_acu;

            // no simula --> se toma la concentración de entrada como de salida
            if (cdc.op_sim == 0)
            {
                // Outlet mass equals inlet mass for every contaminant, and nothing else is
                // computed.
                for (int i = 0; i < Co.cod_cont.Count(); i++)
                {
                    int cj1 = Co.cod_cont[i];
                    trc.Ms[cj1] = trc.Me[cj1];
                }
                return 0;
            }

            // si caudal circulante igual a cero -> las concentraciones del tramo son iguales a 0
            if (trc.qs == 0)
            {
                // With no outflow, all outlet masses and, when partial results are on, all
                // sub-segment concentrations are zeroed before returning.
                for (int i = 0; i < Co.cod_cont.Count(); i++)
                {
                    trc.Ms[Co.cod_cont[i]] = 0;
                }
                if (Control.op_res_par == 1 && cdc.op_respar)
                {
                    for (int ib = 0; ib < numint; ib++)
                    {
                        for (int i = 0; i < Co.num_cont; i++)
                        {
                            int cj1 = Co.cod_cont[i];
                            cdc.sol_int[cj1][ib] = 0;
                        }
                    }
                    res_parc_cond_linea(cdc, codelem, trc.nom);
                }
                return 0;
            }

            // si no ha entrado caudal, las concentraciones de entrada son las del contenido del tramo
            else if (trc.qs != 0 && trc.qe == 0)
            {
                // Ms is a mass flux: outflow times the stored concentration c_ini for that
                // contaminant and aquifer.
                for (int i = 0; i < Co.cod_cont.Count(); i++)
                {
                    trc.Ms[Co.cod_cont[i]] = trc.qs * Co.c_ini[llav(Co.cod_cont[i], cod_acu)];
                }
                if (Control.op_res_par == 1 && cdc.op_respar)
                {
                    for (int ib = 0; ib < numint; ib++)
                    {
                        for (int i = 0; i < Co.num_cont; i++)
                        {
                            int cj1 = Co.cod_cont[i];
                            // Every sub-segment takes the same stored concentration, so the
                            // partial file shows a flat profile.
                            cdc.sol_int[cj1][ib] = Co.c_ini[llav(Co.cod_cont[i], cod_acu)];
                        }
                    }
                    res_parc_cond_linea(cdc, codelem, trc.nom);
                }
                return 0;
            }

            // incremento de volumen del tramo
            double incre_volumen = cdc.largo / cdc.numint;

            // caudal del tramo
            double[] q = new double[numint];

            // From here on numint must be at least 2, since the boundary rows read q[1] and
            // q[numint - 2].
            double[] vol_inst = new double[numint];    // volumen en el instante
            double[] u = new double[numint];           // velocidad a la que circula el agua
            double[] tr = new double[numint];          // tiempo de retención
            double[] coef_difu = new double[numint];   // coeficiente de dispersión horizontal
            double[] area_sec = new double[numint];    // seccion transversal en cada subtramo

            // incremento de caudal (lineal)
            double icq = (trc.qs - trc.qe) / cdc.largo;

            // caudales al inicio de cada tramo
            q[0] = trc.qe + (incre_volumen * icq) / 2;
            // Flows are taken at cell centres, hence the half step for q[0]: with qe 2, qs 4,
            // largo 1000 and numint 10, icq is 0.002, q[0] is 2.1 and q[9] is 3.9.
            for (int i = 1; i < q.Count(); i++)
            {
                q[i] = q[i - 1] + incre_volumen * icq;
            }

            // calculo de la velocidad
            for (int i = 0; i < q.Count(); i++)
            {
                if (cdc.op_hidr == 1)
                {
                    double h = 0.0;
                    // Manning returns the bisected depth, which becomes area_sec, and gives q /
                    // area through its out parameter, which becomes u.
                    area_sec[i] = Manning(cdc, q[i] * Control.und_q, out h);
                    u[i] = h;
                }
                else
                {
                    // Power-law hydraulics: velocity and the cross-section term both follow from
                    // flow, scaled by Control.und_q.
                    u[i] = cdc.coef_v * Math.Pow(q[i] * Control.und_q, cdc.exp_v);
                    area_sec[i] = cdc.coef_h * Math.Pow(q[i] * Control.und_q, cdc.exp_h);
                }

                // u[i] must be non-zero; a zero velocity makes tr, coef_difu and vol_inst infinite
                // or NaN.
                tr[i] = q[i] * Control.und_q / u[i];                    // tiempo de residencia
                coef_difu[i] = (cdc.e_disp * Control.und_disp) * (tr[i] / incre_volumen);       // coef difusión
                vol_inst[i] = tr[i] * incre_volumen;          // volumen por incremento
            }

            // coeficientes para la diagonal
            double[] diag = new double[numint];
            double[] supe = new double[numint];
            double[] inf = new double[numint];
            double[] wind = new double[numint];

            // Interior rows of the tridiagonal system: each face uses the mean of its two
            // neighbouring cell flows and dispersion coefficients, and wind (the right-hand side)
            // starts at zero.
            for (int i = 1; i < q.Count() - 1; i++)
            {
                diag[i] = 0.5 * (-beta * (q[i - 1] + q[i]) + alfa * (q[i] + q[i + 1]) + (coef_difu[i - 1] + coef_difu[i]) + (coef_difu[i] + coef_difu[i + 1]));
                supe[i] = 0.5 * (beta * (q[i + 1] + q[i]) - (coef_difu[i + 1] + coef_difu[i]));
                inf[i] = 0.5 * (-alfa * (q[i - 1] + q[i]) - (coef_difu[i - 1] + coef_difu[i]));
                wind[i] = 0;
            }

            // extremos
            diag[0] = (alfa * 0.5 * (q[1] + q[0]) + 0.5 * (coef_difu[0] + coef_difu[1]));
            inf[0] = 0;
            supe[0] = 0.5 * (beta * (q[0] + q[1]) - (coef_difu[0] + coef_difu[1]));
            wind[0] = 0;

            // The outlet row adds q[numint - 1] to its diagonal, so water leaves at the last
            // cell's concentration.
            diag[numint - 1] = -beta * 0.5 * (q[numint - 2] + q[numint - 1]) + q[numint - 1] + 0.5 * (coef_difu[numint - 2] + coef_difu[numint - 1]);
            inf[numint - 1] = -alfa * 0.5 * (q[numint - 2] + q[numint - 1]) - 0.5 * (coef_difu[numint - 1] + coef_difu[numint - 2]);
            supe[numint - 1] = 0;
            wind[numint - 1] = 0;

            // variables eutrofización
            if (Co.eutro_od > 0) // ACTIVADA
            {
                // Contaminant codes are fixed here: 2 for BOD, 3 for dissolved oxygen, and 4, 5
                // and 6 for organic nitrogen, ammonium and nitrate.
                int cnt_do = 2;           // DBO
                int cnt_od = 3;           // oxígeno disuelto
                int nsim = 1;

                // BOD and the nitrogen forms are solved before oxygen because the oxygen row reads
                // the freshly computed sol_int[2] and sol_int[5].
                Calculo_cont(nsim, cdc, trc, codelem, cnt_do, diag, supe, inf, wind, vol_inst, area_sec);

                if (Co.eutro_nitr > 0) // ACTIVADA -> nitrógeno, DBO y nitrificación ON
                {
                    // nitrógeno orgánico, amoniacal y nitratos
                    int cnt_norg = 4;
                    int cnt_nh4 = 5;
                    int cnt_no3 = 6;
                    Calculo_cont(nsim, cdc, trc, codelem, cnt_norg, diag, supe, inf, wind, vol_inst, area_sec);
                    Calculo_cont(nsim, cdc, trc, codelem, cnt_nh4, diag, supe, inf, wind, vol_inst, area_sec);
                    Calculo_cont(nsim, cdc, trc, codelem, cnt_no3, diag, supe, inf, wind, vol_inst, area_sec);
                }
                // calculo OD
                Calculo_cont(nsim, cdc, trc, codelem, cnt_od, diag, supe, inf, wind, vol_inst, area_sec);

                // iteración cambiar concentración OD
                double presion = 0.0;
                // Any sub-segment below 1.0 sets presion to 1000, which forces at least one extra
                // pass of the loop below.
                for (int i = 0; i < numint; i++)
                {
                    if (cdc.sol_int[cnt_od][i] < 1.0)
                    {
                        presion = 1000;
                    }
                }
                double[] anterior = new double[numint];
                for (int i = 0; i < numint; i++)
                {
                    anterior[i] = cdc.sol_int[cnt_od][i];
                }
                double media_ant = 0.0;
                double media_act = 0.0;

                // Extra passes use isim above 1, so decay and nitrification rates are scaled by
                // oxygen availability; the loop stops when the mean oxygen changes by 1.5 or less,
                // or after 50 passes.
                while (presion > 1.5 && nsim < 50)
                {
                    nsim++;
                    Calculo_cont(nsim, cdc, trc, codelem, cnt_do, diag, supe, inf, wind, vol_inst, area_sec);
                    if (Co.eutro_nitr > 0) // ACTIVADA -> nitrógeno, DBO y nitrificación ON
                    {
                        // nitrógeno orgánico, amoniacal y nitratos
                        int cnt_norg = 4;
                        int cnt_nh4 = 5;
                        int cnt_no3 = 6;
                        Calculo_cont(nsim, cdc, trc, codelem, cnt_norg, diag, supe, inf, wind, vol_inst, area_sec);
                        Calculo_cont(nsim, cdc, trc, codelem, cnt_nh4, diag, supe, inf, wind, vol_inst, area_sec);
                        Calculo_cont(nsim, cdc, trc, codelem, cnt_no3, diag, supe, inf, wind, vol_inst, area_sec);
                    }
                    Calculo_cont(nsim, cdc, trc, codelem, cnt_od, diag, supe, inf, wind, vol_inst, area_sec);
                    media_act = Media(cdc, cnt_od);
                    // media_ant starts at 0, so on the first pass presion equals the new mean
                    // itself: a mean of 0.8 stops the loop after that pass.
                    presion = Math.Abs(media_ant - media_act);
                    media_ant = Media(cdc, cnt_od);

                    for (int i = 0; i < numint; i++)
                    {
                        // Under-relaxation: each oxygen value is averaged with the previous pass
                        // and clipped at zero before the next pass reads it.
                        cdc.sol_int[cnt_od][i] = Math.Max((cdc.sol_int[cnt_od][i] + anterior[i]) / 2, 0);
                    }
                    for (int i = 0; i < numint; i++)
                    {
                        anterior[i] = cdc.sol_int[cnt_od][i];
                    }
                }
            }

            // resto de variables
            for (int i = 0; i < Co.cod_cont.Count(); i++)
            {
                int codc = Co.cod_cont[i];
                // Codes above 9 are solved once with isim 1 through the default branch of
                // Calculo_cont, using degradation and settling keyed by contaminant and element.
                if (codc > 9)
                {
                    Calculo_cont(1, cdc, trc, codelem, codc, diag, supe, inf, wind, vol_inst, area_sec);
                }
            }
            // Partial results are written only when both the global switch and the conduit's own
            // flag are on.
            if (Control.op_res_par == 1 && cdc.op_respar)
            {
                res_parc_cond_linea(cdc, codelem, trc.nom);
            }
            return 0;
        }

        /// <summary>
        /// calculo directo del incremento de velocidad en función del caudal
        /// </summary>
        private static double Manning(Conduc cdc, double q, out double u)
        {
            // coeficientes de hidráulica
            double a = cdc.coef_v;
            double b = cdc.exp_v;
            double c = cdc.coef_h;
            double d = cdc.exp_h;

            // calculo directo
            double area = 0.0;
            double area_versus_beta = 0.0;
            double radio_hidraul = 0.0;
            double caudal = 0.0;

            // calculo iterativo
            double x0 = 0.0001;
            double x1 = 50.0;
            double x2 = 0.0;

            // Bisection on depth between 0.0001 and 50 until the bracket is no wider than 0.001,
            // which takes 16 halvings.
            while (x1 - x0 > 0.001)
            {
                x2 = (x0 + x1) / 2;
                // Trapezoidal section with bottom width b and side slope d; the wetted perimeter
                // uses the slant length 2x√(1+d²).
                area = (b + d * x2) * x2;
                area_versus_beta = b + 2 * x2 * Math.Pow(1 + Math.Pow(d, 2), 0.5);
                radio_hidraul = area / area_versus_beta;
                // Manning's equation Q = A·R^(2/3)·√c / a, with a as roughness and c as bed slope;
                // a higher flow than the target means the depth is too large.
                caudal = (area * Math.Pow(radio_hidraul, 2.0 / 3.0) * Math.Pow(c, 0.5)) / a;

                if (caudal - q > 0)
                {
                    x1 = x2;
                }
                else
                {
                    x0 = x2;
                }
            }
            // A flow beyond the capacity at depth 50 drives the result towards the upper bound.
            u = q / area;
            return x2;
        }

        /// <summary>
        /// calculo de la media de los valores del contaminante en el tramo
        /// </summary>
        private static double Media(Conduc cdc, int codcont)
        {
            int numint = cdc.numint;
            double media = 0.0;
            for (int i = 0; i < numint; i++)
            {
                media += cdc.sol_int[codcont][i];
            }
            // Plain arithmetic mean over the sub-segments; numint 0 gives 0/0, which is NaN.
            media = media / Convert.ToDouble(numint);
            return media;
        }

        /// <summary>
        /// correcciones por temperatura y unidades en las k
        /// </summary>
        private static double Corr_k(int codc, int code)
        {
            // Temperature is read from the series for the element at every call; each rate
            // multiplies its base constant by this factor.
            double temp = series.DameDatoCalidadTemperatura(code, 50);
            // Theta-type correction tecta^(T−20) divided by und_k: at 20 degrees the factor is
            // just 1/und_k.
            return (1 / Control.und_k) * Math.Pow(Co.ctmt[codc].tecta, temp - 20);
        }

        /// <summary>
        /// construcción de la clave compuesta de dos códigos
        /// </summary>
        private static string llav(int codelem, int codres)
        {
            // Composite key "first_second": llav(12, 3) returns "12_3". Callers pass a contaminant
            // code first.
            return codelem.ToString() + "_" + codres.ToString();
        }

        /// <summary>
        /// calculo de la solución para sistemas triangulares tridiagonales (Thomas)
        /// </summary>
        private static void Thomas(int numint, double[] diag, double[] sup, double[] inf, double[] wind, out double[] sol)
        {
            double[] c = new double[numint];
            double[] d = new double[numint];
            sol = new double[numint];

            // Forward elimination without pivoting; every reduced diagonal diag[i] − c[i−1]·inf[i]
            // must be non-zero.
            c[0] = sup[0] / diag[0];
            d[0] = wind[0] / diag[0];

            // c[numint − 1] is never needed, because the last unknown is taken directly from d.
            for (int i = 1; i < numint - 1; i++)
            {
                c[i] = sup[i] / (diag[i] - c[i - 1] * inf[i]);
            }
            for (int i = 1; i < numint; i++)
            {
                d[i] = (wind[i] - d[i - 1] * inf[i]) / (diag[i] - (c[i - 1]) * inf[i]);
            }

            sol[numint - 1] = d[numint - 1];
            // Back substitution from the outlet towards the inlet.
            for (int i = numint - 2; i > -1; i--)
            {
                sol[i] = d[i] - c[i] * sol[i + 1];
            }
        }

        /// <summary>
        /// algoritmo de Thomas. Separado para resolver varias variables
        /// </summary>
        private static void Calculo_cont(int isim, Conduc cdc, Transfer trs, int codelem, int codcont, double[] diag_c, double[] sup_c, double[] infe_c, double[] wind_c, double[] incr_vol, double[] hi)
        {
            int numint = cdc.numint;
            int cod_acu = cdc.cod_acu;
            double incr_vol_mean = cdc.largo / cdc.numint;

            double[] diag = new double[numint];
            double[] supe = new double[numint];
            double[] infe = new double[numint];
            double[] wind = new double[numint];
            double[] sol = new double[numint];

            // The shared matrix is copied so that reaction and source terms added for one
            // contaminant do not carry over to the next.
            for (int i = 0; i < numint; i++)
            {
                diag[i] = diag_c[i];
                supe[i] = sup_c[i];
                infe[i] = infe_c[i];
                wind[i] = wind_c[i];
                sol[i] = 0;
            }

            double ic_q = (trs.qs - trs.qe) / cdc.largo; // incremento lineal del caudal en m3/dia

            // variables auxiliares
            string llave = llav(codcont, codelem);
            double[] lk1 = new double[numint];
            double[] lk2 = new double[numint];
            double[] lk3 = new double[numint];

            switch (codcont)
            {
                case 2: // DBO
                    double kolif = Co.k_d[codelem] * Corr_k(codcont, codelem);
                    double vscol = Co.vs_d[codelem] * (1 / Control.und_vs);  // m/dia
                    for (int ib = 0; ib < numint; ib++)
                    {
                        // On later passes decay is scaled by the oxygen factor DO / (DO + kd_1_2),
                        // which falls to 0 when oxygen is absent.
                        if (isim > 1)
                        {
                            lk1[ib] = kolif * (cdc.sol_int[3][ib] / (cdc.sol_int[3][ib] + Control.kd_1_2));
                        }
                        else
                        {
                            lk1[ib] = kolif;
                        }
                        // First-order decay adds rate × cell volume to the diagonal; settling adds
                        // vs × volume / depth only where the section value is positive.
                        diag[ib] = diag[ib] + lk1[ib] * incr_vol[ib];
                        if (hi[ib] > 0)
                        {
                            diag[ib] = diag[ib] + vscol * incr_vol[ib] / hi[ib];
                        }
                    }
                    break;
                case 3: // oxígeno disuelto
                    // Here k_a acts as the reaeration rate on the diagonal, while k_d, corrected
                    // with BOD's theta, gives the oxygen demand.
                    double kdbo = Co.k_a[codelem] * Corr_k(codcont, codelem);
                    double lkdo = Co.k_d[codelem] * Corr_k(2, codelem);
                    double incr_temp = series.DameDatoCalidadTemperatura(codelem, 50);
                    // Saturation oxygen from temperature: at 20 degrees 468 / 51.5 ≈ 9.09.
                    double incr_dbo = 468 / (31.5 + incr_temp);
                    for (int ib = 0; ib < numint; ib++)
                    {
                        lk1[ib] = lkdo;
                        if (isim > 1)
                        {
                            lk1[ib] = lkdo * (cdc.sol_int[3][ib] / (cdc.sol_int[3][ib] + Control.kd_1_2));
                        }
                        diag[ib] = diag[ib] + kdbo * incr_vol[ib];
                        // Reaeration pushes oxygen towards saturation; BOD oxidation, using this
                        // step's BOD profile, removes oxygen through the right-hand side.
                        wind[ib] = wind[ib] + incr_dbo * kdbo * incr_vol[ib];
                        wind[ib] = wind[ib] - lk1[ib] * incr_vol[ib] * cdc.sol_int[2][ib];
                    }
                    // Nitrification demand is applied only when eutro_nitr exceeds 1, taken from
                    // the ammonium profile times r_nh4_od.
                    if (Co.eutro_nitr > 1) // NITRIFICACIÓ ACTIVA
                    {
                        double knit = Co.k_nitr[codelem] * Corr_k(4, codelem);
                        for (int ib = 0; ib < numint; ib++)
                        {
                            lk2[ib] = knit;
                            if (isim > 1)
                            {
                                lk2[ib] = knit * (cdc.sol_int[3][ib] / (cdc.sol_int[3][ib] + Control.knh4_1_2));
                            }
                            wind[ib] = wind[ib] - lk2[ib] * incr_vol[ib] * cdc.sol_int[5][ib] * Control.r_nh4_od;
                        }
                    }
                    break;

                case 4: // nitrógeno orgánico
                    double knorg = Co.k_norg[codelem] * Corr_k(codcont, codelem);
                    double vsnorg = Co.vs_norg[codelem] * (1 / Control.und_vs);
                    for (int i = 0; i < numint; i++)
                    {
                        // Organic nitrogen only decays and settles; the decayed amount reappears
                        // as a source for ammonium in case 5.
                        diag[i] = diag[i] + knorg * incr_vol[i];
                        if (hi[i] > 0)
                        {
                            diag[i] = diag[i] + vsnorg * incr_vol[i] / hi[i];
                        }
                    }
                    break;

                case 5: // nitrógeno amoniacal
                    double knh4 = Co.k_nitr[codelem] * Corr_k(codcont, codelem);
                    double korg = Co.k_norg[codelem] * Corr_k(4, codelem);
                    for (int i = 0; i < numint; i++)
                    {
                        lk1[i] = knh4;
                        if (isim > 1)
                        {
                            // Ammonium loss is limited by oxygen through knh4_1_2 on later passes.
                            lk1[i] = lk1[i] * (cdc.sol_int[3][i] / (cdc.sol_int[3][i] + Control.knh4_1_2));
                        }
                        diag[i] = diag[i] + lk1[i] * incr_vol[i];
                        // The organic nitrogen source uses sol_int[4], so case 4 must already have
                        // run in this pass.
                        wind[i] = wind[i] + korg * cdc.sol_int[4][i] * incr_vol[i];
                    }
                    break;

                case 6: // nitratos
                    double kdesnitr = Co.k_desnitr[codelem] * Corr_k(codcont, codelem);
                    double kdesnitr2 = Co.k_nitr[codelem] * Corr_k(5, codelem);
                    for (int i = 0; i < numint; i++)
                    {
                        lk3[i] = kdesnitr;
                        if (isim > 1)
                        {
                            // Nitrate removal uses the inverse factor k / (DO + k), which grows as
                            // oxygen drops.
                            lk3[i] = lk3[i] * (Control.kno3_1_2 / (cdc.sol_int[3][i] + Control.kno3_1_2));
                        }
                        diag[i] = diag[i] + lk3[i] * incr_vol[i];
                        wind[i] = wind[i] + kdesnitr2 * cdc.sol_int[5][i] * incr_vol[i];
                    }
                    break;

                default:
                    // k_degr and v_sed are looked up by the "contaminant_element" key; a pair with no
                    // Q_Arb row (sheet never opened) takes that row's defaults, 0.
                    double deg = Co.k_degr.GetValueOrDefault(llave) * Corr_k(codcont, codelem);
                    for (int ib = 0; ib < numint; ib++)
                    {
                        diag[ib] = diag[ib] + deg * incr_vol[ib];
                        if (hi[ib] > 0)
                        {
                            diag[ib] = diag[ib] + Co.v_sed.GetValueOrDefault(llave) * (1 / Control.und_vs) * incr_vol[ib] / hi[ib];
                        }
                    }
                    break;
            }

            // fuentes difusas y aportes laterales
            for (int i = 0; i < numint; i++)
            {
                // The diffuse load per unit length is added to every cell, scaled by und_difu.
                double fuente_difusa = series.DameDatoCalidadContDifusa(codelem, codcont);
                wind[i] = wind[i] + incr_vol_mean * fuente_difusa / Control.und_difu;
                if (ic_q < 0)
                {
                    // A losing reach (flow falls downstream) adds the lateral outflow to the
                    // diagonal, so water leaves at the cell concentration.
                    diag[i] = diag[i] - ic_q * incr_vol_mean;
                }
                if (ic_q > 0)
                {
                    // A gaining reach brings inflow at the stored concentration for this
                    // contaminant and the conduit's aquifer.
                    double ic_c = Co.c_ini[llav(codcont, cod_acu)];
                    wind[i] = wind[i] + ic_q * incr_vol_mean * ic_c;
                }
            }
            // extremo izquierdo
            wind[0] = wind[0] + trs.Me[codcont];
            Thomas(numint, diag, supe, infe, wind, out sol);

            // concentración de respuesta
            trs.Ms[codcont] = Math.Max(sol[numint - 1] * trs.qs, 0);

            // concentraciones en cada subtramo
            for (int ib = 0; ib < numint; ib++)
            {
                // Negative solver results are clipped to zero before later contaminants or passes
                // read them.
                cdc.sol_int[codcont][ib] = Math.Max(0, sol[ib]);
            }
        }

        /// <summary>
        /// apertura del fichero de resrultados parciales de las conducciones
        /// </summary>
        public static int abre_res_par_cond(string nom_arch_par_c = "QS_Conduc.csv")
        {
            if (File.Exists(nom_arch_par_c))
            {
                // Any previous file is removed first, because File.OpenWrite would otherwise
                // overwrite in place and leave stale trailing bytes.
                File.Delete(nom_arch_par_c);
            }
            try
            {
                sw_cond = new StreamWriter(File.OpenWrite(nom_arch_par_c), System.Text.Encoding.UTF8);

                // cabecera del fichero
                string buffer = "tiempo;cod;nomelem;IncrX";
                // Header columns follow Co.ctmt.Keys while data rows follow Co.cod_cont, so both
                // must list the contaminants in the same order for columns to line up.
                foreach (int codc in Co.ctmt.Keys)
                {
                    buffer = buffer + ";" + Co.ctmt[codc].nom_cont;
                }
                sw_cond.WriteLine(buffer);
                return 0;
            }
            catch (IOException)
            {
                Control.eti_error = nom_arch_par_c;
                return 1004;
            }
        }

        public static int cierra_res_par_cond()
        {
            // Returns 0 either way, so it can be called even if the file was never opened.
            if (sw_cond == null) { return 0; }
            else
            {
                sw_cond.Close();
                return 0;
            }
        }

        /// <summary>
        /// escritura en el fichero de resultados parciales de las conducciones
        /// </summary>
        public static void res_parc_cond_linea(Conduc cdc, int codelem, string nomelem)
        {

            // One row per sub-segment; sw_cond must already be open.
            for (int i = 0; i < cdc.numint; i++)
            {
                // escribe fecha
                sw_cond.Write(Control.fecha);
                sw_cond.Write(";");
                // escribe codigo
                sw_cond.Write(codelem);
                sw_cond.Write(";");
                // escribe nombre
                sw_cond.Write(nomelem);
                sw_cond.Write(";");
                // escribe incremento de longitud
                double x = cdc.incre_x / 2 + cdc.incre_x * i;
                sw_cond.Write(string.Format(Cultura.culturaInfo, "{0:0.0000}", x));

                for (int j = 0; j < Co.num_cont; j++)
                {
                    int codc = Co.cod_cont[j];          // codigo del contaminate
                    sw_cond.Write(";");                 // escribe separador de campos
                    // Values are divided by the contaminant's und factor and formatted with
                    // Cultura.culturaInfo so the decimal separator does not depend on the machine.
                    sw_cond.Write((cdc.sol_int[codc][i] / Co.ctmt[codc].und).ToString(Cultura.culturaInfo));  // escribe resultado por tramo
                }
                sw_cond.WriteLine();
            }
            return;
        }
    }
}
