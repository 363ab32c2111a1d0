/*
 * Looks up an element's monitoring simulation settings on a background task, so the caller awaits
 * a list of messages instead of blocking. RevisaElementoAsync stores the element, its code and its
 * matching SG_Elementos entry in private properties that every call overwrites, so calls
 * overlapping on one instance share that state. It then branches on whether gauge or volume
 * simulation, or changes over time, are enabled.
 */
using MiraRa.CSV.seguimiento;
using MiraRa.CSV;

namespace MiraRa.RevisionDatos.Seguimiento
{
    internal class RevisaDatosSeguimiento
    {
        private bool IncidenciaFatalEncontrada;
        public bool HayIncidenciasFatales { get; set; } = false;

        public RevisaDatosSeguimiento()
        {
        }
        private XDElemento elemento { get; set; }
        private SG_Elementos SgElemento { get; set; }
        private int CodElemento { get; set; }

        /// <summary>
        /// A null element returns the new list and leaves the stored properties untouched; an
        /// element with no SG_Elementos entry still replaces elemento and CodElemento, but
        /// SgElemento becomes null.
        /// </summary>
        public async Task<List<string>> RevisaElementoAsync(XDElemento? aElemento)
        {
            List<string> mensaje = new List<string>();
            await Task.Run(() =>
            {

                if (aElemento != null)
                {

                    elemento = (XDElemento)aElemento; eTipoElemento tipo = elemento.CodTipoElem;
                    CodElemento = elemento.CodElemento;

                    // FirstOrDefault takes the first entry with this code, so any later duplicates
                    // are ignored, and it gives null when none matches.
                    SgElemento = Listas.sG_Elementos.FirstOrDefault(o => o.CodElemento == CodElemento);
                    if (SgElemento != null)
                    {
                        // Either flag is enough; the element type then picks the branch, and the
                        // three well kinds share a single one.
                        if (SgElemento.SimulaAforo == true || SgElemento.SimulaAforoVolumen == true)
                        {
                            switch (tipo)
                            {
                                case eTipoElemento.Deposito:
                                    break;
                                case eTipoElemento.DepositoSimpleCal:
                                    break;
                                case eTipoElemento.EDAR:
                                    break;
                                case eTipoElemento.Sondeo:
                                case eTipoElemento.SondeoExplotacion:
                                case eTipoElemento.SondeoInadaptado:
                                    break;
                                case eTipoElemento.Manantial:
                                    break;
                            }
                        }
                        if (SgElemento.SimulaCambiosTiempo == true)
                        {

                        }
                    }
                }
            });
            return mensaje;
        }
    }
}
