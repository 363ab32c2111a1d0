/*
 * Models one gauging station. In each time step it splits an existing arc and adds parallel arcs,
 * whose costs reward flow up to a measured value and penalize flow beyond it. DefineRed or
 * AmpliaRedAportacion builds these arcs and records the first index. AsignaAforos and
 * CorrigeAportacion then set the bounds from the readings and the error margin. The readings are
 * kept per step so that get_Valor can return them.
 */
using System;
using GAT = MiraRa.CSV.seguimiento;

namespace aqtRedFlujo
{
    public class rfSeguimiento
    {
        private MiraRa.CSV.eTipoElemento TipoElemento
        {
            get;
            set;
        }

        internal int Arco1GrafOpt;

        internal int TamOpt;

        public GAT.SG_Elementos Elem
        {
            get;
            set;
        }

        private Ook miOOK
        {
            get;
            set;
        }
        private decimal Coef_inf;
        private decimal Coef_sup;

        public rfSeguimiento(GAT.SG_Elementos e, Ook o, int tamopt, MiraRa.CSV.eTipoElemento tipoElem)
        {
            this.Elem = e;
            this.miOOK = o;
            this.TamOpt = tamopt;
            this.TipoElemento = tipoElem;

            // Sets the band factors from the margin: a margin of 0.1 gives 0.9 and 1.1. A margin
            // of 1.5 gives 0 and 2.5, because the lower factor is held at zero or above.
            Coef_inf = Math.Max(0, 1 - Elem.MargenError);
            Coef_sup = Math.Max(1, 1 + Elem.MargenError);

            this.DatoAforo = new decimal?[tamopt];
        }
        /// <summary>
        /// Conversción de Ramal Salida de Superior en 3 para Anfente
        /// </summary>
        public int DefineRed(int arco0, int salto)
        {
            // Priority lowers both costs. Priority 2 gives Aqt = 100000 - 200 = 99800 and Aqi =
            // 60000 - 200 = 59800.
            int Aqt = KsRF.KAFO1 - KsRF.KAFO3 * this.Elem.Prioridad;             // Coste aforo teórico
            int Aqi = KsRF.KAFO2 - KsRF.KAFO3 * this.Elem.Prioridad;            // Coste aforo impuesto

            for (int iPaso = 0; iPaso < TamOpt; iPaso++)
            {
                int arcoNuevo = arco0 + iPaso * salto;
                int Ndest = miOOK.get_ifinNodo(arcoNuevo);

                // Splits the step's arc in two. The costs below sit on the returned part, and the
                // parallel arcs run from its origin node to the original end node.
                int arco1 = miOOK.divide2(arcoNuevo);
                if (iPaso == 0) this.Arco1GrafOpt = arco1;  //  este Arco1 para obtenerlo de Optimizador
                int Norg = miOOK.get_NodoOrigen(arco1);         //  Ahora en Arco Intermedio
                miOOK.ed_cost(arco1, -Aqt);							    //  Coste de aportación.

                // Each add with true, followed by an add with false, builds one arc from Norg to
                // Ndest. In creation order, the four priced arcs carry -Aqt, -Aqi, +Aqi and +Aqt,
                // so the solver fills the rewarded arcs before it uses the penalized ones.
                arco1 = miOOK.add(Norg, true);      // Arco2. Cota superior Aforo Superior
                miOOK.ed_cost(arco1, -Aqi);
                miOOK.add(Ndest, false);            // Ndest destino orginal para el nuevo arco

                arco1 = miOOK.add(Norg, true);      // Arco3. Cota Inferior para Aforo Inferior
                miOOK.ed_cost(arco1, Aqi);
                miOOK.add(Ndest, false);

                arco1 = miOOK.add(Norg, true);      // Arco4. Cota copensatoria.
                miOOK.ed_cost(arco1, Aqt);
                miOOK.add(Ndest, false);

                // This direct arc starts closed. AsignaAforos opens it only for steps that have no
                // reading.
                arco1 = miOOK.add(Norg, Ndest);      // Arco5. Translación a la salida
                miOOK.ed_max(arco1, 0m);
            }
            return this.Arco1GrafOpt;
        }
        public int AmpliaRedAportacion(int arco0)
        {
            // Here priority raises the cost, so priority 2 gives 100200. The stride between steps
            // is fixed at 2.
            int Aqt = KsRF.KAFO1 + KsRF.KAFO3 * this.Elem.Prioridad;             // Coste aforo teórico
            int iSalto = 2;    //  Recorrido por columnas
            for (int iPaso = 0; iPaso < TamOpt; iPaso++)
            {
                int arcoNuevo = arco0 + iPaso * iSalto;
                int Ndest = miOOK.get_ifinNodo(arcoNuevo);
                int arco1 = miOOK.divide2(arcoNuevo);
                if (iPaso == 0) this.Arco1GrafOpt = arco1;

                // The split arc earns Aqt per unit, and the parallel arc added below charges the
                // same amount.
                miOOK.ed_cost(arco1, -Aqt);             //  Cota Superior isperior impuesta, éneol n puedo pasar

                int Norg = miOOK.get_NodoOrigen(arcoNuevo);         //  Ahora en Arco Intermedio
                arco1 = miOOK.add(Norg, true);          //  Creación de nuevo arco para restricción:  Basado en éste incluir el siguiente
                miOOK.ed_cost(arco1, Aqt);
                miOOK.add(Ndest, false);
            }
            return this.Arco1GrafOpt;
        }

        public void AsignaAforos(decimal?[] v)
        {
            if (v != null)
            {
                for (int iPaso = 0; iPaso < TamOpt; iPaso++)
                {
                    // The offsets 0, 1, 3, 5 and 7 within the 8-arc stride of each step must match
                    // the order in which DefineRed creates the arcs.
                    int iarco = Arco1GrafOpt + iPaso * 8;   //  Salto a la hora de recorrer tramo aforado o no
                    if (v[iPaso] != null)
                    {
                        decimal opt0 = (decimal)v[iPaso];
                        // With a reading of 100 and a margin of 0.1, the bounds set are 90 on the
                        // first arc, 10 up to the reading on the second, 10 up to the upper margin
                        // on the fourth, no limit on the sixth and 0 on the eighth.
                        decimal opt1 = opt0 * Coef_inf;
                        decimal opt2 = opt0 * Coef_sup;
                        opt2 -= opt0;     //  Para restaurar este freno de margen en regeneración Aforos
                        opt0 -= opt1;   // Margen del Aforo Medición

                        miOOK.ed_max(iarco, opt1);          //  Menor cota aforo aforado
                        miOOK.ed_max(iarco + 1, opt0);      //  Mayor cota aforo aforado
                        miOOK.ed_max(iarco + 3, opt2);      // Desaforo de la mayor cota
                        miOOK.ed_max(iarco + 5, long.MaxValue - 1m);      // Desaforo de la menor cota

                        miOOK.ed_max(iarco + 7, 0m);
                    }
                    else
                    {
                        // Without a reading, every priced gauge arc is closed and only the arc at
                        // offset 7 is opened, so flow bypasses the gauge costs.
                        miOOK.ed_max(iarco, 0m);
                        miOOK.ed_max(iarco + 1, 0m);
                        miOOK.ed_max(iarco + 3, 0m);
                        miOOK.ed_max(iarco + 5, 0m);                //  Pasado como dato Aportación. sumidero de NO lo tengo
                        miOOK.ed_max(iarco + 7, long.MaxValue - 1m);      // Abre designación de media unidad no aforada -  Antiguo Salto 4                        
                    }

                    // The value is stored even when it is null, so get_Valor reports a missing
                    // reading as null.
                    DatoAforo[iPaso] = v[iPaso];
                }
            }
        }


        /// <summary>
        /// Rebuilds each step's contribution arc around its current upper bound. With a bound of
        /// 100 and a margin of 0.1, the lower bound becomes 90 and the value stored as the upper
        /// bound is 110 - 90 = 20.
        /// </summary>
        public void CorrigeAportacion(int codelemento, rfAportacion aportacion)    //  Cada arco 2 cotas        
        {
            for (int iPaso = 0; iPaso < TamOpt; iPaso++)
            {
                int iarco = aportacion.arco1grafOpt + iPaso;//  Salto a la hora de recorrer tramo aforado o no
                decimal opt0 = miOOK.get_max(iarco);
                decimal opt1 = opt0 * Coef_inf;
                decimal opt2 = opt0 * Coef_sup;
                opt2 -= opt1;

                miOOK.ed_min(iarco, opt1);          //  Menor cota aforo aforado
                miOOK.ed_max(iarco, opt2);      //  Mayor cota menos menor cota

                opt2 += opt1 - opt0;

                // The gauge arcs here step by 3 per time step, unlike the stride of 8 used in
                // AsignaAforos.
                iarco = this.Arco1GrafOpt + iPaso * 3;
                // - Antigua  0  Aforado.  Resultado incremento req. aportación, que es decisión, visible 
                miOOK.ed_max(iarco, opt0);

                // 2.0 - Antigua Salto 1. - Superior aforado coste alto
                miOOK.ed_max(iarco + 1, opt2);      //  Mayor cota menos menor cota                
            }

        }

        private decimal?[] DatoAforo
        {
            get;
            set;
        }

        /// <summary>
        /// Reservoir gauges hold no readings, so the call throws for them. For other types, a step
        /// with no reading, or one read before AsignaAforos runs, returns null.
        /// </summary>
        public decimal? get_Valor(int i2)
        {
            if (this.TipoElemento == MiraRa.CSV.eTipoElemento.embalse)
                throw new Exception("Error: Sin resultados de aforo para este tipo de elemento");
            else
                return DatoAforo[i2];
        }
    }
}
