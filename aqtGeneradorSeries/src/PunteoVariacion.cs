/*
 * Adds random variation to a Punteo value: it reads the historical value for the date, draws a
 * noise term, and returns the sum clipped at zero.
 */
using MiraRa.CSV.GenerarSeries;
using System;
using System.Linq;

namespace aqt.GeneradorSeries
{
    internal class PunteoVariacion 
    {
        internal Punteo punteo;


        internal PunteoVariacion(GestorDatosHistoricos dh)
        {
            punteo= new Punteo(dh);
        }

        internal float DameValor(S_ModeloGeneracionSeries s, DateTime fecha)
        {
            double val = punteo.DameValor(s, fecha);//primero genera el punteo aleatoriao

            //->coefiviacion t1-t2
            int codelem = s.CodElemento;
            // Matches the mapping the same way as GestorDatosHistoricos.DameValor in order to read
            // its CoeficienteVariacion.
            var sh = punteo.DatosH.Elems.FirstOrDefault(o => o.CodElemento == s.CodElemento
            && o.TipoValor == s.TipoValor
            && (s.Id2Dato == null || o.Id2Dato == s.Id2Dato));
            
            var cv = sh.CoeficienteVariacion;

            // obtiene un valor aleatario normal y lo suma al punteo  
            var n = G_alt.normal(val, (double)cv * val) - val; // valor aleatorio

            val += n;

            if (val < 0)
                val = 0;

            return (float)val;
        }
    }
}
