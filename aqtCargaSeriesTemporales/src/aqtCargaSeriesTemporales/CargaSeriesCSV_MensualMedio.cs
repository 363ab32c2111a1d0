/*
 * Loads average-month series, twelve values per year, with the same choice as the average-year
 * loader: an external file or the shared cached list reloaded on request. Rows are indexed into
 * `Posiciones` runs per element, type and secondary code. `DameValores` finds a run and scans its
 * rows for each requested month, wrapping past month 12.
 */
using aqtDatos;
using aqtOptimizador;
using MiraRa;
using MiraRa.CSV;
using static aqtComunes.miConsola;
namespace aqtCargaSeriesTemporales
{
   class CargaSeriesCSV_MensualMedio
   {
      internal List<Posiciones> misPosiciones;

      internal CargaSeriesCSV_MensualMedio(ArchivoZip leeZip, bool recarga = false, bool datoExterno = false, string archivoExterno = "XDSeriesMensualMedio.csv")
      {
         if (datoExterno)
         {
            XdSeriesMensualMedio = ArchivosCSVExtenos.DameXdSeriesMensualMedio_Externo(archivoExterno);
         }
         else
         {
            if (recarga || Listas.XdSeriesMensualMedio == null)
               Listas.XdSeriesMensualMedio = leeZip.DameXdSeriesMensualMedio();
            XdSeriesMensualMedio = Listas.XdSeriesMensualMedio;
         }
         PosicionaSeriesMensualMedio(XdSeriesMensualMedio);
      }
      private List<XDSeriesMensualMedio> XdSeriesMensualMedio { get; set; }

      private void PosicionaSeriesMensualMedio(List<XDSeriesMensualMedio> series)
      {
         misPosiciones = new List<Posiciones>();
         int ip = 0;
         int ParIndex = 0;
         int oElemento = 0;
         eTipoValor oTipo = 0;
         int oTipo2 = -1;
         // Twelve months per year; each run also records the first row's `Mes` as its step.
         int iSalto = 12;
         foreach (var o in series)
         {
            if ((oElemento != o.CodElemento) || (oTipo != o.TipoDato) || (oTipo2 >= 0 && oTipo2 != o.Cod2TipoDato))
            {
               int j = misPosiciones.Count;
               if (j > 0) misPosiciones[j - 1].nDatos = ip-ParIndex;
               ParIndex = ip;
               // Passing `a1` = -1 together with a month makes `Posiciones` keep step-based
               // addressing.
               misPosiciones.Add(new Posiciones(o.CodElemento, o.TipoDato.Value, ip, iSalto, -1, o.Mes, tipoValor2:o.Cod2TipoDato));
               oElemento = o.CodElemento;
               oTipo = o.TipoDato.Value;
               oTipo2 = o.Cod2TipoDato == null? -1 : o.Cod2TipoDato.Value;
            }
            ip++;
         }
         int i = misPosiciones.Count;
         if (i > 0) misPosiciones[i - 1].nDatos = ip-ParIndex;
      }
      /// <summary>
      /// Dame mes1 = enero, y nMeses en un array para series_medio_mensual
      /// </summary>
      internal float[]? DameValores(int CodElemento, int TipoValor, int tipo2, int? orden2 = null, int mes1 = 10, int nMeses = 1)
      {
         if (TengoDatos(CodElemento, (eTipoValor)TipoValor, orden2))
         {
            float[] aX = new float[nMeses];
            try
            {
               eTipoValor tv1 = (eTipoValor)TipoValor;
               eTipoValor tv2 = (eTipoValor)tipo2;
               // A non-negative `orden2` selects the run with that secondary code; otherwise the
               // first run of either type is used.
               Posiciones? p = misPosiciones.Find(o => o.CodElemento == CodElemento && (o.TipoValor == tv1 || o.TipoValor == tv2) && (orden2 == null || orden2 < 0 || o.TipoValor2 == orden2));
               if (p == null) throw new Exception($"Error sin datos en XDSeriesMensualMedio.csv Elemento {CodElemento} datos tipo {TipoValor}");
               // A negative year makes `PosicionDeFecha` return the run's first row.
               var posicion = p.PosicionDeFecha(-1,-1);
               // `i` keeps the row after the last month found, so consecutive months are found by
               // a short forward scan.
               var i = posicion;
               for (var j = 0; j < nMeses; j++)
               {
                  var k = (mes1 + j) % 12;
                  if (k == 0) k = 12;


                  var BreakOn = false;
                  do
                  {
                     // Leaving the run (end of list, other element or type) rewinds to the run's
                     // first row. `BreakOn` then lets only that row be checked before the search
                     // for this month stops.
                     if (i >= XdSeriesMensualMedio.Count || XdSeriesMensualMedio[i].CodElemento != CodElemento || (XdSeriesMensualMedio[i].TipoDato != tv1 && XdSeriesMensualMedio[i].TipoDato != tv2))
                     {
                        i = posicion;
                        BreakOn = true;
                     }

                     if (XdSeriesMensualMedio[i].Mes == k)
                     {
                        aX[j] = (float)XdSeriesMensualMedio[i++].Valor.Value;
                        break;
                     }

                     i++;
                  } while (!BreakOn);
               }

               return aX;
            }
            catch (Exception)
            {
               var st = $"Error datos mensual medio {CodElemento}-> {TipoValor} ";
               WriteLine(st);
               throw new Exception(st);
            }
         }
         else
            return null;
      }
      /// <summary>
      /// Comprueba si hay datos de ese elemento,Tipo de dato y opcion2 de dato
      /// </summary>
      internal bool TengoDatos(int codElemento, eTipoValor tipoValor, int? tipoValor2)
      {
         if (misPosiciones == null) PosicionaSeriesMensualMedio(XdSeriesMensualMedio);
         Posiciones? p;
         // With a non-negative `tipoValor2`, both the type and the secondary code must match
         // exactly, and the repeated type is not accepted.
         if (tipoValor2 != null && tipoValor2 >= 0)
            p = misPosiciones.Find(o => (o.CodElemento == codElemento && (o.TipoValor == tipoValor && o.TipoValor2 == tipoValor2)));
         else
            p = misPosiciones.Find(o => o.CodElemento == codElemento && (o.TipoValor == tipoValor || o.TipoValor == CargaSeriesCSV.TipoRepetido(tipoValor)));

         if (p != null)
            return true;
         else
            return false;
      }
   }

}
