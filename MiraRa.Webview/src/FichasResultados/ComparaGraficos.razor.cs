/*
 * Drives a results page that charts simulation output and compares it with previously saved
 * simulations. Loaded result sets are cached in ArchivosResultados, keyed by their series file.
 * The active set feeds a cascade of selections: element type, then element, then value. The chosen
 * series is then either drawn as a new chart or merged into the current one. A separate section
 * edits the shared selections in Listas that decide which result types and elements are charted,
 * offering only those not yet chosen.
 */
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Textos;

namespace MiraRa.Webview.Pages.FichasResultados;

public partial class ComparaGraficos
{
    /// <summary>
    /// Drives IsBusy on the new-chart button while btnNuevoGraf runs.
    /// </summary>
    private bool busyNew;
    private bool busyAdd;
    /// <summary>
    /// Earlier charts, each rendered below the current one; they never receive RecargarDatos, so
    /// they keep the data they had when archived.
    /// </summary>
    private List<List<RsGraficoLineas>> TodosLosGraficos;
    /// <summary>
    /// Set only after a successful save; it disables the description box and the save button so the
    /// current run is saved at most once.
    /// </summary>
    private bool guardadaEsta;
    /// <summary>
    /// Type currently picked in the add-type dropdown; always a fresh instance, so it is matched
    /// against GraficosTipoDisp by code, not by reference.
    /// </summary>
    private GraficosTipo NewItemTipo;

    [Inject]
    public Proyecto proyecto { get; set; }

    /// <summary>
    /// Cache of loaded result sets keyed by series file path; the current run uses the key
    /// "aqtBDCaudal.csv".
    /// </summary>
    private Dictionary<String, ResultadosParaGraficos> ArchivosResultados {  get; set; } 

    /// <summary>
    /// The call order matters: the previous-simulation list must exist and select the current run
    /// first, and the cache must be created before any load adds to it. If the current results file
    /// exists it is loaded directly; otherwise btnCargaResultados loads whichever entry is
    /// selected.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        CargaListaSimulacionesPrevias();

        ArchivosResultados = new Dictionary<string, ResultadosParaGraficos>();
        if (File.Exists("aqtBDCaudal.csv"))
        {
            await CargaArchivoResultados();
        }
        else
        {
            await btnCargaResultados();
        }

        VerificaSeleccionResultados();

        await base.OnInitializedAsync();
    }

    #region Visualizacion

    private List<string> Tipos { get; set; }
    private string MiTipo { get; set; }

    private List<string> Nombres { get; set; }
    private string MiNombre { get; set; }

    private List<string> Resultados { get; set; }
    private string MiResultado { get; set; }

    private string ArchivoBD {get; set; }
    
    private ResultadosParaGraficos TodosResultados { get; set; }


    /// <summary>
    /// Al cambiar el tipo
    /// </summary>
    private void OnChangeTipos()
    {
        // Each change resets the next level to its first entry and cascades down, so the three
        // dropdowns always hold a consistent type, element and value; First throws if a level
        // comes back empty.
        Nombres = TodosResultados.NombresElementos(MiTipo);
        MiNombre = Nombres.First();
        OnChangeNombres() ;
    }
    /// <summary>
    ///  Al cambiar el elemento
    /// </summary>
    private void OnChangeNombres()
    {
        Resultados = TodosResultados.TiposResultados(MiTipo, MiNombre);
        MiResultado = Resultados.First();
        OnChangeResult();
    }

    private void OnChangeResult()
    {
        // A new chart is always offered, but adding to a chart only once one exists.
        NuevoGraf = true;
        if (TengoGraficos) AddGraf = true; else AddGraf = false;
        StateHasChanged();
    }
    
    private bool NuevoGraf { get; set; }

    private bool AddGraf { get; set; }

    private void btnNuevoGraf()
    { 
        // The chart being shown is archived before being replaced, so it stays visible below the
        // new one.
        busyNew = true;
        if(TengoGraficos)
        {
            if(TodosLosGraficos == null)
                TodosLosGraficos= new List<List<RsGraficoLineas>>();
            TodosLosGraficos.Add(SeriesVer);
        }
        SeriesVer = TodosResultados.Serie(MiTipo, MiNombre, MiResultado);
        
        // An empty or null series clears TengoGraficos and disables adding; the refresh flag is left untouched.
        if (SeriesVer != null && SeriesVer.Any())
        {
            TengoGraficos = true;
            _RefrescarGrafico = true;
            StateHasChanged();
        }
        else
        {
            TengoGraficos = false;
            AddGraf = false;
        }
        busyNew = false;
    }

    private void btnAddGraf()
    {
        busyAdd = true;
        var s = TodosResultados.Serie(MiTipo, MiNombre, MiResultado);
        if (s != null && s.Any())
        {
            foreach (var item in s)
            {
                // Series names are prefixed with the selected simulation's description so merged
                // lines can be told apart in the legend, e.g. "Scenario B" and "Volume" give
                // "Scenario B:Volume".
                item.Nombre = ((Rs_SimulacionesPreviasGuardadas)SimulacionSeleccionada).Descripcion  + ":" + item.Nombre; 
                SeriesVer.Add(item);
                _RefrescarGrafico = true;
                StateHasChanged();
            }
        }
        busyAdd = false;
    }

    /// <summary>
    /// Serie de datos seleccionada
    /// </summary>
   private List<RsGraficoLineas> SeriesVer { get; set; }

    private bool TengoGraficos { get; set; }

    /// <summary>
    /// One-shot flag: the first read after a change returns true and clears it, so the main chart
    /// reloads its data on one render only.
    /// </summary>
    private bool RefrescarGrafico
    {
        get
        {
            if (_RefrescarGrafico)
            {
                _RefrescarGrafico = false;
                return true;
            }
            return false;
        }
    }

    private bool _RefrescarGrafico { get; set; } = false;
    #endregion


    #region Comparación con Simulaciones previas

    private GestorResultados ResultadosPrevios { get; set; }

    private List<Rs_SimulacionesPreviasGuardadas2> SimulacionesPrevias { get; set; }

    /// <summary>
    /// Used by the markup to decide whether the previous-results dropdown is shown at all.
    /// </summary>
    private List<string> SimulacionesPreviasTitulo
    {
        get
        {
            return ResultadosPrevios?.SimulacionesPreviasTitulo ?? new List<string>();
        }
    }

    private Rs_SimulacionesPreviasGuardadas2 SimulacionSeleccionada { get; set; }

    private Rs_SimulacionesPreviasGuardadas2 NewEstaSimulacion { get; set; }

    /// <summary>
    /// The manager is created lazily from the project archive and reused by later loads. Any
    /// failure while reading saved simulations is swallowed.
    /// </summary>
    private void CargaListaSimulacionesPrevias()
    {
        try
        {
            if (ResultadosPrevios == null)
                ResultadosPrevios = new GestorResultados(proyecto.ArchivoZip);

            SimulacionesPrevias = ResultadosPrevios.Simulaciones;
        }
        catch (Exception ex)
        {
            MsgError = "Error cargando simulaciones previas";
        }
        if (SimulacionesPrevias == null)
            SimulacionesPrevias = new List<Rs_SimulacionesPreviasGuardadas2>();

        // An entry for the current run, titled after the scenario, with its results in the working
        // folder and its list position as Id, is appended and selected. The save section edits
        // this same object's description.
        NewEstaSimulacion = new Rs_SimulacionesPreviasGuardadas2()
        {
            Descripcion = $"{Listas.XdEscenario.Titulo}",
            ArchivoCopiaBD = ".",
            Id = SimulacionesPrevias.Count
        };
        SimulacionesPrevias.Add(NewEstaSimulacion);
        SimulacionSeleccionada = NewEstaSimulacion;
    }

    private void btnGuardarSimulacion()
    {
        if (!guardadaEsta)
        {
            try
            {
                // Marked as saved only if AddExterna returns without throwing; on failure the
                // button stays enabled for a retry.
                ResultadosPrevios.AddExterna(NewEstaSimulacion);
                guardadaEsta = true;
            }
            catch (Exception ex)
            {
                MsgError = "Error guardando simulación";
            }
        }
    }

    /// <summary>
    /// The latest run is recognised by its description and always activated from the current
    /// results key. Any other entry is looked up by Id for its series file. It is activated only if
    /// already cached; otherwise ResultadoYaCargado is cleared, which enables the load button in
    /// the markup.
    /// </summary>
    private void OnChangeSimPrevia()
    {
        var a = "";
        if (((Rs_SimulacionesPreviasGuardadas)SimulacionSeleccionada).Descripcion == TX.UltimaSimulacion)
        {
            a = "aqtBDCaudal.csv";
            ResultadoYaCargado = true;
            ActivaArchivoResultados(a);
            
        }
        else
        {
            a = SimulacionesPrevias.First(o => o.Id == SimulacionSeleccionada.Id).ArchSeries; 
            
            if (ArchivosResultados.ContainsKey(a))
            {
                ResultadoYaCargado = true;
                ActivaArchivoResultados(a);
            }
            else
            {
                ResultadoYaCargado = false;
            }
        }
    }

    /// <summary>
    /// Ya se ha cargado el archivo
    /// </summary>
    private bool ResultadoYaCargado { get; set; }

    private bool busyCarga { get; set; }
    
    private async Task btnCargaResultados()
    {
        if (SimulacionSeleccionada != null)
        {
            busyCarga = true;
            // Matches by description, so when several entries share one, the first is loaded.
            var s = SimulacionesPrevias.First(o => o.Descripcion == ((Rs_SimulacionesPreviasGuardadas)SimulacionSeleccionada).Descripcion);
            if (s != null)
            {
                await CargaArchivoResultados(s);
                ResultadoYaCargado = true;
            }
            busyCarga = false;
            // Keeps the latest-run title in the list so the previous-results section stays
            // available after a load.
            if(!SimulacionesPreviasTitulo.Contains(TX.UltimaSimulacion))
            {
                SimulacionesPreviasTitulo.Add(TX.UltimaSimulacion);
            }
        }
    }
    
    /// <summary>
    /// The series file path is the cache key. Dictionary.Add throws if that file is already cached,
    /// and any load failure only sets MsgError, which the markup shows below the page.
    /// </summary>
    private async Task CargaArchivoResultados(Rs_SimulacionesPreviasGuardadas2 archivo)
    {
        try
        {
            ArchivoBD = archivo.ArchSeries;

            if (ResultadosPrevios == null)
                ResultadosPrevios = new GestorResultados(proyecto.ArchivoZip);

            ArchivosResultados.Add(ArchivoBD, ResultadosPrevios.CargaArchivoResultados(archivo));

            ActivaArchivoResultados(ArchivoBD);
        }
        catch (Exception ex)
        {
            MsgError = $"Error cargando archivo de resultados {archivo.ArchSeries}";
        }

        // Awaits a short delay so the call yields before returning.
        await Task.Delay(10);
    }

    /// <summary>
    /// Carga archivo resultados actual
    /// </summary>
    private async Task CargaArchivoResultados()
    {
        // Describes the current run from the scenario. Escala falls back to 12 and CodTiempo to 0
        // when unset.
        var a = new Rs_SimulacionesPreviasGuardadas2
        {
            ArchivoCopiaBD = ".",
            Descripcion = $"{Listas.XdEscenario.Titulo}",
            Escala = Listas.XdEscenario.Escala ?? 12,
            CodTiempo = Listas.XdEscenario.CodTiempo ?? 0
        };

        await CargaArchivoResultados(a);
        ResultadoYaCargado = true;
    }
    /// <summary>
    ///  Selecciona los resultados de un archivo
    /// </summary>
    private void ActivaArchivoResultados(String archivo)
    {
        ArchivoBD = archivo;
        if (ArchivosResultados.ContainsKey(ArchivoBD))
        {
            TodosResultados = ArchivosResultados[ArchivoBD];

            Tipos = TodosResultados.TiposElementos;
            MiTipo = Tipos.FirstOrDefault();
            OnChangeTipos();
        }

    }

    #endregion

    #region Configurar 


    private void VerificaSeleccionResultados()
    {
        // Offers every result type not yet in the shared selection.
        GraficosTipoDisp = new List<GraficosTipo>();
        foreach(eTipoResultado item in Enum.GetValues(typeof(eTipoResultado)).Cast<eTipoResultado>().Distinct())
        {
            if (!Listas.Rs_SeleccionGraficosTipo.Any(o => o.CodTipoResultado == item))
            {
                var newItem = new GraficosTipo(item);
                // Types without a mapped label get an empty string from TxTipo and are left out.
                if(newItem.Tipo.Length >1)
                    GraficosTipoDisp.Add(newItem);
            }
        }
        // Left null when every labelled type is already selected.
        NewItemTipo = GraficosTipoDisp.Any() ? new GraficosTipo(GraficosTipoDisp.First().CodTipoResultado) : null;


        // Offers elements not yet selected, excluding those of type nUDH.
        ElementosDisp = new List<XDElemento>();
        foreach(var item in Listas.ListaElementos)
        {
            if (!Listas.Rs_SeleccionGraficosElementos.Any(o => o.CodElemento ==item.CodElemento) 
                 && item.CodTipoElem != eTipoElemento.nUDH)
                ElementosDisp.Add(item);
        }
        // Left null when no element remains.
        newItemElemento = ElementosDisp.FirstOrDefault();


    }

    private List<GraficosTipo> GraficosTipoDisp { get; set; }

    /// <summary>
    /// Moves the picked type from the available list into the shared selection
    /// Listas.Rs_SeleccionGraficosTipo. It is added unticked, since new GraficosTipo instances
    /// start with Ver false. The next available type is then pre-selected.
    /// </summary>
    private void OnChangeSeleccionTipoResultado()
    {
        if (NewItemTipo == null)
            return;
        Listas.Rs_SeleccionGraficosTipo.Add(NewItemTipo);
        var b  =GraficosTipoDisp.FirstOrDefault(o=>o.CodTipoResultado == NewItemTipo.CodTipoResultado);
        GraficosTipoDisp.Remove(b);

        // Left null once the last available type has been moved.
        NewItemTipo = GraficosTipoDisp.Any() ? new GraficosTipo( GraficosTipoDisp.First().CodTipoResultado) : null;

        StateHasChanged();
    }

    private void btAddElem()
    {
        if (newItemElemento == null)
            return;
        // New elements start unticked. The user enables them with the checkbox bound to Ver.
        var a = new RS_SeleccionGraficosElemento() { CodElemento = newItemElemento.CodElemento, Ver=false };
        Listas.Rs_SeleccionGraficosElementos.Add(a);

        var b = ElementosDisp.First(o=>o.CodElemento==newItemElemento.CodElemento);
        ElementosDisp.Remove(b);

        // FirstOrDefault leaves the selection null once no elements remain.
        newItemElemento = ElementosDisp.FirstOrDefault();
        StateHasChanged();
    }

    /// <summary>
    /// Gives the row labels in the element selection table; throws if the code is not in
    /// Listas.ListaElementos.
    /// </summary>
    internal string NomElemento(int CodElem) => Listas.ListaElementos.First(o => o.CodElemento == CodElem).NomElem;

    internal XDElemento newItemElemento;

    internal List<XDElemento> ElementosDisp;



    /// <summary>
    /// Pairs a result type with its display label. Tipo is the text the add-type dropdown shows.
    /// </summary>
    private class GraficosTipo : RS_SeleccionGraficosTipo
    {
        internal string Tipo;
        internal GraficosTipo(eTipoResultado t)
        {
            CodTipoResultado = t;
            Ver = false;
            Tipo = TxTipo(t);
        }

        /// <summary>
        /// Builds localized labels of the form "group: value", e.g. sEm_Volumen gives the reservoir
        /// text, a colon and the volume text. nR_retorno and nBA have a single part, and unmapped
        /// types give an empty string.
        /// </summary>
        internal static string TxTipo(eTipoResultado t)
        {
            string txt;
            switch (t)
            {
                case eTipoResultado.Aportacion:
                    txt =  TX.Aportacion;
                    break;
                case eTipoResultado.sEm_Volumen:
                    txt = $"{TX.Embalse }: {TX.Volumen}";
                    break;
                case eTipoResultado.sEm_CaudalEntrada:
                    txt = $"{TX.Embalse }: {TX.Caudalentrada}";
                    break;
                case eTipoResultado.sEm_CaudalSalida:
                    txt = $"{TX.Embalse }: {TX.Caudalsalida}";
                    break;
                case eTipoResultado.sEm_Evaporacion:
                    txt = $"{TX.Embalse }: {TX.Evaporacion}";
                    break;
                case eTipoResultado.sEm_Precipitacion:
                    txt = $"{TX.Embalse }: {TX.Precipitacion}";
                    break;
                case eTipoResultado.sEm_Filtracion:
                    txt = $"{TX.Embalse }: {TX.filtracion}";
                    break;
                case eTipoResultado.sEm_Vertido:
                    txt = $"{TX.Embalse }: {TX.Vertido}";
                    break;
                case eTipoResultado.DDa_dotacion:
                    txt = $"{TX.Demanda }: {TX.dotacion}";
                    break;
                case eTipoResultado.DDa_suministro:
                    txt = $"{TX.Demanda }: {TX.suministro}";
                    break;
                case eTipoResultado.DDa_deficit:
                    txt = $"{TX.Demanda }: {TX.deficit}";
                    break;
                case eTipoResultado.DDc_dotacion:
                    txt = $"{TX.Demanda }: {TX.dotacion}";
                    break;
                case eTipoResultado.DDc_filtracion:
                    txt = $"{TX.Demanda }: {TX.filtracion}";
                    break;
                case eTipoResultado.DDr_dotacion:
                    txt = $"{TX.Demanda }: {TX.dotacion}";
                    break;
                case eTipoResultado.DDr_Suministroparcela:
                    txt = $"{TX.Demanda }: {TX.Suministroparcela}";
                    break;
                case eTipoResultado.DDr_DcDefCultivo:
                    txt = $"{TX.Demanda }: {TX.DcDefCultivo}";
                    break;
                case eTipoResultado.DDr_HumedadSuelo:
                    txt = $"{TX.Demanda }: {TX.HumedadSuelo}";
                    break;
                case eTipoResultado.DDefLiq:
                    txt = $"{TX.Demanda }: {TX.DemandaNeta}";
                    break;
                case eTipoResultado.nR_retorno:
                    txt = $"{TX.retorno}";
                    break;
                case eTipoResultado.sTE_max:
                    txt = $"{TX.Tomaembalse }: {TX.maximo}";
                    break;
                case eTipoResultado.sTE_caudal:
                    txt = $"{TX.Tomaembalse }: {TX.Caudal}";
                    break;
                case eTipoResultado.sTH_caudal:
                    txt = $"{TX.hidroelectrica }: {TX.Caudal}";
                    break;
                case eTipoResultado.sTH_alturasalto:
                    txt = $"{TX.hidroelectrica }: {TX.Alturasalto}";
                    break;
                case eTipoResultado.sTH_produccion:
                    txt = $"{TX.hidroelectrica }: {TX.Produccion}";
                    break;
                case eTipoResultado.nC_caudal:
                    txt = $"{TX.Conduccion }: {TX.Caudal}";
                    break;
                case eTipoResultado.nC_filtracion:
                    txt = $"{TX.Conduccion }: {TX.filtracion}";
                    break;
                case eTipoResultado.nC_caudalMin:
                    txt = $"{TX.Conduccion }: {TX.Caudalminimo}";
                    break;
                case eTipoResultado.nC_caudalMax:
                    txt = $"{TX.Conduccion }: {TX.CaudalMaximo}";
                    break;  

                case eTipoResultado.nA_Volumen:
                    txt = $"{TX.Acuifero}: {TX.Volumen}";
                    break;
                case eTipoResultado.nA_Parametrocontrol:
                    txt = $"{TX.Acuifero}: {TX.Parametrocontrol}";
                    break;
                case eTipoResultado.nA_Accionelemental:
                    txt = $"{TX.Acuifero}: {TX.Accionelemental}";
                    break;
                case eTipoResultado.nA_Salidasistema:
                    txt = $"{TX.Acuifero}: {TX.Salidasistema}";
                    break;
                case eTipoResultado.nA_Detraccionimposible:
                    txt = $"{TX.Acuifero}: {TX.Detraccionimposible}";
                    break;

                case eTipoResultado.nBA:
                    txt = $"{TX.Bombeoadicional}";
                    break;

                case eTipoResultado.nRO_Volumen:
                    txt = $"{TX.Reglaoperacion}: {TX.Volumen}";
                    break;
                case eTipoResultado.nRO_Coeficiente:
                    txt = $"{TX.Reglaoperacion}: {TX.Coeficiente}";
                    break;
                default:
                    txt = $"";
                    break;
            }
            return txt;
        }
    }

    #endregion
}
