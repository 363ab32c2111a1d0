/*
 * Edits the time-series values of one element and data type as a table whose key columns depend on
 * CodTiempo: year and step when it is 0, a date otherwise. OnInitialized reads CodTiempo once from
 * the project scenario, and the markup and the add, check and paste methods all branch on it. New
 * rows are typed into Nuevo, checked by IsComplete and appended to items by AgregaItem. Pasting
 * removes the scenario's series for the element and data type, then adds rows parsed from
 * tab-separated clipboard text. Each change to items is followed by StateHasChanged so the table
 * redraws.
 */
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.CSV;
using MiraRa.Webview.Clases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MiraRa.Webview.Pages.Componentes.SeriesTiempo
{
    /// <summary>
    /// Control para mostrar las series de tiempo
    /// </summary>
    public partial class GridSeriesTiempo
    {
        /// <summary>
        /// Referencia al campo del año del nuevo elemento
        /// </summary>
        private InputInteger<int?> ElemAnnio;
        /// <summary>
        /// Referencia al campo de la fecha del nuevo elemento
        /// </summary>
        private ElementReference ElemFecha;
        /// <summary>
        /// Código del tiempo
        /// </summary>
        public int CodTiempo { get; set; }
        /// <summary>
        /// Lista de series a mostrar
        /// </summary>
        [Parameter]
        public List<XDSeriesTiempo> items { get; set; }
        /// <summary>
        /// Escenario
        /// </summary>
        [Parameter]
        public XDEscenario xDEscenario { get; set; }
        /// <summary>
        /// Código del elemento
        /// </summary>
        [Parameter]
        public int? CodElemento { get; set; }
        /// <summary>
        /// Tipo de dato
        /// </summary>
        [Parameter]
        public int? TipoDato { get; set; }
        /// <summary>
        /// Proyecto
        /// </summary>
        [Inject]
        private Compartido.Proyecto.Proyecto Proyecto { get; set; }
        /// <summary>
        /// Clipboard
        /// </summary>
        [Inject]
        private ClipboardService clipboard { get; set; }
        /// <summary>
        /// Js runtime
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// Nuevo elemento
        /// </summary>
        public XDSeriesTiempo Nuevo { get; set; } = new XDSeriesTiempo();
        /// <summary>
        /// Al inicializar
        /// </summary>
        protected override void OnInitialized()
        {
            // A missing time code becomes 0, so the editor falls back to year and step keys.
            CodTiempo = Proyecto.Escenario.XdEscenario.CodTiempo.GetValueOrDefault();
            base.OnInitialized();
        }
        /// <summary>
        /// burron Pegar
        /// </summary>
        private async void btnPaste()
        {
            var text = await this.clipboard.ReadTextAsync();
            if (!string.IsNullOrWhiteSpace(text))
            {
                // Rows are split on the platform line break and blank rows are dropped.
                var filas = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // The existing entries are removed as soon as there is at least one row and before
                // any row is parsed, so text where no row parses still leaves them removed.
                if (filas.Any())
                {
                    //Eliminamos todos los elementos de la lista de la matriz
                    this.Proyecto.Escenario.XdSeriesTiempos.RemoveAll(o => o.CodElemento == this.CodElemento
                        && o.TipoDato == (eTipoValor)this.TipoDato);


                    // Each row is parsed inside its own try, so a bad row is skipped and the rest
                    // are still added.
                    foreach (var fila in filas)
                    {
                        // RemoveEmptyEntries drops empty cells, so any column after an empty cell
                        // shifts left.
                        var cols = fila.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (cols.Any())
                        {
                            if (this.CodTiempo == 0)
                            {
                                try
                                {
                                    // A row "2020\t3\t1.5" gives year 2020, step 3 and value 1.5;
                                    // a row with fewer than three cells throws on the index and
                                    // the catch skips it.
                                    var _annio = int.Parse(cols[0]);
                                    var _paso = int.Parse(cols[1]);
                                    var _valor = decimal.Parse(cols[2]);
                                    this.items.Add(
                                        new XDSeriesTiempo()
                                        {
                                            CodElemento = this.CodElemento.Value,
                                            TipoDato = (eTipoValor)this.TipoDato,
                                            Annio = _annio,
                                            Paso = _paso,
                                            Valor = _valor

                                        });
                                }
                                catch (Exception eTemp)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                try
                                {
                                    // A row "2020-01-31\t4.2" gives that date and the value 4.2;
                                    // both parses follow the current culture, so the date format
                                    // and decimal separator must match it.
                                    var _fecha = DateTime.Parse(cols[0]);
                                    var _valor = decimal.Parse(cols[1]);
                                    this.items.Add(
                                        new XDSeriesTiempo()
                                        {
                                            CodElemento = this.CodElemento.Value,
                                            TipoDato = (eTipoValor)this.TipoDato,
                                            Fecha = _fecha,
                                            Valor = _valor

                                        });
                                }
                                catch (Exception eTemp)
                                {
                                    continue;
                                }
                            }
                        }

                    }
                }
            }
            // Redraws even when the clipboard held no text.
            this.StateHasChanged();
        }
        /// <summary>
        /// Boton Aceptar
        /// </summary>
        private void btnAceptar()
        {

        }
        /// <summary>
        /// Botón cancelar
        /// </summary>
        private void btnCancelar()
        {
        }
        /// <summary>
        /// boton copiar
        /// </summary>
        private async void btnCopiar()
        {
            await this.clipboard.WriteTextAsync("");
        }
        private void btnAdd()
        {
            // Incomplete input leaves Nuevo as typed and adds nothing.
            if (this.IsComplete())
            {
                this.AgregaItem();
            }
        }
        /// <summary>
        /// Eliminamos el item
        /// </summary>
        /// <param name="item"></param>
        private void btnRemove(XDSeriesTiempo item)
        {
            // Removes the first entry in items equal to item, then redraws.
            this.items.Remove(item);
            this.StateHasChanged();
        }
        /// <summary>
        /// Value 5 with year 2020 and no step gives false in year and step mode; in date mode the
        /// same row needs only a date.
        /// </summary>
        private bool IsComplete()
        {
            if (this.Nuevo.Valor.HasValue)
            {
                if (this.CodTiempo == 0)
                {
                    if (this.Nuevo.Annio.HasValue &&
                        this.Nuevo.Paso.HasValue)
                    {
                        return true;
                    }
                }
                else if (this.Nuevo.Fecha.HasValue)
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Agregar item
        /// </summary>
        private async void AgregaItem()
        {
            // CodElemento and TipoDato must have values here, since .Value is read.
            this.Nuevo.CodElemento = this.CodElemento.Value;
            this.Nuevo.TipoDato = (eTipoValor)this.TipoDato.Value;
            this.items.Add(this.Nuevo);
            // The added object stays bound to its table row, so a new instance keeps the input row
            // from editing the stored entry.
            this.Nuevo = new XDSeriesTiempo();
            this.Nuevo.Fecha = null;
            this.Nuevo.Annio = null;
            this.Nuevo.Paso = null;
            this.Nuevo.Valor = null;
            // Renders first so the input row is cleared before focus moves to it.
            this.StateHasChanged();

            // Focus returns to the first key field of the input row: the year box in year and step
            // mode, the date box otherwise.
            if (this.CodTiempo == 0)
            {
                await this.ElemAnnio.FocusAsync();
            }
            else
            {

                await this.ElemFecha.FocusAsync();
            }

            this.StateHasChanged();
        }
    }
}
