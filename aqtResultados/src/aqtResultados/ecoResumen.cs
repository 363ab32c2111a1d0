/*
 * Writes a plain-text monthly summary of a simulation result to ResumenMensual.txt. The
 * constructor keeps the results object, and Mensual writes a title block followed by sections for
 * inflows, conveyances, consumptive demands and reservoirs. Each section is written only when its
 * result list is non-empty. Every table row has an index, a name cut to a fixed width, twelve
 * monthly values and an annual total, which ValoresMensuales reads from Rs.Balances using the
 * element's column index. The minimum-flow, evaporation and seepage subtables come from definition
 * lists in Listas, matched to result elements by CodElemento.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using aqtComunes;
using aqtOptimizador;
using aqtResultados.definiciones;
using MiraRa.CSV;
using Textos;

namespace aqtResultados
{
    //22 05 24 Resumen tipo ecológico.
    class ecoResumen
    {
        /// <summary>
        /// All sections read from this object: the element lists give names and column indexes,
        /// while Balances and BalancesSuma hold the figures.
        /// </summary>
        private aqtOptimizador.Resultados Rs { get; set; }

        /// <summary>
        /// There are thirteen headings, twelve months and then the annual one, matching the
        /// thirteen values ValoresMensuales writes on each row.
        /// </summary>
        private string[] mes = new string[] { TX.Enero, TX.Febrero, TX.Marzo, TX.Abril, TX.Mayo, TX.Junio, TX.Julio,
                                              TX.Agosto, TX.Septiembre, TX.Octubre, TX.Noviembre, TX.Diciembre,TX.Anual };

        /// <summary>
        /// Each monthly value takes 9 characters plus a trailing space, so every month fills
        /// exactly this width under its heading, and the annual total is padded to the same width.
        /// </summary>
        const int nCarNums = 10;
        /// <summary>
        /// T cuts names to this width, so the -40 padding in each row never grows and the value
        /// columns stay aligned.
        /// </summary>
        const int nCarNoms = 40;
        /// <summary>
        /// Rows print their index as {k,4}, which matches this width for " Id" in the header.
        /// </summary>
        const int nCarInts = 4;
        private string lineaX = new string('*', ncLinea);
        /// <summary>
        /// This is the width of the star and dash rules, and section titles are padded with dashes
        /// up to this length.
        /// </summary>
        private const int ncLinea = 174;

        private string linDiv = "\n" + new string('-', ncLinea) + "\n";
        //22 05 24 Generar resumen ecológico 

        internal ecoResumen(aqtOptimizador.Resultados rs)
        {
            Rs = rs;
        }

        //********************************************************************************
        internal void Mensual()
        {
            try
            {
                // The header prefix is 4 + 1 + 40 = 45 characters, the same as each row's "{k,4}
                // {name,-40}" prefix, so the month headings sit over their values.
                string cabecera = $"{" Id",-nCarInts} {TX.Nombre,-nCarNoms}";
                foreach (string c in mes)
                {
                    cabecera += $"{c,-nCarNums}";
                }
                // The relative path creates or overwrites the file in the current working
                // directory. The using block disposes and flushes the writer even when an
                // exception leaves the block.
                using (StreamWriter ficheroSalida = new StreamWriter("ResumenMensual.txt"))
                {
                    ficheroSalida.WriteLine(lineaX);
                    ficheroSalida.WriteLine(TX.Resumen + " " + Comm.txtPrograma);
                    ficheroSalida.WriteLine(lineaX);
                    ficheroSalida.WriteLine();
                    ficheroSalida.WriteLine(TX.Simulacion + ": " + Listas.XdEscenario.Titulo);
                    ficheroSalida.WriteLine($"           {TX.Fechahora}: {DateTime.Now:f}");
                    ficheroSalida.WriteLine($"           {TX.SeHaSimulado} {Fechas.numAnnios} {TX.años}:  {Fechas.fecha_annio1} - {Fechas.annioFin()}");
                    ficheroSalida.WriteLine(linDiv);

                    ficheroSalida.WriteLine(TX.Resultadosresumen + " [" + TX.hm3 + "]");
                    ficheroSalida.WriteLine();

                    // The ?? "" keeps a full 174-dash line when the text resource is null.
                    ficheroSalida.WriteLine((TX.APORTACIONESSUPERFICIALES ?? "").PadRight(ncLinea, '-'));
                    ficheroSalida.WriteLine($"   {TX.Aportaciónmedia}  {TX.hm3}]");
                    int k = 0;
                    ficheroSalida.WriteLine(cabecera);
                    // aportacion.vol is a column index into Rs.Balances, and ValoresMensuales
                    // turns it into the twelve monthly figures and the total.
                    foreach (var aportacion in Rs.misAportaciones)
                    {
                        ficheroSalida.WriteLine($"{k++,4} {T(aportacion.nombre),-40}{ValoresMensuales(aportacion.vol)}");
                    }

                    ficheroSalida.WriteLine();

                    if (Rs.misConducciones.Any())
                    {
                        ficheroSalida.WriteLine();
                        ficheroSalida.WriteLine((TX.CONDUCCIONES ?? "").PadRight(ncLinea, '-'));
                        ficheroSalida.WriteLine($"\n   {TX.Caudalmedio}  [{TX.hm3}]\n");
                        k = 0;
                        ficheroSalida.WriteLine(cabecera);

                        foreach (var conducción in Rs.misConducciones)
                        {
                            ficheroSalida.WriteLine($"{k++,4} {T(conducción.nombre),-40}{ValoresMensuales(conducción.qOut)}");
                        }
                        //*******************************************************
                        var lstConducciones = Listas.XdConducciones.Where(o => o.DefCaudalMinimo == true).ToList();
                        if (lstConducciones.Any())
                        {
                            ficheroSalida.WriteLine($"\n   {TX.DeficitCaudalMinimo} [{TX.hm3}]\n");
                            k = 0;
                            // After the annual column the header adds the TX.Fallos and
                            // TX.Garantia headings, which the o.ValoresGarantia() text at the end
                            // of each row fills.
                            ficheroSalida.WriteLine($"{cabecera} {TX.Fallos}  {TX.Garantia}");

                            foreach (var item in lstConducciones)
                            {
                                var o = Rs.misConducciones.FirstOrDefault(o => o.CodElemento == item.CodElemento);

                                ficheroSalida.WriteLine($"{k++,4} {T(o.nombre),-40}{ValoresMensuales(o.Def)} {o.ValoresGarantia()}");
                            }
                            // A second pass over the same list writes each conveyance's full
                            // statistics block below the deficit table, so the table itself stays
                            // unbroken.
                            ficheroSalida.WriteLine("\n   " + TX.EstadisticoscaudalMinimo + "\n");
                            foreach (var item in lstConducciones)
                            {
                                var o = Rs.misConducciones.FirstOrDefault(o => o.CodElemento == item.CodElemento);

                                ficheroSalida.WriteLine(o.ValoresGarantiaTodos());
                            }
                        }
                        ficheroSalida.WriteLine();
                    }

                    if (Rs.misDemandas.Any())
                    {
                        ficheroSalida.WriteLine((TX.DEMANDASCONSUNTIVAS ?? "").PadRight(ncLinea, '-'));
                        ficheroSalida.WriteLine("\n   " + TX.demandapromedio + " [hm3]\n");
                        k = 0;
                        ficheroSalida.WriteLine(cabecera);
                        foreach (var demanda in Rs.misDemandas)
                        {
                            // For demands, dot and def are also column indexes: the first table
                            // shows demand and the second shows supply deficit, in the same row
                            // order.
                            ficheroSalida.WriteLine($"{k++,4} {T(demanda.nombre),-40}{ValoresMensuales(demanda.dot)}");
                        }
                        ficheroSalida.WriteLine("\n   " + TX.Deficitsuministropromedio + " [hm3]\n");
                        k = 0;
                        ficheroSalida.WriteLine(cabecera);
                        foreach (var demanda in Rs.misDemandas)
                        {
                            ficheroSalida.WriteLine($"{k++,4} {T(demanda.nombre),-40}{ValoresMensuales(demanda.def)}");
                        }
                        ficheroSalida.WriteLine("\n   " + TX.Indicadoresgarantias + "\n");
                        k = 0;
                        foreach (var demanda in Rs.misDemandas)
                            ficheroSalida.WriteLine(demanda.ResumenGarantias(k++));
                        ficheroSalida.WriteLine();
                    }

                    if (Rs.misEmbalses.Any())
                    {
                        ficheroSalida.WriteLine(("\n" + TX.Embalses).PadRight(ncLinea, '-'));
                        ficheroSalida.WriteLine($"\n   {TX.Volumen} [{TX.hm3}]\n");
                        k = 0;
                        ficheroSalida.WriteLine(cabecera);
                        foreach (var embalse in Rs.misEmbalses)
                        {
                            ficheroSalida.WriteLine($"{k++,4} {T(embalse.nombre),-40}{ValoresMensuales(embalse.vFin)}");
                        }

                        // The evaporation table lists only reservoirs whose definition sets
                        // DefEvaporacion, each looked up in the results by CodElemento.
                        var lstEmbalsesEv = Listas.XdEmbalses.Where(o => o.DefEvaporacion == true).ToList();
                        if (lstEmbalsesEv.Any())
                        {
                            ficheroSalida.WriteLine($"\n   {TX.Evaporacion} [{TX.hm3}]\n");
                            k = 0;
                            ficheroSalida.WriteLine(cabecera);
                            foreach (var ele in lstEmbalsesEv)
                            {
                                var oE = Rs.misEmbalses.First(o => o.CodElemento == ele.CodElemento);

                                if (oE != null)
                                    ficheroSalida.WriteLine($"{k++,4} {T(oE.nombre),-40}{ValoresMensuales(oE.eva)}");

                            }
                        }

                        // The seepage table lists only reservoirs whose definition sets
                        // DefFiltracion, each row showing its filt column.
                        var lstEmbalsesFil = Listas.XdEmbalses.Where(o => o.DefFiltracion == true).ToList();
                        if (lstEmbalsesFil.Any())
                        {
                            ficheroSalida.WriteLine($"\n   {TX.filtracion} [{TX.hm3}]\n");
                            k = 0;
                            ficheroSalida.WriteLine(cabecera);
                            foreach (var ele in lstEmbalsesFil)
                            {
                                var oE = Rs.misEmbalses.First(o => o.CodElemento == ele.CodElemento);

                                if (oE != null)
                                    ficheroSalida.WriteLine($"{k++,4} {T(oE.nombre),-40}{ValoresMensuales(oE.filt)}");

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }//fin

        /// <summary>
        /// col picks one row of Rs.Balances, whose first twelve entries are the months. For
        /// example, 1234.567 becomes "  1234.57 " with the decimal separator of
        /// Cultura.culturaInfo.
        /// </summary>
        private string ValoresMensuales(int col)
        {
            // An element left out of the written results has no column (-1), so its row gets no figures.
            if (col < 0) return "";
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 12; i++)
            {
                sb.Append($"{Rs.Balances[col, i].ToString("0.00", Cultura.culturaInfo),9} ");
            }
            // The annual figure comes from BalancesSuma, not from summing the row here, and it is
            // written with one decimal right-aligned in 10 characters.
            sb.Append($"{Rs.BalancesSuma[col].ToString("0.0", Cultura.culturaInfo),nCarNums}");
            return sb.ToString();
        }

        private string T(string s)
        {
            // Names up to 40 characters pass unchanged, while a 55-character name keeps only its
            // first 40, so the value columns never shift.
            if (s.Length <= nCarNoms) return s;
            return s.Substring(0, nCarNoms);
        }

    }
}
