/*
 * Pairs a month label with an optional decimal value; the only constructor takes both, so there is
 * no parameterless construction.
 */
using System;

namespace MiraRa.Compartido
{
    public class ValorMes
    {
        public ValorMes(string mes, System.Nullable<decimal> valor)
        {
            this.Valor = valor;
            this.Mes = mes;
        }
        public string Mes { get; set; }
        public System.Nullable<decimal> Valor { get; set; }
    }
}
