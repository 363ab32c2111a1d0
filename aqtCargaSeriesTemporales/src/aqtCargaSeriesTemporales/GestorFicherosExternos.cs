/*
 * When the scenario enables external series, loads every file listed in `Listas.ArchivosExternos`,
 * fetching that list only once. Each file gets a loader of the matching kind, stored under a
 * counter shared by all kinds, so each index is unique across the dictionaries. The loader's
 * `Posiciones` entries are tagged with that index and kind and appended to `LocalizacionSeries`. A
 * request is resolved by finding the first matching entry and dispatching to the loader its tag
 * names. OpcionSeriesDatos 1 loads them as well; with both off, `LocalizacionSeries` stays null.
 */
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Textos;

namespace aqtCargaSeriesTemporales
{
   internal class GestorFicherosExternos
   {
      internal List<ArchivoSeriesExternas> ArchivosExternos;
      /// <summary>
      /// Loaders keyed by file counter; each dictionary is created only when a file of its kind
      /// appears, otherwise it stays null.
      /// </summary>
      Dictionary<int, CargaSeriesCSV_Ctte>? miSeriesCtte;
      Dictionary<int, CargaSeriesCSV_MensualMedio>? miSeriesMensual;
      Dictionary<int, CargaSeriesCSV_Medio>? miseriesAnnioMedio;
      Dictionary<int, CargaSeriesCSV_Fechas>? miSeriesTemporales;
      Dictionary<int, CargaSeriesCSV_Fechas>? miSeriesMensualTemporales;
      /// <summary>
      /// All index entries of all files in file order; since lookups take the first match, an
      /// earlier file shadows a later one for the same element and type.
      /// </summary>
      internal List<Posiciones> LocalizacionSeries;
      private aqtDatos.CargaSeriesCSV BD { get; set; }
      private int NumeroArchivosExternos = 0;
      internal GestorFicherosExternos(aqtDatos.CargaSeriesCSV bd)
      {
         try
         {
            BD = bd;
            if (Listas.XdEscenario.SeriesExternas == true || aqtComunes.Comm.OpcionSeriesDatos == 1)
            {
               if (Listas.ArchivosExternos == null)
                  Listas.ArchivosExternos = ArchivosCSVExtenos.dameArchivosSeriesExternos();
               ArchivosExternos = Listas.ArchivosExternos;
               LocalizacionSeries = new List<Posiciones>();
               // File counter; files whose kind matches no case still get logged but consume no
               // index.
               var ip = 0;
               foreach (var a in ArchivosExternos)
               {
                  switch (a.TipoDatos)
                  {
                     case eTipoDatoSerie.Temporal_Externo:
                        if (miSeriesTemporales == null)
                           miSeriesTemporales = new Dictionary<int, CargaSeriesCSV_Fechas>();

                        // `ip++` stores under the current value, so `ip - 1` below addresses the
                        // loader just added.
                        miSeriesTemporales.Add(ip++,
                           new CargaSeriesCSV_Fechas(null, false, true, a.Archivo, false));
                        // These are the loader's own `Posiciones` objects, so tagging them also
                        // changes that loader's index entries.
                        foreach (var p in miSeriesTemporales[ip - 1].misPosiciones)
                        {
                           p.IndiceFicheroExterno = ip - 1;
                           p.TipoDatos = eTipoDatoSerie.Temporal_Externo;
                           LocalizacionSeries.Add(p);
                        }

                        break;


                     case eTipoDatoSerie.Constante:
                        if (miSeriesCtte == null)
                           miSeriesCtte = new Dictionary<int, CargaSeriesCSV_Ctte>();

                        miSeriesCtte.Add(ip++, new CargaSeriesCSV_Ctte(null, false, true, a.Archivo));
                        foreach (var p in miSeriesCtte[ip - 1].misPosiciones)
                        {
                           p.IndiceFicheroExterno = ip - 1;
                           p.TipoDatos = eTipoDatoSerie.Constante;
                           LocalizacionSeries.Add(p);
                        }

                        break;

                     case eTipoDatoSerie.Medio_Mensual_Externo:
                        if (miSeriesMensual == null)
                           miSeriesMensual = new Dictionary<int, CargaSeriesCSV_MensualMedio>();
                        miSeriesMensual.Add(ip++,
                           new CargaSeriesCSV_MensualMedio(null, false, true, a.Archivo));
                        foreach (var p in miSeriesMensual[ip - 1].misPosiciones)
                        {
                           p.IndiceFicheroExterno = ip - 1;
                           p.TipoDatos = eTipoDatoSerie.Medio_Mensual_Externo;
                           LocalizacionSeries.Add(p);
                        }
                        break;



                     case eTipoDatoSerie.Medio_Externo:
                        if (miseriesAnnioMedio == null)
                           miseriesAnnioMedio = new Dictionary<int, CargaSeriesCSV_Medio>();


                        // A null zip works because the external branch of the constructor never
                        // reads it.
                        miseriesAnnioMedio.Add(ip++,
                           new CargaSeriesCSV_Medio(null, false, true, a.Archivo));

                        foreach (var p in miseriesAnnioMedio[ip - 1].misPosiciones)
                        {
                           p.IndiceFicheroExterno = ip - 1;
                           p.TipoDatos = eTipoDatoSerie.Medio_Externo;
                           LocalizacionSeries.Add(p);
                        }

                        break;
                     case eTipoDatoSerie.Temporal_Mensual_Externo:
                        if (miSeriesMensualTemporales == null)
                           miSeriesMensualTemporales = new Dictionary<int, CargaSeriesCSV_Fechas>();

                        miSeriesMensualTemporales.Add(ip++,
                           new CargaSeriesCSV_Fechas(null, false, true, a.Archivo,false ));
                        foreach (var p in miSeriesMensualTemporales[ip - 1].misPosiciones)
                        {
                           p.IndiceFicheroExterno = ip - 1;
                           p.TipoDatos = eTipoDatoSerie.Temporal_Mensual_Externo;
                           LocalizacionSeries.Add(p);
                        }

                        break;
                  }
                  aqtComunes.miConsola.WriteLine($"          {TX.DatosExternosArchivo}. {a.TipoDatos}: {a.Archivo}  ");
               }
               // Number of files actually loaded.
               NumeroArchivosExternos = ip;
            }
         }
         catch (Exception )
         {
            throw;
         }

      }



      /// <summary>
      /// True when `LocalizaSerie` finds an entry; requires external series to have been loaded,
      /// since a null `LocalizacionSeries` makes the LINQ call throw.
      /// </summary>
      internal bool TengoDatos(int aCodE, eTipoValor aTipoDato, int? orden2)
      {
         var ret = LocalizaSerie(aCodE, aTipoDato, orden2);
         if (ret != null)
            return true;
         else
            return false;
      }
      /// <summary>
      /// Only the exact `aTipoDato` is matched, with no repeated type. A non-negative `orden2` also
      /// has to equal the entry's secondary code.
      /// </summary>
      private Posiciones? LocalizaSerie(int aCodE, eTipoValor aTipoDato, int? orden2)
      {
         Posiciones? p;
         if (orden2 != null && orden2 >= 0)
            p = LocalizacionSeries.FirstOrDefault(o => o.CodElemento == aCodE && o.TipoValor == aTipoDato && o.TipoValor2 == orden2);
         else
            p = LocalizacionSeries.FirstOrDefault(o => o.CodElemento == aCodE && o.TipoValor == aTipoDato);



         if (p != null)
            return p;
         else
            return null;
      }
      /// <summary>
      /// Returns null when no entry matches. For the average kinds `paso1` must have a value, and
      /// the average-month loader receives it as its starting month.
      /// </summary>
      internal float[] dameValores(int aCodE, eTipoValor aTipoDato, int tiporepe, int nDatos, int orden2, int? annio1, int? paso1, DateTime? fecha1)
      {
         var p = LocalizaSerie(aCodE, aTipoDato, orden2);
         if (p != null)
            switch (p.TipoDatos)
            {
               case eTipoDatoSerie.Constante:
                  return miSeriesCtte[p.IndiceFicheroExterno].DameValores(aCodE, (int)aTipoDato, tiporepe, orden2,nDatos);
               case eTipoDatoSerie.Medio_Mensual_Externo:
                  return miSeriesMensual[p.IndiceFicheroExterno].DameValores(aCodE, (int)aTipoDato, tiporepe, orden2, paso1.Value, nDatos);
               case eTipoDatoSerie.Medio_Externo:
                  return miseriesAnnioMedio[p.IndiceFicheroExterno].dameValores(aCodE, (int)aTipoDato, tiporepe, orden2, paso1.Value, nDatos);
               case eTipoDatoSerie.Temporal_Externo:
                  return miSeriesTemporales[p.IndiceFicheroExterno].dameValores(aCodE, (int)aTipoDato, tiporepe, nDatos, orden2, annio1, paso1, fecha1);
               case eTipoDatoSerie.Temporal_Mensual_Externo:
                  return miSeriesMensualTemporales[p.IndiceFicheroExterno].dameValores(aCodE, (int)aTipoDato, tiporepe, nDatos, orden2, annio1, paso1, fecha1);
            }
         return null;
      }
   }


}
