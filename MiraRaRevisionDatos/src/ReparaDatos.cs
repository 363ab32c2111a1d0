/*
 * Ensures that an element's stored series has a record for every month from 1 to 12 and for every
 * step from 1 up to the scenario's Escala value. Each method selects the matching records from a
 * shared Listas collection by element, value type and optional secondary code. It then appends
 * empty records for the missing indices only.
 */
using MiraRa.CSV;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.RevisionDatos
{
  static internal class ReparaDatos
  {
    static internal void CompletaSerieMensualMedio(int codElemento, eTipoValor tipoDato, int? cod2TipoDato = null)
    {
      try
      {
        // ToList takes a snapshot, so adding to the shared list inside the loop does not disturb
        // the query.
        IEnumerable<XDSeriesMensualMedio>? series = Listas.XdSeriesMensualMedio.Where(
          o => o.CodElemento == codElemento && o.TipoDato == tipoDato &&
          o.Cod2TipoDato == cod2TipoDato).ToList();
        // With months 1 to 10 present, months 11 and 12 get added.
        if (series == null || series.Count() < 12)
        {
          if (series == null)
            series = new List<XDSeriesMensualMedio>();
          for (int m = 1; m <= 12; m++)
          {
            // Months already present are skipped, so existing records are never replaced.
            if (series.Where(o => o.Mes == m).Any())
              continue;
            Listas.XdSeriesMensualMedio.Add(new XDSeriesMensualMedio
            {
              CodElemento = codElemento,
              TipoDato = tipoDato,
              Cod2TipoDato = cod2TipoDato,
              Mes = m
            });
          }

        }

      }

      catch (Exception ex)
      {
        // Records added before a failure stay in the list.
        return;
      }
    }

    static internal void CompletaSerieAnnioMedio(int codElemento, eTipoValor tipoDato, int? cod2TipoDato = null)
    {
      try
      {
        IEnumerable<XDSeriesMedio>? series = Listas.XdSeriesMedio.Where(
          o => o.CodElemento == codElemento && o.TipoDato == tipoDato &&
          o.Cod2TipoDato == cod2TipoDato).ToList();
        // If Escala has no value, this throws, and the catch leaves the series unchanged.
        int escala = Listas.XdEscenario.Escala.Value;
        if (series == null || series.Count() < escala)
        {
          if (series == null)
            series = new List<XDSeriesMedio>();
          for (int a = 1; a <= escala; a++)
          {
            // With escala 4 and steps 1 and 3 present, steps 2 and 4 are added.
            if (series.Where(o => o.Paso == a).Any())
              continue;
            Listas.XdSeriesMedio.Add(new XDSeriesMedio
            {
              CodElemento = codElemento,
              TipoDato = tipoDato,
              Cod2TipoDato = cod2TipoDato,
              Paso = a
            });
          }
        }

      }
      catch (Exception ex)
      {
        return;
      }
    }
  }
}
