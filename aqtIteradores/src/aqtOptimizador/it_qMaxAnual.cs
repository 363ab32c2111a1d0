/*
 * Enforces an annual volume limit on a conduction or on one intake of a demand. calcula converts
 * each optimized step's flow into volume and adds it to the volume already delivered earlier in
 * the current hydrological year. It sums per year and returns the excess over qMaxAnu times
 * coefRed. actualiza walks the same steps and caps the network flow at every step that would push
 * its year past the limit. nuevaOpt must run before each optimization to move volumes of steps
 * already passed into the record of earlier steps.
 */
using aqtRedFlujo;
using System;
using System.Linq;
using aqtDatos;
using aqtComunes;
using MiraRa.CSV;


namespace aqtOptimizador
{
    public class it_qMaxAnual
    {
        public int CodElemento;
        public int iConduccionRF;
        public int tipoElem, iToma; // iToma solo lo uso para demandas, 

        float qMaxAnu;
        float VolumenEntregado0;      // Volumen entregado antes de empezar el optimizador
        float[] VolumenEntregado; // Vector con el volumen anual que lleva de entrega (en orden) 
        float[] VolumenPasosOpt;  // Vector con el volumen entregado en cada paso considerado por el opt
        float[] VolumenPasosPrevios; // Vector con el volumen entregado (ya calculado en la aplic. via temporal)
                                  // para cada paso del año hidrologico
        int nAni;                 // Número de años implicados en la optimización (2 o más).
        int Annio0;               // Año hidrológico del primer paso optimizado (0, suele arrancar desde el inicio.
        int Paso0;                // Paso inicial del primero a considerar de las entregas 
                                  // anuales. Ejemplo: optimizamos enero 95, entonces tenemos que sumar 
                                  // los pasos de enero 94, feb 94...
        public bool cumple;
        /// <summary>
        /// Scales qMaxAnu: 1 keeps the full limit, while 0.5 would halve the volume allowed per
        /// year.
        /// </summary>
        public float coefRed;
        int AnnioHidroEnCurso; // 17-05-2020 necesario para iniciar nuevos annios hidrologicos, se usa en nuevaOpt

        public it_qMaxAnual(int i, int ce, float qMax, int tipo = 50, int itoma = -1)
        {
            tipoElem = tipo;
            iToma = itoma;
            iConduccionRF = i;
            CodElemento = ce;
            qMaxAnu = qMax;
            // With one step a single year slot is enough. Otherwise the whole years plus two cover
            // a partial year at each end; for example, 12 steps with 12 steps per year give 3
            // slots.
            if (Fechas.opt_num_pasos == 1) nAni = 1; else
            nAni = (Fechas.opt_num_pasos / Fechas.PasosEnAnnio) + 2;
            VolumenEntregado = new float[nAni];
            VolumenPasosOpt = new float[Fechas.opt_num_pasos];
            for (int w = 0; w < Fechas.opt_num_pasos; w++) VolumenPasosOpt[w] = 0F;
            VolumenPasosPrevios = new float[Fechas.PasosEnAnnio];
            for (int w = 0; w < Fechas.PasosEnAnnio; w++) VolumenPasosPrevios[w] = 0F;
            Annio0 = 0; // Suponer que siempre arranca desde el inicio de la opt
            coefRed = 1F;
            Paso0 = 0;
            AnnioHidroEnCurso = 0;
        }
        public void nuevaOpt()
        {
            // When the first step falls in a later hydrological year than the one recorded, the
            // earlier steps' volumes are cleared so the new year starts from zero.
            int anHdr = Fechas.Hid_Annio(0);
            // El segundo if se añade para que reinicialize los valores del nuevo año
            if (anHdr > AnnioHidroEnCurso)
            {
                for (int i = 0; i < Fechas.PasosEnAnnio; i++)
                {
                    VolumenPasosPrevios[i] = 0F;
                }
                AnnioHidroEnCurso = anHdr;
            }
            // ip is used as an index into the steps of the current year. The volumes optimized
            // last time for slots Paso0 to ip-1 are now treated as delivered and move into
            // VolumenPasosPrevios.
            int ip = Fechas.Hid_paso_i_annio();
            for (int i = Paso0; i < ip; i++)
                // Si ocurre que en la optimización hay que tomar volúmenes de años previos que ya
                // se han calculado es necesario cargar dichos volúmenes
                VolumenPasosPrevios[i] = VolumenPasosOpt[i - Paso0];
            // Example: with Paso0 = 2 and ip = 5, the previous run's first three step volumes fill
            // slots 2 to 4. VolumenEntregado0 then sums slots 0 to 4.
            Paso0 = ip;
            VolumenEntregado0 = 0F;
            for (int i = 0; i < Paso0; i++) VolumenEntregado0 +=
                VolumenPasosPrevios[i];
        }
        /// <summary>
        /// Para un elemento de conducción o demanda, calcula si el volumen anual
        /// entregado cumple el criterio de volumen máximo. Si no lo cumple se anota
        /// para su reasignación. Valores devueltos en:
        ///       it_qMaxAnual::cumple, it_qMaxAnual::VolumenPasosOpt 
        ///       y it_qMaxAnual::Volumen por meses que asciende a un serial anual.
        /// </summary>
        /// <param name="aRF">Donde se busca la conducción o demanda con el código de elemento
        /// guardado durante la inicialización</param>
        /// <returns>Returna la cantidad de agua que no se ha cumplido con los criterios
        /// del volumen máximo anual.</returns>
        public float calcula(aqtRedFlujo.redflujo aRF)
        {
            int i, a;
            aqtRedFlujo.Ook aOOK = aRF.OOK;
            float vol = 0F;
            float volco;

            // vol -> volumen que te falta o te sobra por trimestres
            if (tipoElem == (int)eTipoElemento.Conduccion)
            {
                aqtRedFlujo.rfConduccion c = aRF.get_Conduccion(iConduccionRF);
                for (i = 0; i < Fechas.opt_num_pasos; i++)
                {
                    // The volume of each step is the outgoing flow times the step length deltaT.
                    VolumenPasosOpt[i] = (float)c.get_Qsale(i) * aOOK.deltaT(i);
                }
            }
            else // es decir Demanda que no es lo mismo que conduccion
            {
                aqtRedFlujo.rfDemanda d = aRF.get_Demanda(iConduccionRF);
                for (i = 0; i < Fechas.opt_num_pasos; i++)
                {
                    // For a demand, only intake iToma is counted.
                    VolumenPasosOpt[i] = (float)d.get_sumToma(i, iToma, Fechas.opt_num_pasos) * aOOK.deltaT(i);
                }
            }
            // Year slot 0 starts from what was already delivered this year; later years start
            // empty.
            VolumenEntregado[0] = VolumenEntregado0;
            for (a = 1; a < nAni; a++) VolumenEntregado[a] = 0F;
            a = 0;
            int pAnu = Paso0;
            for (i = 0; i < Fechas.opt_num_pasos; i++)
            {
                VolumenEntregado[a] += VolumenPasosOpt[i];
                // pAnu tracks the position within the year starting at Paso0, and slot a advances
                // at each year boundary. With 12 steps per year and Paso0 = 10, steps 0 and 1 go
                // to slot 0 and step 2 starts slot 1.
                if (++pAnu == Fechas.PasosEnAnnio)
                {
                    pAnu = 0;
                    a++;
                }
            }
            // En lugar comprobar los trimestres hago tanto si es trimestral como si no.
            vol = 0.0F;
            cumple = true;
            // Every year slot is tested against the same reduced limit and the excess of all years
            // is summed, so the result is zero exactly when cumple is true.
            volco = qMaxAnu * coefRed;
            for (a = 0; a < nAni; a++)
            {
                if (VolumenEntregado[a] > volco)
                {
                    cumple = false;
                    vol += VolumenEntregado[a] - volco;
                }
            }
            return vol;
        }
        public void actualiza(aqtRedFlujo.redflujo aRF, Datos misDatos)
        {
            aqtRedFlujo.Ook aOOK = aRF.OOK;
            int pAnu = Paso0, i, a;
            float volt;
            float volco = qMaxAnu * coefRed;
            // i indexes optimized steps across all years, while pAnu restarts at 0 for each year
            // after the first, matching the grouping in calcula.
            for (a = 0, i = 0; a < nAni; a++)
            {
                volt = 0.0F;
                if (a == 0) volt = VolumenEntregado0;
                for (; pAnu < Fechas.PasosEnAnnio; pAnu++)
                {
                    if (i >= Fechas.opt_num_pasos) 
                        break;
                    // volt grows by the capped volume for a capped step, so each later step of the
                    // same year is capped to the remaining volume whenever it would exceed it.
                    if (volt + VolumenPasosOpt[i] > volco)
                    {
                        // el agua que entregas es la suficiente hasta el volumen máximo anual
                        // volco - volt
                        float caudFinal = Math.Max(0.0F, (volco - volt) / aOOK.deltaT(i));
                        if (tipoElem == (int)eTipoElemento.Conduccion)
                        {
                            aqtRedFlujo.rfConduccion c = aRF.get_Conduccion(iConduccionRF);
                            c.def_CaudalMaximo(i, caudFinal);
                        }
                        else
                        {
                            aqtIteradores.Datos.aqtToma toma = misDatos.misTomas.FirstOrDefault(o => o.CodElemento == CodElemento);
                            // When the intake limits its allocation, the cap never exceeds that
                            // intake's QMax for the step.
                            if (toma.XD.LimitaAsignacion)
                            {
                                float cam = toma.QMax[i];
                                caudFinal = Math.Min(caudFinal, cam);
                            }
                            aqtRedFlujo.rfDemanda d = aRF.get_Demanda(iConduccionRF);
                            d.def_DotacionToma(iToma, i, caudFinal);
                        }
                        volt += caudFinal * aOOK.deltaT(i);
                    }
                    else volt += VolumenPasosOpt[i];
                    i++;
                }
                // Stops once all optimized steps are used; otherwise the next year starts at its
                // first step.
                if (i >= Fechas.opt_num_pasos) break;
                pAnu = 0;
            }   
        }
        private bool ch(aqtIteradores.Datos.aqtToma o) { return o.CodElemento == CodElemento; }
    }
}
