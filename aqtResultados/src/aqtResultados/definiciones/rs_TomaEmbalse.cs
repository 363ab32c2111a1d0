/*
 * Produces the supplied-flow series of a reservoir intake controlled by level, read from the
 * intake's flow-network element through its it_tomaEmbalse iterator. Like rs_bombeo, it always
 * reserves one column and records one title; Add_Datos keeps the raw values in seriesTodas and
 * passes miBD the values converted by Comm.Hm3_a_m3s.
 */
using aqtOptimizador;
using System;
using MiraRa.CSV;
using aqtRedFlujo;
using aqtComunes;
using System.Linq;

namespace aqtResultados.definiciones
{
    public class rs_TomaEmbalse : rs_Elemento
    {
        public int sum = -1;
        aqtRedFlujo.rfTomaEmbalse MisDatosRF = null;
        public rs_TomaEmbalse(int codElem, Resultados RS, Datos arf, ref int nCol, int iOrden) : base(codElem)
        {
            n = 1;
            sum = nCol++;
            aqtTomaEmbalse MiTo = arf.misTomasEmbalse.FirstOrDefault(o => o.CodElemento == codElem);
            if (MiTo != null && MiTo.IT != null)
            {
                MisDatosRF = MiTo.IT.RF;
                RS.misTitulosCSV += "\"TE_Ql_" + nombre + "\";";
                RS.ts.Add(new Resultados.csvNombreTipo(iOrden++, Textos.TX.Tomaembalse, nombre, Textos.TX.Caudal, (int)eTipoElemento.teTomaDeEmbalse, CodElemento, (int)eTipoResultado.TeCaudal, null));
            }
            else
            {
                throw new Exception($"Error no tengo red de flujo para toma de embalse {codElem}.");
            }
        }
        /// <summary>
        /// Writes nDat values into the block at iPos0, then moves iPos0 by a full block of nFilas
        /// rows.
        /// </summary>
        public void Add_Datos(Resultados RS, ref int iPos0, int nDat, int nFilas)
        {
            RS.miBD.TipoElem((int)eTipoElemento.teTomaDeEmbalse);
            RS.miBD.NomElem = nombre;
            RS.miBD.CodElemento = CodElemento;
            RS.miBD.tipoResultado(((int)eTipoResultado.TeCaudal).ToString());
            for (int i = 0; i < nDat; i++)
            {
                RS.seriesTodas[iPos0 + i] = MisDatosRF.get_Suministro(i);
                RS.miBD.Add(Comm.Hm3_a_m3s(RS.seriesTodas[iPos0 + i]), i);
            }
            iPos0 += nFilas;
        }
    }
}
