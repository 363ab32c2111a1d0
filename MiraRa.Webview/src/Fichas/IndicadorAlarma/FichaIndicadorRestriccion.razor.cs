/*
 * Edits the restriction record for one correction element. OnInitialized finds that record in
 * XDIARestricciones by element code, or creates and registers it, and looks up its reference
 * indicator. The reference indicator's calculation type decides whether the page shows a
 * correction curve, per month for monthly curve types, or a threshold scale. Edits change the
 * shared records directly, so Aceptar only closes the dialog. IATipoCurva pairs each curve type
 * with its T1–T5 label for the drop-down.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Collections.Generic;
using System.Linq;
using Textos;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public partial class FichaIndicadorRestriccion : ComponentBase
    {
        [Inject]
        public Proyecto? proyecto { get; set; }
        [Parameter]
        public XDElemento Elemento { get; set; }

        XD_IARestricciones Datos { get; set; }
        XDIndicAlarma currentIA { get; set; }

        /// <summary>
        /// Month handed to the curve editor; it stays null until a month-dependent curve type sets
        /// it to 1.
        /// </summary>
        int? mes;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            Datos = proyecto.Escenario.XDIARestricciones.FirstOrDefault(o => o.CodCorreccion == Elemento.CodElemento);
            if (Datos == null)
            {
                Datos = new XD_IARestricciones { CodCorreccion = Elemento.CodElemento };
                // A new record has no indicator, so currentIA stays null and only the header card
                // shows until one is picked.
                proyecto.Escenario.XDIARestricciones.Add(Datos);
            }
            else
            {
                currentIA = proyecto.Escenario.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == Datos.CodIndicador);
                InicializaMes();
            }
        }

        void InicializaMes()
        {
            var calculo = Datos.Calculo;
            // Other curve types leave mes untouched, so switching from T2 to T1 keeps whatever
            // month was chosen.
            if (calculo == eIATipoCurva.Interpola1MesPorMeses || calculo == eIATipoCurva.InterpolacionElementoMesDado || calculo == eIATipoCurva.UmbralPorMeses)
            {
                mes = 1;
            }
        }

        void btnAceptar()
        {
            dialogo.Close();
        }

        /// <summary>
        /// Picking no indicator sets currentIA to null, which hides the curve and scale cards.
        /// </summary>
        void IndicadorChanged(int? CodIndicador)
        {
            Datos.CodIndicador = CodIndicador;
            currentIA = proyecto.Escenario.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == Datos.CodIndicador);
            InicializaMes();

        }

        /// <summary>
        /// True only for an indicator computed from a given element, which switches the page from a
        /// curve to a threshold scale.
        /// </summary>
        bool AsignacionDato
        {
            get
            {
                if (currentIA != null && currentIA.TipoCalculo == eIATipoIndicador.ElementoDado)
                {
                    return true;
                }
                return false;
            }
        }

        [Inject]
        private DialogService? dialogo { get; set; }
    }

    /// <summary>
    /// Clase para mostrar detalladamente los diferentes tipos de curva de correccion.
    /// </summary>
    class IATipoCurva
    {
        public eIATipoCurva Tipo { get; set; }
        public string Descripcion { get; set; }

        public IATipoCurva(eIATipoCurva tipo, string descripcion)
        {
            Tipo = tipo;
            Descripcion = descripcion;
        }

        /// <summary>
        /// List order is the drop-down order; labels are built once, at first use of the class.
        /// </summary>
        public static readonly List<IATipoCurva> TiposCurva = new()
        {
            new IATipoCurva(eIATipoCurva.Interpola1Mes, "T1. "+TX.CurvaInterpola1mesUnica),
            new IATipoCurva(eIATipoCurva.Interpola1MesPorMeses, "T2. "+TX.CurvaInterpola1mesMensual),
            new IATipoCurva(eIATipoCurva.InterpolacionElementoMesDado, "T3. "+TX.CurvaInterpolaMesDado),
            new IATipoCurva(eIATipoCurva.Umbral, "T4. "+TX.CurvaUmbralUna),
            new IATipoCurva(eIATipoCurva.UmbralPorMeses, "T5. "+TX.CurvaUmbralMensual),

        };
    }


}
