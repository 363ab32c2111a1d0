namespace MiraRa.CSV.resultados
{
    public class ListaSeriesResultados
    {
        public int Posicion { get; set; }
        public string TipoElemento { get; set; }
        public string Elemento { get; set; }
        public string TipoDato { get; set; }
        public int CodTipoElem { get; set; }
        public int CodElemento { get; set; }
        public int CodTipoDato { get; set; }
        public int? Cod2TipoDato { get; set; }
    }
}
