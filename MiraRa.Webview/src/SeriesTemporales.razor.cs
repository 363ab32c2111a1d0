/*
 * A Blazor component, rendered by hand in BuildRenderTree, that edits the time-series rows in
 * Proyecto.Escenario.XdSeriesTiempos for one chosen element and one data type. OnInitializedAsync
 * loads in the background: it fills each catalogue entry's element list, reads the scenario's time
 * code, clears IsLoading and re-renders. Three dropdowns set Tipo, CodElemento and TipoDato. The
 * table then filters the shared list by element and data type and shows either year/step columns
 * (CodTiempo 0) or a date column. Every add, edit, remove or paste changes the shared list at
 * once, and both closing buttons only call Proyecto.OnCierraVentana.
 */
using System.Globalization;
using System.Linq.Expressions;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using MouseEventArgs = Microsoft.AspNetCore.Components.Web.MouseEventArgs;

namespace MiraRa.Webview.Pages;

[Route("/SeriesTemporales")]
public class SeriesTemporales : ComponentBase
{
  /// <summary>
  /// Used by btnPaste to read tab-separated text and by btnCopiar to write CSV text.
  /// </summary>
  [Inject]
  private CurrieTechnologies.Razor.Clipboard.ClipboardService clipboard { get; set; }

  [Inject]
  private IJSRuntime JSRuntime { get; set; }

  /// <summary>
  /// Shared project; rows are edited in place in its scenario list, so this component keeps no
  /// separate copy of the data.
  /// </summary>
  [Inject]
  private Compartido.Proyecto.Proyecto Proyecto { get; set; }

  /// <summary>
  /// Selected element type; starts at the enum's default value and chooses which elements and data
  /// types the second and third dropdowns offer.
  /// </summary>
  private eTipoElemento Tipo;
  /// <summary>
  /// Starts true so the first render shows only the progress bar; the background task in
  /// OnInitializedAsync clears it.
  /// </summary>
  private bool IsLoading = true;
  /// <summary>
  /// Passed to the accept button's IsBusy attribute and set around the close call in btnAceptar.
  /// </summary>
  private bool IsBusy;

  /// <summary>
  /// Time code of the scenario, 0 when it is null. 0 selects year/step mode and any other value
  /// selects date mode, in the table, the new row, IsComplete and btnPaste.
  /// </summary>
  private int CodTiempo;
  /// <summary>
  /// Both stay null until chosen; TipoDato is a numeric code from ListaArbol and is cast to
  /// eTipoValor when rows are filtered or created.
  /// </summary>
  private int? CodElemento;
  private int? TipoDato;
  /// <summary>
  /// References captured by RenderFilaNueva so that AgregaItem can move focus back to the first
  /// input of the new row.
  /// </summary>
  private Clases.InputInteger<int?> ElemAnnio;
  private ElementReference ElemFecha;

  /// <summary>
  /// Catalogue of element types, each with its selectable data types and their numeric codes,
  /// sorted by Nombre. Two entries share eTipoElemento.Acuifero; lookups by Tipo take the first
  /// match after sorting, which is the "Ac. Manantial" entry.
  /// </summary>
  private List<Arbol> ListaArbol = new List<Arbol>()
  {
    new Arbol() { Tipo = eTipoElemento.Aportacion, Nombre = "Aportación", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Aportación", Tipo = 202 } } },
    new Arbol() { Tipo = eTipoElemento.Embalse, Nombre = "Embalse", TiposDatos = new List<Arbol.TipoDato>()
    {
      new Arbol.TipoDato() { Nombre = "Volumen máximo", Tipo = 101 },
      new Arbol.TipoDato() { Nombre = "Volumen Mínimo", Tipo = 103 },
      new Arbol.TipoDato() { Nombre = "Tasa de evaporación (mm)", Tipo = 124 }
    } },
    new Arbol() { Tipo = eTipoElemento.Conduccion, Nombre = "Conducción", TiposDatos = new List<Arbol.TipoDato>()
    {
      new Arbol.TipoDato() { Nombre = "Caudal mínimo", Tipo = 218 },
      new Arbol.TipoDato() { Nombre = "Caudal máximo", Tipo = 219 }
    } },
    new Arbol() { Tipo = eTipoElemento.Demanda, Nombre = "Demanda", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Demanda", Tipo = 216 } } },
    new Arbol() { Tipo = eTipoElemento.Toma, Nombre = "Toma", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Suministro máximo", Tipo = 210 } } },
    new Arbol() { Tipo = eTipoElemento.Hidroelectrica, Nombre = "Hidroeléctrica", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Caudal objetivo ", Tipo = 211 } } },
    new Arbol() { Tipo = eTipoElemento.Acuifero, Nombre = "Ac. Manantial", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Caudal drenaje", Tipo = 212 } } },
    new Arbol() { Tipo = eTipoElemento.Acuifero, Nombre = "Ac. Tres niveles", TiposDatos = new List<Arbol.TipoDato>() { new Arbol.TipoDato() { Nombre = "Parámetro alfa", Tipo = 215 } } }
  }.OrderBy(o => o.Nombre).ToList();

  /// <summary>
  /// The loading work runs on a thread-pool task that is not awaited, so the first render happens
  /// at once with IsLoading true and the progress bar shows until the task finishes.
  /// </summary>
  protected override Task OnInitializedAsync()
  {
    Task.Run(() =>
    {
      foreach (var item in ListaArbol)
      {

        // Each entry gets the scenario elements of its own type, so both Acuifero entries get the
        // same list; RenderSelectores hides entries whose list is empty.
        item.Elementos = Proyecto.Escenario.ListaElementos.Where(o => o.CodTipoElem == item.Tipo).ToList();
      }

      Proyecto.OnDameXdEscenario();
      // CodTiempo is read only after OnDameXdEscenario has been called; a null code becomes 0,
      // which means year/step mode.
      CodTiempo = Proyecto.Escenario.XdEscenario.CodTiempo.GetValueOrDefault();
      Proyecto.OnDameSeriesTiempos();
      // This flag is changed off the renderer's thread, so the re-render is sent through
      // InvokeAsync, which runs StateHasChanged on the component's dispatcher.
      IsLoading = false;
      InvokeAsync(() =>
      {
        StateHasChanged();
      });
    });
    return base.OnInitializedAsync();
  }

  /// <summary>
  /// The change handlers store the raw selected value; changing Tipo also clears CodElemento and
  /// TipoDato.
  /// </summary>
  private void OnChangeTipo(object item)
  {
    Tipo = (eTipoElemento)item;
    CodElemento = null;
    TipoDato = null;
  }

  private void OnChangeElemento(object item)
  {
    CodElemento = (int?)item;
  }

  private void OnChangeTipoDato(object item)
  {
    TipoDato = (int?)item;
  }

  /// <summary>
  /// Paste replaces the rows of the current element and data type with the clipboard text, one row
  /// per line. Year/step mode expects year, step and value columns; date mode expects date and
  /// value columns. A line that fails to parse is skipped by the empty catch blocks. For example,
  /// the line "2020\t3\t1.234,5" becomes Annio 2020, Paso 3 and Valor 1234.5.
  /// </summary>
  private async void btnPaste()
  {
    var txt = await clipboard.ReadTextAsync();
    if (!string.IsNullOrWhiteSpace(txt))
    {
      var filas = txt.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
      if (filas.Any())
      {
        // The old rows are removed before any line is parsed, so if every line fails, the series
        // ends up empty.
        Proyecto.Escenario.XdSeriesTiempos.RemoveAll(o => o.CodElemento == CodElemento && o.TipoDato == (eTipoValor?)TipoDato);
        foreach (var fila in filas)
        {

          // RemoveEmptyEntries drops an empty cell between two tabs, which moves the later cells
          // one column left.
          var columnas = fila.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries).ToList();
          if (columnas.Any())
          {

            if (CodTiempo == 0)
            {
              try
              {
                // A line with fewer than three cells throws here; the catch skips that line.
                var annio = int.Parse(columnas[0]);
                var paso = int.Parse(columnas[1]);
                // SuperVal returns 0 instead of throwing, so a bad value still adds a row with
                // Valor 0 rather than skipping the line.
                var valor = (decimal)SuperVal(columnas[2]);
                Proyecto.Escenario.XdSeriesTiempos.Add(new XDSeriesTiempo()
                {
                  CodElemento = CodElemento.Value,
                  TipoDato = (eTipoValor)TipoDato.Value,
                  Annio = annio,
                  Paso = paso,
                  Valor = valor
                });
              }
              catch (Exception)
              {

              }
            }
            else
            {
              try
              {
                // Date mode parses the date and the value with the current culture, unlike the
                // SuperVal path used in year/step mode.
                var fecha = DateTime.Parse(columnas[0]);
                var valor = decimal.Parse(columnas[1]);
                Proyecto.Escenario.XdSeriesTiempos.Add(new XDSeriesTiempo()
                {
                  CodElemento = CodElemento.Value,
                  TipoDato = (eTipoValor)TipoDato.Value,
                  Fecha = fecha,
                  Valor = valor
                });
              }
              catch (Exception)
              {

              }
            }

          }
        }
      }
    }

    // Re-renders after the awaited clipboard read so the replaced rows show.
    StateHasChanged();
  }

  /// <summary>
  /// Nothing is saved here because every edit is already in the scenario list; IsBusy is set and
  /// cleared around the close call.
  /// </summary>
  private void btnAceptar()
  {
    IsBusy = true;
    Proyecto.OnCierraVentana();
    IsBusy = false;
  }

  /// <summary>
  /// Makes the same call as accept, so changes already made to the scenario list are not undone
  /// here.
  /// </summary>
  private void btnCancelar()
  {
    Proyecto.OnCierraVentana();
  }

  /// <summary>
  /// Writes the filtered rows as CSV through CsvHelper with the current culture, so the delimiter
  /// and the number format follow that culture. The copy button is disabled unless TipoDato is set,
  /// which protects the .Value read.
  /// </summary>
  private async void btnCopiar()
  {

    var ms = new MemoryStream();
    var sw = new StreamWriter(ms);
    var cw = new CsvHelper.CsvWriter(sw, System.Globalization.CultureInfo.CurrentCulture, false);
    cw.WriteRecords(Proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == CodElemento && o.TipoDato == (eTipoValor)TipoDato.Value).ToList());
    // Flush pushes the CsvWriter and StreamWriter buffers into the memory stream; without it the
    // read below could miss the end of the text.
    cw.Flush();
    // The stream is rewound so that ReadToEnd starts at the first byte written.
    ms.Position = 0;
    var txt = new StreamReader(ms).ReadToEnd();
    await clipboard.WriteTextAsync(txt);
  }

  /// <summary>
  /// A click on the add button does nothing unless the new row holds every field its mode needs.
  /// </summary>
  void btnAdd()
  {
    if (IsComplete())
      AgregaItem();
  }

  void btnRemove(XDSeriesTiempo item)
  {
    Proyecto.Escenario.XdSeriesTiempos.Remove(item);
    StateHasChanged();
  }

  /// <summary>
  /// Valor is always required. Year/step mode also needs Annio and Paso, and date mode also needs
  /// Fecha; the field that the current mode does not use is not checked.
  /// </summary>
  private bool IsComplete()
  {
    if (Nuevo.Valor != null)
    {
      if (CodTiempo == 0)
      {
        if (Nuevo.Annio != null)
          if (Nuevo.Paso != null)
            return true;
      }
      else
      {
        if (Nuevo.Fecha != null)
          return true;
      }
    }

    return false;
  }


  /// <summary>
  /// Buffer bound to the new-row inputs. AgregaItem adds this same object to the list and then
  /// replaces it, so later typing goes into a fresh object.
  /// </summary>
  public XDSeriesTiempo Nuevo { get; set; } = new XDSeriesTiempo();
  /// <summary>
  /// Stamps the selected element and data type onto the buffer, adds it to the list and starts a
  /// new buffer. It re-renders so the row appears and the inputs clear, then focuses the year input
  /// or the date input of the new row, depending on the mode.
  /// </summary>
  private async void AgregaItem()
  {
    Nuevo.CodElemento = CodElemento.Value;
    Nuevo.TipoDato = (eTipoValor)TipoDato.Value;
    Proyecto.Escenario.XdSeriesTiempos.Add(Nuevo);
    Nuevo = new XDSeriesTiempo();
    Nuevo.Fecha = default(DateTime?);
    Nuevo.Annio = default(int?);
    Nuevo.Paso = default(int?);
    Nuevo.Valor = default(decimal?);
    StateHasChanged();
    if (CodTiempo == 0)
      await ElemAnnio.FocusAsync();
    else
      await ElemFecha.FocusAsync();
    StateHasChanged();
  }



  /// <summary>
  /// Turns number text into a double whether it uses a comma or a dot as the decimal mark. The last
  /// separator is the decimal point and all earlier ones are dropped. For example, "1.234,56"
  /// becomes "1.234.56", then the parts 1, 234 and 56, then "1234.56", which is 1234.56; "1,234"
  /// gives 1.234. Any failure, including null input failing at Trim, returns 0.
  /// </summary>
  public static double SuperVal(string valor)
  {
    try
    {
      var txt = valor.Trim().Replace(" ", "").Replace(",", ".");
      var partes = txt.Split('.');
      if (partes.Count() > 1)
      {
        txt = string.Join("", partes.Take(partes.Count() - 1).ToArray());
        txt = string.Format("{0}.{1}", txt, partes.Last());
      }
      try
      {

        // The invariant culture makes the dot the decimal mark no matter what culture the machine
        // uses.
        return double.Parse(txt, System.Globalization.CultureInfo.InvariantCulture);
      }
      catch (Exception) { return 0; }
    }
    catch (Exception)
    {
      return 0;
    }
  }

  /// <summary>
  /// While loading, only the heading and an indeterminate progress bar are built, and the method
  /// returns early. After that, an outer card holds the selectors, and an inner card holds the
  /// table and the buttons. The card contents are RenderFragment lambdas that RadzenCard calls with
  /// its own builder.
  /// </summary>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    if (IsLoading)
    {
      builder.AddMarkupContent(0, "<h3>Cargando datos...</h3>");
      builder.OpenComponent<RadzenProgressBar>(1);
      builder.AddAttribute(2, "Mode", ProgressBarMode.Indeterminate);
      builder.AddAttribute(3, "ShowValue", false);
      builder.AddAttribute(4, "Value", 100d);
      builder.AddAttribute(5, "Max", 100d);
      builder.CloseComponent();
      return;
    }

    builder.OpenElement(6, "div");
    builder.OpenComponent<RadzenCard>(7);
    builder.AddAttribute(8, "ChildContent", (RenderFragment)(card =>
    {
      card.AddMarkupContent(9, "<h3>Series Temporales</h3>");
      RenderSelectores(card);
      card.OpenElement(10, "div");
      card.AddAttribute(11, "class", "row");
      card.OpenElement(12, "div");
      card.AddAttribute(13, "class", "col");
      card.OpenComponent<RadzenCard>(14);
      card.AddAttribute(15, "ChildContent", (RenderFragment)(contenido =>
      {
        contenido.OpenElement(16, "div");
        RenderTabla(contenido);
        RenderBotones(contenido);
        contenido.CloseElement();
      }));
      card.CloseComponent();
      card.CloseElement();
      card.CloseElement();
    }));
    builder.CloseComponent();
    builder.CloseElement();
  }

  /// <summary>
  /// Builds the three dropdowns. This runs only after loading has filled every Elementos list,
  /// because BuildRenderTree returns early while IsLoading is true.
  /// </summary>
  private void RenderSelectores(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "row");

    builder.OpenElement(2, "div");
    builder.AddAttribute(3, "class", "col");
    builder.OpenComponent<RadzenDropDown<eTipoElemento>>(4);
    builder.AddAttribute(5, "AllowClear", true);
    builder.AddAttribute(6, "AllowFiltering", true);
    builder.AddAttribute(7, "Placeholder", "Seleccione Tipo");
    builder.AddAttribute(8, "Data", ListaArbol.Where(o => o.Elementos.Any()));
    builder.AddAttribute(9, "Change", EventCallback.Factory.Create<object>(this, OnChangeTipo));
    builder.AddAttribute(10, "TextProperty", "Nombre");
    builder.AddAttribute(11, "ValueProperty", "Tipo");
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(12, "div");
    builder.AddAttribute(13, "class", "col");
    builder.OpenComponent<RadzenDropDown<int>>(14);
    builder.AddAttribute(15, "AllowClear", true);
    builder.AddAttribute(16, "AllowFiltering", true);
    builder.AddAttribute(17, "Placeholder", "Seleccione Elemento");
    // The element list comes from the first catalogue entry whose Tipo matches; with no match, Data
    // is null. The data-type list joins every entry whose Tipo matches.
    builder.AddAttribute(18, "Data", ListaArbol?.Where(o => o.Tipo == Tipo).FirstOrDefault()?.Elementos);
    builder.AddAttribute(19, "Change", EventCallback.Factory.Create<object>(this, OnChangeElemento));
    builder.AddAttribute(20, "TextProperty", "NomElem");
    builder.AddAttribute(21, "ValueProperty", "CodElemento");
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(22, "div");
    builder.AddAttribute(23, "class", "col");
    builder.OpenComponent<RadzenDropDown<int>>(24);
    builder.AddAttribute(25, "AllowClear", true);
    builder.AddAttribute(26, "AllowFiltering", true);
    builder.AddAttribute(27, "Placeholder", "Seleccione Tipo dato");
    builder.AddAttribute(28, "Data", ListaArbol?.Where(o => o.Tipo == Tipo).SelectMany(o => o.TiposDatos).ToList());
    builder.AddAttribute(29, "Change", EventCallback.Factory.Create<object>(this, OnChangeTipoDato));
    builder.AddAttribute(30, "TextProperty", "Nombre");
    builder.AddAttribute(31, "ValueProperty", "Tipo");
    builder.CloseComponent();
    builder.CloseElement();

    builder.CloseElement();
  }

  /// <summary>
  /// The header shows a prompt until both an element and a data type are chosen, and otherwise
  /// shows the columns of the current mode. The body is virtualized over the filtered rows and is
  /// followed by the new-entry row.
  /// </summary>
  private void RenderTabla(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "tabla");
    builder.OpenElement(2, "table");
    builder.AddAttribute(3, "class", "table-hover");

    builder.OpenElement(4, "thead");
    if (!CodElemento.HasValue || !TipoDato.HasValue)
    {
      builder.AddMarkupContent(5, "<tr><th>Seleccione tipo...</th></tr>");
    }
    else
    {
      builder.OpenElement(6, "tr");
      if (CodTiempo == 0)
      {
        builder.AddMarkupContent(7, "<th>Año</th>");
        builder.AddMarkupContent(8, "<th>Paso</th>");
      }
      else
      {
        builder.AddMarkupContent(9, "<th>Fecha</th>");
      }
      builder.AddMarkupContent(10, "<th>Valor</th><th></th>");
      builder.CloseElement();
    }
    builder.CloseElement();

    builder.OpenElement(11, "tbody");
    // "No hay datos" shows only when the whole scenario list is empty or no data type is chosen; a
    // selection with no matching rows shows an empty body instead.
    if (Proyecto.Escenario.XdSeriesTiempos.Any() && TipoDato.HasValue)
    {
      builder.OpenComponent<Virtualize<XDSeriesTiempo>>(12);
      // Each render passes a new filtered list, so added or removed rows show on the next render.
      builder.AddAttribute(13, "Items", Proyecto.Escenario.XdSeriesTiempos.Where(o => o.CodElemento == CodElemento && o.TipoDato == (eTipoValor)TipoDato.Value).ToList());
      builder.AddAttribute(14, "ChildContent", (RenderFragment<XDSeriesTiempo>)(item => fila => RenderFila(fila, item)));
      builder.CloseComponent();
    }
    else
    {
      builder.AddMarkupContent(15, "<tr><td>No hay datos</td></tr>");
    }
    if (CodElemento.HasValue && TipoDato.HasValue)
    {
      RenderFilaNueva(builder);
    }
    builder.CloseElement();

    builder.CloseElement();
    builder.CloseElement();
  }

  /// <summary>
  /// Each input writes straight into the row object held in the scenario list; the last cell
  /// removes that row.
  /// </summary>
  private void RenderFila(RenderTreeBuilder builder, XDSeriesTiempo item)
  {
    builder.OpenElement(0, "tr");
    if (CodTiempo == 0)
    {
      builder.OpenElement(1, "td");
      builder.OpenComponent<Clases.InputInteger<int?>>(2);
      builder.AddAttribute(3, "class", "form-control");
      builder.AddAttribute(4, "Value", item.Annio);
      builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => item.Annio = v));
      builder.AddAttribute(6, "ValueExpression", (Expression<Func<int?>>)(() => item.Annio));
      builder.CloseComponent();
      builder.CloseElement();

      builder.OpenElement(7, "td");
      builder.OpenComponent<Clases.InputInteger<int?>>(8);
      builder.AddAttribute(9, "class", "form-control");
      builder.AddAttribute(10, "Value", item.Paso);
      builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => item.Paso = v));
      builder.AddAttribute(12, "ValueExpression", (Expression<Func<int?>>)(() => item.Paso));
      builder.CloseComponent();
      builder.CloseElement();
    }
    else
    {
      builder.OpenElement(13, "td");
      builder.OpenElement(14, "input");
      builder.AddAttribute(15, "type", "date");
      builder.AddAttribute(16, "class", "form-control");
      // HTML date inputs need the value in yyyy-MM-dd format, and the binder parses it back with
      // the same format; SetUpdatesAttributeName tells the renderer that the browser changes
      // "value" itself.
      builder.AddAttribute(17, "value", BindConverter.FormatValue(item.Fecha, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.AddAttribute(18, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? v) => item.Fecha = v, item.Fecha, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.SetUpdatesAttributeName("value");
      builder.CloseElement();
      builder.CloseElement();
    }

    builder.OpenElement(19, "td");
    builder.OpenComponent<Clases.InputInteger<decimal?>>(20);
    builder.AddAttribute(21, "class", "form-control");
    builder.AddAttribute(22, "Value", item.Valor);
    builder.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, v => item.Valor = v));
    builder.AddAttribute(24, "ValueExpression", (Expression<Func<decimal?>>)(() => item.Valor));
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(25, "td");
    builder.OpenComponent<RadzenButton>(26);
    builder.AddAttribute(27, "ButtonStyle", ButtonStyle.Danger);
    builder.AddAttribute(28, "ButtonType", ButtonType.Button);
    builder.AddAttribute(29, "Size", ButtonSize.Small);
    builder.AddAttribute(30, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => btnRemove(item)));
    builder.AddAttribute(31, "Icon", "remove_circle_outline");
    builder.CloseComponent();
    builder.CloseElement();

    builder.CloseElement();
  }

  /// <summary>
  /// Same layout as RenderFila, but bound to the Nuevo buffer, with reference captures for focusing
  /// and an add button in place of the remove button.
  /// </summary>
  private void RenderFilaNueva(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "tr");
    if (CodTiempo == 0)
    {
      builder.OpenElement(1, "td");
      builder.OpenComponent<Clases.InputInteger<int?>>(2);
      builder.AddAttribute(3, "TValue", "int?");
      builder.AddAttribute(4, "class", "form-control");
      builder.AddAttribute(5, "Value", Nuevo.Annio);
      builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => Nuevo.Annio = v));
      builder.AddAttribute(7, "ValueExpression", (Expression<Func<int?>>)(() => Nuevo.Annio));
      // Captured so that AgregaItem can focus the year input after adding a row.
      builder.AddComponentReferenceCapture(8, r => ElemAnnio = (Clases.InputInteger<int?>)r);
      builder.CloseComponent();
      builder.CloseElement();

      builder.OpenElement(9, "td");
      builder.OpenComponent<Clases.InputInteger<int?>>(10);
      builder.AddAttribute(11, "TValue", "int?");
      builder.AddAttribute(12, "class", "form-control");
      builder.AddAttribute(13, "Value", Nuevo.Paso);
      builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => Nuevo.Paso = v));
      builder.AddAttribute(15, "ValueExpression", (Expression<Func<int?>>)(() => Nuevo.Paso));
      builder.CloseComponent();
      builder.CloseElement();
    }
    else
    {
      builder.OpenElement(16, "td");
      builder.OpenElement(17, "input");
      builder.AddAttribute(18, "type", "date");
      builder.AddAttribute(19, "class", "form-control");
      builder.AddAttribute(20, "value", BindConverter.FormatValue(Nuevo.Fecha, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.AddAttribute(21, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? v) => Nuevo.Fecha = v, Nuevo.Fecha, "yyyy-MM-dd", CultureInfo.InvariantCulture));
      builder.SetUpdatesAttributeName("value");
      // Captured so that AgregaItem can focus the date input in date mode.
      builder.AddElementReferenceCapture(22, r => ElemFecha = r);
      builder.CloseElement();
      builder.CloseElement();
    }

    builder.OpenElement(23, "td");
    builder.OpenComponent<Clases.InputInteger<decimal?>>(24);
    builder.AddAttribute(25, "TValue", "decimal?");
    builder.AddAttribute(26, "class", "form-control");
    builder.AddAttribute(27, "Value", Nuevo.Valor);
    builder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, v => Nuevo.Valor = v));
    builder.AddAttribute(29, "ValueExpression", (Expression<Func<decimal?>>)(() => Nuevo.Valor));
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(30, "td");
    builder.OpenComponent<RadzenButton>(31);
    builder.AddAttribute(32, "ButtonStyle", ButtonStyle.Success);
    builder.AddAttribute(33, "ButtonType", ButtonType.Button);
    builder.AddAttribute(34, "Size", ButtonSize.Small);
    builder.AddAttribute(35, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnAdd));
    builder.AddAttribute(36, "Icon", "add_circle_outline");
    builder.CloseComponent();
    builder.CloseElement();

    builder.CloseElement();
  }

  /// <summary>
  /// Paste is disabled until both an element and a data type are chosen, because btnPaste reads
  /// CodElemento.Value and TipoDato.Value. Copy is disabled unless rows exist for the selection.
  /// The empty flexible column pushes accept and cancel to the right.
  /// </summary>
  private void RenderBotones(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "row mt-2");

    builder.OpenElement(2, "div");
    builder.AddAttribute(3, "class", "col-auto");
    builder.OpenComponent<RadzenButton>(4);
    builder.AddAttribute(5, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnPaste));
    builder.AddAttribute(6, "Text", "Paste");
    builder.AddAttribute(7, "ButtonStyle", ButtonStyle.Info);
    builder.AddAttribute(8, "Disabled", !CodElemento.HasValue || !TipoDato.HasValue);
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(9, "div");
    builder.AddAttribute(10, "class", "col-auto");
    builder.OpenComponent<RadzenButton>(11);
    builder.AddAttribute(12, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnCopiar));
    builder.AddAttribute(13, "Text", "Copiar");
    builder.AddAttribute(14, "ButtonStyle", ButtonStyle.Success);
    // The TipoDato check comes first, so the .Value cast runs only when a data type is set.
    builder.AddAttribute(15, "Disabled", !TipoDato.HasValue || !Proyecto.Escenario.XdSeriesTiempos.Any(o => o.CodElemento == CodElemento && o.TipoDato == (eTipoValor)TipoDato.Value));
    builder.CloseComponent();
    builder.CloseElement();

    builder.AddMarkupContent(16, "<div class=\"col\"></div>");

    builder.OpenElement(17, "div");
    builder.AddAttribute(18, "class", "col-auto");
    builder.OpenComponent<RadzenButton>(19);
    builder.AddAttribute(20, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnAceptar));
    builder.AddAttribute(21, "Text", "Aceptar");
    builder.AddAttribute(22, "IsBusy", IsBusy);
    builder.AddAttribute(23, "ButtonType", ButtonType.Button);
    builder.AddAttribute(24, "ButtonStyle", ButtonStyle.Primary);
    builder.CloseComponent();
    builder.CloseElement();

    builder.OpenElement(25, "div");
    builder.AddAttribute(26, "class", "col-auto");
    builder.OpenComponent<RadzenButton>(27);
    builder.AddAttribute(28, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnCancelar));
    builder.AddAttribute(29, "Text", "Cancelar");
    builder.AddAttribute(30, "ButtonType", ButtonType.Button);
    builder.AddAttribute(31, "ButtonStyle", ButtonStyle.Secondary);
    builder.CloseComponent();
    builder.CloseElement();

    builder.CloseElement();
  }

} //Clase
