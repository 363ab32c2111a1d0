/*
 * Stands in for BlazorLeaflet.Models.Events of the BlazorLeaflet fork used by Mapa (not in the
 * package registry): what the map reports of a key press (Event), of a click (MouseEvent: where,
 * and the clicked feature's properties) and the two feature properties the pages read.
 */
namespace BlazorLeaflet.Models.Events
{
    public class Event
    {
        public int keyCode { get; set; }
    }

    public class MouseEvent : Event
    {
        public LatLng LatLng { get; set; }

        /// <summary>
        /// Propiedades del elemento pulsado; null si la pulsación fue sobre el mapa
        /// </summary>
        public Properties properties { get; set; }
    }

    public class Properties
    {
        public int? CodElemento { get; set; }
        public int CodTipoElemento { get; set; }
    }
}
