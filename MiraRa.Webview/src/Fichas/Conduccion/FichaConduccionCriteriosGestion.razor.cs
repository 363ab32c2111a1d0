/*
 * Backs the management-criteria panel by exposing nullable flags of the bound conduction as plain
 * booleans for its switch and option lists.
 */
using Microsoft.AspNetCore.Components;

namespace MiraRa.Webview.Pages.Fichas.Conduccion
{
	public partial class FichaConduccionCriteriosGestion : ComponentBase
	{

		[Parameter]
		public CSV.XDConduccion Conduccion { set; get; }



        #region (inject)

        //--------------
        // GESTORES (todos tiene property)
        //----------------

        [Inject]
        private Compartido.Proyecto.Proyecto proyecto { set; get; }

        #endregion (inject)


		public bool VolumenMaximoLimitado
		{
			// A null flag reads as false, so the annual-limit switch starts off; setting it always
			// stores a non-null value.
			get { return this.Conduccion.VolumenMaximoAnualLimitado.GetValueOrDefault(); }
			set { this.Conduccion.VolumenMaximoAnualLimitado = value; }
		}


        public bool VolumenMensualLimitado
        {
            get { return this.Conduccion.DefCapacidad.GetValueOrDefault(); }
        }


        private void btnNuevaRegla()
        {
        }


    }
}
