/*
 * Holds what is needed to draw one network element on the map: fill and outline colours, label
 * position and size, the connecting node numbers, element codes and name, a point location, and
 * vertex lists at two drawing depths. Vertices use LatLng_old, so their X and Y depend on
 * LatLng_old's shared offsets and scales. The GeoJSON lists hold raw numbers. All list properties
 * start empty, so items can be added without a null check.
 */
using System.Collections.Generic;

namespace MiraRa.Compartido
{
    public class Marker
    {
        /// <summary>
        /// #hexcolor
        /// Color del marker (pálido). Las instalaciones
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// #hexcolor
        /// Color de marker (oscuro). El contorno de instalaciones o el color de las comunicaciones
        /// </summary>
        public string ColorLinea { get; set; }

        /// <summary>
        /// Número del nudo inicial o nudo 1
        /// </summary>
        public int ConecSec1 { get; set; }

        /// <summary>
        /// Número del nudo final o nudo 2
        /// </summary>
        public int ConecSec2 { get; set; }

        /// <summary>
        /// Se puede mover la etiqueta 
        /// </summary>
        public bool EtiquetaMovida { get; set; }

        /// <summary>
        /// Posición X de la etiqueta en la primera profundidad. Los instalaciones se pueden dibujar hasta en tres profundidades con distintas combinaciones
        /// </summary>
        public double NombrePosX { get; set; }

        /// <summary>
        /// Posición Y de la etiqueta en la primera profundidad. Los instalaciones se pueden dibujar hasta en tres profundidades con distintas combinaciones
        /// </summary>
        public double NombrePosY { get; set; }

        /// <summary>
        /// Valor único del tamaño de etiqueta para todas las profundidades. Todos los marker comparten este valor inicial.
        /// </summary>
        public float NombreTamanyo { get; set; }

        /// <summary>
        /// Indica si se varía el tamaño dependiendo de la escala. Siempre true hasta poner control de esto
        /// </summary>
        public short NomTamRelativo { get; set; }

        /// <summary>
        /// Valor único del tamaño de las instalaciones para todas las profundidades. Todos los marker comparten este valor inicial.
        /// </summary>
        public short Tamanyo { get; set; }

        /// <summary>
        /// ModoDibujo Relleno, (M)orfología, (P)atrimonial, (G)estión, 
        /// </summary>
        public string M1 { get; set; }

        /// <summary>
        /// ModoDibujo del Relleno, (M)orfología, (P)atrimonial, (G)estión, 
        /// </summary>
        public string M2 { get; set; }

        public int CodElemento { get; set; }

        /// <summary>
        /// Tipo de tuberias regulador, embalse, demanda toma 
        /// </summary>
        public int CodTipoElemento { get; set; }

        public string Nombre { get; set; }

        /// <summary>
        /// NudoOrigen and NudoDestino are separate from ConecSec1 and ConecSec2, and nothing here
        /// keeps the two pairs in agreement.
        /// </summary>
        public int NudoDestino { get; set; }

        public int NudoOrigen { get; set; }

        public int NumUser { get; set; }

        public float TextoGiro { get; set; }

        public bool VerNombre { get; set; }

        /// <summary>
        /// Placeholder x coordenada transfromada
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Placeholder y coordenada transfromada
        ///Para colocar los nombres, centros, nudos, etc... de forma inicial sobre el elemento pero que se puedan mover
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// LatLng is immutable, so moving the marker means assigning a new instance. This property
        /// is not initialised and starts null.
        /// </summary>
        public LatLng location { get; set; }

        /// <summary>
        /// Forma el poligono o las tuberias en primera profundidad, solo para elementos de infraestructuras/>
        /// </summary>
        public List<LatLng_old> Vertices { get; set; } = new List<LatLng_old>();

        /// <summary>
        /// Segunda profundidad de visualización, solo para de elementos de infraestructuras/>
        /// </summary>
        public List<LatLng_old> Vertices2 { get; set; }= new List<LatLng_old>();

        /// <summary>
        /// Each inner list holds the numbers of one position. These lists are independent of
        /// Vertices and are not kept in step with them.
        /// </summary>
        public List<List<double>> VerticesGeojson { get; set; } = new List<List<double>>();

        public List<List<double>> VerticesGeojson2 { get; set; } = new List<List<double>>();

    }
}
