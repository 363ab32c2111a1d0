/*
 * Pairs one network element with its Dto. XDElemento holds the element type as eTipoElemento,
 * while XDElementoDto carries it as an int. NudoOrigen and NudoDestino are nullable, so elements
 * without an origin or destination node keep them empty.
 */
namespace MiraRa.CSV
{

    public class XDElemento
    {
        public int CodElemento { get; set; }
        public eTipoElemento CodTipoElem { get; set; }
        public string NomElem { get; set; }
        /// <summary>
        /// Null when the element has no origin node; the same holds for NudoDestino.
        /// </summary>
        public int? NudoOrigen { get; set; }
        public int? NudoDestino { get; set; }
        public int? NumUser { get; set; }

    }

    public class XDElementoDto
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Integer code of the same value XDElemento holds as eTipoElemento.
        /// </summary>
        public int CodTipoElem { get; set; }
        public string NomElem { get; set; }
        public int? NudoOrigen { get; set; }
        public int? NudoDestino { get; set; }
        public int? NumUser { get; set; }

    }
}
