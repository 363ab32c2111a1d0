/*
 * Entity stored in the Modelos table; CodModelo is the Key that Entidades' Update filters on, and
 * all other properties are set.
 */
namespace MiraRa.Compartido
{

    [Table("Modelos")]
    public class Modelos
    {
        [Key]
        public int CodModelo { get; set; }

        public string? NombreCorto { get; set; }

        public string? NombreLargo { get; set; }

        public float Version { get; set; }
    }

}
