/*
 * Controls pumping by watching a state series. calcula reads the ParCont series from the aquifer
 * iterator's model, marks every step where it falls below the threshold as closed, and counts
 * steps whose closing differs from the one last applied. actualiza then pushes the closed steps
 * into the demand or the aquifer in the flow network and records them as applied. nuevaOpt clears
 * both arrays, so the expected order is nuevaOpt followed by rounds of calcula and actualiza until
 * cumple is true.
 */
using aqtRedFlujo;
using MiraRa.CSV;
using aqtComunes;

namespace aqtOptimizador
{
    /// <summary>
    /// Controlar que los acuíferos con algún pozo o embalse en conexión
    /// hidráulica superen el par_cont definido por el usuario (p.ej. cota mínima del 
    /// embalse o cota del nivel del acuífero).
    /// </summary>
    public class it_controlBombeo
    {
        aqtIteradores.acuiferos.it_acuiferos miAcu;
        rfAcuifero mirfAcu;
        rfDemanda mirfDem;
        int tipoElem, CodElemento, iOrdenEnDemanda, ParCont;
        float umbral;
        /// <summary>
        /// cerrar holds the closings found so far and cerradoAntes those last sent to the network;
        /// both have one slot per optimization step.
        /// </summary>
        bool[] cerrar, cerradoAntes;
        internal bool cumple;

        /// <summary>
        /// Crea iterador para controlar el bombeo por control por estado de un elemento
        /// tipoElem = 40 -> demanda, 110 -> acuífero
        /// CE -> código de elemento AQUATOOL
        /// PC -> par cont dentro del elemento que determina el estado
        /// Um -> umbral de la variable de estado PC del elemento AQUATOOL (CE) a controlar
        /// aitAcu -> iterador de acuíferos
        /// arfD -> demanda con el bombeo que se trata de controlar (cuando tipoElem = demanda)
        /// iOrden -> orden que ocupa el bombeo dentro de dicha demanda (cuando tipoElem = demanda)
        /// arfAc -> acuífero donde está el bombeo que se trata de controlar (cuando tipoElem = acuífero)
        /// </summary>
        public it_controlBombeo(int te, int CE, int PC, float Um,
            aqtIteradores.acuiferos.it_acuiferos aitAcu,
            rfDemanda arfD = null, rfAcuifero arfAc = null, int iOrden = -1)
         {
            miAcu = aitAcu; 
            tipoElem = te; CodElemento = CE;  
            ParCont = PC; umbral = Um;
            cerrar = new bool[Fechas.opt_num_pasos];
            cerradoAntes = new bool[Fechas.opt_num_pasos];
            // Only the reference that matches the element type is kept. With any other type both
            // stay null, and actualiza then changes nothing in the network.
            if (tipoElem == (int)eTipoElemento.Demanda)
            {
                mirfDem = arfD;
                iOrdenEnDemanda = iOrden;
            }
            else if (tipoElem == (int)eTipoElemento.Acuifero)
            {
                mirfAcu = arfAc;
            }
        }
        public void nuevaOpt()
        {
            for (int i = 0; i < Fechas.opt_num_pasos; i++) {
                cerrar[i] = false; cerradoAntes[i] = false;
            }
        }
        /// <summary>
        /// comprueba si el elemento asociado a este iterador cumple con el control de límites
        /// impuesto y decide que pasos cierra el bombeo asociado
        /// </summary>
        public float calcula()
        {
            float cuenta = 0;
            double[] pcf = miAcu.miModelo.get_PCF(ParCont);
            for (int t = 0; t < Fechas.opt_num_pasos; t++)
            {
                // A step once marked closed stays closed until nuevaOpt, even if the state later
                // rises above the threshold.
                if (pcf[t] < umbral) cerrar[t] = true;
                if (cerrar[t] != cerradoAntes[t]) cuenta++;
            }
            // cuenta is a whole count, so the tolerance only tests for any change. For example,
            // two newly closed steps give cuenta 2 and cumple false.
            if (cuenta > 0.0001F) cumple = false;
            else cumple = true;
            return cuenta;
        }
        /// <summary>
        /// actualiza en la red de flujo la forma de trabajar del elemento asociado a 
        /// este iterador.
        /// </summary>
        public void actualiza()
        {
            if (tipoElem == (int)eTipoElemento.Demanda)
            {
                mirfDem.def_bombeo(cerrar, iOrdenEnDemanda);
            }
            else if (tipoElem == (int)eTipoElemento.Acuifero)
            {
                mirfAcu.def_bombeo0(cerrar); 
            }
            // Copying after the update makes the next calcula count only the closings added since
            // this call.
            for (int t = 0; t < Fechas.opt_num_pasos; t++) cerradoAntes[t] = cerrar[t];
        }
    }
}
