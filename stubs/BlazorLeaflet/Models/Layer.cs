/*
 * Stands in for the layer classes of the BlazorLeaflet fork used by Mapa (not in the package
 * registry): Layer (identified by Id), InteractiveLayer (OnClick on a feature) and
 * GeoJsonDataLayer (GeoJSON text of one or more features, drawn by leafletInterop.js).
 */
using BlazorLeaflet.Models.Events;
using System;

namespace BlazorLeaflet.Models
{
    public abstract class Layer
    {
        public string Id { get; } = Guid.NewGuid().ToString("N");
    }

    public abstract class InteractiveLayer : Layer
    {
        public delegate void MouseEventHandler(InteractiveLayer sender, MouseEvent e);

        /// <summary>
        /// Pulsación sobre un elemento de la capa
        /// </summary>
        public event MouseEventHandler OnClick;

        public bool IsInteractive { get; set; } = true;

        internal void NotifyClick(MouseEvent e)
        {
            OnClick?.Invoke(this, e);
        }
    }

    public class GeoJsonDataLayer : InteractiveLayer
    {
        /// <summary>
        /// Texto GeoJSON: una Feature, una lista de Features o una FeatureCollection
        /// </summary>
        public string GeoJsonData { get; set; }

        /// <summary>
        /// La capa entra en el mapa con sus vértices editables si el mapa está en edición
        /// </summary>
        public bool IsInEdit { get; set; }

        /// <summary>
        /// Nombre de la capa (tipo de elemento)
        /// </summary>
        public string Capa { get; set; }
    }
}
