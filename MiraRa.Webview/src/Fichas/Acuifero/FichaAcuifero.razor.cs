/*
 * Drives the data-entry card for one aquifer. On initialization it sets the cell count from the
 * element type and the existing alfa records. It then gets or creates the aquifer record and its
 * pumping-control parameters, and adjusts the initial-volume options to the scenario scale. The
 * coefficient properties look up per-element records by IndiceAutovalor 1 or 2 and add them to the
 * scenario when absent, so rendering the card can create records. Lowering NumCeldas deletes the
 * scenario data of the removed cells.
 */
using MiraRa.CSV;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;

using Textos;
using MiraRa.Compartido;
using static MiraRa.Compartido.Proyecto.Proyecto;
using CurrieTechnologies.Razor.Clipboard;

namespace MiraRa.Webview.Pages.Fichas.Acuifero
{
    public partial class FichaAcuifero
    {

        /// <summary>
        /// Starts as {1, 4} for each card instance; OnInitialized turns it into {1, 6} when the
        /// scenario scale is 12 and CodTiempo is 0.
        /// </summary>
        List<int> OpcionesVolIni = new List<int>() { 1, 4};

        XDSeriesTiempo VolInicial;
        IEnumerable<XD_AcuifParCont> ParametrosControl;
        XD_AcuifAlfas CoefRio;
        XD_AcuifAlfas CoefAzarbe;
        XD_AcuifMatrizCoef Volumen1, Volumen2;


        bool verAquival = true;
        [Inject]
        public Proyecto proyecto { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        XDAcuiferos Acuifero { get; set; }


        int _Numceldas;
        public int NumCeldas { get => _Numceldas;
            set
            {
                // Only a decrease trims data. Going from 3 cells to 2 deletes the NivelAcuifero
                // series with Cod2TipoDato 3 and the alfa records with IndiceAutovalor 3, then
                // rebuilds Alfas in index order. An increase removes nothing.
                if (_Numceldas > value)
                {
                    proyecto.Escenario.XdSeriesTiempos.RemoveAll(o => o.CodElemento == Elemento.CodElemento && o.TipoDato == eTipoValor.NivelAcuifero && o.Cod2TipoDato > value);
                    proyecto.Escenario.AcuifAlfas.RemoveAll(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor > value);
                    Alfas = proyecto.Escenario.AcuifAlfas.Where(o => o.CodElemento == Elemento.CodElemento).OrderBy(o => o.IndiceAutovalor).ToList();
                }
                // Zero is replaced by 1, or by 2 for a mixed aquifer. On the first assignment
                // _Numceldas is still 0, so the trim step above is skipped.
                if (value == 0)
                {
                    if (Elemento.CodTipoElem != eTipoElemento.AcuiferoMixto) value = 1;
                    else value = 2;
                }
                _Numceldas = value;
                // Rerenders so the table shows one row per cell for the new count.
                StateHasChanged();
            }
        }

        List<XD_AcuifAlfas> Alfas { get; set; }



        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Types limited to one or two cells get a fixed count. Types with no limit take the
            // number of existing alfa records, and the setter lifts a count of 0 to 1.
            int maxceldas = DameMaximoCeldas();
            if (maxceldas>2)
            NumCeldas = proyecto.Escenario.AcuifAlfas.Count(o=>o.CodElemento==Elemento.CodElemento);
            else if (Elemento.CodTipoElem==eTipoElemento.AcuiferoMixto) NumCeldas = 2;
            else NumCeldas = 1;

            // A newly created record is added to the scenario at once, with a static initial
            // volume, so the bound inputs write straight into the project.
            Acuifero = proyecto.Escenario.XdAcuiferos.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            if (Acuifero == null)
            {
                Acuifero = new XDAcuiferos()
                {
                    CodElemento = Elemento.CodElemento,
                    TipoVolumenInicial = eTipoDatoSerie.Estatica
                };
                proyecto.Escenario.XdAcuiferos.Add(Acuifero);
            }

            // Where is deferred, so the default parameters added below appear when the dropdown
            // enumerates this query.
            ParametrosControl = proyecto.Escenario.AcuifParCont.Where(o => o.CodElemento == Elemento.CodElemento);
            // Default codes are 0 and 1 for every type, plus 2 for general, ADV and image
            // aquifers, or 2 and 3 (river and drain flow) for mixed ones. ADH aquifers get none,
            // because their card shows Aquival instead.
            if (!ParametrosControl.Any() && Elemento.CodTipoElem!=eTipoElemento.AcuiferoADH )
            {
                var o3 = new XD_AcuifParCont() { CodElemento = Elemento.CodElemento, CodParCont = 0, Nombre = "Ninguno" };
                var o4 = new XD_AcuifParCont() { CodElemento = Elemento.CodElemento, CodParCont = 1, Nombre = "Volumen" };
                proyecto.Escenario.AcuifParCont.Add(o3);
                proyecto.Escenario.AcuifParCont.Add(o4);

                if (Elemento.CodTipoElem==eTipoElemento.AcuiferoGeneral|| Elemento.CodTipoElem == eTipoElemento.AcuiferoADV|| Elemento.CodTipoElem == eTipoElemento.AcuiferoImagenes) { var o5 = new XD_AcuifParCont() { CodElemento = Elemento.CodElemento, CodParCont = 2, Nombre = "Caudal" }; proyecto.Escenario.AcuifParCont.Add(o5); }
                if (Elemento.CodTipoElem == eTipoElemento.AcuiferoMixto) { var o5 = new XD_AcuifParCont() { CodElemento = Elemento.CodElemento, CodParCont = 2, Nombre = "Caudal río" }; proyecto.Escenario.AcuifParCont.Add(o5); var o6 = new XD_AcuifParCont() { CodElemento = Elemento.CodElemento, CodParCont = 3, Nombre = "Caudal azarbe" }; proyecto.Escenario.AcuifParCont.Add(o6); }

            }
            if (Listas.XdEscenario.Escala == 12 && Listas.XdEscenario.CodTiempo == 0)
            {
                OpcionesVolIni.Add(6);
                OpcionesVolIni.Remove(4);
            }
            StateHasChanged();
        }

        /// <summary>
        /// Gives the upper bound for the cell count, which also serves as the Max of the cell-count
        /// input.
        /// </summary>
        private int DameMaximoCeldas()
        {
            switch (Elemento.CodTipoElem)
            {
                case eTipoElemento.AcuiferoMixto: return 2;
                case eTipoElemento.AcuiferoImagenes: return int.MaxValue;
                case eTipoElemento.AcuiferoMulticelular: return int.MaxValue;
                case eTipoElemento.AcuiferoADH: return int.MaxValue;
                case eTipoElemento.AcuiferoHeterogeneo: return int.MaxValue;
                default: return 1;

            }
        }

        void btnAquivalAsinc()
        {
            verAquival = true;
        }

        #region Coeficientes
        /// <summary>
        /// Get-or-create: reading this property during render adds the IndiceAutovalor 1 record
        /// (the river row for mixed aquifers) if it is missing.
        /// </summary>
        XD_AcuifAlfas CoefAlfa
        {
            get
            {
                var o = proyecto.Escenario.AcuifAlfas.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor == 1);
                if (o == null)
                {
                    o = new XD_AcuifAlfas() { CodElemento = Elemento.CodElemento, IndiceAutovalor = 1 };
                    proyecto.Escenario.AcuifAlfas.Add(o);
                }
                return o;
            }
        }
        /// <summary>
        /// Same get-or-create pattern, but on AcuifMatrizCoef with index 1, for the river volume.
        /// </summary>
        XD_AcuifMatrizCoef Vol3NivRio
        {
            get
            {
                var o = proyecto.Escenario.AcuifMatrizCoef.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor == 1);
                if (o == null)
                {
                    o = new XD_AcuifMatrizCoef() { CodElemento = Elemento.CodElemento, IndiceAutovalor = 1 };
                    proyecto.Escenario.AcuifMatrizCoef.Add(o);
                }
                return o;
            }
        }
        /// <summary>
        /// Index 2 holds the drain (azarbe) coefficient, used only by mixed aquifers.
        /// </summary>
        XD_AcuifAlfas CoefAlfaAzarbes
        {
            get
            {
                var o = proyecto.Escenario.AcuifAlfas.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor == 2);
                if (o == null)
                {
                    o = new XD_AcuifAlfas() { CodElemento = Elemento.CodElemento, IndiceAutovalor = 2 };
                    proyecto.Escenario.AcuifAlfas.Add(o);
                }
                return o;
            }
        }
        /// <summary>
        /// Index 2 matrix record holding the drain volume, created on first read like the others.
        /// </summary>
        XD_AcuifMatrizCoef Vol3NivAzarbes
        {
            get
            {
                var o = proyecto.Escenario.AcuifMatrizCoef.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor == 2);
                if (o == null)
                {
                    o = new XD_AcuifMatrizCoef() { CodElemento = Elemento.CodElemento, IndiceAutovalor = 2 };
                    proyecto.Escenario.AcuifMatrizCoef.Add(o);
                }
                return o;
            }
        }
        #endregion

    }
}
