/*
 * Records where one series run starts in its loader's row list and turns a date or a year and step
 * into a row index, assuming one row per step with no gaps. The constructor chooses step-based or
 * day-based addressing.
 */
using MiraRa.CSV;
using aqtOptimizador;

namespace aqtCargaSeriesTemporales
{
   internal class Posiciones
   {

      public int CodElemento;
      public eTipoValor TipoValor;
      public int? TipoValor2;
      public int nDatos { get; set; }
      int posicion1;
      public int IndiceFicheroExterno;

      int annio1;
      int paso1;
      DateTime fecha1;
      int fechaPasoDias;
      int pasosAnnio;

      public eTipoDatoSerie TipoDatos { get; set; }

      public Posiciones(int c, eTipoValor t, int pos1, int iSalto, int a1 = -1, int? p1 = null, DateTime? f1 = null, int? tipoValor2 = null, bool OpcionMensual=false)
      {
         CodElemento = c;
         TipoValor = t;
         if (tipoValor2!=null) TipoValor2 = tipoValor2;
         posicion1 = pos1;
         // A step with `a1` of -1 marks an average series. Otherwise daily steps without
         // `OpcionMensual` use dates, which requires `f1`. Anything else uses year and step, which
         // requires `p1`.
         if (p1!=null && a1==-1)
         {
            paso1 = p1.Value;
            pasosAnnio = iSalto;
         }
         else
         if (Fechas.TipoPaso == (int)ETipoPaso.Dia && !OpcionMensual)
         {
            fecha1 = f1.Value;
            fechaPasoDias = iSalto;
         }
         else
         {
            annio1 = a1;
            paso1 = p1.Value;
            pasosAnnio = iSalto;
         }
      }

      public Posiciones(int pos1)
      {
         posicion1 = pos1;
      }
      public int PosicionDeFecha(DateTime fecha)
      {
         // Whole days elapsed divided by days per step: with `fechaPasoDias` 1 and a date 10 days
         // after `fecha1`, the result is `posicion1` + 10.
         return posicion1 + (fecha - fecha1).Days / fechaPasoDias;
      }

      public int PosicionDeFecha(int a, int p)
      {
         // Negative years return the run's first row, which the average-month loader relies on.
         if (a < 0)
         {
            return posicion1;
         }
         // With 12 steps per year, a year after `annio1` and two steps past `paso1`, the result is
         // `posicion1` + 14.
         return posicion1 + (a - annio1) * pasosAnnio + p - paso1;
      }

      public string inicio()
      {
         if (Fechas.TipoPaso == (int)ETipoPaso.Anual)
            return $"{annio1}/{paso1}";
         else
            return fecha1.ToString("d");
      }
   }
}
