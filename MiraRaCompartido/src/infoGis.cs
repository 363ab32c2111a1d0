/*
 * Converts between plane drawing coordinates and latitude/longitude through spherical Web Mercator
 * metres. LatLng_old keeps one static st_infoGis shared by all its instances, following metres =
 * offset + drawing value × scale. Its constructor, its X and Y, and the offset setters all read or
 * change those same offsets and scales. LatLng is a plain immutable pair, and its own static
 * st_infoGis is a separate object from the one LatLng_old uses.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace MiraRa.Compartido
{
    /// <summary>
    /// Para la conversión de coordenadas XY a globlales
    /// </summary>
    public class LatLng
    {
        public LatLng(double Lat, double Lng)
        {

            this.Lat = Lat;
            this.Lng = Lng;

        }

        public double Lat { get; }

        public double Lng { get; }

        /// <summary>
        /// LatLng_old's conversions never read this property or the field below; they use
        /// LatLng_old's private settings.
        /// </summary>
        public static string infoGis { get; internal set; }

        public static st_infoGis _infoGis = new st_infoGis();
    }



    /// <summary>
    /// Estructura que define los parámetros de desplazamiento y escala
    /// </summary>
    public class st_infoGis
    {
        /// <summary>
        /// Desplazamiento en x
        /// </summary>
        public decimal despX { get => ab; set => ab = value; }
        /// <summary>
        /// Desplazamiento en y
        /// </summary>
        public decimal despY { get => ac; set => ac = value; }

        /// <summary>
        /// Escala equivalente en metros para el tamaño en pixels de la imagen
        /// </summary>
        public decimal porX { get; set; } = (decimal)500;

        /// <summary>
        /// Escala equivalente en metros para el tamaño en pixels de la imagen
        /// </summary>
        public decimal porY { get; set; } = (decimal)500;

        /// <summary>
        /// metros =  desplazamiento + dimensiones * Escala
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal ab = 0;

        /// <summary>
        /// metros =  desplazamiento + dimensiones * Escala
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal ac = 0;
    }

        public class LatLng_old
    {

        /// <summary>
        /// A point at exactly (0, 0) is taken as unset and leaves lat and lng at zero without any
        /// conversion.
        /// </summary>
        public LatLng_old(decimal x, decimal y)
        {
            if (x == 0 & y == 0)
                return;

            // With the default settings (offsets 0, scales 500), drawing point (1, 0) becomes 500
            // m east and 0 m north before the inverse projection.
            double[] r = GoogleBingtoWGS84Mercator(x * _infoGis.porX + _infoGis.despX, y * _infoGis.porY + _infoGis.despY);
            lng = (decimal)r[0];
            lat = (decimal)r[1];
        }

        public decimal lat { get; set; }

        public decimal lng { get; set; }

        [JsonIgnore]
        public decimal X
        {
            get
            {
                // Inverts the constructor: it projects back to metres, removes the offset and
                // divides by the scale. A zero scale throws DivideByZeroException.
                return ((decimal)(WGS84toGoogleBing(this.lng, this.lat))[0] - _infoGis.despX) / _infoGis.porX;
            }
        }

        [JsonIgnore]
        public decimal Y
        {
            get
            {
                return ((decimal)(WGS84toGoogleBing(this.lng, this.lat))[1] - _infoGis.despY) / _infoGis.porY;
            }
        }

        /// <returns>double[]</returns>
        public double[] WGS84toGoogleBing(decimal lon, decimal lat)
        {            
            return WGS84toGoogleBing((double)lon, (double)lat);
        }

        public double[] WGS84toGoogleBing(double lon, double lat)
        {
            double x, y;

            // 20037508.34 m is half the Earth's circumference on the Web Mercator sphere, so
            // longitude 180 maps to x 20037508.34 and latitude 0 maps to y 0.
            x = lon * 20037508.34 / 180;
            y = Math.Log(Math.Tan((90 + lat) * Math.PI / 360)) / (Math.PI / 180);
            y = y * 20037508.34 / 180;
            return new double[] { x, y };
        }

        /// <summary>
        /// Transformación directa
        /// </summary>
        /// <returns>
        /// double[] x , y
        /// </returns>
        public double[] GoogleBingtoWGS84Mercator(decimal x, decimal y)
        {
            return GoogleBingtoWGS84Mercator((double)x, (double)y);
        }

        public double[] GoogleBingtoWGS84Mercator(double x, double y)
        {
            // Inverse of WGS84toGoogleBing. An x of 500 m gives about 0.00449 degrees, and a y of
            // 0 gives 2·atan(e^0) − π/2 = 0.
            double xRK = x / 20037508.34 * 180;
            double yRK = y / 20037508.34 * 180;
            yRK = 180 / Math.PI * (2 * Math.Atan(Math.Exp(yRK * Math.PI / 180)) - Math.PI / 2);
            return new double[] { xRK, yRK };
        }

        /// <summary>
        /// Descripción de trnsformación en formato Json
        /// </summary>
        public static string infoGis
        {
            set
            { 
                // Replaces the shared settings object. Properties missing from the JSON keep the
                // defaults of a new st_infoGis, with offsets 0 and scales 500.
                _infoGis = JsonConvert.DeserializeObject<st_infoGis>(value);
            }
        }

        public static st_infoGis GetInfoGis
        {
            get { return _infoGis; }
        }

        private static st_infoGis _infoGis = new st_infoGis() { };



        /// <summary>
        /// Desplazamientos para posicionar las nubes gráficas
        /// </summary>
        public decimal[] PuntoUno {

            set
            {
                try
                {
                    // Although this is an instance member, it changes the shared settings used by
                    // every LatLng_old. Here value[0] is longitude and value[1] is latitude. An
                    // array shorter than two throws before either offset changes, and the
                    // exception is swallowed.
                    _infoGis.despX = (decimal)WGS84toGoogleBing(value[0], value[1])[0];
                    _infoGis.despY = (decimal)WGS84toGoogleBing(value[0], value[1])[1];
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Para capturar todos los vertices de un recinto
        /// </summary>
        public static void PrimerPunto(double lng, double lat)
        {
            try
            {
                // Makes the same offset update from a static context through ToEsfericas. Failures
                // are swallowed and leave the offsets as they were.
                _infoGis.despX = (decimal)ToEsfericas(lng, lat)[0];
                _infoGis.despY = (decimal)ToEsfericas(lng, lat)[1];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Le pasas unas coordenadas gps y devuelve en metros esféricos xy
        /// </summary>
        /// <returns>double[] x , double[] y</returns>
        public static double[] ToEsfericas(double lon, double lat)
        {
            // Uses the same formula as WGS84toGoogleBing; longitude −3.7 and latitude 40 give
            // about x −411,880 m and y 4.866 million m.
            double x = lon * 20037508.34 / 180;
            double y = Math.Log(Math.Tan((90 + lat) * Math.PI / 360)) / (Math.PI / 180);
            y = y * 20037508.34 / 180;
            return new double[] { x, y };
        }
    }
}
