/*
 * Row type mapped by its Table attribute to Gis_Elementos, holding float version numbers, a long
 * for the data importer and a language string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiraRa.Compartido
{
    [Table("Gis_Elementos")]
    public class VersionDB
    {
        public float BaseDatos { get; set; }
        public float Simges { get; set; }

        public float Gescal { get; set; }

        public long ImportadorDatos { get; set; }
        public string Idioma { get; set; }
    }

}
