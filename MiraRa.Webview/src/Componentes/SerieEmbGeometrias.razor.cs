/*
 * Edits the volume, level and area rows that belong to one element inside a shared list, through a
 * table whose last row fills a buffer object that the add button appends. Rows can be removed one
 * at a time, replaced all at once from tab-separated clipboard text, or copied to the clipboard as
 * CSV. CodElemento filters every read and is stamped on every row created here, so rows of other
 * elements in the same list stay untouched.
 */
using CurrieTechnologies.Razor.Clipboard;

using MiraRa.CSV;
using MiraRa.Webview.Clases;

using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
    public partial class SerieEmbGeometrias
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        public XD_EmbGeom Nuevo { get; set; } = new XD_EmbGeom();

        private InputDecimal<double> ElemFocus;

        [Inject] ClipboardService clipboard { get; set; }

        [Inject] Compartido.Proyecto.Proyecto proyecto { get; set; }

        [Parameter] public int CodElemento { get; set; }

        /// <summary>
        /// firstRender is ignored, so the JavaScript table navigation setup runs after every
        /// render, not only the first.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await JSRuntime.InvokeVoidAsync("tableNavigation.init");
        }
        private void btnRemoveSerie(XD_EmbGeom item)
        {
            proyecto.Escenario.XD_EmbGeometrias.Remove(item);
            StateHasChanged();
        }
        private void btnAddSerie()
        {
            if (IsComplete())
            {
                AgregaItem();
            }
        }
        private bool IsComplete()
        {

            return true;
        }
        /// <summary>
        /// Stamps the buffer with the element code and appends it, then swaps in a fresh buffer so
        /// the bottom inputs stop pointing at the stored row; focus then goes back to the first
        /// input.
        /// </summary>
        private async void AgregaItem()
        {
            Nuevo.CodElemento = CodElemento;
            proyecto.Escenario.XD_EmbGeometrias.Add(Nuevo);
            Nuevo = new XD_EmbGeom();
            StateHasChanged();
            if (proyecto.Escenario.XdEscenario.CodTiempo == 0)
            {
                await ElemFocus.FocusAsync();
            }
            else
            {
                await ElemFocus.FocusAsync();
            }
            StateHasChanged();
        }
        private async void btnPaste()
        {
            var Clip = await clipboard.ReadTextAsync();
            if (!string.IsNullOrWhiteSpace(Clip))
            {
                var listStrings = Clip.Split(
                  new string[] { System.Environment.NewLine },
                  System.StringSplitOptions.RemoveEmptyEntries
              ).ToList();
                if (listStrings.Any())
                {
                    // This element's existing rows are dropped only when the clipboard holds at
                    // least one non-blank line; rows of other elements are kept.
                    Listas.XD_EmbGeometrias.RemoveAll(o => o.CodElemento == CodElemento);
                    foreach (string s in listStrings)
                    {
                        // A line with fewer than three non-empty cells throws on indexing, and the
                        // catch below skips that line, as it does for any cell that SuperVal
                        // rejects.
                        var row = s.Split(new string[] { "\t" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (row.Any())

                        {
                            try
                            {
                                XD_EmbGeom aux = new XD_EmbGeom()
                                {
                                    CodElemento = CodElemento,
                                    Volumen = aqtComunes.Comm.SuperVal(row[0]),
                                    Cota = aqtComunes.Comm.SuperVal(row[1]),
                                    Superficie = aqtComunes.Comm.SuperVal(row[2])
                                };

                                Listas.XD_EmbGeometrias.Add(aux);

                            }
                            catch (System.Exception) { }
                        }
                    }



                }
            }

            StateHasChanged();
        }
        private async void btnCopiar()
        {

            try
            {
                using var memStream = new MemoryStream();
                using var streamWriter = new StreamWriter(memStream);
                // The current culture sets number and separator formatting, and false lets
                // disposing the CSV writer close the stream writer too.
                using var writer = new CsvHelper.CsvWriter(streamWriter, CultureInfo.CurrentCulture, false);

                writer.WriteRecords(Listas.XD_EmbGeometrias.Where(o => o.CodElemento == CodElemento).ToList());

                // Flush pushes the buffered records into the memory stream before it is read, and
                // resetting Position to 0 lets ReadToEnd start from the first byte.
                writer.Flush();

                memStream.Position = 0;
                var csv = new StreamReader(memStream).ReadToEnd();


                await clipboard.WriteTextAsync(csv);
            }
            catch (System.Exception) { }



        }

    }
}
