/*
 * Entity mapped to table TAuxEscElem and keyed by CodElemento. It holds an element's kind as
 * eTipoElemento, its name, origin and destination nodes, a user number and an external reference.
 * Its ints are non-nullable, so they default to 0.
 */
using MiraRa.CSV;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace MiraRa.Compartido
{
    [Table("TAuxEscElem")]
    public class TAuxEscElem
    {
        [Key]
        public int CodElemento { get; set; }
        public eTipoElemento CodTipoElem { get; set; }
        public string NomElem { get; set; }
        public int NudoOrigen { get; set; }
        public int NudoDestino { get; set; }
        public int NumUser { get; set; }
        public string RefExterna { get; set; }
    }
}
