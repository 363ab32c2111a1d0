/*
 * Shows the scenario's basin elements on a Leaflet map and turns map clicks into new point
 * elements or connection lines, keeps the project's GIS points in step with vertex edits and node
 * drags, and deletes elements together with their dependent data. The toolbar sets CodTipoElemento
 * and CodAccion, and these two values decide what a click on empty map (_map_OnClick) or on a
 * feature (Geo_OnClickAsync) does. geoFeatures mirrors the features on the map and is shared by
 * lookups, name generation, connection building and deletion; it is replaced each time the layer
 * is rebuilt. Map handlers are attached only after the map reports it is initialized, and the
 * project subscriptions made at start are removed in Dispose. The page itself is built in code as
 * a Radzen layout with a header menu, an element list sidebar, the map and a properties panel.
 */
using BlazorLeaflet;
using BlazorLeaflet.Models;
using BlazorLeaflet.Models.Events;
using LatLng = BlazorLeaflet.Models.LatLng;
using Point = GeoJSON.Net.Geometry.Point;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.RevisionDatos.Resultados;
using MiraRa.Webview.Pages.Calidad;
using MiraRa.Webview.Pages.Componentes.DatosExternos;
using MiraRa.Webview.Pages.Componentes.OpcionesVarias;
using MiraRa.Webview.Pages.FichasResultados;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Newtonsoft.Json;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.JSInterop;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MiraRa.Webview.Clases;
using Textos;

namespace MiraRa.Webview.Pages
{
    /// <summary>
    /// Each page instance owns one Map and one set of project event subscriptions. It implements
    /// IDisposable so that Blazor's disposal of the component removes those subscriptions through
    /// Dispose(bool).
    /// </summary>
    public class Mapa : ComponentBase, IDisposable
    {
        /// <summary>
        /// Radzen dialog service used for the delete confirmation, the setup and tool dialogs and
        /// ShowMensaje. It needs the RadzenDialog host that BuildRenderTree always renders last,
        /// outside the layout.
        /// </summary>
        [Inject] DialogService dialogo { get; set; }

        /// <summary>
        /// Shared project whose Escenario holds the element list, GIS points, features and per-type
        /// data tables edited here. Its ElementoSeleccionado and NombreChanged events link this
        /// page with other views.
        /// </summary>
        [Inject] public Compartido.Proyecto.Proyecto proyecto { get; set; }
        /// <summary>
        /// Passed to the Map constructor so the Leaflet map can call into the browser side.
        /// </summary>
        [Inject] private IJSRuntime jsRuntime { get; set; }
        [Inject] private CurrieTechnologies.Razor.Clipboard.ClipboardService clipboard { get; set; }

        //Mensajes al usuario
        public string Mensaje { get; set; } = "";


        //Punto central alrededor del cual se visualiza el mapa, Valencia
        readonly LatLng _markerLatLng = new LatLng {Lat = 39.477f, Lng = -0.376f};
        /// <summary>
        /// Code of the selected element, -1 after Limpiar. It is nullable because Geo_OnClickAsync
        /// copies it from the clicked feature's properties, which may be absent. AgregarConexion
        /// and FinalizarConexion rely on it to find the clicked feature in geoFeatures, so it must
        /// be set before they run.
        /// </summary>
        public int? CodElemento { get; set; } = -1;

        /// <summary>
        /// Raw properties of the last clicked feature, set by Geo_OnClickAsync and cleared by
        /// Limpiar.
        /// </summary>
        public BlazorLeaflet.Models.Events.Properties Selected { get; set; }

        /// <summary>
        /// Element shown in the properties panel. BuildRenderTree renders PropiedadesElemento only
        /// while this is non-null, so setting it to null hides the panel on the next render.
        /// </summary>
        public MiraRa.CSV.XDElemento elemento { get; set; }

        //Archivos de resultados
        private Dictionary<string, string> Archivos = new Dictionary<string, string> { { "infoResumen", "ResumenMensual.txt" }, { "eco", "EcoDatos.txt" }, { "diario", "aqtTablaCaudal.csv" }, { "mensual", "aqtTablaVolumen.csv" }, { "anual", "aqtTablaAnual.csv" }, { "garantias", "GarantiaDemandas.csv" }, { "balances", "aqtTablaBalan.csv" }, { "Calidad", "QS_Calidad.csv" } };

        //Mapa
        private Map _map ;
        /// <summary>
        /// Reference captured by AddComponentReferenceCapture in BuildRenderTree. It is null until
        /// the properties panel has been rendered at least once, which happens only while elemento
        /// is non-null.
        /// </summary>
        private Componentes.PropiedadesElemento Propiedades;

        //Capa edición/visualización del escenario
        public bool Editando { get; set; }
        /// <summary>
        /// Most recently created GeoJSON layer. CreaCapaGeoJson sets it to the whole-scenario
        /// layer, and _map_OnDragNodo reassigns it while adding edit layers. GetFeature and
        /// Proyecto_NombreChanged deserialize its GeoJsonData only when geoFeatures is null.
        /// </summary>
        public GeoJsonDataLayer geoJson { get; private set; }

        /// <summary>
        /// Features currently on the map. After CreaCapaGeoJson it is the same List object as
        /// proyecto.Escenario.features, so features added here also show up in the scenario list.
        /// DescargarCapaGeoJson sets both to null until the layer is rebuilt.
        /// </summary>
        private List<Feature> geoFeatures = new List<Feature>();

        /// <summary>
        /// Start feature of a polyline connection that is being drawn. It is null whenever no
        /// polyline connection is in progress, which is how AgregarConexion tells a first click
        /// from a second one.
        /// </summary>
        public Feature NodoInicial { get; private set; }
        /// <summary>
        /// Element code reserved by AgregarMarkerConexion while a marker-started connection is
        /// pending, or -1 when none is. FinalizarConexion uses it both as a flag and as the
        /// NudoOrigen of the finished feature.
        /// </summary>
        public int IsMarkerConexion = -1;
        /// <summary>
        /// Backing field for FiltroTipos; it holds the set of element type codes bound to the
        /// sidebar list.
        /// </summary>
        private IEnumerable<int> _FiltroTipos;

        //Modo de visualización de la página
        public eModo Modo { get; private set; } = eModo.escritorio;

        //Barra lateral con la lista de elementos
        private bool sidebar2Expanded = true;

        /// <summary>
        /// Tipos de elemento visibles en el mapa. Al cambiar se recarga la capa de elementos
        /// </summary>
        public IEnumerable<int> FiltroTipos
        {
            // Returns the last value stored by the setter; it stays null until the sidebar first
            // pushes a selection.
            get { return _FiltroTipos; }
            set
            {
                // Reference comparison only: assigning the same enumerable instance again does not
                // reload the map, while a new instance with the same contents does.
                if (_FiltroTipos != value)
                {
                    _FiltroTipos = value;
                    // The filter is copied to the scenario before the unload and rebuild, so the
                    // scenario already holds the new filter when CreaCapaGeoJson calls
                    // proyecto.Escenario.GetGeoJson().
                    proyecto.Escenario.FiltroTipos = value;
                    // Unload must come before create: DescargarCapaGeoJson clears every layer from
                    // the map and nulls the feature lists, then CreaCapaGeoJson adds one fresh
                    // layer and relinks geoFeatures to the scenario's list.
                    DescargarCapaGeoJson();
                    CreaCapaGeoJson();
                }
                _FiltroTipos = value;
            }
        }

        /// <summary>
        /// Builds the Map and wires the project events. No map handler exists and no layer is added
        /// until the map raises OnInitialized. Until _map is assigned here, BuildRenderTree shows
        /// only the loading text.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Centred on _markerLatLng at zoom 12 with Leaflet's own zoom buttons turned off.
            // CreaCapaGeoJson later calls FitToLayer, which moves the view to cover the elements.
            _map = new Map(jsRuntime)
            {
                Center = _markerLatLng,
                Zoom = 12,
                MaxZoom = 19,
                ZoomControl = false
            };

            // Map handlers are attached inside this callback, and the first layer is built here
            // too, so nothing is wired to a map that has not finished starting.
            _map.OnInitialized += () =>
            {
                _map.OnClick += _map_OnClick;
                _map.OnContextMenu += _map_OnContextMenu;
                _map.OnKeyDown += _map_OnKeyDown;
                _map.OnElementoSelecionado += _map_OnElementoSelecionado;
                _map.OnEditarElemento += _map_OnEditarElementoAsync;
                _map.OnRemoveNodo += _map_OnRemoveNodo;
                _map.OnNewNodo += _map_OnNewNodo;
                _map.OnDragEditMarker += _map_OnDragEditMarker;
                _map.OnDragNodo += _map_OnDragNodo;

                //Creamos la primera capa de elementos de MiraRa
                CreaCapaGeoJson();
            };

            //Suscripción de eventos
            proyecto.ElementoSeleccionado += new CodElementoEventHandler(Proyecto_ElementoSeleccionadoAsync);
            // Both subscriptions are paired with the removals in Dispose(bool); adding another
            // project event here needs a matching removal there.
            proyecto.NombreChanged += new ElementoEventHandler(Proyecto_NombreChanged);

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Handles a node being dragged. Every GeoJSON string in FromNodo and ToNodo is added to
        /// the map as its own interactive edit layer with no click handler, and geoJson is left
        /// pointing at the last one added. The node's GisElementos record then takes the new
        /// coordinates. If the node has no record, only the map changes.
        /// </summary>
        private void _map_OnDragNodo(int CodElemento, LatLng NewCoor, List<string> FromNodo, List<string> ToNodo)
        {
            foreach (var f in FromNodo)
            {
                geoJson = new GeoJsonDataLayer
                {
                    IsInteractive = true,
                    IsInEdit = true,
                    GeoJsonData = f
                };
                _map.AddLayer(geoJson);
            }

            foreach (var t in ToNodo)
            {
                geoJson = new GeoJsonDataLayer
                {
                    IsInteractive = true,
                    IsInEdit = true,
                    GeoJsonData = t
                };
                _map.AddLayer(geoJson);
            }

            //Actualizamos nodo.
            GisElementos gis = proyecto.Escenario.GisElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
            // Only the first GisElementos record with this code is updated; if there is none,
            // nothing is stored for the drag.
            if (gis != null)
            {
                gis.Lat = NewCoor.Lat;
                gis.Lng = NewCoor.Lng;
            }
        }

        /// <summary>
        /// Inserts a vertex at position Index of an element's line. Points of the same element with
        /// Orden &gt;= Index move up by one first, then the new point takes Index. Example: orders
        /// 0,1,2 with an insert at 1 become 0,2,3, and the new point fills 1. Position in the list
        /// does not matter; Orden alone defines the vertex order.
        /// </summary>
        private void _map_OnNewNodo(int CodElemento, LatLng Coor, bool Nuevo, int Index)
        {
            //Los nuevos puntos se escriben al final de la lista de GisPuntos
            proyecto.Escenario.GisPuntos.Where(o => o.CodElemento == CodElemento && o.Orden >= Index).ToList()
                .ForEach(o => o.Orden = o.Orden + 1);
            // Coordinates are stored as decimal, converted from the map's LatLng values.
            var gis = new GisPuntos
            {
                CodElemento = CodElemento,
                Lat = (decimal)Coor.Lat,
                Lng = (decimal)Coor.Lng,
                Orden = Index
            };

            proyecto.Escenario.GisPuntos.Add(gis);
        }

        /// <summary>
        /// Reverse of _map_OnNewNodo. The stored point at Index is removed and every later point of
        /// the same element moves down by one. Example: orders 0,1,2,3 with 1 removed become 0,2,3
        /// and then 0,1,2.
        /// </summary>
        private void _map_OnRemoveNodo(int CodElemento, LatLng Coor, bool Nuevo, int Index)
        {
            //Los nodos solo se llegan a insertar cuando están en edición, no existen en la lista
            if(Nuevo == false)
            {
                // Removal must come before the shift; in the other order the point moved down into
                // Index would be deleted as well.
                proyecto.Escenario.GisPuntos.RemoveAll(o => o.CodElemento == CodElemento && o.Orden == Index);
                proyecto.Escenario.GisPuntos.Where(o =>o.CodElemento == CodElemento && o.Orden >= Index).ToList()
                     .ForEach(o => o.Orden = o.Orden - 1);
            }
        }

        /// <summary>
        /// Called when a vertex marker is dropped. A new vertex (Nuevo) is inserted with the same
        /// shift-then-add rule as _map_OnNewNodo. An existing vertex is found by element code and
        /// Orden and only its coordinates change.
        /// </summary>
        private void _map_OnDragEditMarker(int CodElemento, LatLng NewCoor, LatLng OldCoor, bool Nuevo, int Index)
        {
            //Es un nuevo nodo, debemos insertarlo en el sitio correspondiente de 'geolementos'
            if (Nuevo)
            {
                //los puntos posteriores los desplazamos un nudo
                foreach (GisPuntos g in proyecto.Escenario.GisPuntos.Where(o => o.CodElemento == CodElemento && o.Orden >= Index))
                { g.Orden++;}

                // The new point takes Index after the later points have been moved up, so each
                // Orden value stays unique for the element.
                var gis = new GisPuntos
                {
                    CodElemento = CodElemento,
                    Lat = (decimal)NewCoor.Lat,
                    Lng = (decimal)NewCoor.Lng,
                    Orden = Index
                };

                proyecto.Escenario.GisPuntos.Add(gis);
            }
            //Nodo ya existente, solo hay que modificar las latitud, longitud
            else
            {
                // If no stored point matches the code and Index, the drag changes the map only.
                var gis = proyecto.Escenario.GisPuntos.Where(o => o.CodElemento == CodElemento && o.Orden == Index).FirstOrDefault();
                if (gis != null)
                {
                    gis.Lng = (decimal)NewCoor.Lng;
                    gis.Lat = (decimal)NewCoor.Lat;
                }
            }
        }

        /// <summary>
        /// Cambio de nombre de un elemento. Actualizamos la lista de 'geoFeature' o 'geoJson.GeoJsonData' para reflejar el cambio
        /// </summary>
        /// <param name="elemento"></param>
        private void Proyecto_NombreChanged(XDElemento elemento)
        {
            // The feature is looked up by the renamed element's code, and only its Nombre property
            // is rewritten. A found feature is then sent to
            // the map through NombreElementoChanged so its label updates; if none is found the map
            // is left as it is.
            Feature feat = null;
            if (geoFeatures != null)
            {
                feat = geoFeatures.Where(o => o.Id == elemento.CodElemento.ToString()).FirstOrDefault();
                if (feat != null)
                {
                    feat.Properties["Nombre"] = elemento.NomElem;
                }    
            }
            else if (geoJson != null)
            {
                // Deserializing the layer data also caches it in geoFeatures, so the next lookup
                // takes the first branch.
                geoFeatures = JsonConvert.DeserializeObject<List<Feature>>(geoJson.GeoJsonData);
                feat = geoFeatures.Where(o => o.Id == elemento.CodElemento.ToString()).FirstOrDefault();
                if (feat != null)
                {
                    feat.Properties["Nombre"] = elemento.NomElem;
                }    
            }

            if (feat != null)
            {
                // Only reached when a matching feature was found in one of the two sources above.
                _map.NombreElementoChanged(feat);
            }
        }

        /// <summary>
        /// Comprueba la existencia del elemnto
        /// </summary>
        /// <param name="CodElemento"></param>
        /// <returns></returns>
        private string GetFeature(int CodElemento)
        {
            //Capa edición/visualización del escenario
            if (geoFeatures != null)
            {
                // Returns the matching feature serialized as JSON, or an empty string when there
                // is no match. It looks in geoFeatures first and falls back to the current layer's
                // data, caching it the same way Proyecto_NombreChanged does.
                Feature f = geoFeatures.Where(o => o.Id == CodElemento.ToString()).FirstOrDefault();
                if (f != null)
                {
                    return JsonConvert.SerializeObject(f);
                }
                else
                {
                    return string.Empty;
                }
            }
            else if (geoJson != null)
            {
                geoFeatures = JsonConvert.DeserializeObject<List<Feature>>(geoJson.GeoJsonData);
                Feature f = geoFeatures.Where(o => o.Id == CodElemento.ToString()).FirstOrDefault();
                if (f != null)
                {
                    return JsonConvert.SerializeObject(f);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                // With no feature list and no layer there is nothing to look up, so callers
                // receive an empty string.
                return string.Empty;
            }
        }

        //Evento externo. En cuanto hay un cambio de elemento seleccionado
        private async void Proyecto_ElementoSeleccionadoAsync(int CodElem, eModo modo)
        {
            // Desktop-mode selections are ignored here. Other modes highlight the feature on the
            // map, and eModo.movil also zooms to it and loads its data into the properties panel.
            if (modo == eModo.escritorio) { return; }
            // The work runs on a thread-pool thread, so the re-render is marshalled back through
            // InvokeAsync, because StateHasChanged has to run on the component's dispatcher.
            await Task.Run(() =>
            {
               string f = GetFeature(CodElem);
                _map.selectFeature(f);
                if (modo == eModo.movil)
                {
                    _map.zoomToFeature(f);
                    // The element data comes from Listas.ListaElementos; when the code is not
                    // found, elemento becomes null and the panel hides.
                    XDElemento XD = Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElem);
                    elemento = XD;
                    InvokeAsync(() => { StateHasChanged(); });           
                }
            });
        }

        /// <summary>
        /// Callback for the properties panel's NombreChanged. It keeps the page's elemento in step
        /// with the edited one and forwards the rename to the project through
        /// proyecto.OnNombreChanged.
        /// </summary>
        private void NombreChanged(XDElemento elemento)
        {
            this.elemento = elemento;
            proyecto.OnNombreChanged(elemento);
        }

        /// <summary>
        /// Carga la capa de elementos
        /// </summary>
        private void CreaCapaGeoJson()
        {
            //No intento crear una capa si no existen datos. Por ejemplo inicio proyecto en blanco
            if (proyecto != null && proyecto.Escenario != null)
            {
                // The whole scenario is loaded as a single interactive layer, so one click handler
                // covers every existing element. After it is added, geoFeatures is linked to the
                // scenario's feature list, the view is fitted to the elements and any pending
                // message is cleared.
                string Json = proyecto.Escenario.GetGeoJson();
                geoJson = new GeoJsonDataLayer
                {
                    IsInteractive = true,
                    GeoJsonData = Json
                };
                geoJson.OnClick += Geo_OnClickAsync;
                _map.AddLayer(geoJson);
                geoFeatures = proyecto.Escenario.features;
                _map.FitToLayer(); //esta sentencia mueve al mapa y centra todos los elementos en la vista
                Mensaje = "";
                StateHasChanged();
            }
           
        }

        /// <summary>
        /// Eliminar el mapa
        /// </summary>
        public void DescargarCapaGeoJson()
        {
            // Detaches the layer's click handler and removes every layer from the map, including
            // the per-element layers added by AgregarMarker and FinalizarConexion. Both the page
            // and scenario feature lists are set to null, so geoFeatures stays null until
            // CreaCapaGeoJson runs again; the FiltroTipos setter always calls the two in that
            // order.
            if (proyecto != null && proyecto.Escenario != null)
            {
                geoJson.OnClick -= Geo_OnClickAsync;
                _map.ClearMap();
                geoFeatures = null;
                proyecto.Escenario.features = null;
                StateHasChanged();
            }       
        }

        /// <summary>
        /// Builds one named layer per element type instead of a single layer. Types whose GeoJSON
        /// is null or empty get no layer, and each layer added shares Geo_OnClickAsync. Afterwards
        /// geoFeatures is linked to the scenario's list, just as in CreaCapaGeoJson.
        /// </summary>
        private void CreaCapaGeoJsonByCodTipoElem()
        {
            //No intento crear una capa si no existen datos. Por ejemplo inicio proyecto en blanco
            if (proyecto != null && proyecto.Escenario != null)
            {
                foreach (TipoElemento Tipo in Compartido.Proyecto.Escenario.DameTipos())
                {
                    string Json = proyecto.Escenario.GetGeoJsonByCodTipoElem((eTipoElemento) Tipo.Tipo);
                    if (!string.IsNullOrEmpty(Json))
                    {
                        geoJson = new GeoJsonDataLayer
                        {
                            IsInteractive = true,
                            Capa = Tipo.Nombre,
                            GeoJsonData = Json
                        };
                        geoJson.OnClick += Geo_OnClickAsync;
                        _map.AddLayer(geoJson);
                    }                 
                }

                geoFeatures = proyecto.Escenario.features;
                _map.FitToLayer(); //esta sentencia mueve al mapa y centra todos los elementos en la vista
                Mensaje = "";
                StateHasChanged();
            }
        }

        private void _map_OnContextMenu(Map sender, MouseEvent e)
        {
        }

        private void _map_OnKeyDown(object sender, Event e)
        {
            // Key code 27 is Escape. Clearing both the tool type and the action ends any
            // placement, deletion or edit mode and abandons a connection that has been started.
            if(e.keyCode == 27)
            {
                // Both setters call LimpiarCompleto themselves, so state is already cleared before
                // the explicit call below; setting CodAccion also turns off map editing if it was
                // on.
                CodTipoElemento = 0;
                CodAccion = eTipoAccion.NoSet;
                LimpiarCompleto();
            }
        }

        /// <summary>
        /// Drops any connection in progress (NodoInicial and IsMarkerConexion), clears the
        /// selection fields, asks the map to clear its own temporary drawing and requests a
        /// re-render. InvokeAsync is used so this can be called from map event handlers.
        /// </summary>
        private void LimpiarCompleto()
        {
           NodoInicial = null;
           IsMarkerConexion = -1;
           Limpiar();
           _map.Limpiar();
           InvokeAsync(() => { StateHasChanged(); });
        }

      

        /// <summary>
        /// Evento lanzado desde el mapa. Solo se lanza si el mapa tiene el modo en edición
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="CodElemento"></param>
        private void _map_OnElementoSelecionado(object sender, int CodElemento)
        {
        }

        /// <summary>
        /// Evento lanzado desde el mapa. Solo se lanza si el mapa tiene el modo en edición
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void _map_OnEditarElementoAsync(object sender, int e)
        {
            // Propiedades exists only once the properties panel has rendered, which needs elemento
            // to be non-null. Entering edit mode clears the selection, so the double-clicked
            // element is shown first and its panel opens the sheet.
            elemento = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == e);
            await InvokeAsync(StateHasChanged);
            if (elemento != null) await Propiedades.btnEditarAsync();
        }

        /// <summary>
        /// Evento que se lanza al pulsar el botón izquierdo sobre el mapa.
        /// Sirve para añadir elementos. Funciona para los elementos que son 'markers'
        /// Para añadir elementos con conexiones se usa el mismo evento, suprime
        /// Variable global bool IsMarketConexión.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _map_OnClick(Map sender, MouseEvent e)
        {
            // A click on empty map always clears the current selection first, then places a new
            // element according to CodTipoElemento, then re-renders so the new element's panel
            // appears.
            Limpiar();
            AgregarElemento(e);
            StateHasChanged();
        }

        /// <summary>
        /// Eliminar valores de propiedades
        /// </summary>
        private void Limpiar()
        {
            // CodElemento goes back to -1 rather than null, the same value it starts with.
            CodElemento = -1;
            Selected = null;
            elemento = null;
            Mensaje = "";
        }

       

        /// <summary>
        /// Backing field for CodTipoElemento. Its default enum value means no tool is selected, and
        /// Geo_OnClickAsync treats any value above 0 as an active tool.
        /// </summary>
        private eTipoElemento _CodTipoElemento;

        /// <summary>
        /// Tipo de elemento que vamos a añadir, al colocar el elemento se borra automáticamente, hay que volver a pulsar el botón
        /// </summary>
        public eTipoElemento CodTipoElemento
        {
            get { return _CodTipoElemento; }
            set
            {
                // Every assignment, even of the same value, clears selection and any connection in
                // progress. The conduction types show a prompt asking for the start element, and
                // every other type clears the message.
                LimpiarCompleto();
                _CodTipoElemento = value;
                if(_CodTipoElemento == eTipoElemento.Conduccion || _CodTipoElemento == eTipoElemento.ConduccionBuffer || _CodTipoElemento == eTipoElemento.ConduccionFija)
                {
                    Mensaje = "Seleccione el elemento inicial";
                }
                else
                {
                    Mensaje = "";
                }
            }
        }

        /// <summary>
        /// Tipo accion con el mapa
        /// NoSet, Seleccionar, Editar, Eliminar, Ajustar
        /// </summary>
        private eTipoAccion _CodAccion;

        /// <summary>
        /// Current map action from the toolbar. Each assignment first resets state and leaves edit
        /// mode, then enters the mode chosen by the new value.
        /// </summary>
        public eTipoAccion CodAccion 
        { 
            get => _CodAccion; 
            set
            {
                // Runs before the new value is stored, so selection and pending connections are
                // discarded on every change of action.
                LimpiarCompleto();
                _CodAccion = value;

                // Edit mode is always switched off first, so choosing Editar again restarts it
                // cleanly and choosing any other action leaves the map out of edit mode.
                if (Editando)
                { 
                    _map.Editando(false);
                    Editando = false;
                }

                switch (_CodAccion)
                {
                    case eTipoAccion.Seleccionar:
                        Limpiar();
                        break;
                    case eTipoAccion.Editar:
                        _map.Editando(true);
                        Editando = true;
                        // The scenario is marked as changed as soon as edit mode is entered,
                        // whether or not a vertex is then moved.
                        proyecto.Escenario.SinCambios = false;
                        break;
                    case eTipoAccion.Ajustar:
                        // Ajustar refits the view but leaves _CodAccion set to Ajustar until
                        // another action is chosen.
                        _map.FitToLayer();
                        break;
                    default:
                        break;
                }
            }
        }
       
        /// <summary>
        /// Dependiendo del tipo de elemento ejecuta 'AgregarMarker' o 'AgregarMarkerConexion'
        /// </summary>
        /// <param name="e"></param>
        private void AgregarElemento(MouseEvent e)
        {
            // Chooses how a click on empty map is handled. Point-like types are placed at once by
            // AgregarMarker. Aportacion, AportacionSubt and RetornoPuntual start a marker
            // connection. Types not listed, such as conductions and intakes, do nothing here,
            // because their lines start by clicking an existing feature through Geo_OnClickAsync
            // and AgregarConexion.
            switch (CodTipoElemento)
            {
                case eTipoElemento.Vacio:
                    Limpiar();
                    break;
                case eTipoElemento.Nudo:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Confluencia:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Embalse:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Aportacion:
                    AgregarMarkerConexion(e);
                    break;
                case eTipoElemento.AportacionSubt:
                    AgregarMarkerConexion(e);
                    break;
                case eTipoElemento.Demanda:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.DemUrbConsol:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.DemandaFija:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.RetornoPuntual:
                    AgregarMarkerConexion(e);
                    break;
                case eTipoElemento.Acuifero110:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero111:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero112:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero113:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero114:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero115:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero116:
                    AgregarMarker(e);
                    break;
                case eTipoElemento.Acuifero117:
                    AgregarMarker(e);
                    break;
            } 
        }

        /// <summary>
        /// Añadir un marker
        /// </summary>
        /// <param name="e"></param>
        private void AgregarMarker(MouseEvent e)
        {

            // Creates one point element where the map was clicked. It gets a fresh code and name
            // from NuevoNombre, is drawn as its own small layer, is shown in the properties panel,
            // and is saved to the project through Guardar.
            List<Feature> features = new List<Feature>();

            // GeoJSON.Net's Position takes latitude first, then longitude, so the argument order
            // matches the click's LatLng.
            Point point = new Point(new Position(e.LatLng.Lat, e.LatLng.Lng));
            (long CodElemento, int NumUser, string Nombre) NuevoElemento = NuevoNombre();

            // The feature Id is the element code as a string. Every lookup in this class matches
            // o.Id against CodElemento.ToString(), so Id and the CodElemento property must stay
            // equal.
            Feature feature = new Feature(point, null, NuevoElemento.CodElemento.ToString());
            feature.Properties.Add("CodElemento", NuevoElemento.CodElemento);
            feature.Properties.Add("CodTipoElemento", CodTipoElemento);
            feature.Properties.Add("Nombre", NuevoElemento.Nombre);
            // Point elements are not connections, so their origin and destination are stored as
            // -1. That value never equals a real code, which keeps the EsNodo connection check in
            // EliminarElementoAsync from matching them.
            feature.Properties.Add("NudoOrigen", -1);
            feature.Properties.Add("NudoDestino", -1);
            feature.Properties.Add("GeoCollection", false);

            // The feature goes into geoFeatures before the next NuevoNombre call, so it is counted
            // in later codes and can be found by lookups and deletions.
            geoFeatures.Add(feature);
            features.Add(feature);

            //Añadimos capa al mapa
            GeoJsonDataLayer layer = new GeoJsonDataLayer
            {
                GeoJsonData = JsonConvert.SerializeObject(features)
            };

            // The single-feature layer gets the same click handler as the main layer, so a newly
            // placed element can be selected, connected or deleted without rebuilding the map.
            layer.OnClick += Geo_OnClickAsync;
            if (_map != null) { _map.AddLayer(layer); }

            // Setting elemento makes the properties panel appear for the new element on the
            // re-render requested by _map_OnClick.
            elemento = new MiraRa.CSV.XDElemento
            {
                CodElemento = (int)NuevoElemento.CodElemento,
                CodTipoElem = CodTipoElemento,
                NomElem = NuevoElemento.Nombre,
                NudoDestino = -1,
                NudoOrigen = -1,
                NumUser = NuevoElemento.NumUser
            };

            Guardar(elemento, feature);
        }

        /// <summary>
        /// Añadir un marker 'punto de conexión'. El siguiente punto debe ser una tomaDemanda sobre una capa(demanda) que no es un punto                
        /// </summary>
        /// <param name="e"></param>
        private void AgregarMarkerConexion(MouseEvent e)
        {
            // Only the first click on empty map does anything; while a marker connection is
            // pending, later empty-map clicks are ignored. The connection is finished by clicking
            // a target feature, which leads through Geo_OnClickAsync and AgregarConexion to
            // FinalizarConexion.
            if (IsMarkerConexion == -1)
            {
                (long CodElemento, int NumUser, string Nombre) NuevoElemento = NuevoNombre();

                // The map starts a special start marker at the click position, tagged with the
                // reserved code and the type code.
                if (_map != null) {  _map.InitMarkerConexion(e.LatLng, NuevoElemento.CodElemento, (int)CodTipoElemento); }

                // If ListaElementos does not change in the meantime, FinalizarConexion's own
                // NuevoNombre call returns this same code, so the finished feature's NudoOrigen
                // holds its own CodElemento.
                IsMarkerConexion = (int)NuevoElemento.CodElemento;
            }
        }

        /// <summary>
        /// Returns a new element code, the per-type number and the display name. The code is the
        /// highest CodElemento in ListaElementos plus one. The number is the count of elements of
        /// the current tool type plus one. Example: codes up to 7 and three elements of this type
        /// give (8, 4, "&lt;type name&gt; nº 4"). When geoFeatures is null or empty, both values
        /// are 1.
        /// </summary>
        private (long, int, string) NuevoNombre()
        {
            long id = 1; //Código de Elemento. El código debe ser único
            int CodElemento = 1; 
            string Nombre = ""; //Nombre del Elemento 

            //Se recorre la lista de Features. blazor_Id empieza en 1 
            if (geoFeatures != null && geoFeatures.Any())
            {
                id = proyecto.Escenario.ListaElementos.Max(o => o.CodElemento) + 1;
                CodElemento = proyecto.Escenario.ListaElementos.Count(o => o.CodTipoElem == CodTipoElemento) + 1;
            }

            // The type label comes from General.DameTipoElemento for the current tool type, so the
            // name depends on CodTipoElemento at the moment of the call.
            Nombre = $"{Clases.General.DameTipoElemento((int)CodTipoElemento)} nº {CodElemento}";
            return (id, CodElemento, Nombre);
        }

        /// <summary>
        /// Obtiene las coordenadas del punto seleccioando, ejecuta 'proyecto.OnElementoSeleccionado'
        /// y busca el elemento en la lista 'ListaElementos', obtiene los datos del Elemento.
        /// 'StateHasChanged();' actualiza los datos en el componente 'PropiedadesElemento'
        /// 
        /// En función del 'CodAccion' --> 1.Seleccionar, 2.Editar, 3.Eliminar, 4.Ajustar se, realiza una cosa u otra. 
        /// Debe estar pre-seleccionado el botón en 'Botón Barra de Herramientas, jaunto a la barra de las propiedades
        /// Ventana lateral izquierda
        /// 
        /// En el caso de que se inserten conexiones borramos los datos guardados en las propiedades de Geo_OnClickAsync 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Geo_OnClickAsync(InteractiveLayer sender, MouseEvent e)
        {

            // Clicks on features are ignored entirely in Editar mode, where the map itself handles
            // vertex editing. Otherwise the clicked element becomes the selection, and then the
            // action decides what follows: with no action and a tool selected, the click builds a
            // connection; in Eliminar, it deletes the element.
            if (CodAccion != eTipoAccion.Editar)
            {
                elemento = null;
                // The code comes from the clicked feature's properties and is null if the click
                // carried none.
                CodElemento = e.properties?.CodElemento;
                Selected = e.properties;
                await Task.Run(() =>
                {
                    // A desktop selection is always raised. In Seleccionar mode a movil selection
                    // is raised as well, which Proyecto_ElementoSeleccionadoAsync turns into
                    // highlight, zoom and panel data.
                    proyecto.OnElementoSeleccionado(CodElemento.GetValueOrDefault(), eModo.escritorio);
                    if (CodAccion == eTipoAccion.Seleccionar) { proyecto.OnElementoSeleccionado(CodElemento.GetValueOrDefault(), eModo.movil); }
                    elemento = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                    // If the code is not in ListaElementos, CodElemento becomes null here, so the
                    // connection and delete steps below see no selection.
                    CodElemento = elemento?.CodElemento;
                    InvokeAsync(() => { StateHasChanged(); });
                });
                // Runs only after the first task has been awaited, so elemento and CodElemento are
                // already resolved when connection or deletion starts.
                await Task.Run(async () =>
                {
                    switch (CodAccion)
                    {
                        case eTipoAccion.NoSet:
                            // Any tool type above 0 counts as active; clicks with no tool in NoSet
                            // mode only select.
                            if (CodTipoElemento > 0) { AgregarConexion(e); };
                            break;
                        case eTipoAccion.Eliminar:
                            await EliminarElementoAsync(CodElemento);
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Guardar el elemento en el proyecto
        /// </summary>
        /// <param name="elemento"></param>
        /// <param name="feature"></param>
        private void Guardar(XDElemento elemento, Feature feature)
        {
            // Saving is delegated to the project, which receives both the element data and its map
            // feature.
            proyecto.OnGuardarElemento(elemento, feature);
        }

        /// <summary>
        /// Añade una línea pulsando el boton izquierdo del ratón 
        /// </summary>
        private void AgregarConexion(MouseEvent e)
        {
            // The first click on a valid start element, with no polyline in progress, records it
            // and starts a polyline from its centre. Every other click is passed to
            // FinalizarConexion, which checks the end itself. Example: an invalid start leaves
            // NodoInicial null and IsMarkerConexion -1, so FinalizarConexion adds nothing and the
            // start error message remains.
            if (EsInicioConexion(e.properties) && NodoInicial == null)
            {
                // CodElemento was set from the clicked feature by Geo_OnClickAsync just before
                // this runs.
                NodoInicial = geoFeatures.Where(o => o.Id == CodElemento.ToString()).FirstOrDefault();
                _map.InitPoliline(NodoInicial.GetCenter());
            }
            else
            {
                FinalizarConexion(e);
            }
        }

        /// <summary>
        /// Comprueba si un elemento configura correctamente el final de la conexión de un elemento
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        private bool EsFinConexion(Properties properties)
        {
            // Checks the clicked feature's numeric type code against the values allowed as an end
            // for the current tool type. It clears Mensaje on success and sets a type-specific
            // message on failure. Types without a rule return false with an empty message. The
            // result is re-rendered so the message appears.
            var result = false;
            switch (CodTipoElemento)
            {
                case eTipoElemento.Aportacion:
                    // Aportacion, RetornoPuntual, TomasDeEmbalse, TuberiaEntrada and
                    // CentralHidroelectrica all accept the same two codes, 10 and 12.
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "La aportación superficial debe finalizar en un nudo o embalse"; }
                    break;
                case eTipoElemento.AportacionSubt:
                    // AportacionSubt and Recarga accept the inclusive range 110 to 117, the same
                    // range the Acuifero110 to Acuifero117 enum members cover.
                    if (properties.CodTipoElemento >= 110 && properties.CodTipoElemento <= 117)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "La aportación subterránea debe finalizar en un acuífero"; }
                    break;
                case eTipoElemento.RetornoPuntual:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        result = true; Mensaje = "";
                    }
                    else { Mensaje = "El retorno debe finalizar en un nudo o embalse"; }
                    break;
                case eTipoElemento.TomaDemanda:
                    if (properties.CodTipoElemento == 30 || properties.CodTipoElemento == 31 
                        || properties.CodTipoElemento == 32)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Las tomas deben finalizar en una demanda"; }
                    break;
                case eTipoElemento.TomasDeEmbalse:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Las tomas en embalse deben finalizar en un nudo o embalse"; }
                    break;
                case eTipoElemento.Conduccion:
                case eTipoElemento.ConduccionBuffer:
                case eTipoElemento.ConduccionFija:
                case eTipoElemento.ConduccionMixta:
                case eTipoElemento.ConduccionBufferMixta:
                    // The conduction group accepts code 1 in addition to the codes 10 and 12 used
                    // by the other line types.
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 1 || properties.CodTipoElemento == 12)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Las conducciones deben finalizar en un nudo o embalse"; }
                    break;
                case eTipoElemento.TuberiaEntrada:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Los bombeos deben finalizar en un nudo o embalse"; }
                    break;
                case eTipoElemento.BombeoADemanda:
                    if (properties.CodTipoElemento == 30 || properties.CodTipoElemento == 31 
                        || properties.CodTipoElemento == 32)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Los bombeos a demanda  deben finalizar en una demanda"; }
                    break;
                case eTipoElemento.Recarga:
                    if (properties.CodTipoElemento >= 110 && properties.CodTipoElemento <= 117)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Las recargas deben finalizar en un acuífero"; }
                    break;
                case eTipoElemento.CentralHidroelectrica:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        result = true;
                        Mensaje = "";
                    }
                    else { Mensaje = "Las centrales hidroeléctricas deben finalizar en un nudo o embalse"; }
                    break;
                default:
                    result = false;
                    Mensaje = "";
                    break;
            }
            InvokeAsync(() => { StateHasChanged(); });
            return result;
        }


        private async Task EliminarElementoAsync(int? codElemento)
        {
            // A null code, for example after a click on a feature that is not in ListaElementos,
            // ends the deletion without a prompt.
            if (!codElemento.HasValue) { return; }

            XDElemento elemento = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == codElemento);

            if (elemento == null) { return; }

            // Radzen's Confirm gives back a nullable bool; comparing with true treats a dismissed
            // dialog the same as No.
            if (await dialogo.Confirm("¿Está seguro que desea eliminar el elemento " + elemento.NomElem + "?", "Eliminar elemento", new ConfirmOptions() { OkButtonText = "Sí", CancelButtonText = "No" }) == true)
            {
                var geofeature = geoFeatures.Where(o => o.Id == codElemento.ToString()).FirstOrDefault();
                XDElemento xDElemento = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == codElemento);

                //Consultar si en los elementos existen conexiones de entrada o salida desde este nodo
                if (EsNodo(xDElemento.CodTipoElem) && geoFeatures.Any(o => Convert.ToInt32(o.Properties["NudoDestino"]) == codElemento || Convert.ToInt32(o.Properties["NudoOrigen"]) == codElemento))
                {
                    Mensaje = "Debe eliminar primero las conexiones entrantes o salientes del nodo";
                    await InvokeAsync(() => { StateHasChanged(); });
                    return;
                }

                // Removal order: the feature from the map, then from geoFeatures, then the element
                // from the scenario's list.
                _map.DeleteFeature(JsonConvert.SerializeObject(geofeature));
                geoFeatures.Remove(geofeature);
                proyecto.Escenario.ListaElementos.Remove(xDElemento);

                // Each element type then loses its own rows: series records through
                // EliminarDeLasSeries and the type's data table. Aquifer types clear five tables.
                // Types without a case, such as Nudo, Confluencia or RetornoPuntual, lose
                // only the element and its feature.
                try
                {
                    proyecto.Escenario.ListaElementos.Remove(xDElemento);

                    //Se eliminan los datos propios del tipo de elemento
                    switch (xDElemento.CodTipoElem)
                    {
                        case eTipoElemento.Embalse:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XD_EmbGeometrias.RemoveAll(o => o.CodElemento == codElemento);
                            proyecto.Escenario.XdEmbalses.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.Aportacion:
                        case eTipoElemento.AportacionSubt:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdAportaciones.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.Demanda:
                        case eTipoElemento.DemandaFija:
                        case eTipoElemento.DemUrbConsol:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdDemandas.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.TomaDemanda:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdTomas.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.TomasDeEmbalse:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdTomasDeEmbalse.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.Conduccion:
                        case eTipoElemento.ConduccionBuffer:
                        case eTipoElemento.ConduccionFija:
                        case eTipoElemento.ConduccionMixta:
                        case eTipoElemento.ConduccionBufferMixta:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdConducciones.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.TuberiaEntrada:
                        case eTipoElemento.BombeoADemanda:
                        case eTipoElemento.Recarga:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdBombeos.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.CentralHidroelectrica:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdCentralHidro.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                        case eTipoElemento.Acuifero110:
                        case eTipoElemento.Acuifero111:
                        case eTipoElemento.Acuifero112:
                        case eTipoElemento.Acuifero113:
                        case eTipoElemento.Acuifero114:
                        case eTipoElemento.Acuifero115:
                        case eTipoElemento.Acuifero116:
                        case eTipoElemento.Acuifero117:
                            EliminarDeLasSeries(codElemento);
                            proyecto.Escenario.XdAcuiferos.RemoveAll(o => o.CodElemento == codElemento);
                            proyecto.Escenario.AcuifAccElem.RemoveAll(o => o.CodElemento == codElemento);
                            proyecto.Escenario.AcuifAlfas.RemoveAll(o => o.CodElemento == codElemento);
                            proyecto.Escenario.AcuifMatrizCoef.RemoveAll(o => o.CodElemento == codElemento);
                            proyecto.Escenario.AcuifParCont.RemoveAll(o => o.CodElemento == codElemento);
                            break;
                    }
                }
                catch (Exception)
                {
                }
                Limpiar();
                await InvokeAsync(StateHasChanged);
            }
        }

        /// <summary>
        /// Si se elimina un elemento elimina su registro en la lista de series temporales
        /// </summary>
        /// <param name="codElemento"></param>
        private void EliminarDeLasSeries(int? codElemento)
        {
            // Removes every series row of the element from the four series tables. A null code
            // compares unequal to every stored int, so nothing is removed in that case.
            proyecto.Escenario.XdSeriesCttes.RemoveAll(o => o.CodElemento == codElemento);
            proyecto.Escenario.XdSeriesMedio.RemoveAll(o => o.CodElemento == codElemento);
            proyecto.Escenario.XdSeriesMensualMedio.RemoveAll(o => o.CodElemento == codElemento);
            proyecto.Escenario.XdSeriesTiempos.RemoveAll(o => o.CodElemento == codElemento);
        }

        /// <summary>
        /// Comprueba las condiciones para iniciar la conexión de la línea
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        private bool EsInicioConexion(Properties properties)
        {
            // A click that carries no feature properties can never start a connection.
            if (properties == null) { return false; }

            switch (CodTipoElemento)
            {
                case eTipoElemento.TomaDemanda:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        Mensaje = ""; return true;
                    }
                    Mensaje = "Las tomas deben empezar en un nudo o embalse";
                    return false;
                case eTipoElemento.TomasDeEmbalse:
                    // TomasDeEmbalse is the only type limited to a single start code, 12.
                    if (properties.CodTipoElemento == 12)
                    {
                        Mensaje = "";
                        return true;
                    }
                    Mensaje = "Las tomas en embalse deben empezar en un embalse";
                    return false;
                case eTipoElemento.Conduccion:
                case eTipoElemento.ConduccionBuffer:
                case eTipoElemento.ConduccionFija:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        Mensaje = "";
                        return true;
                    }
                    Mensaje = "Las conducciones deben empezar en un nudo o embalse";
                    return false;
                case eTipoElemento.TuberiaEntrada:
                case eTipoElemento.BombeoADemanda:
                    // Pumping types start in the inclusive range 110 to 117, while their end rules
                    // in EsFinConexion use 10 and 12 or 30 to 32.
                    if (properties.CodTipoElemento >= 110 && properties.CodTipoElemento <= 117)
                    {
                        Mensaje = "";
                        return true;
                    }
                    Mensaje = "Los bombeos deben empezar en un acuífero";
                    return false;
                case eTipoElemento.Recarga:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        Mensaje = "";
                        return true;
                    }
                    Mensaje = "Las recargas deben empezar en un nudo o embalse";
                    return false;
                case eTipoElemento.CentralHidroelectrica:
                    if (properties.CodTipoElemento == 10 || properties.CodTipoElemento == 12)
                    {
                        Mensaje = "";
                        return true;
                    }
                    Mensaje = "Las centrales hidroeléctricas deben empezar en un nudo o embalse";
                    return false;
                default:
                    // Types with no start rule, including the marker-started ones, return false
                    // without touching Mensaje, which sends their clicks straight to
                    // FinalizarConexion.
                    return false;
            }
        }

        /// <summary>
        /// Finaliza la conexión de un elemento
        /// </summary>
        /// <param name="e"></param>
        private void FinalizarConexion(MouseEvent e)
        {
            // Because && binds tighter than ||, a connection completes when a polyline is in
            // progress and the end is valid, or when a marker connection is pending and the end is
            // valid. EsFinConexion runs only when the first part of its branch holds, so the end
            // message changes only while a connection is actually pending.
            if(NodoInicial != null && EsFinConexion(e.properties) || NodoInicial == null && IsMarkerConexion != -1 && EsFinConexion(e.properties))
            {
                List<Feature> features = new List<Feature>();
                // NudoIni is the clicked end feature, found by the CodElemento that
                // Geo_OnClickAsync set. Its code becomes the new element's NudoDestino.
                var NudoIni = geoFeatures.Where(o => o.Id == CodElemento.ToString()).First();
                (long CodElemento, int NumUser, string Nombre) NuevoElemento = NuevoNombre();
                Feature feature;

                //Existen dos opciones. La primera que en el inicio existiera un 'IsMarkerConexion', lo 
                //que quiere decir que en el punto de inicio hay un marcador especial que marca el camino
                //creando una feature del tipo geometryCollection ó linea y punto.
                //La segunda corresponde a caso que la conexion sea dibujada por 'Map._map.initPolilines'
                //Siempre consisiste en una linea, sin puntos
                if (IsMarkerConexion != -1)
                {
                    // The map returns a string whose '|'-separated parts hold a line feature and a
                    // point feature. Both geometries go into one GeometryCollection, so the
                    // element is drawn as a line plus its start marker.
                    string[] arrayJSON = _map.EndMarkerConexion(NudoIni.GetCenter()).Result.Split("|");
                    Feature linea = JsonConvert.DeserializeObject<Feature>(arrayJSON[0]);
                    Feature punto = JsonConvert.DeserializeObject<Feature>(arrayJSON[1]);
                    feature = new Feature(new GeometryCollection(new IGeometryObject[] {linea.Geometry, punto.Geometry}), null, NuevoElemento.CodElemento.ToString());
                    feature.Properties.Add("GeoCollection", true);
                    // For marker connections the origin is the code reserved in
                    // AgregarMarkerConexion, not an existing element.
                    feature.Properties.Add("NudoOrigen", IsMarkerConexion);
                }
                else
                {
                    // Only the first '|'-separated part, the line, is used for polyline
                    // connections, and the origin is the start feature's CodElemento.
                    Feature linea = JsonConvert.DeserializeObject<Feature>(_map.EndPoliline(NudoIni.GetCenter()).Result.Split("|")[0]);
                    feature = new Feature(linea.Geometry, null, NuevoElemento.CodElemento.ToString());
                    feature.Properties.Add("GeoCollection", false);
                    feature.Properties.Add("NudoOrigen", NodoInicial.Properties["CodElemento"]);
                }

                feature.Properties.Add("CodElemento", NuevoElemento.CodElemento);
                feature.Properties.Add("CodTipoElemento", CodTipoElemento);
                feature.Properties.Add("Nombre", NuevoElemento.Nombre);
                // Properties common to both kinds of connection, with the clicked end element as
                // the destination.
                feature.Properties.Add("NudoDestino", NudoIni.Properties["CodElemento"]);
                // Added before the next NuevoNombre call, so the connection is counted in later
                // codes and checked by the EsNodo guard when a connected node is deleted.
                geoFeatures.Add(feature);
                features.Add(feature);

                GeoJsonDataLayer layer = new GeoJsonDataLayer
                {
                    GeoJsonData = JsonConvert.SerializeObject(features)
                };

                // Like AgregarMarker, the new line gets its own layer with the shared click
                // handler so it can be selected or deleted at once.
                layer.OnClick += Geo_OnClickAsync;
                _map.AddLayer(layer);

                // Origin and destination are read back from the feature properties through
                // ToString and Int32.Parse, so both properties must hold integer values.
                elemento = new XDElemento
                {
                    CodElemento = (int)NuevoElemento.CodElemento,
                    CodTipoElem = CodTipoElemento,
                    NomElem = NuevoElemento.Nombre,
                    NudoDestino = Int32.Parse(feature.Properties["NudoDestino"].ToString()),
                    NudoOrigen = Int32.Parse(feature.Properties["NudoOrigen"].ToString()),
                    NumUser = NuevoElemento.NumUser
                };

                Guardar(elemento, feature);

                InvokeAsync(() => { StateHasChanged(); });
                // The connection state is reset after saving, but CodTipoElemento is left as it
                // is, so another connection of the same type can be drawn straight away.
                NodoInicial = null;
                IsMarkerConexion = -1;
            }
        }

        /// <summary>
        /// Mira si un MiraRa.CSV.eTipoElemento es Nodo
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns></returns>
        private bool EsNodo(eTipoElemento tipo)
        {
            // Only these types are treated as connection ends when EliminarElementoAsync decides
            // whether a deletion must be refused.
            bool result = false;
            switch (tipo)
            {
                case eTipoElemento.Nudo:
                case eTipoElemento.Confluencia:
                case eTipoElemento.Embalse:
                case eTipoElemento.Demanda:
                case eTipoElemento.DemandaFija:
                case eTipoElemento.DemUrbConsol:
                case eTipoElemento.Acuifero110:
                case eTipoElemento.Acuifero111:
                case eTipoElemento.Acuifero112:
                case eTipoElemento.Acuifero113:
                case eTipoElemento.Acuifero114:
                case eTipoElemento.Acuifero115:
                case eTipoElemento.Acuifero116:
                case eTipoElemento.Acuifero117:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Abre la ventana del editor de alarmas
        /// </summary>
        /// <param name="tipoElemento"></param>
        /// <returns></returns>
        private async Task AbrirVentanaAlarmasAsync(eTipoElemento tipoElemento)
        {
            // Opens the alarm indicator, resource restriction or indicator series editor according
            // to the type passed by the toolbar. Any other type opens nothing.
            try
            {
                if (tipoElemento == eTipoElemento.IndicadorAlarma)
                {
                    await dialogo.OpenAsync<EdicionIndicadorAlarma>("Ind. Alarma", null, null);
                }
                else if(tipoElemento == eTipoElemento.RestriccionRecursos)
                {
                    await dialogo.OpenAsync<EdicionIndicadorRestriccion>("Restricción", null, null);
                }
                else if (tipoElemento == eTipoElemento.IndicadorSerieDatos)
                {
                    await dialogo.OpenAsync<EdicionSerieDatosIndicadorAlarma>("Series indicadores", null, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Apertura de las ventanas de configuración para los distintos modelos
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        private async Task Menu_SimulacionAsync(ECodModelo modelo)
        {
            
            // Every model except calidad opens the general simulation dialog. Its simulacion
            // parameter is true when the model's code is above 0, and its close button is hidden
            // only for code 0. Both dialogs ignore Esc and overlay clicks, so they can only be
            // closed from inside or with the close button.
            await Task.Run(async () => 
            {
                if (modelo != ECodModelo.calidad)
                {
                    await dialogo.OpenAsync<DatosGeneralesSimulacion>("Datos Generales Simulación", new Dictionary<string, object>() { { "simulacion", (int)modelo > 0 }, { "Opcion", modelo } },
                      new DialogOptions() { CloseDialogOnEsc = false, CloseDialogOnOverlayClick = false, ShowClose = (int)modelo != 0 });
                }
                else
                {
                    await dialogo.OpenAsync<MiraRa.Webview.Pages.Calidad.DatosGeneralesSimCalidad>("Datos Generales Simulación calidad", new Dictionary<string, object>() { { "simulacion", true } },
                      new DialogOptions() { CloseDialogOnEsc = false, CloseDialogOnOverlayClick = false, ShowClose = true });
                }
            });
                     
        }

        /// <summary>
        /// Indica si el modelo está activado en el escenario
        /// </summary>
        /// <param name="modelo"></param>
        /// <returns></returns>
        private bool ModeloActivado(ECodModelo modelo)
        {
            // A model counts as active when it is the scenario's CodModelo. Calidad also counts
            // when AqtCal is true, so it can be active alongside another model.
            if(proyecto.Escenario.XdEscenario.CodModelo == modelo) { return true; }
            if(modelo == ECodModelo.calidad && proyecto.Escenario.XdEscenario.AqtCal == true) { return true; }
            return false;
        }

        /// <summary>
        /// Comprobar si existen los archivos de 'Resultados'
        /// </summary>
        /// <param name="archivo"></param>
        /// <returns></returns>
        private bool Menu_Resultados_Ver(string archivo)
        {
            // The names in Archivos are relative, so File.Exists resolves them against the
            // process's current directory. The key passed must be one of the keys in Archivos.
            if (File.Exists(this.Archivos[archivo]))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Abrir archivos '*.txt' y '*.csv' de resultados
        /// </summary>
        /// <param name="archivo"></param>
        private async void Menu_Resultados(string archivo)
        {
            try
            {
                
                if (File.Exists(this.Archivos[archivo]))
                {
                    // The file path is handed to explorer.exe, which opens the file with the
                    // program that Windows associates with its extension.
                    Process.Start("explorer.exe", this.Archivos[archivo])?.Dispose();
                }
                else
                {                
                    // A missing result file produces a small "Sin datos" dialog instead of
                    // starting a process.
                    await ShowMensaje("Sin datos");
                }
            }
            catch (Exception)
            {               
            }
        }

        /// <summary>
        /// Copiar el esquema a memoria
        /// </summary>
        private async void Menu_GeoJSON()
        {
            try
            {
                // Copies only when the scenario has at least one feature. The clipboard text is
                // the full scenario GeoJSON from GetGeoJson, not the single-feature layers added
                // on the page.
                if (proyecto?.Escenario?.features != null && proyecto.Escenario.features.Count > 0)
                {
                    await clipboard.WriteTextAsync(proyecto.Escenario.GetGeoJson());
                    await ShowMensaje("El mapa se ha copiado al portapapeles");
                }
            }
            catch (Exception)
            {               
            }
        }

        /// <summary>
        /// Datos externos: Conexión a DataHub, copiar tablas al portapaples, exportar archivo epanet
        /// </summary>
        private async void Menu_DatosExternos()
        {
            // The external data dialog can be closed with Esc or its close button, but not by
            // clicking the overlay.
            await dialogo.OpenAsync<MenuDatosExternos>("Gestión de datos externos", null, 
                new DialogOptions() { CloseDialogOnEsc = true, CloseDialogOnOverlayClick = false, ShowClose = true });
        }

        /// <summary>
        /// Abrir opciones avanzadas de acuerdo con el modelo de simulacion seleccionado
        /// </summary>
        private async void Menu_OpcionesAvanzadas()
        {           
                await dialogo.OpenAsync<MenuOpcionesAvanzadas>("Opciones adicionales configuración", null,
                    new DialogOptions() { CloseDialogOnEsc = true, CloseDialogOnOverlayClick = false, ShowClose = true });   
        }

        /// <summary>
        /// Abrir Dialogo para exportar el modelo creado para publicar en la web
        /// </summary>
        private async void Menu_Publicar()
        {
            // Only reachable from the debug part of the tools menu, and shown only when
            // Menu_Publicar_Ver is true.
            await dialogo.OpenAsync<MenuPublicarResultados>("Exportar modelo para publicación en web", null,
                new DialogOptions() { CloseDialogOnEsc = true, CloseDialogOnOverlayClick = false, ShowClose = true });
        }

        /// <summary>
        /// Habilita el botón de publicar
        /// </summary>
        private bool Menu_Publicar_Ver
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Abrir dialogo para analizar los resultados
        /// </summary>
        private async void Menu_Graficos()
        {
            // A fixed starting size of 1000 by 800 pixels that the user can resize; unlike the
            // setup dialogs, it also closes on an overlay click.
            await dialogo.OpenAsync<ComparaGraficos>("Análisis gráficos", null,
              new DialogOptions() { CloseDialogOnEsc = true, CloseDialogOnOverlayClick = true, ShowClose = true, Draggable = false, Resizable = true, Width = "1000px", Height = "800px" });
        }

        
        /// <summary>
        /// Visulaiza las tablas de datos
        /// </summary>
        /// <param name="tabla"></param>
        private async void Menu_VerTabla(string tabla)
        {
            await dialogo.OpenAsync<MiraRa.Webview.Pages.VistaTablasDatos>("Tabla datos", null,
                new DialogOptions() { CloseDialogOnEsc = true, CloseDialogOnOverlayClick = true, ShowClose = true, Draggable = false, Resizable = true, Width = "1000px", Height = "800px" });
        }

        /// <summary>
        /// Programa para mostrar mnsajes
        /// </summary>
        /// <param name="Mensaje"></param>
        private async Task ShowMensaje(string Mensaje)
        {
            // The message is rendered as an h4 inside a div built by hand with a render fragment;
            // the dialog closes when the overlay is clicked.
            await dialogo.OpenAsync("MiraRa", new RenderFragment<DialogService>(ds => builder =>
                {
                    builder.OpenElement(0, "div");
                    builder.OpenElement(1, "h4");
                    builder.AddContent(2, Mensaje);
                    builder.CloseElement();
                    builder.CloseElement();
                })
                , new DialogOptions() { CloseDialogOnOverlayClick = true });
        }

        /// <summary>
        /// Composición de la página: cabecera con menús y botonera, barra lateral con la lista de elementos y mapa
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The page is built in code, so each call site uses fixed sequence numbers that
            // Blazor's diffing relies on; they must not be computed at run time. RadzenDialog is
            // rendered outside the layout in every case, so dialogs have a host even while the map
            // is loading.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-2");
            // _map is assigned in OnInitializedAsync, and until then only the loading text is
            // shown.
            if (_map != null)
            {
                builder.OpenComponent<RadzenLayout>(2);
                builder.AddAttribute(3, "class", "rz-shadow-3");
                // The grid areas place the sidebar along the full left side, with the header and
                // body stacked to its right.
                builder.AddAttribute(4, "Style", "height: 97vh; grid-template-areas: 'rz-sidebar rz-header' 'rz-sidebar rz-body'");
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(layout =>
                {
                    layout.OpenComponent<RadzenHeader>(0);
                    layout.AddAttribute(1, "ChildContent", (RenderFragment)PintaCabecera);
                    layout.CloseComponent();

                    layout.OpenComponent<RadzenSidebar>(2);
                    layout.AddAttribute(3, "Style", "background-color:white");
                    // Two-way binding: the sidebar's own toggling writes back through
                    // ExpandedChanged, and the header toggle flips the same field.
                    layout.AddAttribute(4, "Expanded", sidebar2Expanded);
                    layout.AddAttribute(5, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => sidebar2Expanded = value));
                    layout.AddAttribute(6, "ChildContent", (RenderFragment)(sidebar =>
                    {
                        sidebar.OpenElement(0, "div");
                        sidebar.OpenComponent<Componentes.VerListaElementos>(1);
                        sidebar.AddAttribute(2, "ListaElementos", proyecto.Escenario.ListaElementos);
                        sidebar.AddAttribute(3, "values", FiltroTipos);
                        // A filter change from the element list goes through the FiltroTipos
                        // setter, which rebuilds the map layer when the value is a new instance.
                        sidebar.AddAttribute(4, "valuesChanged", EventCallback.Factory.Create<IEnumerable<int>>(this, value => FiltroTipos = value));
                        sidebar.CloseComponent();
                        sidebar.CloseElement();
                    }));
                    layout.CloseComponent();

                    layout.OpenComponent<RadzenBody>(7);
                    layout.AddAttribute(8, "ChildContent", (RenderFragment)(body =>
                    {
                        body.OpenElement(0, "div");
                        body.OpenElement(1, "div");
                        // The map's height is the viewport minus a fixed 111 px for the header and
                        // margins; the crosshair cursor shows that clicks place elements.
                        body.AddAttribute(2, "style", "height:calc(100vh - 111px);width:100%;cursor:crosshair;");
                        body.OpenComponent<LeafletMap>(3);
                        body.AddAttribute(4, "Map", _map);
                        body.CloseComponent();
                        body.CloseElement();
                        // The properties panel is shown only while an element is selected or has
                        // just been created.
                        if (elemento != null)
                        {
                            body.OpenComponent<Componentes.PropiedadesElemento>(5);
                            body.AddAttribute(6, "XdElemento", elemento);
                            body.AddAttribute(7, "NombreChanged", EventCallback.Factory.Create<XDElemento>(this, NombreChanged));
                            // The panel opens in edit mode whenever a tool type above 0 is
                            // selected.
                            body.AddAttribute(8, "Editar", CodTipoElemento > 0);
                            body.AddComponentReferenceCapture(9, value => Propiedades = (Componentes.PropiedadesElemento)value);
                            body.CloseComponent();
                        }
                        body.CloseElement();
                    }));
                    layout.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.AddMarkupContent(6, "<h3>Cargando...</h3>");
            }
            builder.CloseElement();

            builder.OpenComponent<RadzenDialog>(7);
            builder.CloseComponent();
        }

        /// <summary>
        /// Cabecera: botón de la barra lateral, menú principal y botonera de elementos
        /// </summary>
        /// <param name="builder"></param>
        private void PintaCabecera(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-items-center");
            builder.OpenComponent<RadzenSidebarToggle>(2);
            // The toggle only flips sidebar2Expanded, and the sidebar picks up the change through
            // its Expanded binding on the next render.
            builder.AddAttribute(3, "Click", EventCallback.Factory.Create<EventArgs>(this, () => { sidebar2Expanded = !sidebar2Expanded; }));
            builder.CloseComponent();
            // The menu and element toolbar are rendered only in eModo.escritorio; other modes show
            // just the sidebar toggle.
            if (Modo == eModo.escritorio)
            {
                builder.OpenElement(4, "div");
                builder.OpenComponent<RadzenMenu>(5);
                builder.AddAttribute(6, "ChildContent", (RenderFragment)PintaMenu);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenComponent<Componentes.BotoneraElementos>(7);
                builder.AddAttribute(8, "AbrirVentanaAlarmas", EventCallback.Factory.Create<eTipoElemento>(this, AbrirVentanaAlarmasAsync));
                builder.AddAttribute(9, "CodTipoElemento", CodTipoElemento);
                // The toolbar writes both values back through the CodTipoElemento and CodAccion
                // setters, so every choice clears the selection and any connection in progress.
                builder.AddAttribute(10, "CodTipoElementoChanged", EventCallback.Factory.Create<eTipoElemento>(this, value => CodTipoElemento = value));
                builder.AddAttribute(11, "CodAccion", CodAccion);
                builder.AddAttribute(12, "CodAccionChanged", EventCallback.Factory.Create<eTipoAccion>(this, value => CodAccion = value));
                builder.CloseComponent();
            }
            builder.CloseElement();
            // Lo que pide o rehúsa el mapa, bajo la botonera de elementos y sobre el mapa
            if (!string.IsNullOrEmpty(Mensaje))
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "mensaje_mapa text-danger");
                builder.AddContent(15, Mensaje);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Menú principal: simulación, resultados, herramientas, ayuda, guardar y cerrar
        /// </summary>
        /// <param name="builder"></param>
        private void PintaMenu(RenderTreeBuilder builder)
        {
            // Visibility of each item is worked out at render time: models through ModeloActivado,
            // results through file checks. Items therefore appear or disappear only when the page
            // re-renders.
            AgregarSubMenu(builder, 0, TX.MnSimulacion, "home", menu =>
            {
                // The configuration entry always shows and passes ECodModelo.ninguno, which
                // Menu_SimulacionAsync sends to the general dialog.
                AgregarMenuItem(menu, 0, TX.MnConfigura, "save", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.ninguno)));
                AgregarMenuItem(menu, 1, "AQT-SIM", "perm_media", ModeloActivado(ECodModelo.simulacion), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.simulacion)));
                AgregarMenuItem(menu, 2, "AQT-OPT", "perm_media", ModeloActivado(ECodModelo.optimizacion), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.optimizacion)));
                AgregarMenuItem(menu, 3, "AQT-CAL", "perm_media", ModeloActivado(ECodModelo.calidad), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.calidad)));
                AgregarMenuItem(menu, 4, "AQT-RISK", "perm_media", ModeloActivado(ECodModelo.riesgo), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.riesgo)));
                AgregarMenuItem(menu, 5, "AQT-Segimiento", "perm_media", ModeloActivado(ECodModelo.seguimiento), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_SimulacionAsync(ECodModelo.seguimiento)));
            });

            AgregarSubMenu(builder, 1, TX.MnResultados, "save", menu =>
            {
                AgregarMenuItem(menu, 0, TX.InformeResumen, "list", Menu_Resultados_Ver("infoResumen"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("infoResumen")));
                AgregarMenuItem(menu, 1, TX.EcoDatos, "list", Menu_Resultados_Ver("eco"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("eco")));
                AgregarMenuItem(menu, 2, TX.TablaGarantias, "grid_on", Menu_Resultados_Ver("garantias"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("garantias")));
                AgregarMenuItem(menu, 3, TX.TablaBalances, "grid_on", Menu_Resultados_Ver("balances"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("balances")));
                AgregarMenuItem(menu, 4, TX.TablaAnual, "grid_on", Menu_Resultados_Ver("anual"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("anual")));
                AgregarMenuItem(menu, 5, TX.TablaMensual, "grid_on", Menu_Resultados_Ver("mensual"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("mensual")));
                AgregarMenuItem(menu, 6, TX.TablaDiario, "grid_on", Menu_Resultados_Ver("diario"), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("diario")));
                // The quality results item depends on Listas.XdEscenario.AqtCal, with null treated
                // as false, rather than on the file check used by the other result items.
                AgregarMenuItem(menu, 7, TX.ResultadosSimulacionCalidad, "grid_on", Listas.XdEscenario.AqtCal.GetValueOrDefault(), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Resultados("Calidad")));
                // Charts are offered only when RevisaResultados.PuedoGraficarAlgo accepts the
                // project's database file.
                AgregarMenuItem(menu, 8, TX.Graficoresultados, "card_membership", RevisaResultados.PuedoGraficarAlgo(proyecto.ArchivoZip.FileNameDB), EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Graficos()));
            });

            AgregarSubMenu(builder, 2, TX.MnHerramientas, "build", menu =>
            {
                AgregarMenuItem(menu, 0, TX.DatosExternos, "launch", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_DatosExternos()));
                AgregarMenuItem(menu, 1, TX.ExportarMapa, "camera_enhance", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_GeoJSON()));
                AgregarMenuItem(menu, 2, TX.OpcionesAvanzadas, "assignment_ind", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_OpcionesAvanzadas()));
                // The table view submenu and the publish item are added only when debug is true.
                if (debug)
                {
                    AgregarSubMenu(menu, 3, "Vista datos tabla", "assignment_ind", tablas =>
                    {
                        AgregarMenuItem(tablas, 0, "lista de elmentos", "assignment_ind", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_VerTabla("XDElementos")));
                    });
                    AgregarMenuItem(menu, 4, TX.Publicar, "assignment_ind", Menu_Publicar_Ver, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => Menu_Publicar()));
                }
            });

            AgregarSubMenu(builder, 3, TX.Ayuda, "help", menu =>
            {
                AgregarSubMenu(menu, 0, TX.Idioma, "language", idiomas =>
                {
                    // Language changes are delegated to the project with two-letter language
                    // codes.
                    AgregarMenuItem(idiomas, 0, TX.Español, "language", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.idioma, "es")));
                    AgregarMenuItem(idiomas, 1, TX.Ingles, "language", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.idioma, "en")));
                    AgregarMenuItem(idiomas, 2, TX.Frances, "language", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.idioma, "fr")));
                    AgregarMenuItem(idiomas, 3, TX.Turco, "language", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.idioma, "tr")));
                });
                AgregarMenuItem(menu, 1, TX.AcercaDe, "info", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.acercaDe, "")));
            });

            // Save and close are also delegated to proyecto.OnMenu; this page keeps no save logic
            // of its own.
            AgregarMenuItem(builder, 4, TX.Guardar, "save", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.guardar, "")));
            AgregarMenuItem(builder, 5, TX.Cerrar, "highlight_off", true, EventCallback.Factory.Create<MenuItemEventArgs>(this, () => proyecto.OnMenu(eFuncionMenus.cerrar, "")));
        }

        /// <summary>
        /// Añade una opción de menú con acción
        /// </summary>
        private void AgregarMenuItem(RenderTreeBuilder builder, int sequence, string texto, string icono, bool visible, EventCallback<MenuItemEventArgs> click)
        {
            // OpenRegion gives each call its own sequence scope, so the fixed inner numbers 0 to 4
            // do not clash between items, and the outer sequence only has to be unique among
            // siblings.
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenMenuItem>(0);
            builder.AddAttribute(1, "Text", texto);
            builder.AddAttribute(2, "Icon", icono);
            builder.AddAttribute(3, "Visible", visible);
            builder.AddAttribute(4, "Click", click);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Añade una opción de menú que contiene otras opciones
        /// </summary>
        private void AgregarSubMenu(RenderTreeBuilder builder, int sequence, string texto, string icono, RenderFragment contenido)
        {
            // Same region scheme as AgregarMenuItem; the child items are rendered by the given
            // fragment inside the RadzenMenuItem.
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenMenuItem>(0);
            builder.AddAttribute(1, "Text", texto);
            builder.AddAttribute(2, "Icon", icono);
            builder.AddAttribute(3, "ChildContent", contenido);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Guards Dispose(bool) so the unsubscription runs only once.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Controls whether PintaMenu adds the table view submenu and the publish item.
        /// </summary>
        private bool debug;

        /// <summary>
        /// Standard dispose pattern. Only managed cleanup is done, and only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removing a new delegate instance works because delegate equality compares
                    // target and method, so this undoes the subscription made in
                    // OnInitializedAsync.
                    proyecto.ElementoSeleccionado -= new CodElementoEventHandler(Proyecto_ElementoSeleccionadoAsync);      
                    proyecto.NombreChanged -= new ElementoEventHandler(Proyecto_NombreChanged);
                }

               disposedValue = true;
            }
        }

        /// <summary>
        /// Blazor calls this when the component is removed; finalization is suppressed because
        /// there is no finalizer work.
        /// </summary>
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en el método "Dispose(bool disposing)".
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
