/*
 * Computes alarm indicator series for each optimization window and grades them into states.
 * RO_IndicadorCalculos handles one group of elements: its constructor fixes the element type from
 * the first element and allocates buffers, NuevaOpt loads the series for a new window (accumulated
 * inflows or monthly mean flows), and Calcula adds reservoir volumes and returns V.
 * RO_IndicadorDoble owns two such calculators, groups 0 and 1. It reads their results and compares
 * each step with that month's thresholds to get one state per side and a combined state. NuevaOpt
 * must run before Calcula for every window, because the inflow types fill V only in NuevaOpt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using aqtOptimizador;
using Textos;
using aqtComunes;
using aqtRedFlujo;
using MiraRa.CSV;

namespace aqtIteradores.ReglasOperacion
{
    /// <summary>
    /// Hay dos clases para cálculos de estado de indicador
    /// Para un solo indicador, suma de embalses, o volumen embalsado, o CaudalAntrópico en C21
    /// Para doble indicador, que son una combinación de volúmenes de embalses y caudales antrópicos o en ríos reales
    /// </summary>
    internal class RO_IndicadorCalculos
    {
        /// <summary>
        /// Elems must not be empty, because Elementos[0] decides the type for the whole group. An
        /// element of any other type is only reported on the console and is then left out of every
        /// later calculation.
        /// </summary>
        internal RO_IndicadorCalculos(RO_Indicador i, List<XD_IAElementos> elems)
        {
            MiIndicador = i;
            // Calculador por separado
            Elementos = elems;
            TipoElementos = GetTipoElemento(Elementos[0].CodElementoSuma);
            int tam = MiIndicador.TamOptimizacion;
            V = new float[tam];
            switch (TipoElementos)
            {
                case eTipoElemento.Embalse:
                    EmbalsesRedflujo = new List<rfEmbalse>();
                    foreach (var elem in Elementos)
                    {
                        if (GetTipoElemento(elem.CodElementoSuma) != eTipoElemento.Embalse)
                            miConsola.WriteLine(TX.Error+ " " + TX.Indicadoralarma + NomElemento(MiIndicador.XD.CodIndicador) + ", " + NomElemento(elem.CodElementoSuma) + " " + TX.noesembalse);
                        else
                        {
                            // Reservoirs are matched through their node: first the index of the
                            // node whose nudoUser1 equals the element code, then the reservoir
                            // attached to that node index.
                            var nudoEmb = MiIndicador.miRF.misNudos.FindIndex(x => x.nudoUser1 == elem.CodElementoSuma);
                            var r = MiIndicador.miRF.misEmbalses.Find(x => x.miNudo == nudoEmb);
                            EmbalsesRedflujo.Add(r);
                        }
                    }
                    break;
                case eTipoElemento.Aportacion:
                    foreach(var elem in Elementos)
                    {
                        if (GetTipoElemento(elem.CodElementoSuma) != eTipoElemento.Aportacion)
                            miConsola.WriteLine(TX.Error + " " + TX.Indicadoralarma + NomElemento(MiIndicador.XD.CodIndicador) + ", " + NomElemento(elem.CodElementoSuma) + " " + TX.noesaportacion);
                        else
                        {
                        }
                    }
                    // vPaso holds nPasosSuma steps of history followed by the current window. With
                    // nPasosSuma 3, a jump of 1 and tam 12, j is 15 and vPaso gets 27 entries,
                    // which leaves room for the shift done in NuevaOpt.
                    int j = Math.Max(nPasosSuma, Fechas.opt_num_pasos_salto) + tam;
                    vPaso = new float[j + tam];
                    break;
                case eTipoElemento.IndicadorCaudalMedioMensualR:
                    // Only the monthly mean flow type needs the nullable per-step sum Vn; the
                    // other types work on V alone.
                    Vn = new float?[tam];
                    break;
                case eTipoElemento.IndicadorNuevoCaudalConAcuiferoR:
                    break;
            }
        }
        internal void NuevaOpt()
        {
            int tam = MiIndicador.TamOptimizacion;
            float[] Vhm3;
            switch (TipoElementos)
            {
                case eTipoElemento.Embalse:
                    
                    break;
                case eTipoElemento.Aportacion:
                    Vhm3 = new float[tam];
                    // Each inflow element's series over the window is added step by step into
                    // Vhm3. Codes missing from the inflow list are skipped, because the
                    // constructor already reported them.
                    foreach (var elem in Elementos)
                    {
                        var x = Listas.XdAportaciones.FirstOrDefault(o=>o.CodElemento==elem.CodElementoSuma);
                        if (x == null) continue; // Ya se avisó de que no existe
                        var vectorHm3Escalado = MiIndicador.misSeries.Get_Serie(elem.CodElementoSuma, 202, tam, x.TipoDatoAportacion);
                        for(int i=0;i<tam;i++) Vhm3[i] += vectorHm3Escalado[i];
                    }
                    // Unless the scale is NoAcumulaClimatico, the sums are converted from hm3 to
                    // m3/s here and averaged below. With NoAcumulaClimatico they stay in hm3 as
                    // plain sums.
                    if (MiIndicador.XD.EscalaCalculo != eIAEscalaCalculo.NoAcumulaClimatico)
                        for(int i=0; i<tam; i++) Vhm3[i] = Comm.Hm3_a_m3s(Vhm3[i]);
                    var nPasosSalto = Fechas.opt_num_pasos_salto;
                    // Moves the history forward by the jump between optimizations, so the first
                    // nPasosSuma slots hold the steps just before this window. It relies on vPaso
                    // still holding the previous run's values.
                    for (int i = 0; i < nPasosSuma; i++) vPaso[i] = vPaso[i+nPasosSalto];
                    for (int i = 0; i < tam; i++) vPaso[i+nPasosSuma] = Vhm3[i];
                    // On early runs the divisor grows by one per step before dividing, so averages
                    // use only the steps already filled. With nPasosSuma 3 and opt_i 0 it starts
                    // at 0, and steps 0, 1, 2 and later are divided by 1, 2, 3 and 3.
                    int divisor = Math.Min(nPasosSuma, Fechas.opt_i * nPasosSalto); // Al final no para de sumar, si se extalra 1 hm3 se calcula 10.000.000 al día, pasa de ir a una, así no se va hasta el infinito
                    for (int i = 0; i < tam; i++)
                    {
                        V[i] = 0;
                        // Sums vPaso from index i+1 to i+nPasosSuma, a window of nPasosSuma steps
                        // that ends at the current step i. With nPasosSuma 3 and i 0, it adds
                        // current step 0 and the two history values before it.
                        for (int j = 0; j < nPasosSuma; j++) V[i] += vPaso[i+nPasosSuma-j];
                        if (divisor < nPasosSuma) divisor++;
                        if (MiIndicador.XD.EscalaCalculo != eIAEscalaCalculo.NoAcumulaClimatico) // Voy /12 d y en el siguiente cálculo *12 d
                        {
                            V[i] = V[i] / divisor;
                        }
                    }
                    return;
                case eTipoElemento.IndicadorCaudalMedioMensualR:
                    for(int i = 0; i < tam; i++) { V[i] = 0; Vn[i] = null; } // para no arrastrar valores anteriores con falta de datos, puede haber sumandos con y sin fósil, y luego el signo - puede dar valores
                    // The first element found assigns Vn and later ones add to it. A missing
                    // element hits continue before primero is cleared, so it never counts as the
                    // first.
                    var primero = true;
                    foreach(var elem in Elementos)
                    {
                        var x = Listas.XdAportaciones.FirstOrDefault(o => o.CodElemento == elem.CodElementoSuma);
                        if (x == null) continue; // Ya se avisó de que no existe
                        var vectorHm3Escalado = MiIndicador.misSeries.Get_SerieNull(elem.CodElementoSuma, 104, tam, x.TipoDatoAportacion);
                        for (int i = 0; i < tam; i++)
                        {
                            // A null value sets V[i] to 0, dropping what earlier elements added at
                            // that step, and leaves Vn[i] as it is (null at the start of each
                            // window). If Vn[i] is still null, the lifted += keeps it null.
                            if (vectorHm3Escalado[i] == null) V[i] = 0.0f; else
                            {
                                if (primero)
                                {
                                    Vn[i] = (float?)vectorHm3Escalado[i]; // Vn in situ del indicador
                                } else
                                {
                                    Vn[i] += (float?)vectorHm3Escalado[i];
                                }
                                V[i] += (float)vectorHm3Escalado[i]; // Vector suma
                            }
                        }
                        primero = false; // No si es solo uno
                    }
                    return;
                case eTipoElemento.IndicadorNuevoCaudalConAcuiferoR:
                    return;
            }
        }
        /// <summary>
        /// No se usa para caudal dependiento de acuífero, este solo puede estar en dobles, y hace allí su cálculo
        /// </summary>
        /// <returns></returns>
        internal float[] Calcula()
        {
            int tam = MiIndicador.TamOptimizacion;
            switch (TipoElementos)
            {
                case eTipoElemento.Embalse:
                    // Reservoir indicators start from zero on every call and add each reservoir's
                    // volume at each step. The other types return V exactly as NuevaOpt left it.
                    for (int i = 0; i < tam; i++) { V[i] = 0; }
                    foreach (var embalseRF in EmbalsesRedflujo)
                    {
                        for (int i = 0; i < tam; i++) V[i] += Convert.ToSingle(embalseRF.get_volumen(i));//entra en hm3, usar nudos creados de 23, no los de embalse
                    }
                    break;
                case eTipoElemento.Aportacion:
                    break;
                case eTipoElemento.IndicadorCaudalMedioMensualR: // Está más arriba
                    break;
                case eTipoElemento.IndicadorNuevoCaudalConAcuiferoR:
                    break;
            }
            // Returns the V array itself, so callers read the same array that the next call
            // overwrites.
            return V;
        }
        #region// privadas
        eTipoElemento GetTipoElemento(int CodElemento)
        {
            // First throws when the code is not in ListaElementos, so every element code must be
            // listed there.
            return Listas.ListaElementos.First(o => o.CodElemento == CodElemento).CodTipoElem;
        }
        string NomElemento(int CodElemento)
        {
            return Listas.ListaElementos.First(o => o.CodElemento == CodElemento).NomElem;
        }
        /// <summary>
        /// Resto 1 porque hasta hoy (opt_i) se incluye, hoy - (nPasosSuma - 1)
        /// </summary>
        int nPasosSuma
        {
            // A null or non-positive MesesAcumula gives a window of one step, the current one
            // only.
            get { return Math.Max(1,Elementos[0].MesesAcumula??1);}
        }
        #endregion
        #region// propiedades
        private RO_Indicador MiIndicador { get; set; }
        List<XD_IAElementos> Elementos{ get; set; }
        internal eTipoElemento TipoElementos { get; set; }
        List<rfEmbalse> EmbalsesRedflujo { get; set; }
        float[] vPaso{ get; set; }
        internal float[] V{ get; set; }
        internal float?[] Vn { get; set; }
        #endregion
    }
    class RO_IndicadorDoble // Tiene que ser una clase aparte por tres vectores comparativos y por no calcular estado en cualquier caso
    {
        public float?[] V0;
        public float?[] V1;
        internal RO_IndicadorDoble(RO_Indicador i)
        {
            MiIndicador = i;
            // Group 0 feeds V0 and Estado0; group 1 feeds V1 and Estado1.
            Calculos0 = new RO_IndicadorCalculos(MiIndicador, Listas.XDIAElementos.Where(o => o.CodIndicador == CodIndicador && o.GrupoEnTipoMixto==0).ToList());
            Calculos1 = new RO_IndicadorCalculos(MiIndicador, Listas.XDIAElementos.Where(o => o.CodIndicador == CodIndicador && o.GrupoEnTipoMixto==1).ToList());// Segundo indicador (el simple)
            int tam = MiIndicador.TamOptimizacion;
            V0 = new float?[tam];
            V1 = new float?[tam];
            Estado0 = new int[tam];
            Estado1 = new int[tam];
            EstadoFinal = new int[tam];
            Estado0Anterior = new int[tam]; // No necesita push del estado final, con meter a 0 los valores no se envía nada, el lado del año pasado se lleva en el array Estado, aquí llevo yo la comparativa de años consecutivos
            Estado1Anterior = new int[tam];
            // LINQ OrderBy is stable, so the second OrderBy leaves the thresholds ordered by month
            // and, within each month, by ascending value. The state count below depends on that
            // ascending order.
            Umbrales0 = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == CodIndicador && o.TipoDato == eTipoValor.Umbral0_IndicadorDoble).OrderBy(o=>o.Valor).OrderBy(o=>o.Mes).ToList();
            Umbrales1 = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == CodIndicador && o.TipoDato == eTipoValor.Umbral1_IndicadorDoble).OrderBy(o => o.Valor).OrderBy(o => o.Mes).ToList(); ;
            // Group 0 has one more state than it has threshold classes. With two classes nEstados0
            // is 3, which is the multiplier used for the combined state.
            nEstados0 = Umbrales0.Select(o => o.Cod2TipoDato).Distinct().Count() + 1;
            nEstados1 = Umbrales1.Select(o => o.Cod2TipoDato).Distinct().Count();
            // En principio, cada estado es un color, pero es más sencillo que en el tachómetro el verde se pueda partir en dos sobre el límite de 100% y así tengo -1*0 y 1*0
            // Por temas matemáticos no debe haber un estado 0 para reglas de operación, cuando todos son cero no se envía nada, y lo mapearía con el 0 y confundiría con el 0 estado bueno de la regla en la que no hay problemas
            // Ejemplo con estado 0:
            // Si tengo dos estados de un lado y 3 del otro, y placeholder lado malo 4 y buenos 5, pondría -4* x, ah, pero si x sale 0, lo tomaré como estado bueno, necesito un 0* x, osea un x más, y da -4* x + x (en lugar de -5 * x)
        }
        internal void NuevaOpt()
        {
            Calculos0.NuevaOpt();
            Calculos1.NuevaOpt();
        }
        /// <summary>
        /// Devuelve el número de estados distintos con respecto al año anterior
        /// Si devuelve 0 no hay que enviar nada de nada
        /// </summary>
        /// <returns></returns>
        internal int Calcula()
        {
            int tam = MiIndicador.TamOptimizacion;
            Calculos0.Calcula();
            // For monthly mean flow, V0 points at that calculator's Vn array and keeps its nulls;
            // for other types V is copied into V0 step by step.
            if(Calculos0.TipoElementos== eTipoElemento.IndicadorCaudalMedioMensualR) V0 = Calculos0.Vn;
            else for (int i = 0; i < tam; i++) V0[i] = Calculos0.V[i];
            Calculos1.Calcula();
            if(Calculos1.TipoElementos== eTipoElemento.IndicadorCaudalMedioMensualR) V1 = Calculos1.Vn;
            else for (int i = 0; i < tam; i++) V1[i] = Calculos1.V[i];
            for(int i = 0; i < tam; i++)
            {
                int mes = Fechas.fecha_mes(i);
                int? mesDato = null;
                if (EscalaCalculo != eIAEscalaCalculo.NoAcumulaClimatico && EscalaCalculo != eIAEscalaCalculo.MesesAcumulado)
                {
                    // An empty threshold list makes First throw; the catch leaves mesDato null.
                    try
                    {
                        // Uses the first threshold month at or after the current month and wraps
                        // to the earliest month. With thresholds in months 3, 6 and 9, month 7
                        // uses 9 and month 11 uses 3.
                        var x = Umbrales0.FirstOrDefault(o => o.Mes >= mes); // Umbrales distintos para cada año, comparamos el volumen de ese año que se simula y los límites de ese año no puede ser que sean rangos distintos, la serie puede que solo presente valores en algunos meses
                        if (x == null) x = Umbrales0.First();
                        mesDato = x.Mes;
                    }
                    catch(Exception) // Con estado 0, no debería haber datos
                    {

                    }
                }
                int aux = 0;
                // The state is the number of that month's thresholds the value exceeds. With
                // thresholds 50, 100 and 150 and a value of 120, the loop stops at 150 and gives
                // 2. A null value stops the loop at once and gives state 0.
                foreach(var un in Umbrales0.Where(o=>o.Mes==mesDato))
                {
                    if (V0[i] == null || V0[i] <= (float)un.Valor) break;
                    aux++;
                }
                Estado0[i] = aux;
                aux = 0;
                foreach (var un in Umbrales1.Where(o => o.Mes == mesDato))
                {
                    if (V1[i] == null || V1[i] <= (float)un.Valor) break;
                    aux++;
                }
                Estado1[i] = aux;
            }
            for (int i = 0; i < tam; i++)
            {
                // With nEstados0 3, Estado0 2 and Estado1 1, the combined state is 2 + 3 + 1 = 6.
                // Each pair of side states maps to its own value, starting at 1.
                EstadoFinal[i] = Estado0[i] + Estado1[i] * nEstados0 + 1;
            }
            // Adds the signed differences from the previous states over all steps on both sides,
            // so a rise at one step can cancel a fall at another. The states are then kept for the
            // next call.
            int el = 0;
            for (int i = 0; i < tam; i++)
            {
                el+= Estado0[i] - Estado0Anterior[i];
                el+= Estado1[i] - Estado1Anterior[i];
                Estado0Anterior[i] = Estado0[i];
                Estado1Anterior[i] = Estado1[i];
            }
            return el;
        }
        #region// privadas
        /// <summary>
        /// Me interesa las desviaciones con respecto al año pasado, para puntaure la predicción de la medianía, en negativo, es decir más sequía de lo que dice la predicción
        /// </summary>
        int[] Estado0 { get; set; }
        int[] Estado1 { get; set; }
        public int[] EstadoFinal { get; set; }
        int[] Estado0Anterior { get; set; }
        int[] Estado1Anterior { get; set; }
        int CodIndicador { get { return MiIndicador.XD.CodIndicador; } }
        eIAEscalaCalculo EscalaCalculo { get { return MiIndicador.XD.EscalaCalculo; ; } }
        List<XDSeriesMensualMedio> Umbrales0, Umbrales1;
        int nEstados0, nEstados1;
        #endregion
        #region// propiedades
        private RO_Indicador MiIndicador { get; set; }
        private RO_IndicadorCalculos Calculos0 { get; set; }
        private RO_IndicadorCalculos Calculos1 { get; set; }
        #endregion
    }
}
