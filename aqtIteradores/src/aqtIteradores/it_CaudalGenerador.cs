/*
 * Places a generator flow on a conduction once per year. Within months PeriodoMesInicio to
 * PeriodoMesFinal it picks a start step whose outflow reaches CaudalInductor and raises the
 * minimum flow to Caudal for NPasosQG steps through CorrigeCaudalMinimo. The constructor derives
 * the step count and the yearly bookkeeping. NuevaOpt runs per optimisation window, carrying over
 * a packet cut off by the window end and asking ProcedeCalculo whether the window touches the
 * period. Calcula picks Paso1Activar and Actualiza applies it. CumplidoAnnio, AnnioGeneradorActivo
 * and the flags Cumplido, IniciadoQGen and EnPeriodoCalculo carry state between these calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiraRa.CSV;
using aqtComunes;
using static Textos.TX;
using aqtOptimizador;
using aqtIteradores.Datos;
using static aqtComunes.Comm;
using static MiraRa.CSV.Listas;
using aqtRedFlujo;
using static System.Math;

namespace aqtIteradores
{
    class it_CaudalGenerador
    {
        private XD_Concuc_QGen XD { get; set; }
        /// <summary>
        /// Source of the per-step outflow that Calcula compares with CaudalInductor.
        /// </summary>
        private rfConduccion MiRf { get; set; }
        /// <summary>
        /// Receives the minimum-flow corrections made in Actualiza.
        /// </summary>
        private aqtConduccion MiCond { get; set; }
        /// <summary>
        /// Steps in one optimisation window: 1 outside the optimiser program, otherwise NumPOpt or
        /// 1.
        /// </summary>
        private int TamOpt { get; set; }
        //grupos
        private int NPasosQG { get; set; }
        /// <summary>
        /// El caudal del generador pasado a Hm3
        /// </summary>
        private decimal Caudal { get; set; }
        /// <summary>
        /// El caudal umbral para activar el caudal generador pasado a Hm3
        /// </summary>
        private decimal CaudalInductor { get; set; }
        #region Variables de inicio
        /// <summary>
        /// Esta propiedad me dice si puedo mover el periodo de caudal generador
        /// tras el punto de caudal generador anterior
        /// </summary>
        private bool TengoMargen { get; set; } = true;

        /// <summary>
        /// Esta propiedad me dice si el generador comienza al principio de la optimización
        /// </summary>
        private bool IniciadoQGen { get; set; } = false;

        /// <summary>
        /// Estoy en el paso tal de la optimización respecto del día en que empieza el QGenerador
        /// </summary>
        private int IniciadoQgenPasosTranscurridos { get; set; } = 0;

        /// <summary>
        /// Es el paso en el se activa el periodo del generador
        /// </summary>
        private int Paso1Activar { get; set; } = -1;
        #endregion
        internal it_CaudalGenerador(XD_Concuc_QGen xd, aqtConduccion c)
        {
            XD = xd;
            MiCond = c;
            MiRf = MiCond.miRF;

            // Calculo cuantos pasos dura en la simulación el generador
            int esc = (int)XdEscenario.Escala;
            if (XdEscenario.CodTiempo == 0)
                esc = 360 / esc;

            #region Planteamiento en el que tengo en cuenta el número real de pasos para durar Duracion
            // Integer division: e.g. Escala 12 with CodTiempo 0 gives esc = 360 / 12 = 30, so
            // Duracion 60 gives 2 steps, and any remainder is dropped.
            NPasosQG = XD.Duracion / esc;
            Caudal = xd.Valor;
            if (xd.Duracion < NPasosQG)
                Caudal = (Caudal * xd.Duracion) / NPasosQG;
            // This warning compares values still in m3/s; the conversion to Hm3 follows.
            if (Caudal < XD.CaudalInductor)
                miConsola.WriteLine($"{Error}: {QgenCaudalSimMenorCaudalInductor}. {ListaElementos.First(o => o.CodElemento == XD.CodElemento).NomElem}: {XD.CaudalInductor} > {Caudal}");
            Caudal = m3s_a_Hm3(Caudal);
            // From here on both flows are compared and applied in Hm3 per step.
            CaudalInductor = m3s_a_Hm3(XD.CaudalInductor);
            #endregion

            // PlazoInicia only needs XD and Fechas; TamOpt is set after it and is first used in
            // NuevaOpt.
            PlazoInicia();

            TamOpt = Comm.MiPrograma != ECodModelo.Optimizador ? 1 : XdEscenario.NumPOpt.GetValueOrDefault(1);
        }

        /// <summary>
        /// Actualiza los parámetros de cálculo cuando cambia de año
        /// </summary>
        internal void NuevaOpt()
        {
            #region Control cambios de optimización
            // Estaba en medio de un calculo y me han reiniciado el optimizador SOLO en la ultima opt. El cálculo actual se ha completado dentro de la opt vieja y me quedo con estos valores
            // hacer avance a la opt posterior.
            if (TamOpt > aqtOptimizador.Fechas.opt_num_pasos_salto)
            {
                // When the window is longer than the slide, a packet placed at a positive step
                // that runs past the slide point is reopened, because those steps are recomputed
                // in the new window.
                if ((IniciadoQGen || Cumplido) && Paso1Activar > 0 && Paso1Activar + NPasosQG > aqtOptimizador.Fechas.opt_num_pasos_salto)
                {
                    Cumplido = false;
                    CumplidoAnnio[AnnioGeneradorActivo] = false;
                    EnPeriodoCalculo = true;

                    // A start on or after the slide point kept nothing, so the packet is searched
                    // again. Otherwise the part before the slide counts as done; e.g. slide 12 and
                    // start 10 give 2 steps done, and the rest is applied from step 0.
                    if (Paso1Activar >= aqtOptimizador.Fechas.opt_num_pasos_salto)
                    {
                        IniciadoQGen = false;
                        Paso1Activar = -1;
                    }
                    else
                    {
                        IniciadoQGen = true;
                        IniciadoQgenPasosTranscurridos = aqtOptimizador.Fechas.opt_num_pasos_salto - Paso1Activar;
                        Paso1Activar = 0;
                    }
                }
            }
            #endregion

            // Compruebo si estamos en periodo de cumplimiento y si estamos en un cálculo nuevo
            int mes1 = Fechas.fecha_mes(0);
            // One day before the date of step TamOpt is the last day of the window, which gives
            // its end month and year.
            DateTime fecha = Fechas.Fecha_i(TamOpt).AddDays(-1);
            int mesf = fecha.Month;
            int annio1 = Fechas.fecha_annio(0);
            int annioF = fecha.Year;

            EnPeriodoCalculo = ProcedeCalculo(mes1, mesf, annio1, annioF);

            // Clears the re-apply range so Actualiza does not repeat the previous window's
            // correction on the new steps.
            RepiteCumplidoAnnio = false;
            PasoInicio = 0;
            PasoFinal = 0;
        }

        /// <summary>
        /// Calcula si es posible ajustar el caudal generador y lo guarda en la clase it_caudalgenerador
        /// </summary>
        /// <param name="iter">Número de iteración acumulado</param>
        internal void Calcula(int iter)
        {
            // Si IniciadoQGen me salgo, no tiene sentido calcular nada que no sea mover los paquetes que se me hayan quedado incompletos
            if (IniciadoQGen) { return; }

            // Si estas ya en el periodo y no has comprobado cumplimiento calculas
            if (EnPeriodoCalculo && !Cumplido)
            {
                // Runs only while the window is in the period and the packet is not yet placed; a
                // continuing packet returned earlier because Actualiza places it from step 0.
                decimal[] caudales = new decimal[TamOpt];
                Dictionary<int, decimal> pasosPosibles = new Dictionary<int, decimal>();
                for (int t = 0; t < TamOpt; t++)
                {
                    // Veo si estoy en rango del programa
                    if (PasoEnPeriodoCalculo(t))
                    {
                        // Steps outside the month period stay 0, so they add nothing to a
                        // candidate window's total.
                        caudales[t] = MiRf.get_Qsale(t);
                        if (caudales[t] >= CaudalInductor)
                        {
                            // Si la duración paso a paso es mayor o igual a la duración del QG corto y me salgo (si no sólo es el primero)
                            if (TamOpt <= NPasosQG)
                            {
                                // When the window is no longer than the packet, the first
                                // qualifying step is taken directly.
                                Paso1Activar = t; break;
                            }
                            else  // (TamOpt > NPasosQG)
                            {
                                pasosPosibles.Add(t, caudales[t]);
                            }
                        }
                    }
                    else
                    {
                        caudales[t] = 0;
                    }
                }

                if (TamOpt > NPasosQG && pasosPosibles.Any())
                {
                    Dictionary<int, decimal> lista2 = new Dictionary<int, decimal>();
                    int ind = 0;
                    decimal maxv = 0;
                    // Picks the candidate whose NPasosQG steps carry the most outflow; ties keep
                    // the earlier step. E.g. with 2 steps and outflows 5, 7, 2 from step 3,
                    // candidate 3 totals 12 and candidate 4 totals 9, so step 3 is chosen.
                    foreach (var cl in pasosPosibles.Keys)
                    {
                        int paso1 = cl;
                        // The sum window is cut at TamOpt, so a late candidate adds up fewer
                        // steps.
                        int iFinal = Min(TamOpt, paso1 + NPasosQG);
                        decimal total = 0;
                        if (paso1 > iFinal || paso1 < 0 || iFinal > caudales.Length)
                            miConsola.WriteLine("Error simulando Caudal Generador");
                        else
                            for (int i = paso1; i < iFinal; i++)
                                total += caudales[i];
                        lista2.Add(cl, total);
                        if (total > maxv)
                        {
                            maxv = total;
                            ind = cl;
                        }
                    }
                    // If every total is zero, ind stays 0 and step 0 is chosen.
                    Paso1Activar = ind;
                }

                // Calcula never resets Paso1Activar, so with no candidate it keeps its previous
                // value. With no margin left before the period ends, the packet is forced to start
                // NPasosQG steps before UltimoPasoQG, not before step 0; a start past the window
                // means none.
                if (!Cumplido && !TengoMargen && Paso1Activar < 0)
                {
                    Paso1Activar = Max(0, UltimoPasoQG - NPasosQG);
                    if (Paso1Activar >= TamOpt) Paso1Activar = -1;
                }
            }
        }

        /// <summary>
        /// Cuando una iteración si ha mejorado lo que se calculo en Calcula(iter), guardo escribo en csv y actualizo los datos.
        /// </summary>
        /// <param name="iter">Iteración con optimización</param>
        internal void Actualiza(int iter)
        {
            // After a placement in this window, each later call re-applies the same correction
            // over PasoInicio to PasoFinal until NuevaOpt clears the flag.
            if (RepiteCumplidoAnnio)
            {
                for (int iOpt = PasoInicio; iOpt < PasoFinal; iOpt++)
                    MiCond.CorrigeCaudalMinimo(iOpt, Caudal);
            }
            else if (CumplidoAnnio[AnnioGeneradorActivo]) { return; }
            else
            {
                int tam = 0;
                int ini = -1;
                bool actCumpl = false;
                
                // Si no he acabado el paquete en la optimización anterior veo cuanto me queda de QgenLargo por pasar desde el inicio
                if (IniciadoQGen)
                {
                    // A continuing packet resumes at step 0 with its remaining steps, cut at
                    // TamOpt; e.g. 5 steps with 2 done and TamOpt 12 give 3, and the packet is
                    // marked complete.
                    tam = Min(TamOpt, NPasosQG - IniciadoQgenPasosTranscurridos);
                    ini = 0;
                    // Aviso si no quedan pasos por aplicar
                    if (tam <= 0) miConsola.WriteLine("Error calculando caudal generador en continuación de optimización anterior.");
                    if (tam >= NPasosQG - IniciadoQgenPasosTranscurridos) { actCumpl = true; }
                }
                // Si es la primera vez que lo optimizo o ya lo he movido al principio de la opt
                else if (Paso1Activar >= 0)
                {
                    ini = Paso1Activar;
                    // A new packet runs from Paso1Activar for NPasosQG steps or to the window end.
                    // If it is cut short, IniciadoQGen makes Calcula skip, and the rest is applied
                    // from step 0 after the window slides.
                    tam = Min(NPasosQG, TamOpt - Paso1Activar);
                    // Si el tamaño del periodo quedara fuera del optimizador me salgo y aviso para ampliar más tarde el siguiente cálculo
                    if (TamOpt - Paso1Activar < NPasosQG)
                    {
                        IniciadoQGen = true;
                    }
                    else { actCumpl = true; }
                }
                // Si ha movido la ventana, escribo en el csv FechasCaudalGenerador_{XD.CodElemento}.csv
                if (ini >= 0)
                {
                    // Steps ini to ini + tam - 1 get Caudal as their minimum flow.
                    for (int iOpt = 0; iOpt < tam; iOpt++)
                        MiCond.CorrigeCaudalMinimo(iOpt + ini, Caudal);
                    // Logging covers only starts before the slide point, the steps kept when the
                    // window moves. Each placement appends one line with the date, optimisation,
                    // start step and iteration.
                    if (ini < Fechas.opt_num_pasos_salto && OpcionesEspeciales.CaudalGenerador)
                    {
                        StreamWriter sw3 = new StreamWriter($@"FechasCaudalGenerador_{XD.CodElemento}.csv", true);
                        sw3.WriteLine($"{Fechas.Fecha_i(ini).ToString("d")}; {Fechas.opt_i}; {ini};{iter} ");
                        sw3.Close();
                    }
                    // En caso de que el paquete quepa por completo no vuelvo a lanzar el cálculo ni a mover las ventanas de optimización
                    if (!actCumpl)
                    {
                        // For a partial packet, the applied steps add to the done count and the
                        // period stays open for the remainder.
                        IniciadoQgenPasosTranscurridos += tam;
                        Cumplido = false;
                        EnPeriodoCalculo = true;
                    }
                    else // (actCumpl)
                    {
                        IniciadoQgenPasosTranscurridos = 0;
                        Cumplido = true;
                        EnPeriodoCalculo = false;
                        // Marks the year done, so later calls in the same year skip it.
                        CumplidoAnnio[AnnioGeneradorActivo] = true;
                    }
                    // Records the applied range for re-application on later calls in this window.
                    RepiteCumplidoAnnio = true;
                    PasoInicio = ini;
                    PasoFinal = ini + tam;
                }
            }
        }
        #region Optativo para múltiples años o paquetes que inicien o acaben fuera de la optimización
        /// <summary>
        /// Estoy dentro de un periodo en el que el caudal generador debería activarse y todavía no se ha activado
        /// </summary>
        private bool EnPeriodoCalculo { get; set; } = false;

        /// <summary>
        /// Este paquete ya se ha activado
        /// </summary>
        private bool Cumplido { get; set; } = false;

        /// <summary>
        /// Esta propiedad me dice el paso en que está el mes que se está modificando del paquete. Por ejemplo, si el periodo es de 3 a 5 y la duracion de 60, este me da el paso que empieza en abril.
        /// </summary>
        private int UltimoPasoQG { get; set; }

        /// <summary>
        /// Esta propiedad me dice el desplazamiento en el calendario entre el mes de inicio y el de final en la funcion calcula, es muy importante tal y como optimizador lee los años y 
        /// la manera de deslizar la ventana de optimización.
        /// </summary>
        private int Delta { get; set; }

        /// <summary>
        /// En al función calcula me dice, usando desplazamiento el mes máximo de inicio de paquete para que quepa antes de que acabe el mes final del activador del paquete
        /// </summary>
        private int Bp { get; set; }

        /// <summary>
        /// Comprueba los meses del activador y calcula si pertenecen a un mismo año deslizado
        /// </summary>
        private void PlazoInicia()
        {
            /*desfase mínimo que debe de tener el mes de inicio respecto al mes final */
            Delta = 12 - XD.PeriodoMesInicio;

            /*mes final desfasado*/
            Bp = XD.PeriodoMesFinal + Delta;
            // Delta shifts months so the start month lands on 12, taken as 0, and Bp is the end
            // month on that shifted scale; e.g. months 10 to 3 give Delta 2 and Bp 5, and months 3
            // to 5 give Delta 9 and Bp 2.
            if (Bp >= 12) Bp -= 12;

            // When the period wraps the year end and the first month falls in its tail, the active
            // period began the year before; e.g. months 10 to 3 starting in February use the
            // previous year.
            CumplidoAnnio = new Dictionary<int, bool>();
            //asocio el año de inicio del periodo del caudal generador desde el principio de optimización
            if (XD.PeriodoMesFinal < XD.PeriodoMesInicio && Fechas.mes1 <= XD.PeriodoMesFinal)
            { AnnioGeneradorActivo = Fechas.fecha_annio1 - 1; }
            else { AnnioGeneradorActivo = Fechas.fecha_annio1; }

            CumplidoAnnio.Add(AnnioGeneradorActivo, false);
            // A period that does not wrap and has already ended by the first step is marked done
            // for its year.
            if (XD.PeriodoMesFinal < Fechas.fecha_mes(0) && XD.PeriodoMesInicio < XD.PeriodoMesFinal)
            {
                CumplidoAnnio[AnnioGeneradorActivo] = true;
            }
        }

        /// <summary>
        /// Comprueba si pasos posees pertenecen a los de la optimización en que debe entrar el caudal generador
        /// </summary>
        /// <param name="a">Mes del año 1 al 12</param>
        /// <param name="b">Mes del año 1 al 12</param>
        /// <param name="annio1">Año de inicio del plazo para asociar a los cumplido</param>
        /// <param name="annioF">Año de final del plazo para asociar a los cumplimiento</param>
        /// <returns>si procede el cálculo</returns>
        private bool ProcedeCalculo(int a, int b, int annio1, int annioF)
        {
            bool procede = false;

            //me aseguro de no tener margen hasta demostrar lo contrario
            TengoMargen = false;

            // Window start and end months are shifted by Delta. A wrapped window gets a negative
            // start, and an end of 12 or more moves both back a year. E.g. period 3 to 5 (Delta 9,
            // Bp 2) with window April to June gives 13 and 15, then 1 and 3; 1 lies in 0..2, so
            // the calculation proceeds.
            int m1 = a + Delta;
            int mF = b + Delta;

            if (m1 > mF)
            {
                m1 -= 12;
            }
            if (mF >= 12)
            {
                m1 -= 12;
                mF -= 12;
            }

            // Proceeds when the window starts inside the shifted period, or starts before its
            // shifted year and ends inside it.
            if ((m1 >= 0 && m1 <= Bp) || ((m1 < 0 && mF >= 0)))
            {
                procede = true;
                // En el cambio de año. Todavía no ha comenzado el QG y hay que añadirlo
                if (!CumplidoAnnio.ContainsKey(annio1))
                {
                    // A year seen for the first time opens a fresh packet. The ContainsKey checks
                    // matter because ActivaNuevoAnnioCalculo adds the year with Dictionary.Add,
                    // which throws on an existing key.
                    ActivaNuevoAnnioCalculo(annio1);
                }
                else
                {
                    // Esto es un efecto para que no siga el cálculo cuando ya se cumplio el periodo.
                    if (CumplidoAnnio[annio1])
                    {
                        // If the start year is already done, the calculation proceeds only when
                        // the window reaches into a later year, which is opened if new.
                        if (annioF > annio1)
                        {
                            if (!CumplidoAnnio.ContainsKey(annioF))
                            {
                                ActivaNuevoAnnioCalculo(annioF);
                            }
                            procede = true;
                        }
                        else procede = false;
                    }
                }
            }
            // Esto me dice si este paquete es de los que me pueden desplazar de una optimización a la siguiente en el momento que haya calculado el cumplimiento de este paquete. Para detectar igualmente paquetes fuera de los pasos de la optimización
            if (procede)
            {
                // A shifted end before Bp means the period goes on past the window, so a packet
                // can still be placed later.
                if (mF < Bp) TengoMargen = true;
                else
                {
                    // Si estamos en mensual y el programa acaba en mitad de las ventanas del paquete o mes de aplicación de QG
                    if (Fechas.TipoPaso == 1)
                    {
                        // u is the last day of the window and mf the period's end month in u's
                        // year. When mf lies within Duracion days of u, UltimoPasoQG is the step
                        // count from the window start to mf minus NPasosQG, at least 0.
                        DateTime u = Fechas.fecha_i.AddDays((TamOpt * Fechas.DiasPaso) - 1);
                        DateTime mf = new DateTime(u.Year, XD.PeriodoMesFinal, DateTime.DaysInMonth(u.Year, XD.PeriodoMesFinal));
                        if (mf <= u.AddDays(XD.Duracion))
                        {
                            TengoMargen = false;
                            int dif = (mf - Fechas.fecha_i).Days;
                            int nPaso = dif / (int)Fechas.DiasPaso;
                            UltimoPasoQG = Max(0, (nPaso - NPasosQG));
                        }
                        else { TengoMargen = true; }
                    }
                    else
                    {
                        // Year step just past the window, wrapped into the year.
                        int iniPasoAnnio = Fechas.paso_i_annio(0) + TamOpt;
                        if (iniPasoAnnio > Fechas.PasosEnAnnio) iniPasoAnnio -= Fechas.PasosEnAnnio;
                        int mesCG = XD.PeriodoMesFinal;
                        int finPasoCapActCG = mesCG * Fechas.pasosEnMes();
                        // e.g. 4 steps per month and end month 5 give step 20. A window starting
                        // at year step 10 with TamOpt 6 ends at 16, leaving 4. With NPasosQG 5
                        // there is no margin, and UltimoPasoQG becomes 20 - 10 = 10.
                        int margenPasosEnAnnio = finPasoCapActCG - iniPasoAnnio;
                        if (margenPasosEnAnnio > NPasosQG)
                            TengoMargen = true;
                        else
                        {
                            UltimoPasoQG = finPasoCapActCG - Fechas.paso_i_annio(0);
                        }
                    }
                }
            }
            return procede;
        }

        /// <summary>
        /// Cambio de año del optimizador, activa nuevos años de optimización y así no repite cumplimientos de años
        /// </summary>
        private void ActivaNuevoAnnioCalculo(int annio)
        {
            //cambio de año
            CumplidoAnnio.Add(annio, false);
            AnnioGeneradorActivo = annio;

            //reseteo parámetros
            EnPeriodoCalculo = true;
            // Resets every packet flag so the new year is searched from scratch; ProcedeCalculo
            // then re-evaluates the margin.
            Cumplido = false;
            TengoMargen = true;
            IniciadoQGen = false;
            Paso1Activar = -1;
        }

        /// <summary>
        /// Diccionario con los nombres de los años ya cumplidos 
        /// </summary>
        private Dictionary<int, bool> CumplidoAnnio { get; set; }
        /// <summary>
        /// Año que está dando satisfacción o debe darla en la optimización
        /// </summary>
        private int AnnioGeneradorActivo { get; set; }

        /// <summary>
        /// Comprueba si pasos posees pertenecen a los de la optimización en que debe entrar el caudal generador
        /// </summary>
        /// <param name="iOpt">Índice del paso de la optimización</param>
        /// <returns>si el paso está en el periodo del caudal generador</returns>
        private bool PasoEnPeriodoCalculo(int iOpt)
        {
            int m = Fechas.fecha_mes(iOpt);
            // Months are inclusive, and a period wrapping the year end is accepted on either side;
            // e.g. months 11 to 2 accept January and December but not June.
            if (m >= XD.PeriodoMesInicio && m <= XD.PeriodoMesFinal) return true;
            else if (XD.PeriodoMesInicio > XD.PeriodoMesFinal && (m <= XD.PeriodoMesFinal || m >= XD.PeriodoMesInicio)) return true;
            else return false;
        }

        /// <summary>
        /// Se ha vuelto a activar y he modificado el paquete otra vez, esto ocurre cuando un paquete comienza antes de que termine
        /// la optimización y no la había completado.
        /// </summary>
        private bool RepiteCumplidoAnnio { get; set; } = false;
        /// <summary>
        /// Paso inicial en que estaba al modificar el caudal
        /// </summary>
        private int PasoInicio { get; set; } = 0;
        /// <summary>
        /// Paso final en que estaba al modificar el caudal
        /// </summary>
        private int PasoFinal { get; set; } = 0;
        #endregion
    }
}
