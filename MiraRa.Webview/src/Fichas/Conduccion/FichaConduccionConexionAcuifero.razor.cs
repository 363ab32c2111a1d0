/*
 * Supplies the code behind the aquifer-connection panel: the aquifer list for its selector, and a
 * check that decides whether the control-parameter selector appears. Both read the injected
 * project's current scenario, so proyecto must be set before the panel renders.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;

namespace MiraRa.Webview.Pages.Fichas.Conduccion
{

	public partial class FichaConduccionConexionAcuifero : ComponentBase
	{     

        [Parameter]
        public CSV.XDConduccion Conduccion { set; get; }




        #region (inject)

        //--------------
        // GESTORES (todos tiene property)
        //----------------

        [Inject]
        private Microsoft.Extensions.Localization.IStringLocalizer<Clases.General> G { set; get; }

        [Inject]
        private Compartido.Proyecto.Proyecto proyecto { set; get; }

        #endregion (inject)


 

        private  System.Collections.Generic.IEnumerable<CSV.XDElemento> DameAcuiferos()
        {
            return proyecto.Escenario.ListaAcuiferos();
        }



        /// <summary>
        /// True only for managed 1D or 2D aquifers; a null code returns false without touching the
        /// project.
        /// </summary>
        private bool ElegirParametroControl(int? CodAcuifero)
        {
            if (CodAcuifero.HasValue)
            {
                try
                {
               
                    // First throws when no aquifer has this code, and the catch turns any
                    // exception into false, which hides the control-parameter selector.
                    var elem = proyecto.Escenario.ListaAcuiferos().First(o => o.CodElemento == CodAcuifero).CodTipoElem;

                    if (elem == CSV.eTipoElemento.AcuiferoGestionado1D) //AcuifGestionado1D
                        return true;

                    if (elem == CSV.eTipoElemento.AcuiferoGestionado2D) //AcuifGestionado2D
                        return true;
                }
                catch (System.Exception ) { return false; }
            }
            return false;

        }


    }
}
