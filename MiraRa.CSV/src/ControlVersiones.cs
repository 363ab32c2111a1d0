/*
 * Upgrades data loaded from an older database version to the current layout. ActualizaVersiones
 * reads the stored version from Listas.XdVersion. Below 1.7, each alarma indicator's obsolete
 * Calculo value becomes a TipoCalculo. That Calculo value is also copied to every
 * XDIARestricciones entry with the same CodIndicador. It must run after the indicator and
 * restriction lists are loaded, since it changes their items in place.
 */
using System;
using System.Linq;
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
public static class ControlVersiones
    {
        public static void ActualizaVersiones()
        {
            decimal versionbd = Listas.XdVersion.Version;

            // The whole upgrade runs only for versions below 1.7; from 1.7 on it does nothing.
            if(versionbd < 1.7m )
            {
                //en la versión 1.7 se cambia de calculo de indicador a tipo de cálculo de indicaddor y la escala de cálculo que anteriormente indicaba el calculo
                try
                {
                    if (Listas.XDIndicadoresAlarma.Any())
                    {
                        foreach(var el in Listas.XDIndicadoresAlarma)
                        {
#pragma warning disable CS0618 // Type or member is obsolete
                            var tipoCalculi = (int)el.Calculo;
#pragma warning restore CS0618 // Type or member is obsolete
                            // Old values below 6 all become CurvaSumaDatos; higher ones are cast
                            // across unchanged. For example, 3 becomes CurvaSumaDatos, and 7
                            // becomes (eIATipoIndicador)7.
                            if(tipoCalculi < 6)
                                el.TipoCalculo = eIATipoIndicador.CurvaSumaDatos;
                            else
                                el.TipoCalculo = (eIATipoIndicador) tipoCalculi;

                            // Finds the restriction entries with this indicator's code, so they
                            // get the same Calculo value.
                            var ia = Listas.XDIARestricciones.Where(o => o.CodIndicador == el.CodIndicador).ToList();
                            if (ia != null && ia.Any())
                            {
                                foreach (var iap in ia)
                                    iap.Calculo = el.Calculo;
                            }
                        }

                    }
                    versionbd = 1.7m;
                }
                catch (Exception ex)
                {
                    // Any failure during the upgrade becomes a single Exception whose message
                    // includes versionbd.
                    throw new Exception($"Error actualizando versión Base de datos a {versionbd}");
                }
 
            }
           


        }
    }
}
