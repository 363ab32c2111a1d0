/*
 * Sets up and fills the result series for surface inflows and for natural aquifer recharges, one
 * column each. Both classes use the same gating: a series is written when the element's SeEscribe
 * flag is unset and the Apor display option is on or absent, or when SeEscribe is already true.
 * When writing is on, the constructor reserves the column, looks up the element's flow-network
 * data and records its title. Add_Datos stores the raw values in seriesTodas and sends miBD the
 * values converted with Comm.Hm3_a_m3s.
 */
using aqtComunes;
using aqtOptimizador;
using System;
using System.Linq;
using MiraRa.CSV;
using aqtRedFlujo;
using aqtIteradores;

namespace aqtResultados.definiciones
{
    public class rs_Aportacion : rs_Elemento
    {
        public int vol = -1;
        aqtRedFlujo.rfAportacion MisDatosRF = null;
        public string[] nomRes = { Textos.TX.Aportacion };
        public string[] cTipoDat = { "310" };

        public rs_Aportacion(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            bool EscAp = true;
            // A missing Apor option leaves EscAp true, so inflows are written by default.
            if (RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Apor)) EscAp = RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Apor];
            if ((SeEscribe is null && EscAp is true) || SeEscribe is true)
            {
                SeEscribe = true;
                n = 1; 
                // The column is reserved before the lookup, so nCol has already advanced if the
                // exception below is thrown.
                vol = nCol++;
                aqtAportacion MisAp = arf.misAportaciones.FirstOrDefault(o => o.CodElemento == codElem);
                if (MisAp != null)
                {
                    MisDatosRF = MisAp.RF;
                    RS.misTitulosCSV += "\"Ap_Ap_" + nombre + "\";";
                    RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Aportacion, nombre, Textos.TX.Aportacion,
                        (int)eTipoElemento.SoloAportacion, CodElemento, (int)eTipoResultado.Apor, null));
                }
                else
                {
                    // Unlike the aquifer class, this exception is not caught here and propagates
                    // to the caller.
                    throw new Exception($"Error no tengo red de flujo para aportacion {codElem}.");
                }
            }
            else SeEscribe = false;
        }
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            // Does nothing when the constructor left SeEscribe false, so iPos0 is not advanced and
            // the blocks of later elements stay aligned with their columns.
            if (SeEscribe == true)
            {
                RS.miBD.TipoElem((int)eTipoElemento.SoloAportacion);
                RS.miBD.tipoResultado(cTipoDat[0]);
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.NomElem = nombre;
                for (int i = 0; i < nDat; i++)
                {
                    RS.seriesTodas[iPos0 + i] = (decimal)(MisDatosRF.get_valor(i));
                    // seriesTodas keeps the value as returned, while miBD receives it converted by
                    // Comm.Hm3_a_m3s.
                    RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                }
                iPos0 += nFilas;
            }
        }
    }
    public class rs_AportacionSubterranea : rs_Elemento
    {
        public int vol = -1;
        aqtRedFlujo.rfAportacion MisDatosRF = null;
        public string[] nomRes = { Textos.TX.Recarga };
        public string[] cTipoDat = { "213" };

        public rs_AportacionSubterranea(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            bool EscAp = true;
            // Recharges are gated by the same Apor option as surface inflows.
            if (RS.SeleccionResult.OpcGrafTipo.ContainsKey(eTipoResultado.Apor)) EscAp = RS.SeleccionResult.OpcGrafTipo[eTipoResultado.Apor];
            if ((SeEscribe is null && EscAp is true) || SeEscribe is true)
            {
                SeEscribe = true;
                n = 1; 
                vol = nCol++;
                // Looks in the recharge list rather than the inflow list, so the code must belong
                // to a recharge element.
                aqtAportacion MisAp = arf.misRecargasAcu.FirstOrDefault(o => o.CodElemento == codElem);
                if (MisAp != null)
                {
                    MisDatosRF = MisAp.RF;
                    RS.misTitulosCSV += "\"Ap_Rc_" + nombre + "\";";
                    RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Recarganatural, nombre, Textos.TX.Recarga,
                        25, CodElemento, (int)eTipoResultado.Recarga_natural,null));

                }
                else
                {
                    throw new Exception($"Error no tengo red de flujo para recarga acuifero {codElem}.");
                }
            }
            else SeEscribe = false;
        }
        /// <summary>
        /// Same block layout as rs_Aportacion.Add_Datos, but tagged as a natural recharge element.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            if (SeEscribe == true)
            {
                RS.miBD.TipoElem((int)eTipoElemento.Recarga_Natural);
                RS.miBD.tipoResultado(cTipoDat[0]);
                RS.miBD.CodElemento = CodElemento;
                RS.miBD.NomElem = nombre;
                for (int i = 0; i < nDat; i++)
                {
                    RS.seriesTodas[iPos0 + i] = (decimal)(MisDatosRF.get_valor(i));
                    RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
                }
                iPos0 += nFilas;
            }
        }
    }
}
