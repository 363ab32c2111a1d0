/*
 * Backs the quality panel for a network element. On initialization it finds or creates the
 * element's records in the shared Listas collections, and the bound properties then write the
 * user's choices straight into those records. Inflow elements use a single Q_Apo source record.
 * Other elements use one Q_Depu removal record per pollutant, which the Opcion and tipoDatoSerie
 * setters keep in step. OnInitialized must run before any bound property is read.
 */
using MiraRa.CSV;
using MiraRa.CSV.aqtcal;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;

namespace MiraRa.Webview.Pages.Calidad.Fichas
{
    public partial class AportacionCalidad 
    {
        /// <summary>
        /// Elemento en calidad seleccionado.
        /// </summary>
        [Parameter]
        public XDElemento Elemento { get; set; }        
        /// <summary>
        /// Tipo de elemento del elemento de calidad
        /// </summary>
        eTipoElemento TipoElemento { get; set; }
        /// <summary>
        /// Si lleva a las depuraciones de los elementos aguas arriba o se aporta des del
        /// elemento mismo.
        /// </summary>
        private bool _Opcion = true;
        /// <summary>
        /// One flag covers the whole element: setting it copies the value into DefDepuracion of
        /// every removal record, so all pollutants switch on or off together. Inflow elements only
        /// keep the flag.
        /// </summary>
        private bool Opcion
        {
            get
            {
                return _Opcion;
            }
            set
            {
                _Opcion = value;
                /*Si los elementos passa a aports des dels elements agais amunt no depuren.*/
                if(Elemento.CodTipoElem != eTipoElemento.QAportacion)
                    foreach (Q_Depu d in depu)
                    {
                        d.DefDepuracion = value;
                    }                
            }
        }

        Q_Apo? apo { get; set; }
        List<Q_Depu>? depu { get; set; }
        int? tipoValor2;

        /// <summary>
        /// El tipo de datos de la serie seleccionada.
        /// </summary>
        eTipoDatoSerie? tipoDatoSerie 
        {
            get
            {
                // Other elements read the first removal record, since the setter gives every
                // record the same TipoDatoDepuracion.
                return TipoElemento == eTipoElemento.QAportacion ? apo.Fuente : depu[0].TipoDatoDepuracion;
                    
            }
            set 
            {
                if(TipoElemento == eTipoElemento.QAportacion)
                {
                    apo.Fuente = (eTipoDatoSerie)value;
                } else
                foreach(Q_Depu d in depu )
                {
                    d.TipoDatoDepuracion = value;
                }
            }
         }

        public eTipoValor TipoValor => TipoElemento == eTipoElemento.QAportacion ? eTipoValor.Q : eTipoValor.QCPC;
        protected override void OnInitialized()
        {
            
            TipoElemento = Elemento.CodTipoElem;
            if (Elemento.CodTipoElem == eTipoElemento.QAportacion)
            {
                // Adds an empty source record on the first visit, so apo is set for every inflow
                // element.
                if(!Listas.QFuenteApoCal.Any(o=>o.CodElemento==Elemento.CodElemento))
                {
                    Q_Apo x = new Q_Apo() { CodElemento = Elemento.CodElemento };
                    Listas.QFuenteApoCal.Add(x);
                }
                apo = Listas.QFuenteApoCal.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            }
            else
            {
                
                // Writes the backing field instead of Opcion, because the setter would overwrite
                // the stored DefDepuracion of every record before it is read.
                _Opcion = false;
                /*Inicializamos datos y depuración de los elementos básicos en la correspondiente lista.*/
                foreach (Q_Contaminantes q in Listas.QContaminantes.Where(o => o.CodContaminante > 1))
                    if (!Listas.QDepu.Any(o => o.CodElemento == Elemento.CodElemento && o.CodContaminante == q.CodContaminante))
                    {
                        // Pollutant codes of 1 or less get no record: with codes 1, 2 and 3,
                        // switched-off records are made for 2 and 3 only.
                        Q_Depu qd = new Q_Depu() { CodElemento = Elemento.CodElemento, CodContaminante = q.CodContaminante, DefDepuracion=false };
                        Listas.QDepu.Add(qd);                       
                        
                    }
                /*Guardamos depuración general para el elemento seleccionado.*/
                depu = Listas.QDepu.Where(o => o.CodElemento == Elemento.CodElemento).ToList();
                foreach (Q_Depu d in depu)
                {
                    // The switch starts on if any pollutant already has removal enabled.
                    if (d.DefDepuracion == true)
                        _Opcion = true;
                }

            }
            /*Escogemos por defecto el primer contaminante.*/
            if (Listas.QContaminantes.Any(o => o.CodContaminante > 1))
            tipoValor2 = Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante > 1).CodContaminante;
            base.OnInitialized();
        }
    }
}
