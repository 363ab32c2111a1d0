/*
 * Writes each non-empty external series list from Listas to its own CSV file and records each file
 * once, with its series type, in Listas.ArchivosExternos. It also ties the scenario's
 * SeriesExternas switch to a checkbox.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Microsoft.AspNetCore.Components;
using static MiraRa.CSV.ArchivosCSVExtenos;

namespace MiraRa.Webview.Pages.Componentes.DatosExternos;

public partial class MenuDatosExternos : ComponentBase

{    
    [Inject]
    public Proyecto? proyecto { get; set; }

    bool OcultarTabla { get; set; } = true;

    /// <summary>
    /// A null value on the scenario reads as unchecked.
    /// </summary>
    bool UtilizarDatosExternos
    {
        get
        {
            return Listas.XdEscenario.SeriesExternas ?? false;
        }

        set
        {
            Listas.XdEscenario.SeriesExternas = value;
        }
    }
    void ExportarDatos()
    {
        // Relative paths now resolve against the folder that holds the scenario database, for the
        // whole process.
        Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);

        // An empty list writes nothing, and any earlier file and its entry stay as they are.
        if (Listas.XdSeriesTiempos.Any())
        {
            SaveXdSeriesTiempos(Listas.XdSeriesTiempos, "XDSeriesTiempo.csv");
            AddArchivoExterno("XDSeriesTiempo.csv", eTipoDatoSerie.TIME);
        }

        if (Listas.XdSeriesMedio.Any())
        {
            SaveXdSeriesMedio(Listas.XdSeriesMedio);
            AddArchivoExterno("XDSeriesMedio.csv", eTipoDatoSerie.DESCTRANSITORIO);
        };


        if (Listas.XdSeriesMensualMedio.Any())
        {
            SaveXdSeriesMensualMedio(Listas.XdSeriesMensualMedio);
            AddArchivoExterno("XDSeriesMensualMedio.csv", eTipoDatoSerie.DESCMENSUAL);
        }

        if (Listas.XdSeriesCttes.Any())
        {
            SaveXdSeriesCtte(Listas.XdSeriesCttes);
            AddArchivoExterno("XDSeriesCttes.csv", eTipoDatoSerie.CONSTANTE);
        }

        if (Listas.XdSeriesTiempoMensual.Any())
        {
            SaveXdSeriesTiempos(Listas.XdSeriesTiempoMensual, "XDSeriesMensualTemporal.csv");
            AddArchivoExterno("XDSeriesMensualTemporal.csv", eTipoDatoSerie.BOMBEO_TEMPORAL);
        }

        // The element file is written on every export and is never added to ArchivosExternos.
        ArchivoZip.SaveXdExterno(Listas.ListaElementos, "XDElementos.csv");
        StateHasChanged();
    }

    /// <summary>
    /// Matching on the file name stops repeated exports from adding duplicates, and an existing
    /// entry keeps its type.
    /// </summary>
    void AddArchivoExterno(string nombre, eTipoDatoSerie tipo)
    {
        if (!Listas.ArchivosExternos.Any(o => o.Archivo == nombre))
        {
            Listas.ArchivosExternos.Add(new ArchivoSeriesExternas() { Archivo = nombre, TipoDatos = tipo });
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The list is loaded only while it is null, so entries added by earlier exports are kept
        // when the screen reopens.
        if (Listas.ArchivosExternos == null)
        {
            Listas.ArchivosExternos = dameArchivosSeriesExternos();
        }

    }

    void EventoActualizar()
    {
        // This expands the accordion, and the rows raise this callback to redraw the screen.
        OcultarTabla = false;
        InvokeAsync(() => StateHasChanged());
    }



}
