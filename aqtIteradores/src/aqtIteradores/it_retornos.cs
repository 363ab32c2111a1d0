/*
 * Computes, for one demand and every optimization time step, the water that its surface intakes
 * return to rivers and the water lost by seepage, from the supplies read out of the flow network
 * after a solve. The call order is fixed: inicia sizes the buffers once, nuevaOpt zeroes the
 * returns and seepage in the network before each optimization, calcula rebuilds the values from
 * the latest supplies and measures how far they moved from the previous pass, and actualiza writes
 * them back into the network. calcula and actualiza share retT and filtT, and the caller can check
 * cumple to see whether the returns have converged.
 */
using aqtComunes;
using aqtIteradores.Datos;
using aqtOptimizador;
using aqtRedFlujo;
using MiraRa.CSV;
using Textos;
using static aqtIteradores.Datos.aqtDemanda;
using static aqtIteradores.Datos.aqtToma;

namespace aqtIteradores
{
    /// <summary>
    /// Clase que calcula los retornos de cada demanda. Interviene en el método al que llama cada demanda en el optimizador: demandas_min_temporada_1().
    /// Retorno es la cantidad de agua de una demanda que no se ha consumido y que vuelve a un río por el que, en general, aguas abajo, la pueden reutilizar otras demandas.
    /// El retorno de una demanda está asignado por el usuario a otras demandas, generalmente en proporción certera y conocida o aproximada por el usuario.
    /// En cada caso pueden haber retornos subterráneos (filtraciones).
    /// El retorno de una demanda que corresponde a un río se incorpora mensualmente como un caudal en la secuencia del río. Este caudal no característico de retorno de una demanda se incorpora en el SIGA a través del parámetro Qal una vez finalizada la optimización, en el postproceso.
    /// Cuando el retorno es a una demanda, ésta no pone su retorno en un río, sino que el volumen de retorno queda registrado en la función de la demanda que pide un retorno (en la función demandas_min_temporada_1()). 
    /// Además de los retornos, un sistema puede contemplar la filtración como un retorno especial. La filtración es la cantidad de agua que vuelve al subsuelo. Se puede tratar como un retorno subterráneo.
    /// </summary>
    public class it_retornos
    {

        int miDem;
        int nPasos;
        /// <summary>
        /// The return arrays hold one block of nPasos values per surface return, so return r at
        /// step p sits at nPasos*r+p. ret0 keeps the previous pass so that calcula can measure the
        /// change, and the filtration arrays exist only when the demand has seepage elements.
        /// </summary>
        float[] ret0, retT, filt0, filtT;
        bool calculaFiltracion;
        aqtDemanda misDatDemanda ;
        float[] datosDemandaNeta;
        /// <summary>
        /// Set by calcula and reset by nuevaOpt.
        /// </summary>
        public bool cumple;

        /// <summary>
        /// Must run before the other methods, because it fixes the step count and the buffer sizes
        /// from the demand's numbers of returns and seepage elements.
        /// </summary>
        public void inicia(aqtOptimizador.Datos aDat, int iDem)
        {
            miDem = iDem;
            misDatDemanda = aDat.misDemandas[iDem];
            nPasos = Fechas.opt_num_pasos;
            int nElRet = misDatDemanda.nRetSup * nPasos; 
            ret0 = new float[nElRet];
            retT  = new float[nElRet];
            for (int i = 0; i < nElRet; i++) ret0[i] = 0;
            int nElFilt = misDatDemanda.nFilt * nPasos;
            if (nElFilt > 0)
            {
                calculaFiltracion = true;
                filt0 = new float[nElFilt];
                filtT = new float[nElFilt];
                for (int i = 0; i < nElFilt; i++)
                {
                    filt0[i] = 0;
                    filtT[i] = 0;
                }
            }
            else
            {
                calculaFiltracion = false;
            }
            if (misDatDemanda.DemandaNeta )
            {
                // When the demand has neither returns nor seepage, the net-demand option is
                // switched off on the shared demand data, so nuevaOpt never reads the
                // net-consumption series for it.
                if (calculaFiltracion || nElRet > 0) datosDemandaNeta =new float[nPasos]; else misDatDemanda.DemandaNeta = false;
            }
        }

        /// <summary>
        /// Clears the convergence flag and writes zero for every return and seepage in the network,
        /// so the first solve runs without returns.
        /// </summary>
        public void nuevaOpt(aqtOptimizador.Datos aDat, redflujo aRF)
        {
            cumple = false;
            if (misDatDemanda.DemandaNeta ) datosDemandaNeta=aDat.get_serie(misDatDemanda.CodElemento, nPasos, 221, misDatDemanda.XD.TipoDatoConsumoNeto);
            rfDemanda rfDem = aRF.get_Demanda(miDem);
            for (int j = 0; j < nPasos; j++)
            {
                for (int iR = 0; iR < rfDem.nRetSup; iR++)
                {
                    rfDem.def_retorno(j, iR, nPasos, aRF.OOK, 0);
                }
                for (int iR = 0; iR < rfDem.nRetSub; iR++) rfDem.def_filtracion(j, aRF.OOK, 0);
            }
        }

        /// <summary>
        /// Método que calcula el retorno retT de cada demanda en cada paso de tiempo.
        /// </summary>
        /// <returns>Suma de los cuadrados de la variación de los retornos respecto a la iteración anterior</returns>
        public float calcula (aqtOptimizador.Datos aDat, redflujo aRF)
        {
            // retT is cleared first because the intake loop below adds into it with +=.
            int nElRet = misDatDemanda.nRetSup * nPasos;
            for (int i = 0; i < nElRet; i++) retT[i] = 0;
            if (calculaFiltracion)
            {
                for (int i = 0; i < nPasos; i++) filtT[i] = 0;
            }

            for (int iPaso = 0; iPaso < nPasos; iPaso++)
            {
                float sumSupTomas = 0;//Suministro de la demanda por conducciones superficiales
                float sumTomasRetSup = 0;
                if (calculaFiltracion) filtT[iPaso] = 0;
                float[] sumiToma = new float[misDatDemanda.nTomasSup];//demanda de cada toma: capítulo ocho del progworks
                float sumiParcela = 0;

                // Adds up the supply of each intake for this step and adds a coefficient-based
                // return for each intake that has a return position; a later branch may overwrite
                // these values.
                for (int iToma = 0; iToma < misDatDemanda.nTomasSup; iToma++)
                {
                    sumiToma[iToma] = Convert.ToSingle(aRF.get_Demanda(miDem).get_sumToma(iPaso, iToma, nPasos));

                    // Only for Parcela demands: sums supply weighted by the distribution
                    // coefficient, and this sum is passed to the soil balance model.
                    if ((int)misDatDemanda.DatElem.CodTipoElem == (int)eTipoElemento.Parcela) sumiParcela += sumiToma[iToma] * (float)(float)misDatDemanda.misTomasSup[iToma].XD.CoefRetornoEfDistribucion;//Caudal antes de la distribución en parcela para agrario

                    sumSupTomas += sumiToma[iToma];
                    int icodRet = misDatDemanda.misTomasSup[iToma].codRet;//Posición del vector ret de la toma
                    if (icodRet >= 0)
                    {
                        // An intake with codRet below zero has no return; the others add supply
                        // times coefRet to their return slot, and several intakes can share one
                        // slot.
                        float ireti = sumiToma[iToma] * misDatDemanda.misTomasSup[iToma].coefRet;//=suministroT * coef
                        retT[nPasos * icodRet + iPaso] += ireti;//acumula la contribución de todos los retornos
                        sumTomasRetSup += ireti;
                    }
                    // The default seepage is the part of the supply not consumed at application;
                    // the Parcela and net-demand branches replace it.
                    if (calculaFiltracion) filtT[iPaso] += sumiToma[iToma] * (1 - (float)(float)misDatDemanda.XD.CoefConsumoEfAplicacion);
                }

                if ((int)misDatDemanda.DatElem.CodTipoElem == (int)eTipoElemento.Parcela )
                {
                    CalculaDemandaAgraria(iPaso, sumSupTomas, sumiParcela, sumiToma,ref filtT);
                }
                else if (misDatDemanda.DemandaNeta )
                {
                    // Seepage is the supply up to the parcel demand minus the net demand, never
                    // below zero. Example: parcel demand 80, supply 100, net demand 60 gives
                    // min(80,100)-60 = 20.
                    if (calculaFiltracion) filtT[iPaso] = Math.Max(0, Math.Min(misDatDemanda.V_DemandaParcela[iPaso], sumSupTomas) - misDatDemanda.V_DemandaNeta [iPaso]);
                    // Only supply above the parcel demand returns to surface; with the numbers
                    // above, 100-80 = 20.
                    sumTomasRetSup = Math.Max(0, sumSupTomas - misDatDemanda.V_DemandaParcela [iPaso]);
                    // If the surplus is 1e-4 or less, every return for this step is set to zero.
                    if (sumTomasRetSup > 1e-4)
                    {
                        //Se deben calcular los retornos por canal, mediante las tomas
                        float[] retSup = new float[misDatDemanda.nTomasSup];
                        float retNormalizacion=0;
                        for ( int itoma=0;itoma < misDatDemanda.nTomasSup ; itoma ++ )
                        {
                            // The weights are supply times coefRet, and retNormalizacion is their
                            // sum.
                            retNormalizacion += retSup[itoma] = sumiToma[itoma] * misDatDemanda.misTomasSup[itoma].coefRet;
                        }
                        for (int itoma = 0; itoma < misDatDemanda.nTomasSup ; itoma ++ ) 
                        {
                            int icodRet = misDatDemanda.misTomasSup[itoma].codRet;
                            if (icodRet >= 0)
                            {
                                if (retNormalizacion > 1e-4)
                                {
                                    // Splits the surplus by weight and overwrites the amount added
                                    // earlier. Example: surplus 20 and weights 6 and 2 give
                                    // returns of 15 and 5.
                                    retT[nPasos * icodRet + iPaso] = sumTomasRetSup * retSup[itoma] / retNormalizacion;
                                }
                                else
                                {
                                    retT[nPasos * icodRet + iPaso] = 0;
                                }

                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < misDatDemanda.nRetSup; i++)
                        {
                            retT[nPasos * i + iPaso] = 0;
                        }
                    }
                }
            }

            // The error is the sum of squared changes in every return since the last pass, and
            // seepage is not part of it. Convergence is declared below 1e-4; one change of 0.005
            // alone gives 2.5e-5.
            float[] dif = new float[nElRet];
            float err = 0;

            for (int i = 0; i < nElRet; i++)
            {
                dif[i] = retT[i] - ret0[i];
                err += dif[i] * dif[i];
            }
            if (err < 1e-4) cumple = true;
            else cumple = false;

            // Saves this pass as the baseline for the next call.
            for (int i = 0; i < nElRet; i++) ret0[i] = retT[i];
            if (calculaFiltracion)
            {
                for (int i = 0; i < nPasos; i++) filt0[i] = filtT[i];
            }
            return err;
        }


        /// <summary>
        /// Pushes the latest retT and filtT into the network, using the same block layout; call it
        /// after calcula.
        /// </summary>
        public void actualiza(redflujo aRF)
        {
            rfDemanda rfDem = aRF.get_Demanda(miDem);
            for (int j = 0; j < nPasos; j++)
            {
                for (int iR = 0; iR < rfDem.nRetSup; iR++)
                {
                    rfDem.def_retorno(j, iR, nPasos, aRF.OOK, retT[nPasos * iR + j]);
                }
                if (calculaFiltracion)
                {
                    for (int iR = 0; iR < rfDem.nRetSub; iR++)
                    {
                        rfDem.def_filtracion(j, aRF.OOK, filtT[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Calcula el retorno y la filtración en demanda de tipo agraria
        /// </summary>
        void CalculaDemandaAgraria(int iP1, float suministroDemanda, float sumiParcela, float[] sumiToma, ref float[] filtT)
        {
            // With the soil balance model, seepage comes from the model's Ft output, and the
            // returns keep the coefficient-based values from the intake loop.
            if (misDatDemanda.XD.SimulaModeloBalanceSuelo== true) 
            {
                misDatDemanda.MiModeloBalance.Calcula(iP1, sumiParcela );
                if (calculaFiltracion) filtT[iP1] = misDatDemanda.MiModeloBalance.Ft;
            }
            else
            {
                // Without the model, the same surplus-and-split rule used for net demands applies;
                // see the worked numbers in calcula.
                if (calculaFiltracion) filtT[iP1] = Math.Max(0, Math.Min(misDatDemanda.V_DemandaParcela[iP1], suministroDemanda) - misDatDemanda.V_DemandaNeta[iP1]);
                float sumTomasRetSup = Math.Max(0, suministroDemanda - misDatDemanda.V_DemandaParcela[iP1]);
                if (sumTomasRetSup > 1e-4)
                {
                    //Se deben calcular los retornos por canal, mediante las tomas
                    float[] retSup = new float[misDatDemanda.nTomasSup];
                    float retNormalizacion = 0;
                    for (int itoma = 0; itoma < misDatDemanda.nTomasSup; itoma++)
                    {
                        retNormalizacion += retSup[itoma] = sumiToma[itoma] * misDatDemanda.misTomasSup[itoma].coefRet;
                    }
                    for (int itoma = 0; itoma < misDatDemanda.nTomasSup; itoma++)
                    {
                        int icodRet = misDatDemanda.misTomasSup[itoma].codRet;
                        if (icodRet >= 0)
                        {
                            if (retNormalizacion > 1e-4)
                            {
                                retT[nPasos * icodRet + iP1] = sumTomasRetSup * retSup[itoma] / retNormalizacion;
                            }
                            else
                            {
                                retT[nPasos * icodRet + iP1] = 0;
                            }

                        }
                    }
                }
                else
                {
                    for (int i = 0; i < misDatDemanda.nRetSup; i++)
                    {
                        retT[nPasos * i + iP1] = 0;
                    }
                }
            }
        }
    }
}
