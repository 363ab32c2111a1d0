/*
 * Keeps one state indicator as a per-step value array V over the optimization horizon and passes
 * it to the restrictions that depend on it. The constructor collects the indicator's element rows
 * and builds one RO_IARestricciones per restriction row. inicia links the network and sizes the
 * buffers. nuevaOPT runs at the start of each optimization and sets any values that depend on
 * series. calcula is then called repeatedly and returns how much V changed since the last call, so
 * callers can detect equilibrium. actualiza hands V to every restriction. EstadoH sums reservoir
 * volumes or moving-averaged inflows, EstadoE sums weighted RO_PES_UTE scores, and EstadoD
 * delegates to RO_IndicadorDoble.
 */
using aqtOptimizador;

using aqtRedFlujo;

using aqtComunes;

using MiraRa.CSV;

using System;
using System.Collections.Generic;
using System.Linq;

namespace aqtIteradores.ReglasOperacion
{
    /// <summary>
    ///     Clase de indicadores (en desarrollo)
    /// </summary>
    public class RO_Indicador : Elemento
    {
        /// <summary>
        /// Datos colocados en IA_Indicador
        /// </summary>
        public XDIndicAlarma XD { get; set; }
        internal aqtDatos.CargaSeriesCSV misSeries { get; set; }
        /// <summary>
        /// Acceso a todos los elementos definidos para esta definición de indicador.
        /// </summary>
        public List<XD_IAElementos> XDElems { get; set; }

        /// <summary>
        /// Tipo de los element0os del indicador, se toma de los indicadores acumulados.
        /// </summary>
        public int tipoElementos
        {
            // Taken from the first element row only, so an indicator needs at least one element
            // row and is treated as having a single type.
            get { return (int)XDElems[0].TipoElemento; }
        }

        /// <summary>
        /// Número de pasos, de haberlo, sobre el que se realiza el cálculo.
        /// </summary>
        public int nPasosSuma
        {
            // For example, 3 accumulated months at 4 steps per month give a 12-step window; a
            // missing month count means one month.
            get { return (int)XDElems[0].MesesAcumula.GetValueOrDefault(1) * Fechas.pasosEnMes(); }
        }

        /// <summary>
        /// Acceso al primer valor del indicador doble.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public float V1(int i) { return this.IndicadorDoble.V1[i].GetValueOrDefault(); }

        /// <summary>
        /// Acceso al estado del indicador doble para la reserva inicial de cada año.
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public float EstadoD(int i) { return this.IndicadorDoble.EstadoFinal[i]; }

        /// <summary>
        /// Para máximo número de pasos con saltos se acumulan los valores.
        /// </summary>
        private float[] vPaso { get; set; }
        internal RO_IndicadorDoble IndicadorDoble { get; set; }

        /// <summary>
        /// Evolución de los estados.
        /// </summary>
        public List<RO_IARestricciones> misRestricciones { get; set; }
        /// <summary>
        /// Only one of these lists is created in inicia, and only for EstadoH, depending on whether
        /// the first element is a reservoir or an inflow.
        /// </summary>
        public List<aqtRedFlujo.rfEmbalse> datElemE;
        public List<aqtRedFlujo.rfAportacion> datElemA;
        public float[] V;
        /// <summary>
        /// Holds V from the previous calcula call so the change between calls can be measured.
        /// </summary>
        private float[] VAnterior;
        private List<RO_PES_UTE> misElemsPES;
        internal redflujo miRF { get; set; }
        internal int TamOptimizacion;

        /// <summary>
        ///     Constructor de indicadores.
        /// <para>Define el tamaño del indicador existirán en un escenario.</para>
        /// <para>Los indicadores dependen de variables cuando pude haber alguna incertidumbre,</para>
        /// <para>pero no dependen del escenario en el sentido de que todos aplican las mismas fórmulas</para>
        /// <para>a escenarios distintos.</para>
        /// </summary>
        public RO_Indicador(XDElemento elem, XDIndicAlarma e, aqtDatos.CargaSeriesCSV cargaSeries): base(elem)
        {
            XD = e;
            // The horizon length is fixed when the indicator is built, and every array below is
            // sized from it.
            TamOptimizacion = Fechas.opt_num_pasos;
            misSeries = cargaSeries;
            // When no restriction rows exist, misRestricciones stays null, and later methods check
            // for that before looping.
            XDElems = Listas.XDIAElementos.FindAll(o => o.CodIndicador == elem.CodElemento);
            List<XD_IARestricciones> aR = Listas.XDIARestricciones.FindAll(o => o.CodIndicador == elem.CodElemento);
            if (aR.Count > 0)
            {
                misRestricciones = new List<RO_IARestricciones>();
                foreach (var r in aR)
                {
                    RO_IARestricciones aRO = new RO_IARestricciones(r, this);
                    misRestricciones.Add(aRO);
                }
            }
        }

        /// <summary>
        ///     Iniciador para incluir conexión al modelo.
        /// </summary>
        /// <param name="aRF"></param>
        /// <param name="ai"></param>
        public void inicia(redflujo aRF, List<RO_Indicador> ai)
        {
            miRF = aRF;
            // The buffer holds a window of past values followed by a full horizon of new values,
            // with extra room so the shift in nuevaOPT never runs past the end.
            int nv = Math.Max(nPasosSuma, Fechas.opt_num_pasos_salto) + TamOptimizacion;
            vPaso = new float[nv + TamOptimizacion];
            V = new float[TamOptimizacion];
            VAnterior = new float[TamOptimizacion];
            for (int i = 0; i < TamOptimizacion; i++) VAnterior[i] = 0;

            if (XD.TipoCalculo == eIATipoIndicador.EstadoH)
            {
                eTipoSerieEnIndicAlarma m = XDElems[0].TipoElemento;
                if (m == eTipoSerieEnIndicAlarma.EmbEnReservas)
                    datElemE = new List<rfEmbalse>();
                else if (m == eTipoSerieEnIndicAlarma.Aportacion)
                    datElemA = new List<rfAportacion>();
                foreach (var E in XDElems)
                {
                    try
                    {
                        int nudoEmb;
                        switch (E.TipoElemento)
                        {
                            // Embalse
                            case eTipoSerieEnIndicAlarma.EmbEnReservas:
                                // A reservoir is found through the index of the node whose user
                                // code equals the element code, and then through the reservoir
                                // attached to that node.
                                nudoEmb = miRF.misNudos.FindIndex(x => x.nudoUser1 == E.CodElementoSuma);
                                rfEmbalse emb = miRF.misEmbalses.Find(x => x.miNudo == nudoEmb);
                                if (emb == null) throw new Exception();
                                datElemE.Add(emb);
                                break;
                            // Aportación
                            case eTipoSerieEnIndicAlarma.Aportacion:
                                rfAportacion apo = miRF.misApoSup.Find(x => x.CodElemento == E.CodElementoSuma);
                                if (apo == null) throw new Exception();
                                datElemA.Add(apo);
                                break;

                            // Acuífero
                            case eTipoSerieEnIndicAlarma.AcuiferoReservas:
                                break;

                            // Indicador
                            case eTipoSerieEnIndicAlarma.Indicador:
                                break;

                            case eTipoSerieEnIndicAlarma.SerieMensual:
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        // Any lookup failure is reported with the standard message 114 and the
                        // element code that caused it.
                        throw new Exception(Comm.msg(114) + " CodElemento:" + E.CodElementoSuma.ToString());
                    }
                }
            }
            else if (XD.TipoCalculo == eIATipoIndicador.EstadoE)
            {
                misElemsPES = new List<RO_PES_UTE>();
                foreach (var E in XDElems)
                {
                    RO_PES_UTE aPES = new RO_PES_UTE(E, miRF, this.TamOptimizacion, this.misSeries);
                    if (E.TipoElemento == eTipoSerieEnIndicAlarma.Indicador)
                    {
                        // Indicadores calculados en lazo anterior.
                        aPES.datElemInd = ai.FirstOrDefault(o => o.CodElemento == E.CodElementoSuma);
                    }
                    misElemsPES.Add(aPES);
                }
            }
            else if (XD.TipoCalculo == eIATipoIndicador.EstadoD)
            {
                // Inicializa.
                IndicadorDoble = new RO_IndicadorDoble(this);
            }

            if (misRestricciones != null)
            {
                foreach (var aR in misRestricciones)
                {
                    // Every restriction gets fresh coefficient arrays of horizon length here, so
                    // inicia must run before actualiza.
                    aR.coeficiente = new float[TamOptimizacion];
                    aR.coeficiente0 = new float[TamOptimizacion];
                }
            }
        }

        /// <summary>
        ///     Cálculo del valor del indicador en las optimizaciones.
        /// </summary>
        /// <param name="aOOK"></param>
        /// <returns>          Valor acumulado desde la llamada anterior a la actual. Para saber si se ha llegado al
        /// equilibrio          </returns>
        public float calcula(Ook aOOK)
        {
            float retorno = 0;
            // Under EstadoH only reservoir totals are recalculated on each call; an inflow-based V
            // set in nuevaOPT stays unchanged across the run.
            if (XD.TipoCalculo == eIATipoIndicador.EstadoH)
            {
                if (tipoElementos == (int)eTipoSerieEnIndicAlarma.EmbEnReservas)
                {
                    // Vuelve a calcular el valor del indicador desde cada elemento.
                    for (int i = 0; i < TamOptimizacion; i++)
                        V[i] = 0;
                    foreach (rfEmbalse aE in datElemE)
                    {
                        for (int i = 0; i < TamOptimizacion; i++)
                            V[i] += Convert.ToSingle(aE.get_volumen(i));
                    }
                }
            }
            else if (XD.TipoCalculo == eIATipoIndicador.EstadoE)
            {
                // Vuelve a calcular el valor del indicador desde cada elemento.
                for (int i = 0; i < TamOptimizacion; i++)
                    this.V[i] = 0;
                foreach (RO_PES_UTE aPES in misElemsPES)
                {
                    float[] valor = aPES.calcula();
                    for (int i = 0; i < TamOptimizacion; i++)
                        V[i] += valor[i];
                }
            }

            retorno = 0;
            if (XD.TipoCalculo == eIATipoIndicador.EstadoD)
            {
                // For EstadoD the change measure comes from RO_IndicadorDoble, and V takes its
                // first values, with null read as 0.
                retorno = IndicadorDoble.Calcula();
                for (int i = 0; i < TamOptimizacion; i++)
                    this.V[i] = IndicadorDoble.V0[i].GetValueOrDefault();
            }
            else
            {
                // Sum of absolute differences from the previous call: for example, V {5, 7}
                // against previous {4, 9} gives 1 + 2 = 3, and 0 means the indicator has stopped
                // changing.
                for (int i = 0; i < TamOptimizacion; i++)
                    retorno += Math.Abs(V[i] - VAnterior[i]);

                for (int i = 0; i < TamOptimizacion; i++)
                    VAnterior[i] = V[i];
            }

            return retorno;
        }

        /// <summary>
        ///     Reinicio de la simulación que requiere nueva optimización. 
        /// <para> Actualiza valores de cada indicador para la UD aµmbiente de la optimización.
        ///        Valores que se mantienen durantee una semana de optimizaciones.         </para>
        /// </summary>
        /// <para> Al decidir cambiar el operador de UP a UD, se paraban en UD en equilibrio, volvíendose a equilibrar
        /// en UP. OPT daba error porque falta corrección reserva inicio.  </para>
        /// <param name="aOOK"></param>
        public void nuevaOPT(Ook aOOK)
        {
            if (XD.TipoCalculo == eIATipoIndicador.EstadoH)
            {
                int nSika = TamOptimizacion;
                float[] Vp = new float[nSika];

                #region IndicAlarma

                // Estados alto, medio, bajo identificadores de alarma.

                if (tipoElementos == (int)eTipoSerieEnIndicAlarma.Aportacion)
                {
                    // Indicador de hidráulicidad.,
                    foreach (var a in datElemA)
                    {
                        // Busca la aportación
                        XDAportacion misDatos = Listas.XdAportaciones.FirstOrDefault(o => o.CodElemento == a.CodElemento);
                        // Each inflow's series for the horizon is added step by step, and the
                        // total is then converted from hm³ to m³/s.
                        float[] Q_paso = misSeries.Get_Serie(a.CodElemento, 202, nSika, misDatos.TipoDatoAportacion);
                        for (int i = 0; i < nSika; i++)
                        {
                            Vp[i] += Q_paso[i];
                        }
                    }

                    for (int i = 0; i < nSika; i++)
                        Vp[i] = Comm.Hm3_a_m3s(Vp[i]);

                    // el valor de opt_num_pasos_salto tiene que ser inferior a nPasosSuma
                    int n1 = Fechas.opt_num_pasos_salto;
                    // Desplaza valores
                    for (int i = 0; i < nPasosSuma; i++)
                        vPaso[i] = vPaso[i + n1];

                    // Se cambia la posicion de vPaso en cada periodo tendríamos que desplazar tooo opt_num_pasos
                    for (int i = 0; i < nSika; i++)
                        vPaso[i + nPasosSuma] = Vp[i];

                    // V[i] is the sum of the nPasosSuma buffer values ending at the current step,
                    // divided by nMedia. nMedia starts at the number of steps simulated so far
                    // (capped at the window) and grows by one per step. For example, with a window
                    // of 4, a jump of 1 and opt_i of 1, the first three steps divide by 2, 3 and
                    // 4, and later steps by 4.
                    int nMedia = Math.Min(nPasosSuma, Fechas.opt_i * n1);
                    for (int i = 0; i < nSika; i++)
                    {
                        V[i] = 0;
                        for (int j = 0; j < nPasosSuma; j++)
                        {
                            V[i] += vPaso[i + nPasosSuma - j];
                        }

                        if (nMedia < nPasosSuma)
                            nMedia++;
                        V[i] = V[i] / nMedia;
                    }
                }
                else if (tipoElementos == (int)eTipoSerieEnIndicAlarma.SerieMensual)
                {
                    // Indicador de hidráulicidad.,
                    for (int i = 0; i < nSika; i++)
                        V[i] = 0;
                    // Elements with no matching inflow record add nothing, so V is the sum of the
                    // series that do exist.
                    foreach (XD_IAElementos E in XDElems)
                    {
                        XDAportacion misDatos = Listas.XdAportaciones.FirstOrDefault(o => o.CodElemento == E.CodElementoSuma);
                        if (misDatos != null)
                        {
                            float[] Q_paso = misSeries.Get_Serie(E.CodElementoSuma, (int)eTipoSerieEnIndicAlarma.SerieMensual, nSika, misDatos.TipoDatoAportacion);
                            for (int i = 0; i < nSika; i++)
                                V[i] += Q_paso[i];
                        }
                        // SerieMensual no existe.
                    }
                }
                else if (tipoElementos == (int)eTipoSerieEnIndicAlarma.EmbEnReservas)
                {
                    //espera hasta que se hagan las optimizaciones
                }

                #endregion IndicAlarma
            }
            if (XD.TipoCalculo == eIATipoIndicador.EstadoE)
            {
                // Comenzar criterios. En general al principio no se hace nada, por eso necesitamos inicializar.
            }
            if (XD.TipoCalculo == eIATipoIndicador.EstadoD)
            {
                // The double indicator is reset first, and then each restriction's allocation
                // calculator carries its delivered volume into the new optimization.
                IndicadorDoble.NuevaOpt();
                if (this.misRestricciones != null)
                {
                    foreach (var a in this.misRestricciones)
                        a.CalculoAsignaciones.NuevaOpt();
                }
            }
        }

        /// <summary>
        ///     Calculo adicional no dependiente de elementos, ni de hipótesis. 
        /// <para> Calcular para cada escenario para cada opt (cambia las variables DE cada evolución).     </para>
        /// <para> Antes del cálculo del indicador.
        ///  <code>
        ///  Escenarios/hipótesis   Opt/simulación             Paso                 Optimización
        ///  </code>
        ///  </para>
        /// <para> El último parámetro corresponde al último paso de decisión. En UP es igual al tamaño de la
        ///        optimización.         </para>
        /// <para> Este cálculo se realiza obligatoriamente en oro. Desde indicador no está implementado.     </para>
        /// </summary>
        /// <param name="aD"></param>
        /// <param name="aRF"></param>
        /// <param name="miSim"></param>
        /// <param name="iter"></param>
        public int actualiza(aqtOptimizador.Datos aD, redflujo aRF, sim1cuenca miSim, int iter)
        {
            // Each restriction receives the current V array itself rather than a copy; the method
            // always returns 0.
            if (misRestricciones != null)
            {
                foreach (var a in misRestricciones)
                {
                    a.actualiza(aD, aRF, miSim, iter, V);
                }
            }
            return 0;
        }
    }
}
