/*
 * Stands in for BlazorLeaflet.Models.LatLng of the BlazorLeaflet fork used by Mapa (not in the
 * package registry): a latitude/longitude pair in degrees, settable, as the map sends it.
 */
namespace BlazorLeaflet.Models
{
    public class LatLng
    {
        public LatLng() { }

        public LatLng(float lat, float lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public float Lat { get; set; }
        public float Lng { get; set; }
    }
}
