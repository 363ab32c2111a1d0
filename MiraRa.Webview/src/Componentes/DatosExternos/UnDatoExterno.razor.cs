/*
 * Backs one table row for an external series file. In add mode it starts from a default file and
 * format, and its add button appends it to the shared Listas.ArchivosExternos unless that path is
 * already listed. Otherwise the row can remove its entry or open it through Windows Explorer.
 * After either list change it raises Actualizar so the parent redraws the rows.
 */
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.Webview.Pages.Componentes.DatosExternos
{
    public partial class UnDatoExterno
    {
        [Parameter] public ArchivoSeriesExternas ArchivoSeries { get; set; }

        [Parameter] public bool Agregar { get; set; }

        [Parameter] public EventCallback Actualizar { get; set; }

        /// <summary>
        /// These four formats are the only choices in the row's dropdown.
        /// </summary>
        private List<eTipoDatoSerie> TiposArchivo = new List<eTipoDatoSerie>()
        {
            eTipoDatoSerie.CSV_fecha_valor,
            eTipoDatoSerie.CSV_fecha_hora_valor,
            eTipoDatoSerie.CSV_unidad_tiempo_valor,
            eTipoDatoSerie.CSV_unidad_tiempo_unidad_hagua
        };

        protected override void OnInitialized()
        {
            base.OnInitialized();

            if (Agregar)
            {
                ArchivoSeries = new ArchivoSeriesExternas()
                {
                    Archivo = "Archivo.csv",
                    TipoDatos = eTipoDatoSerie.CSV_unidad_tiempo_unidad_hagua
                };
            }
        }

        private void btnBorrar()
        {
            Listas.ArchivosExternos.Remove(ArchivoSeries);

            Actualizar.InvokeAsync();
        }
        private void btnAgregar()
        {
            // Paths are compared exactly, so an entry whose path is already listed is skipped, but
            // Actualizar still fires.
            if (!Listas.ArchivosExternos.Any(o => o.Archivo == ArchivoSeries.Archivo))
            {
                Listas.ArchivosExternos.Add(ArchivoSeries);
                ArchivoSeries = new ArchivoSeriesExternas()
                {
                    Archivo = "Archivo.csv",
                    TipoDatos = eTipoDatoSerie.CSV_unidad_tiempo_unidad_hagua
                };
            }

            Actualizar.InvokeAsync();
        }
        private void btnEditar()
        {
            // Explorer opens the file with whatever program Windows associates with it.
            System.Diagnostics.Process.Start("explorer.exe", ArchivoSeries.Archivo)?.Dispose();
        }
    }
}
