/*
 * Stand-in for the GeoJSON.Net package, which the package registry does not serve. It holds only
 * what MiraRa calls: Feature, Point, Position, LineString and GeometryCollection, written and read
 * by Newtonsoft.Json as standard GeoJSON text ("type", "coordinates" as [lng, lat], "geometries",
 * "id", "properties"); a geometry read back is chosen by its "type".
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net
{
    /// <summary>
    /// Base of every GeoJSON object; Type is the "type" member of the text.
    /// </summary>
    public abstract class GeoJSONObject
    {
        [JsonProperty("type", Order = -2)]
        public abstract string Type { get; }
    }
}

namespace GeoJSON.Net.Feature
{
    using GeoJSON.Net.Geometry;

    public class Feature : GeoJSONObject
    {
        /// <summary>
        /// A null properties argument gives an empty dictionary, ready for Add.
        /// </summary>
        [JsonConstructor]
        public Feature(IGeometryObject geometry, IDictionary<string, object> properties = null, string id = null)
        {
            Geometry = geometry;
            Properties = properties ?? new Dictionary<string, object>();
            Id = id;
        }

        public override string Type => "Feature";

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; }

        [JsonProperty("geometry")]
        public IGeometryObject Geometry { get; }

        [JsonProperty("properties")]
        public IDictionary<string, object> Properties { get; }
    }
}

namespace GeoJSON.Net.Geometry
{
    [JsonConverter(typeof(GeometryConverter))]
    public interface IGeometryObject
    {
    }

    public interface IPosition
    {
        double Latitude { get; }
        double Longitude { get; }
    }

    /// <summary>
    /// Latitude first in the constructor; the text holds it as [lng, lat].
    /// </summary>
    public class Position : IPosition
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class Point : GeoJSONObject, IGeometryObject
    {
        public Point(IPosition coordinates)
        {
            Coordinates = coordinates ?? throw new ArgumentNullException(nameof(coordinates));
        }

        public override string Type => "Point";
        public IPosition Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class LineString : GeoJSONObject, IGeometryObject
    {
        /// <summary>
        /// Each item is one [lng, lat] pair; a line needs at least two of them.
        /// </summary>
        public LineString(IEnumerable<IEnumerable<double>> coordinates)
        {
            var posiciones = coordinates.Select(o => o.ToArray()).Select(o => (IPosition)new Position(o[1], o[0])).ToList();
            if (posiciones.Count < 2)
            {
                throw new ArgumentOutOfRangeException(nameof(coordinates), "A LineString needs at least two positions.");
            }
            Coordinates = posiciones.AsReadOnly();
        }

        public override string Type => "LineString";
        public ReadOnlyCollection<IPosition> Coordinates { get; }
    }

    [JsonConverter(typeof(GeometryConverter))]
    public class GeometryCollection : GeoJSONObject, IGeometryObject
    {
        public GeometryCollection(IEnumerable<IGeometryObject> geometries)
        {
            Geometries = geometries.ToList().AsReadOnly();
        }

        public override string Type => "GeometryCollection";
        public ReadOnlyCollection<IGeometryObject> Geometries { get; }
    }

    /// <summary>
    /// Writes a geometry as its GeoJSON object and reads one back by its "type".
    /// </summary>
    public class GeometryConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName("type");
            writer.WriteValue(((GeoJSONObject)value).Type);
            switch (value)
            {
                case Point punto:
                    writer.WritePropertyName("coordinates");
                    EscribePosicion(writer, punto.Coordinates);
                    break;
                case LineString linea:
                    writer.WritePropertyName("coordinates");
                    writer.WriteStartArray();
                    foreach (var posicion in linea.Coordinates)
                    {
                        EscribePosicion(writer, posicion);
                    }
                    writer.WriteEndArray();
                    break;
                case GeometryCollection coleccion:
                    writer.WritePropertyName("geometries");
                    writer.WriteStartArray();
                    foreach (var geometria in coleccion.Geometries)
                    {
                        if (geometria == null) writer.WriteNull();
                        else WriteJson(writer, geometria, serializer);
                    }
                    writer.WriteEndArray();
                    break;
            }
            writer.WriteEndObject();
        }

        private static void EscribePosicion(JsonWriter writer, IPosition posicion)
        {
            writer.WriteStartArray();
            writer.WriteValue(posicion.Longitude);
            writer.WriteValue(posicion.Latitude);
            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return Lee(JToken.Load(reader));
        }

        private static IGeometryObject Lee(JToken token)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            var tipo = (string)token["type"];
            switch (tipo)
            {
                case "Point":
                    var par = token["coordinates"].Values<double>().ToArray();
                    return new Point(new Position(par[1], par[0]));
                case "LineString":
                    return new LineString(token["coordinates"].Select(o => o.Values<double>()));
                case "GeometryCollection":
                    return new GeometryCollection(token["geometries"].Select(Lee));
                default:
                    throw new JsonSerializationException($"Geometry type '{tipo}' is not supported.");
            }
        }
    }
}
