/*
 * Turns one simulation run into output columns. Each result class's constructor claims column
 * numbers through the shared counter nCol, which is passed by ref. For each series it will
 * produce, it appends a quoted CSV title to RS.misTitulosCSV and a series descriptor to RS.ts.
 * Later, each object's Add_Datos, called with the running offset iPos0 by ref, copies every
 * period's values into RS.seriesTodas and RS.miBD, and each series takes a block of nFilas slots.
 * Blocks are laid down one after another, so the Add_Datos calls and the branches inside them must
 * follow the order in which columns were claimed, or titles and data fall out of step. Rs_risk
 * instead groups precomputed risk statistics by kind for reservoirs, rule indicators and
 * consumption nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using aqtIteradores;
using aqtRedFlujo;
using aqtComunes;
using MiraRa.CSV;
using Textos;
using aqtIteradores.ReglasOperacion;
using aqtIteradores.aqtSeguimiento;
using aqtOptimizador;

namespace aqtResultados.definiciones
{

    /// <summary>
    /// Reservoir results have up to seven series: end volume, inflow, supply outflow, evaporation,
    /// precipitation, filtration and spill. Each int field below holds the column claimed for its
    /// series in the constructor, or -1 when that series was not set up.
    /// </summary>
    public class rs_Embalse : rs_Elemento
    {
        public int vFin = -1; // TX.Volumen
        public int inflow = -1; // TX.Caudalentrada
        public int outSuministros = -1; // TX.Caudalsalida
        public int eva = -1; // TX.Evaporacion
        public int P = -1; // TX.Precipitacion
        public int filt = -1; // TX.filtracion
        public int outVertidos = -1; // TX.Vertido
        public int desplazamiento = 0; // se suma al código base 100 de los encabezados

        /// <summary>
        /// This is the reservoir's flow-network record, taken from the matching aqtEmbalse;
        /// Add_Datos reads every series from it period by period.
        /// </summary>
        rfEmbalse MisDatosRF;
        /// <summary>
        /// These are result-type codes, one per series, in the same order as the column fields;
        /// Add_Datos passes the first three from here and uses literal numbers equal to the last
        /// four (326 = [3], 328 = [4], 327 = [5], 325 = [6]).
        /// </summary>
        public string[] cTipoDat = new string[] { "322", "321", "324", "326", "328", "327", "325" };
        /// <summary>
        /// A flag is set per series slot when that slot's column is claimed; iPos advances only for
        /// claimed series, so slots fill from the front.
        /// </summary>
        bool[] SeEscribe1 = new bool[7];

        /// <summary>
        /// nCol is shared with every other result object and grows by one per claimed column;
        /// iOrden is a by-value copy, so the increments made here do not reach the caller.
        /// </summary>
        public rs_Embalse (int codElem,Resultados RS, Datos arf,ref int nCol, int iOrden) : base(codElem)
        {
            // n starts at the seven possible series and drops by one for each of evaporation,
            // precipitation, filtration and spill whose arc is absent. For example, a reservoir
            // with only an evaporation arc ends with n = 7 - 3 = 4.
            n = 7;
            if (SeEscribe != false)
            {
                // The reservoir is matched by element code; when none matches, the else branch
                // throws instead of leaving the object half built.
                aqtEmbalse em = arf.misEmbalses.FirstOrDefault(o => o.CodElemento == codElem);
                if (em != null)
                {
                    this.SeEscribe = true;
                    int iPos = 0;
                    MisDatosRF = em.RF;
                    string[] TitRes = { TX.Volumen, TX.Caudalentrada, TX.Caudalsalida, TX.Evaporacion, TX.Precipitacion, TX.filtracion, TX.Vertido };
                    // This local flag hides the inherited SeEscribe; it holds the user's choice
                    // for the current result type and defaults to true when OpcGrafTipo has no
                    // entry for that type.
                    bool SeEscribe = true;
                    eTipoResultado e = eTipoResultado.Embalse_Volumen;
                    SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                    if (SeEscribe || this.SeEscribe == true)
                    {
                        SeEscribe1[iPos] = true;
                        // Claims the next shared column; the CSV title and the ts descriptor that
                        // follow must be appended right after, since both are matched to columns
                        // by position.
                        vFin = nCol++;
                        RS.misTitulosCSV += $"\"Em_Vl_{nombre}\";";
                        RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[iPos++], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                    }
                    e = eTipoResultado.Embalse_EntradaSistema;
                    SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                    if (SeEscribe || this.SeEscribe == true)
                    {
                        SeEscribe1[iPos] = true;
                        inflow = nCol++;
                        RS.misTitulosCSV += $"\"Em_En_{nombre}\";";
                        RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[iPos++], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                    }
                    e = eTipoResultado.Embalse_SalidaSuministro;
                    SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                    if (SeEscribe || this.SeEscribe == true)
                    {
                        SeEscribe1[iPos] = true;
                        outSuministros = nCol++;
                        RS.misTitulosCSV += $"\"Em_Sl_{nombre}\";";
                        RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[iPos++], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                    }
                    // The four optional series exist only when the network has the matching arc
                    // (arco1... > 0); spill also counts when only a maximum-spill arc is present.
                    if (MisDatosRF.arco1Evap > 0)
                    {
                        e = eTipoResultado.Embalse_Evaporaci;
                        SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                        if (SeEscribe || this.SeEscribe == true)
                        {
                            SeEscribe1[iPos] = true;
                            eva = nCol++;
                            RS.misTitulosCSV += $"\"Em_Ev_{nombre}\";";
                            RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[iPos++], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                        }
                    }
                    else
                        n--;
                    if (MisDatosRF.arco1P > 0)
                    {
                        e = eTipoResultado.Embalse_Precipitacion;
                        SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                        if (SeEscribe || this.SeEscribe == true)
                        {
                            SeEscribe1[iPos++] = true;
                            P = nCol++;
                            RS.misTitulosCSV += $"\"Em_Pr_{nombre}\";";
                            RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[4], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                        }
                    }
                    else
                        n--;
                    if (MisDatosRF.arco1Filtr > 0)
                    {
                        e = eTipoResultado.Embalse_Filtracion;
                        SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                        if (SeEscribe || this.SeEscribe == true)
                        {
                            SeEscribe1[iPos++] = true;
                            filt = nCol++;
                            RS.misTitulosCSV += $"\"Em_Fl_{nombre}\";";
                            RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[5], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                        }
                    }
                    else
                        n--;
                    if (MisDatosRF.arco1Vert > 0 || MisDatosRF.arco1QMaxVert > 0)
                    {
                        e = eTipoResultado.Embalse_SalidaVertido;
                        SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                        if (SeEscribe || this.SeEscribe == true)
                        {
                            SeEscribe1[iPos++] = true;
                            outVertidos = nCol++;
                            RS.misTitulosCSV += $"\"Em_Vr_{nombre}\";";
                            RS.ts.Add(new(iOrden++, TX.Embalse, this.nombre, TitRes[6], (int)eTipoElemento.Embalse, this.CodElemento, (int)e));
                        }
                    }
                    else
                        n--;
                }
                else
                {
                    throw new Exception($"Error no tengo red de flujo para embalse {codElem}.");
                }
            }
        }

        /// <summary>
        /// iPos0 is the running offset into RS.seriesTodas, shared by all result objects. Each
        /// series fills nDat slots and then moves the offset by nFilas, so every column occupies a
        /// fixed-size block. For example, with nFilas 120 and iPos0 starting at 0, volume fills
        /// from slot 0 and inflow starts at slot 120.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                // The element type, code and name are set once on the shared store, and every
                // tipoResultado/Add call below is recorded under them.
                RS.miBD.TipoElem(12);
                RS.miBD.CodElemento = this.CodElemento;
                RS.miBD.NomElem = this.nombre;

                if (vFin > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[0]);
                    // Escribo cada elemento - recuperamos y convertimos unidades
                    for (int i = 0; i < nDat; i++)
                    {
                        // Volume is stored as read in both stores, with no unit conversion.
                        decimal vV = MisDatosRF.get_volumen(i);
                        RS.seriesTodas[iPos0 + i] = vV;
                        RS.miBD.Add(vV, i);
                    }
                    iPos0 += nFilas;
                }
                if (inflow > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[1]);
                    for (int i = 0; i < nDat; i++)
                    {
                        // Flow series keep the raw value in seriesTodas but go through Hm3_a_m3s
                        // before reaching miBD, so the two stores hold different units for the
                        // same column.
                        decimal inf = MisDatosRF.get_Entrada(i);
                        RS.seriesTodas[iPos0 + i] = inf;
                        RS.miBD.Add(inf.Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
                if (outSuministros > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[2]);
                    for (int i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Suelta(i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
                if (eva > 0)
                {
                    RS.miBD.tipoResultado(326);
                    for (int i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_evaporacion(i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
                if (P > 0)
                {
                    RS.miBD.tipoResultado(328);
                    for (int i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_precipitacion(i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
                if (filt > 0)
                {
                    RS.miBD.tipoResultado(327);
                    for (int i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_filtracion(i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
                if (outVertidos > 0)
                {
                    RS.miBD.tipoResultado(325);
                    for (int i = 0; i < nDat; i++)
                    {
                        RS.seriesTodas[iPos0 + i] = MisDatosRF.get_vertido(i);
                        RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                    }
                    iPos0 += nFilas;
                }
            }
        }
    }
    /// <summary>
    /// Operating-rule indicator results: one volume column, or three for state-type indicators
    /// (volume A, volume B, state), followed by one column per restriction on the indicator.
    /// </summary>
    public class rs_ReglasOperacion : rs_Elemento
    {
        public int vol = -1;
        public List<int> coef;

        public RO_Indicador MisDat { get; set; }
        public string[] nomRes = new string[] { Comm.msg(84), Comm.msg(122) };
        public string[] cTipoDat = new string[] { "430", "431", "432", "433", "434" };
        int t = 100; // eTipoElemento.RO_Indicador;
        /// <summary>
        /// This stays null when the indicator has no restrictions, which is why Add_Datos checks
        /// for null before looping.
        /// </summary>
        internal List<rs_RO_Restricciones> Restricciones;

        public rs_ReglasOperacion(int codElem, Resultados RS, RO_Indicador aro, ref int nCol, int iOrden) : base(codElem)
        {
            n = 2;
            coef = new();
            bool SeEscribe = true;
            eTipoResultado e = eTipoResultado.RO_Volumen;
            SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
            if (SeEscribe || this.SeEscribe == true)
            {
                this.SeEscribe = true;
                vol = nCol++;
                MisDat = aro;
                // A state-type indicator takes two more columns with nCol++, so three adjacent
                // columns are reserved, titled A, B and state, and Add_Datos writes three blocks
                // in that order. For example, if nCol is 10 on entry, vol = 10 and nCol leaves as
                // 13.
                if (MisDat.XD.TipoCalculo == eIATipoIndicador.TipoEstado)
                {
                    RS.misTitulosCSV += $"\"RO_VlA_{nombre}\";";
                    RS.ts.Add(new(iOrden++, TX.Reglaoperacion, nombre, TX.Volumen1 + "(A)", t, CodElemento, (int)e));
                    coef.Add(nCol++);
                    RS.misTitulosCSV += $"\"RO_VlB_{nombre}\";";
                    RS.ts.Add(new(iOrden++, TX.Reglaoperacion, nombre, TX.Volumen1 + "(B)", t, CodElemento, (int)e));
                    coef.Add(nCol++);
                    RS.misTitulosCSV += $"\"RO_Es_{nombre}\";";
                    RS.ts.Add(new(iOrden++, TX.Reglaoperacion, nombre, TX.Estado, t, CodElemento, (int)e));
                }
                else
                {
                    RS.misTitulosCSV += $"\"RO_Vl_{nombre}\";";
                    RS.ts.Add(new(iOrden++, TX.Reglaoperacion, nombre, TX.Volumen1, t, CodElemento, (int)e));
                }
            }
            // Restrictions are built after the indicator's own columns, so their columns come
            // after the indicator's; they are built whether or not the indicator's own series was
            // selected.
            if (aro.misRestricciones?.Any() == true)
            {
                Restricciones = new();
                foreach (RO_IARestricciones? Restriccion in aro.misRestricciones)
                {
                    Restricciones.Add(new (Restriccion, RS, ref nCol, iOrden));
                    coef.Add(Restricciones.Last().Coef);
                }
            }
        }
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                RS.miBD.TipoElem(t);
                RS.miBD.CodElemento = this.CodElemento;
                RS.miBD.NomElem = this.nombre;
                if (vol > 0)
                {
                    RS.miBD.tipoResultado(cTipoDat[0]);
                    // Cod2Resultado tells the three blocks of a state indicator apart with the
                    // values 0, 1 and 2; it is reset to null afterwards so that later writes to
                    // miBD are not tagged with it.
                    if (MisDat.XD.TipoCalculo == eIATipoIndicador.TipoEstado)
                        RS.miBD.Cod2Resultado = 0;
                    for (int i = 0; i < nDat; i++)
                    {
                        // Indicator values are cast to decimal and stored unconverted in both
                        // stores.
                        decimal V = (decimal)MisDat.V[i];
                        RS.seriesTodas[iPos0 + i] = V;
                        RS.miBD.Add(V, i);
                    }
                    iPos0 += nFilas;
                    if (MisDat.XD.TipoCalculo == eIATipoIndicador.TipoEstado)
                    {
                        RS.miBD.Cod2Resultado = 1;
                        RS.miBD.tipoResultado(cTipoDat[2]);
                        for (int i = 0; i < nDat; i++)
                        {
                            decimal V = (decimal)MisDat.V1(i);
                            RS.seriesTodas[iPos0 + i] = V;
                            RS.miBD.Add(V, i);
                        }
                        iPos0 += nFilas;
                        RS.miBD.Cod2Resultado = 2;
                        RS.miBD.tipoResultado(cTipoDat[3]);
                        for (int i = 0; i < nDat; i++)
                        {
                            decimal V = (decimal)MisDat.EstadoD(i);
                            RS.seriesTodas[iPos0 + i] = V;
                            RS.miBD.Add(V, i);
                        }
                        iPos0 += nFilas;
                        RS.miBD.Cod2Resultado = null;
                    }
                }
                if (Restricciones != null && Restricciones.Any())
                {
                    // A single result type is set for all restrictions; their Add_Datos sets no
                    // type, code or name, so their values are recorded under this indicator's
                    // element settings.
                    RS.miBD.tipoResultado(cTipoDat[1]);
                    foreach (rs_RO_Restricciones rsRORestricciones in Restricciones)
                    {
                        rsRORestricciones.Add_Datos(RS, ref iPos0, nDat, nFilas);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Holds one result column for a single restriction of an operating rule; its element code
    /// comes from the restriction's XD.CodCorreccion.
    /// </summary>
    class rs_RO_Restricciones : rs_Elemento
    {
        private RO_IARestricciones MisDat { get; set; }
        internal int Coef = -1;

        public rs_RO_Restricciones(RO_IARestricciones Elem, Resultados RS, ref int nCol, int iOrden) :
            base(Elem.XD.CodCorreccion)
        {
            bool SeEscribe = true;
            eTipoResultado e = eTipoResultado.RO_Rrecciones;
            SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
            if (SeEscribe || this.SeEscribe == true)
            {
                MisDat = Elem;
                this.SeEscribe = true;
                Coef = nCol++;
                // A restriction that assigns portions is titled as an assignment, and any other as
                // a coefficient; Add_Datos makes the same split when it picks the values.
                if (MisDat.XD.Calculo == eIATipoCurva.AsignacionPorciones)
                {
                    RS.misTitulosCSV += $"\"RO_As_{nombre}\";";
                    // The descriptor receives iOrden both as its order and as an extra final
                    // argument; iOrden is a by-value copy, so the increment below stays local.
                    RS.ts.Add(new(iOrden, TX.Reglaoperacion, nombre, TX.asignacion, (int)eTipoElemento.RO_Restricciones, CodElemento, (int)e, iOrden));
                }
                else
                {
                    RS.misTitulosCSV += $"\"RO_Cr_{nombre}\";";
                    RS.ts.Add(new(iOrden, TX.Reglaoperacion, nombre, TX.Coeficiente, (int)eTipoElemento.RO_Restricciones, CodElemento, (int)e, iOrden));
                }
                iOrden++;
            }
        }

        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            // Writes only when a column was claimed; it relies on the calling indicator to have
            // set element tagging and result type on miBD.
            if (Coef > 0)
            {
                for (int i = 0; i < nDat; i++)
                {
                    // The coefficient is read first and replaced by AsignacionD(i) for
                    // portion-assignment restrictions; either value is stored without conversion.
                    decimal val = (decimal)MisDat.coeficiente[i];
                    if (MisDat.XD.Calculo == eIATipoCurva.AsignacionPorciones)
                    {
                        val = (decimal)MisDat.AsignacionD(i);
                    }
                    RS.seriesTodas[iPos0 + i] = val;
                    RS.miBD.Add(val, i);
                }
                iPos0 += nFilas;
            }
        }
    }
    /// <summary>
    /// Return-flow results take a single column, sum, which is -1 when no column was claimed.
    /// </summary>
    public class rs_Retorno : rs_Elemento
    {
        public int sum = -1;

        rfRetorno MisDatosRF;
        /// <summary>
        /// The OOK object shared by the flow network is passed to get_Valor for every period.
        /// </summary>
        Ook MiOok;
        int t = 90; // eTipoElemento.Retorno;
        public rs_Retorno(int codElem, Resultados RS, redflujo arf,ref int nCol, int iOrden) : base(codElem)
        {
            n = 1;
            if (SeEscribe != false)
            {
                MiOok = arf.OOK;
                // The return flow is fetched from the network at position iOrden - 1; when that
                // yields null, no column is claimed and sum stays -1.
                MisDatosRF = arf.get_retorno(iOrden - 1);
                if (MisDatosRF != null)
                {
                    bool SeEscribe = true;
                    eTipoResultado e = eTipoResultado.Retorno_RecurENO;
                    SeEscribe = RS.SeleccionResult.OpcGrafTipo.ContainsKey(e) ? RS.SeleccionResult.OpcGrafTipo[e] : true;
                    if (SeEscribe || this.SeEscribe == true)
                    {
                        this.SeEscribe = true;
                        sum = nCol++;
                        RS.misTitulosCSV += $"\"Rt_Rt_{nombre}\";";
                        RS.ts.Add(new(iOrden++, TX.retorno, nombre, TX.Retorno1, t, CodElemento, (int)e));
                    }
                }
            }
        }
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                RS.miBD.TipoElem(t);
                RS.miBD.tipoResultado("380");
                RS.miBD.CodElemento = this.CodElemento;
                RS.miBD.NomElem = this.nombre;
                // Escribo cada elemento - recuperamos y convertimos unidades
                for (int i = 0; i < nDat; i++)
                {
                    // The raw value goes to seriesTodas, and the Hm3_a_m3s-converted value goes to
                    // miBD.
                    RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Valor(i, MiOok);
                    RS.miBD.Add(RS.seriesTodas[iPos0 + i].Hm3_a_m3s(), i);
                }
                iPos0 += nFilas;
            }
        }
    }
    /// <summary>
    /// Holds one element's risk statistics, split by statistic code: 701 and 702 for reservoirs and
    /// rule indicators, 703 and 704 for consumption nodes. Each count property gives zero for a
    /// group that was never filled, so nValores is the total number of statistics held for the
    /// element.
    /// </summary>
    public class Rs_risk
    {
        public int miColumna;   // Columna donde debe escribir el resultado
        public int ColumnaLee;  // Columna donde se ha escrito la simulación
        private XDElemento XD { get; set; }
        public int CodElem { get => XD.CodElemento; }
        public string NomElem { get => XD.NomElem; }
        public eTipoElemento TipoElem { get => XD.CodTipoElem; }
        /// <summary>
        /// This is static, so one value is shared by every Rs_risk instance.
        /// </summary>
        internal static int NMesesTotal { get; set; }
        private List<RK_Estadisticas> RKEmbalseNivel { get; set; }
        private List<RK_Estadisticas> RKEmbalseProbab { get; set; }
        private List<RK_Estadisticas> RKDemandaFraccion { get; set; }
        private List<RK_Estadisticas> RKDemandaProbab { get; set; }
        public int e_nNR { get => RKEmbalseNivel != null ? RKEmbalseNivel.Count : 0; }
        public int e_npV { get => RKEmbalseProbab != null ? RKEmbalseProbab.Count : 0; }
        public int d_nNR { get => RKDemandaFraccion != null ? RKDemandaFraccion.Count : 0; }
        public int d_npD { get => RKDemandaProbab != null ? RKDemandaProbab.Count : 0; }
        /// <summary>
        /// Allocated only for consumption nodes, with one slot per time step
        /// (ResultadosRISK.rk_nPasosTiempo); it stays null for every other element type.
        /// </summary>
        internal decimal[] sumaDemanda;

        /// <summary>
        /// rk is filtered into the groups that fit the element type; a group is left null when rk
        /// has no entry with its code, and other element types keep all groups null. For example,
        /// for a reservoir whose rk holds two 701 entries and one 703 entry, e_nNR = 2 and e_npV =
        /// 0, and the 703 entry is ignored.
        /// </summary>
        public Rs_risk(XDElemento xd, List<RK_Estadisticas> rk=null)
        {
            XD = xd;
            if (XD.CodTipoElem == eTipoElemento.Embalse || XD.CodTipoElem == eTipoElemento.RO_Indicador)
            {
                if (rk.Any(o => o.TipoDato == 701))
                {
                    RKEmbalseNivel = rk.Where(o => o.TipoDato == 701).ToList();
                }
                if (rk.Any(o => o.TipoDato == 702))
                {
                    RKEmbalseProbab = rk.Where(o => o.TipoDato == 702).ToList();
                }
            } else if (XD.CodTipoElem == eTipoElemento.Nudo_Consumo1 ||
                       XD.CodTipoElem == eTipoElemento.Nudo_Consumo2 ||
                       XD.CodTipoElem == eTipoElemento.Nudo_ConsJerar)
            {
                if (rk.Any(o => o.TipoDato == 703))
                {
                    RKDemandaFraccion = rk.Where(o => o.TipoDato == 703).ToList();
                }
                if (rk.Any(o => o.TipoDato == 704))
                {
                    RKDemandaProbab = rk.Where(o => o.TipoDato == 704).ToList();
                }
                sumaDemanda=new decimal[ResultadosRISK.rk_nPasosTiempo];
            }
        }
        public int nValores() {
            return e_nNR + e_npV+d_nNR+d_npD;
        }
        /// <summary>
        /// t selects the group by statistic code and i indexes into it, and any other t returns -1.
        /// The decimal value is returned as float. Reading a group that was never filled, or an
        /// index past its end, throws from the list access.
        /// </summary>
        public float Val(int t, int i)  // i=Índice de elementos
        {
            decimal ret = -1m;
            if (t == 701)
            {
                ret = RKEmbalseNivel[i].Valor;
            } else if (t == 702)
            {
                ret = RKEmbalseProbab[i].Valor;
            } else if (t == 703) {
                ret = RKDemandaFraccion[i].Valor;
            } else if (t == 704)
            {
                ret = RKDemandaProbab[i].Valor;
            }
                return (float)ret;
        }
    }
    /// <summary>
    /// Gauge-tracking results for one gauge, taken period by period from Aforo.RedFlujo.
    /// </summary>
    class Rs_Seguimiento : rs_Elemento
    {
        /// <summary>
        /// Cau and Vol are column markers that stay 0 unless assigned elsewhere; Add_Datos writes
        /// only when either one is positive.
        /// </summary>
        public int Cau;
        public int Vol;
        /// <summary>
        /// These arrays are not filled here; cTipoDat needs at least one code before Add_Datos
        /// runs, since it reads cTipoDat[0].
        /// </summary>
        public string[] nomRes;
        public string[] cTipoDat;
        public string[] Abrev;

        public SG_ControlAforos.Aforo Aforo { get; set; }
        /// <summary>
        /// La serie tiene columna en la tabla de resultados y entra en los encabezados
        /// </summary>
        public bool RelacionNecesidad => Cau > 0 || Vol > 0;

        public Rs_Seguimiento(SG_ControlAforos.Aforo af, Resultados RS, ref int nCol, int iOrden) : base(af.CodElemento)
        {
            n = 1;
            Aforo = af;
            cTipoDat = new string[] { ((int)eTipoResultado.DatosAforo).ToString() };
            // The gauge takes one column: a volume for AforoVolumen, a flow for every other kind.
            if (af.TipoValor == eTipoValor.AforoVolumen) Vol = nCol++;
            else Cau = nCol++;
            RS.misTitulosCSV += "\"SG_" + nombre + "\";";
            RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, TX.SG_EditaSEG, nombre,
                af.TipoValor == eTipoValor.AforoVolumen ? TX.Volumen : TX.Caudal, 120, CodElemento, (int)eTipoResultado.DatosAforo, null));
        }
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (Cau > 0 || Vol > 0)
            {
                RS.miBD.TipoElem(120);
                RS.miBD.NomElem = XD.NomElem;
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.tipoResultado(cTipoDat[0]); // De momento uno solo
                // Escribo cada elemento - recuperamos
                for (int i = 0; i < nDat; i++)
                {
                    // A period with no value (null) is stored as -9999 in both stores; seriesTodas
                    // keeps the unconverted flow.
                    decimal? caudal = Aforo.RedFlujo.get_Valor(i);
                    RS.seriesTodas[iPos0 + i] = caudal??-9999;
                    // Conversion applies only when Cau marks a flow column and a value is present,
                    // so -9999 never goes through Hm3_a_m3s.
                    if (Cau>0 && caudal!=null)
                        caudal = caudal.Value.Hm3_a_m3s();
                    RS.miBD.Add(caudal ?? -9999, i);
                }
                iPos0 += nFilas;
            }
        }
    }
}
