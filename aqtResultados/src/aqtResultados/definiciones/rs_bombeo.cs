/*
 * Produces the single extracted-flow series of an additional pumping element. Unlike inflows, it
 * has no display option check, so a column is always reserved and a title always recorded.
 * Add_Datos keeps the raw values in seriesTodas and passes miBD the values converted by
 * Comm.Hm3_a_m3s.
 */
using aqtOptimizador;
using System;
using MiraRa.CSV;
using aqtRedFlujo;
using aqtComunes;
using System.Linq;
using System.Collections.Generic;

namespace aqtResultados.definiciones
{
    public class rs_bombeo : rs_Elemento
    {
        public int sum = -1;
        aqtRedFlujo.rfBombeo MisDatosRF=null;
        public rs_bombeo(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            n = 1;
            // The column is taken from the shared counter before the lookup; a missing pumping
            // element throws after nCol has advanced.
            sum = nCol++;
            aqtBombeo MiBo = arf.misBombeos.FirstOrDefault(o => o.CodElemento == codElem);
            if (MiBo != null)
            {
                var t = (int)eTipoElemento.SoloBombeo;
                MisDatosRF = MiBo.RF;
                RS.misTitulosCSV += "\"BA_Ql_" + nombre + "\";";
                RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Bombeoadicional, nombre, Textos.TX.CaudalExtraido, t, CodElemento, (int)eTipoResultado.Extraido, null));
            }
            else
            {
                throw new Exception($"Error no tengo red de flujo para bombeo {codElem}.");
            }
        }
        /// <summary>
        /// Adds the same title and descriptor as the constructor, but to a list chosen by the
        /// caller. Here iOrden is passed by reference, so the caller's counter advances.
        /// </summary>
        internal void Add_EncabezadoTabla(Resultados RS, List<Resultados.csvNombreTipo> ts, ref int iOrden)
        {
            RS.misTitulosCSV += "\"BA_Ql_" + nombre + "\";";
            ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Bombeoadicional, nombre, Textos.TX.CaudalExtraido, (int)eTipoElemento.SoloBombeo, CodElemento, (int)eTipoResultado.Extraido, null));
        }
        /// <summary>
        /// Writes nDat values into the block at iPos0, then moves iPos0 by a full block of nFilas
        /// rows.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            RS.miBD.TipoElem((int)eTipoElemento.SoloBombeo);
            RS.miBD.NomElem = nombre;
            RS.miBD.CodElemento = CodElemento;
            RS.miBD.tipoResultado(((int)eTipoResultado.Extraido).ToString());
            for (int i = 0; i < nDat; i++)
            {
                RS.seriesTodas[iPos0 + i] = (decimal)(MisDatosRF.get_Valor(i));
                RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
            }
            iPos0 += nFilas;
        }
    }
}
