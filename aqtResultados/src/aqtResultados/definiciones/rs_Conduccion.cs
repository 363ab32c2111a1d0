/*
 * Registers up to four output series for one conduit (outflow, seepage, minimum flow and
 * minimum-flow deficit), stores them, and derives how often and by how much the minimum flow was
 * missed. The constructor gives each defined series a result column, a CSV title and a chart
 * entry, always in that fixed order. Add_Datos must then be called with the same order and layout:
 * it copies each series into the shared seriesTodas array and the database, and counts step
 * failures per step of the year. ComprobacionesCaudalMinimo later reads the stored outflow and
 * minimum series back to set the step, monthly and volumetric totals. ValoresGarantia and
 * ValoresGarantiaTodos only format those totals, so they must run after it.
 */
using aqtIteradores.Datos;
using MiraRa.CSV;
using aqtRedFlujo;
using aqtOptimizador;
using Textos;
using static aqtComunes.Comm;
namespace aqtResultados.definiciones
{
    /// <summary>
    /// n starts at 4, one per possible series, and the constructor lowers it for each series the
    /// conduit does not define: by 1 without seepage and by 2 without a minimum flow.
    /// </summary>
    public class rs_Conduccion : rs_Elemento
    {


        /// <summary>
        /// Posición en array Resultados del tramo de salida
        /// </summary>
        public int qOut = -1;

        /// <summary>
        /// Posición en array Resultados del caudal filtrado
        /// </summary>
        public int qFilt = -1;

        /// <summary>
        /// Posición en array Resultados del caudal mínimo
        /// </summary>
        public int qMin = -1;

        /// <summary>
        /// Posición en array Resultados del caudal de déficit
        /// </summary>
        public int Def = -1;
        /// <summary>
        /// Posición en array Resultados de los caudales subterráneos (hacia el acuífero y vertido), -1 sin serie
        /// </summary>
        public int cAguaSubSub = -1;
        public int cAguaSubVert = -1;
        /// <summary>
        /// Datos
        /// </summary>
        public XDConduccion XdDat { get; set; }

        /// <summary>
        /// Tipos de datos de resultados
        /// </summary>
        public string[] cTipoDat = { "330", "341", "342", "343" };

        /// <summary>
        /// Nombre del tipo resultado general, para diferenciar entre conducciones y conducciones artificiales
        /// </summary>
       
        public int CodTipo = 50;

        /// <summary>
        /// Comprueba para cada tipo de resultado si debe ser escrito o no
        /// </summary>
        private bool[] SeEscribe1 = new bool[4];

        /// <summary>
        /// Flow-network element that Add_Datos reads the outflow, seepage and minimum-flow series
        /// from; it is set only when the conduit is found in the simulation data.
        /// </summary>
        private aqtRedFlujo.rfConduccion MisDatosRF;
        /// <summary>
        /// Failure counts indexed by step within the year, so failures in the same step of
        /// different years add up in the same slot.
        /// </summary>
        private int[] nFallosPaso;
        /// <summary>
        /// Sum of nFallosPaso, set by ComprobacionesCaudalMinimo and used as the numerator of the
        /// step reliability.
        /// </summary>
        private int nFallosPasoTotal;
        /// <summary>
        /// Monthly failure count and number of months that closed, which give the monthly
        /// reliability in ValoresGarantiaTodos.
        /// </summary>
        private int nfallosMesTotal;
        private int NMesesTotal;
        /// <summary>
        /// Longest failure runs as step and month counts, and below them the largest deficit summed
        /// over one run.
        /// </summary>
        private int nFallosConsecutivosPaso;
        private int nFallosConsecutivosMes;
        private decimal MxFalloConsecutivo;
        private decimal MxFalloConsecutivoMes;
        /// <summary>
        /// Fraction of the required minimum volume that was delivered, 1 when no minimum volume was
        /// required.
        /// </summary>
        private decimal GarantiaVolumen;


        /// <summary>
        /// Constructor con los datos del elemento conducción de la red de flujo y su salida en la misma, los resultados y los datos de la simulación
        /// </summary>
        /// <param name="codElem">codElemento en la red de flujo de los elementos tramo</param>
        /// <param name="RS">datos de resultados</param>
        /// <param name="arf">datos de simulación</param>
        public rs_Conduccion(int codElem, aqtOptimizador.Resultados RS, aqtOptimizador.Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            n = 4;
            qOut = -1; qFilt = -1; qMin = -1; Def = -1;
            // XdDat stays null when no conduit entry has this element code; the seepage and
            // minimum-flow blocks check for that, so such a conduit gets only the outflow column.
            XdDat = Listas.XdConducciones.FirstOrDefault(o => o.CodElemento == CodElemento);
            if (SeEscribe != false)
            {
                aqtIteradores.Datos.aqtConduccion miC = arf.misConducciones.FirstOrDefault(o => o.CodElemento == codElem);
                if (miC != null)
                {
                    // Because SeEscribe is set to true here, every `seLaJuegaCaudal || SeEscribe
                    // == true` test below passes and each defined series gets a column whatever
                    // the chart option says.
                    SeEscribe = true;
                    // j indexes both titulos and SeEscribe1, so 0 is outflow, 1 seepage, 2 minimum
                    // flow and 3 deficit.
                    int j = 0;
                    this.MisDatosRF = miC.miRF;
                    string[] titulos = { TX.Caudal, TX.filtracion, TX.Caudalminimo, TX.deficit };
                    // A result type with no entry in OpcGrafTipo counts as selected (true).
                    bool seLaJuegaCaudal = RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Caudaltramo) ? RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Caudaltramo]: true;
                    if (seLaJuegaCaudal || SeEscribe == true)
                    {
                        SeEscribe1[j] = true;
                        // nCol is shared by all elements, so each series takes the next free
                        // column and the caller sees the advanced value through ref.
                        qOut = nCol++;
                        RS.misTitulosCSV += "\"Tr_Ql_" + nombre + "\";";
                        RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Conduccion, nombre, titulos[j++], 50, CodElemento, (int)eTipoResultado.Caudaltramo, null));
                    }
                    if (XdDat is not null && (XdDat.DefFiltracion == true || XdDat.DefConexionAcuifero == true))
                    {
                        // CodTipo is 51 when seepage is defined and 52 when the conduit is only
                        // linked to an aquifer.
                        if (XdDat.DefFiltracion == true) CodTipo = 51;
                        else CodTipo = 52;
                        seLaJuegaCaudal = RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Caudalfiltrado) ? RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Caudalfiltrado] : true;
                        if (seLaJuegaCaudal || SeEscribe == true)
                        {
                            SeEscribe1[j] = true;
                            qFilt = nCol++;
                            RS.misTitulosCSV += "\"Tr_Fl_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Conduccion, nombre, titulos[j], 50, CodElemento, (int)eTipoResultado.Caudalfiltrado, null));
                        }
                    }
                    else { this.n--; }
                    // j advances here whether or not seepage exists, so the minimum-flow and
                    // deficit titles stay at slots 2 and 3.
                    j++;

                    if (XdDat is not null && XdDat.DefCaudalMinimo == true)
                    {
                        seLaJuegaCaudal = RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Caudalminimo) ? RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Caudalminimo] : true;
                        if (seLaJuegaCaudal || SeEscribe == true)
                        {
                            SeEscribe1[j] = true;
                            qMin = nCol++;
                            RS.misTitulosCSV += "\"Tr_Qm_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Conduccion, nombre, titulos[j++], 50, CodElemento, (int)eTipoResultado.Caudalminimo, null));
                        }
                        seLaJuegaCaudal = RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Deficitaportacion) ? RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Deficitaportacion] : true;
                        if (seLaJuegaCaudal || SeEscribe == true)
                        {
                            SeEscribe1[j] = true;
                            Def = nCol++;
                            RS.misTitulosCSV += "\"Tr_Df_" + nombre + "\";";
                            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.Conduccion, nombre, titulos[j++], 50, CodElemento, (int)eTipoResultado.Deficitaportacion, null));
                        }
                    }
                    else { this.n -= 2; }
                }
            }
            // Allocated even when nothing is written, so g_VerificaCaudalMinimo_paso always has an
            // array to index.
            nFallosPaso = new int[Fechas.PasosEnAnnio];
        }

        /// <summary>
        /// Añade a la base de datos dada los resultados de un objeto Conducción de los 4 posibles (salida, filtraciones a acuíferos, caudal mínimo ecológico y déficit de caudal mínimo)
        /// </summary>
        /// <param name="RS"> Resuiltados de optimizador</param>
        /// <param name="iPos0">Posición en el array de resultados del tramo de salida del río</param>
        /// <param name="nDat">número de datos de resultados a añadir</param>
        /// <param name="nFilas">Número de filas total en el array de resultados; separación en el array de los resultados en el tiempo</param>
        public void Add_Datos(aqtOptimizador.Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            // Series are written in the order their columns were handed out, and after each one
            // iPos0 moves by nFilas, so series k of this conduit starts at the caller's iPos0 plus
            // k times nFilas.
            if (SeEscribe == true)
            {
                //guarda los datos de salida del tramo

                RS.miBD.TipoElem(50);
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.NomElem = nombre;

                // qsale and qMinimo keep the step values for the checks below; a series that was
                // not written leaves its array at zeros.
                decimal[] qsale = new decimal[nDat];
                if (qOut > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[0]);
                    for (int j = 0; j < nDat; j++)
                    {
                        qsale[j] = MisDatosRF.get_Qsale(j);
                        RS.seriesTodas[iPos0 + j] = qsale[j];
                        // seriesTodas keeps the raw value, while the database gets it passed
                        // through Hm3_a_m3s.
                        RS.miBD.Add(qsale[j].Hm3_a_m3s(), j);
                    }
                    iPos0 += nFilas;
                }
                if (qFilt > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[1]);
                    // guarda los datos de filtración a acuífero
                    for (int j = 0; j < nDat; j++)
                    {
                        decimal filt = MisDatosRF.get_filtracion(j);
                        RS.seriesTodas[iPos0 + j] = filt;
                        RS.miBD.Add(filt.Hm3_a_m3s(), j);
                    }
                    iPos0 += nFilas;
                }
                decimal[] qMinimo = new decimal[nDat];
                if (qMin > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[2]);
                    // guarda los datos de caudal mínimo
                    for (int j = 0; j < nDat; j++)
                    {
                        qMinimo[j] = MisDatosRF.Get_CaudalMinimo(j);
                        RS.seriesTodas[iPos0 + j] = qMinimo[j];
                        RS.miBD.Add(qMinimo[j].Hm3_a_m3s(), j);
                        // Needs qsale[j] from the outflow loop, so the outflow block must run
                        // before this one.
                        g_VerificaCaudalMinimo_paso(j, qMinimo[j], qsale[j]);
                    }
                    iPos0 += nFilas;
                }
                if (Def > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[3]);
                    // guarda los datos de déficit del caudal mínimo
                    for (int j = 0; j < nDat; j++)
                    {
                        // Deficit is the shortfall below the minimum and never negative: minimum 5
                        // and outflow 3 give 2, while outflow 6 gives 0.
                        decimal diff = Math.Max(0, qMinimo[j] - qsale[j]);
                        RS.seriesTodas[iPos0 + j] = diff;
                        RS.miBD.Add(diff.Hm3_a_m3s(), j);
                    }
                    iPos0 += nFilas;
                }
            }
        }
        /// <summary>
        /// Failure tolerance taken from NivelFallo as a fraction of the minimum flow; a null
        /// NivelFallo gives 0, so any shortfall counts.
        /// </summary>
        private decimal MaxDef1
        {
            get { return (decimal)this.XdDat.NivelFallo.GetValueOrDefault(); }
        }
        /// <summary>
        /// factor mínimo usable tras restar el máximo valor de déficit
        /// </summary>
        private decimal MinSum1
        {
            // With NivelFallo 0.2 this is 0.8, so an outflow below 80% of the minimum is a
            // failure.
            get { return 1 - MaxDef1; }

        }

        /// <summary>
        /// Acceso a si existe o no valor mínimo
        /// </summary>
        private bool DefQmiN
        {
            // A null DefCaudalMinimo counts as no minimum flow, and both checks then do nothing.
            get { return XdDat.DefCaudalMinimo.GetValueOrDefault(); }
        }
        /// <summary>
        /// comprobaciones finales de calidad, para todos los pasos de cálculo
        /// </summary>
        /// <param name="rs">resultados</param>
        public void ComprobacionesCaudalMinimo(aqtOptimizador.Resultados rs)
        {
            if (DefQmiN)
            {
                try
                {
                    // Thrown when the outflow or minimum column was not assigned; the catch below
                    // prints the message and the totals keep their earlier values.
                    if (qMin < 0 || qOut < 0) throw new Exception($"{TX.Error}: {TX.sindatoscaudalminimo} {TX.en} {TX.tramorio}: {nombre}");
                    int nP = Fechas.NumeroPasosPeriodoEscrituraResultados;
                    int nFallosConsecutivos = 0;
                    decimal fallosConsecutivos = 0;
                    decimal fallosTotales = 0; decimal aportacionesTotales = 0;
                    bool hayFallo = false;
                    int nFallosConsecutivosTodos = 0;
                    decimal fallosConsecutivosTodos = 0;
                    int mAnt = Fechas.mes1; int nf_mes = 0;
                    int nFmesN_seguidos = 0;
                    decimal qMesActual = 0, differm = 0;

                    int sumaFallosPaso = 0;
                    foreach (var f in nFallosPaso)
                        sumaFallosPaso += f;
                    nFallosPasoTotal = sumaFallosPaso;
                    bool hayFalloMes = false;

                    decimal falloConsMesMax = 0; int nfCoMMx_nE = 0; decimal falloConsMesNf = 0;
                    decimal diffm_esc;

                    // Reads the stored outflow and minimum for each step from the results, checks
                    // the step, and adds it to the current month.
                    for (int iP = 0; iP < nP; iP++)
                    {
                        decimal qminimo = rs.SeriesTodasValor(this.qMin, iP);
                        decimal qPaso = rs.SeriesTodasValor(this.qOut, iP);
                        aportacionesTotales += qminimo;
                        decimal differ = Math.Max(0, qminimo - qPaso);
                        // A step fails when the shortfall exceeds MaxDef1 times the minimum:
                        // minimum 10, tolerance 0.2 and outflow 7 give a shortfall of 3, above 2,
                        // so it fails.
                        if (differ > qminimo * MaxDef1)
                        {
                            hayFallo = true;
                            fallosConsecutivos += differ;
                            nFallosConsecutivos++;
                        }
                        else
                        {
                            // A run ends at the first step without a failure or at the last step;
                            // its length and summed deficit are then compared with the largest run so far.
                            if (hayFallo)
                            {
                                if (fallosConsecutivos > fallosConsecutivosTodos) fallosConsecutivosTodos = fallosConsecutivos;
                                if (nFallosConsecutivos > nFallosConsecutivosTodos) nFallosConsecutivosTodos = nFallosConsecutivos;
                                nFallosConsecutivos = 0;
                                fallosConsecutivos = 0;
                                hayFallo = false;
                            }
                        }
                        fallosTotales += differ;
                        // Month number from 1 up, from the step's position in the year: with 12
                        // steps a year, 1 step per month, paso_1_Annio 9 and iP 4, (9+4)%12=1 and
                        // 1/1+1 gives month 2.
                        int nm_act = (Fechas.paso_1_Annio + iP) % Fechas.PasosEnAnnio / Fechas.pasosEnMes() + 1;
                        if (nm_act == mAnt)
                        {
                            differm += differ;
                            qMesActual += qminimo;
                        }
                        else
                        {
                            // A change of month closes the month held in differm and qMesActual;
                            // it fails when its summed shortfall exceeds MaxDef1 times its summed
                            // minimum.
                            NMesesTotal++;
                            diffm_esc = Math.Max(0, differm);
                            if (diffm_esc > qMesActual * MaxDef1)
                            {
                                nf_mes++; nFmesN_seguidos++;
                                falloConsMesNf += differm;
                                hayFalloMes = true;
                            }
                            else
                            {
                                if (hayFalloMes)
                                {
                                    if (nFmesN_seguidos > nfCoMMx_nE) nfCoMMx_nE = nFmesN_seguidos;
                                    if (falloConsMesNf > falloConsMesMax) falloConsMesMax = falloConsMesNf;
                                    falloConsMesNf = 0;
                                    nFmesN_seguidos = 0;
                                    hayFalloMes = false;
                                }
                            }
                            mAnt = nm_act;
                            differm = differ;
                            qMesActual = qminimo;
                        }
                    }
                    if (hayFallo)
                    {
                        if (fallosConsecutivos > fallosConsecutivosTodos) fallosConsecutivosTodos = fallosConsecutivos;
                        if (nFallosConsecutivos > nFallosConsecutivosTodos) nFallosConsecutivosTodos = nFallosConsecutivos;
                    }
                    if (nP > 0)
                    {
                        NMesesTotal++;
                        if (Math.Max(0, differm) > qMesActual * MaxDef1)
                        {
                            nf_mes++; nFmesN_seguidos++;
                            falloConsMesNf += differm;
                            hayFalloMes = true;
                        }
                        if (hayFalloMes)
                        {
                            if (nFmesN_seguidos > nfCoMMx_nE) nfCoMMx_nE = nFmesN_seguidos;
                            if (falloConsMesNf > falloConsMesMax) falloConsMesMax = falloConsMesNf;
                        }
                    }
                    nFallosConsecutivosPaso = nFallosConsecutivosTodos;
                    MxFalloConsecutivo = fallosConsecutivosTodos;
                    // Volumetric reliability is 1 minus total deficit over total minimum: a
                    // minimum of 100 with a deficit of 5 gives 0.95. A total minimum of 0.0001 or
                    // less gives 1, which avoids dividing by zero.
                    GarantiaVolumen = aportacionesTotales > .0001m ? 1m - fallosTotales / aportacionesTotales : 1m;
                    nfallosMesTotal = nf_mes;
                    MxFalloConsecutivoMes = falloConsMesMax;
                    nFallosConsecutivosMes = nfCoMMx_nE;
                }
                catch (Exception ex) { aqtComunes.miConsola.WriteLine(ex.Message.ToString()); }
            }
        }

        /// <summary>
        /// Counts a failure for step iP in its slot of the year when q is below min times MinSum1.
        /// It is called from Add_Datos with the step's minimum and outflow.
        /// </summary>
        public void g_VerificaCaudalMinimo_paso(int iP, decimal min, decimal q)
        {
            if (DefQmiN)
            {
                if (q < min * MinSum1)
                {
                    // Converts the step to its position in the year, and wraps it with the modulo
                    // when it runs past the year's length.
                    int i = Fechas.paso_i_annio(0) + iP;
                    if (!(i < nFallosPaso.Length)) i %= nFallosPaso.Length;
                    if (i < 0 || !(i < nFallosPaso.Length)) aqtComunes.miConsola.WriteLine($"Resultado para {Fechas.Fecha_i(iP)} ignorado");
                    else
                        nFallosPaso[i]++;
                }
            }
        }
        public string ValoresGarantia()
        {
            // Failure count in a 5-wide field and the reliability 1 minus failures over all steps
            // in a 9-wide field: 12 failures in 240 steps show as 95.0%.
            return $"{this.nFallosPasoTotal,5} {(1d - (float)this.nFallosPasoTotal / Fechas.Pasos_total).ToString("0.0%", Cultura.culturaInfo),9}"; ;
        }
        /// <summary>
        /// Builds the full report from the totals set by ComprobacionesCaudalMinimo, so it must run
        /// after that method.
        /// </summary>
        public string ValoresGarantiaTodos()
        {
            string tab = "    ";
            System.Text.StringBuilder SalidaTexto = new();
            SalidaTexto.Append($"{this.XD.NomElem}\n");
            SalidaTexto.Append($"{tab}{TX.GarantiaVolumetrica}: {this.GarantiaVolumen.ToString("0.0%", Cultura.culturaInfo)}\n");
            // The step-scale block is written only when a step lasts 15 days or less.
            if (Fechas.DiasPaso <= 15f)
            {
                SalidaTexto.Append($"{tab}{TX.EscalaSimulacion}:\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.Totalfallos}: {this.nFallosPasoTotal,5} ({TX.Garantia}:");
                SalidaTexto.Append($"{(1d - (float)this.nFallosPasoTotal / Fechas.Pasos_total).ToString("0.0%", Cultura.culturaInfo),9})\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.FallosConsecutivos}: {this.nFallosConsecutivosPaso}\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.MaxFalloConsecutivo}: {this.MxFalloConsecutivo.ToString("0.000")} {TX.hm3mes}\n");
            }
            // The monthly block is written only for runs longer than one year; its reliability is
            // 1 minus failed months over the months that closed.
            if (Fechas.numAnnios > 1)
            {
                SalidaTexto.Append($"{tab}{TX.Escalamensual}:\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.Totalfallos}: {this.nfallosMesTotal,5} ({TX.Garantia}:");
                SalidaTexto.Append($"{(1d - (float)this.nfallosMesTotal / (float)NMesesTotal).ToString("0.0%", Cultura.culturaInfo),9})\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.FallosConsecutivos}: {this.nFallosConsecutivosMes}\n");
                SalidaTexto.Append($"{tab}{tab} * {TX.MaxFalloConsecutivo}: {this.MxFalloConsecutivoMes.ToString("0.000")} {TX.hm3mes}\n");
            }
            SalidaTexto.Append($"\n");
            return SalidaTexto.ToString();
        }
    }
}
