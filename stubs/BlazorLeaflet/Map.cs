/*
 * Stands in for BlazorLeaflet.Map of the BlazorLeaflet fork used by Mapa (not in the package
 * registry). It holds the view settings and the layers, forwards each call to leafletInterop.js
 * (an ES module over leaflet from npm) and raises the map's events when the browser reports them.
 * Calls return at once, in order, once the map exists in the browser; OnInitialized tells when.
 * PointF arguments carry latitude in X and longitude in Y, as Extensiones.GetCenter gives them.
 */
using BlazorLeaflet.Models;
using BlazorLeaflet.Models.Events;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace BlazorLeaflet
{
    public class Map
    {
        public delegate void MapMouseEventHandler(Map sender, MouseEvent e);

        private readonly IJSRuntime jsRuntime;
        private IJSObjectReference modulo;
        private DotNetObjectReference<Map> referencia;
        private readonly TaskCompletionSource listo = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly Dictionary<string, Layer> capas = new Dictionary<string, Layer>();

        public Map(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        public string Id { get; } = "mapa_" + Guid.NewGuid().ToString("N");
        public LatLng Center { get; set; } = new LatLng();
        public float Zoom { get; set; } = 1;
        public float? MaxZoom { get; set; }
        public bool ZoomControl { get; set; } = true;

        public event Action OnInitialized;
        public event MapMouseEventHandler OnClick;
        public event MapMouseEventHandler OnContextMenu;
        public event EventHandler<Event> OnKeyDown;
        /// <summary>Pulsación sobre un elemento con el mapa en edición</summary>
        public event EventHandler<int> OnElementoSelecionado;
        /// <summary>Doble pulsación sobre un elemento con el mapa en edición</summary>
        public event EventHandler<int> OnEditarElemento;
        /// <summary>Vértice añadido a una línea (elemento, punto, nuevo, posición en la línea)</summary>
        public event Action<int, LatLng, bool, int> OnNewNodo;
        /// <summary>Vértice quitado de una línea (elemento, punto, nuevo, posición en la línea)</summary>
        public event Action<int, LatLng, bool, int> OnRemoveNodo;
        /// <summary>Vértice arrastrado (elemento, nuevo punto, punto anterior, vértice nuevo, posición en la línea)</summary>
        public event Action<int, LatLng, LatLng, bool, int> OnDragEditMarker;
        /// <summary>Nudo arrastrado (elemento, nuevo punto, GeoJSON de las líneas que salen de él, GeoJSON de las que llegan)</summary>
        public event Action<int, LatLng, List<string>, List<string>> OnDragNodo;

        /// <summary>
        /// Crea el mapa en el elemento dado (lo llama LeafletMap tras pintarse)
        /// </summary>
        internal async Task IniciarAsync(ElementReference elemento)
        {
            modulo = await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/BlazorLeaflet/leafletInterop.js");
            referencia = DotNetObjectReference.Create(this);
            await modulo.InvokeVoidAsync("create", Id, elemento, new { lat = Center.Lat, lng = Center.Lng, zoom = Zoom, maxZoom = MaxZoom ?? 19, zoomControl = ZoomControl }, referencia);
            listo.TrySetResult();
            OnInitialized?.Invoke();
        }

        internal async ValueTask LiberarAsync()
        {
            if (modulo != null)
            {
                try { await modulo.InvokeVoidAsync("destroy", Id); await modulo.DisposeAsync(); }
                catch (JSDisconnectedException) { }
            }
            referencia?.Dispose();
        }

        private async Task<T> Llamar<T>(string funcion, params object[] args)
        {
            await listo.Task;
            var todos = new object[args.Length + 1];
            todos[0] = Id;
            args.CopyTo(todos, 1);
            return await modulo.InvokeAsync<T>(funcion, todos);
        }

        private async void Enviar(string funcion, params object[] args)
        {
            try { await Llamar<object>(funcion, args); }
            catch (JSDisconnectedException) { }
            catch (TaskCanceledException) { }
        }

        public void AddLayer(Layer layer)
        {
            capas[layer.Id] = layer;
            if (layer is GeoJsonDataLayer geo)
            {
                Enviar("addGeoJson", geo.Id, geo.GeoJsonData ?? "[]", geo.IsInteractive, geo.IsInEdit, geo.Capa);
            }
        }

        public void FitToLayer() => Enviar("fitToLayers");

        public void ClearMap()
        {
            capas.Clear();
            Enviar("clearMap");
        }

        /// <summary>
        /// Quita el dibujo en curso (conexión) y la selección
        /// </summary>
        public void Limpiar() => Enviar("limpiar");

        public void Editando(bool editando) => Enviar("editando", editando);

        public void NombreElementoChanged(GeoJSON.Net.Feature.Feature feature) => Enviar("nombreChanged", Newtonsoft.Json.JsonConvert.SerializeObject(feature));

        public void selectFeature(string feature) => Enviar("selectFeature", feature);

        public void zoomToFeature(string feature) => Enviar("zoomToFeature", feature);

        public void DeleteFeature(string feature) => Enviar("deleteFeature", feature);

        /// <summary>
        /// Marca de inicio de una conexión que sale de un punto nuevo
        /// </summary>
        public void InitMarkerConexion(LatLng latLng, long codElemento, int codTipoElemento) => Enviar("initMarkerConexion", latLng, codElemento, codTipoElemento);

        /// <summary>
        /// Línea que sale de un elemento existente; las pulsaciones en el mapa le añaden vértices
        /// </summary>
        public void InitPoliline(PointF inicio) => Enviar("initPoliline", new LatLng(inicio.X, inicio.Y));

        /// <summary>
        /// Termina la conexión en el punto dado: "línea|punto" (GeoJSON de la línea y de la marca de inicio)
        /// </summary>
        public Task<string> EndMarkerConexion(PointF fin) => Llamar<string>("endConexion", new LatLng(fin.X, fin.Y));

        /// <summary>
        /// Termina la línea en el punto dado: "línea|" (GeoJSON de la línea)
        /// </summary>
        public Task<string> EndPoliline(PointF fin) => Llamar<string>("endConexion", new LatLng(fin.X, fin.Y));

        [JSInvokable] public void NotifyClick(MouseEvent e) => OnClick?.Invoke(this, e);
        [JSInvokable] public void NotifyContextMenu(MouseEvent e) => OnContextMenu?.Invoke(this, e);
        [JSInvokable] public void NotifyKeyDown(Event e) => OnKeyDown?.Invoke(this, e);
        [JSInvokable] public void NotifyElementoSeleccionado(int codElemento) => OnElementoSelecionado?.Invoke(this, codElemento);
        [JSInvokable] public void NotifyEditarElemento(int codElemento) => OnEditarElemento?.Invoke(this, codElemento);
        [JSInvokable] public void NotifyNewNodo(int codElemento, LatLng coor, bool nuevo, int index) => OnNewNodo?.Invoke(codElemento, coor, nuevo, index);
        [JSInvokable] public void NotifyRemoveNodo(int codElemento, LatLng coor, bool nuevo, int index) => OnRemoveNodo?.Invoke(codElemento, coor, nuevo, index);
        [JSInvokable] public void NotifyDragEditMarker(int codElemento, LatLng nueva, LatLng anterior, bool nuevo, int index) => OnDragEditMarker?.Invoke(codElemento, nueva, anterior, nuevo, index);
        [JSInvokable] public void NotifyDragNodo(int codElemento, LatLng nueva, List<string> desdeNodo, List<string> hastaNodo) => OnDragNodo?.Invoke(codElemento, nueva, desdeNodo, hastaNodo);

        [JSInvokable]
        public void NotifyLayerClick(string layerId, MouseEvent e)
        {
            if (capas.TryGetValue(layerId, out var capa) && capa is InteractiveLayer interactiva)
            {
                interactiva.NotifyClick(e);
            }
        }
    }
}
