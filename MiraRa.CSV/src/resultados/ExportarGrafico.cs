/*
 * Flattens chart points into name/X/Y records for export. One X form and one Y form are chosen for
 * the whole list by inspecting only its first point.
 */
using System.Linq;

namespace MiraRa.CSV.resultados
{
    public class ExportarGrafico
    {
        public List<RegistroG> Serie(List<RsGraficoLineas> serie1)
        {
            List<RegistroG> r1 = new List<RegistroG>();
            if (serie1 != null && serie1.Any())
            {
                //vemos f o i
                int Modo = 0; //F
                // Mode 0 uses the date Xt, mode 1 the decimal Xd and mode 2 the text Xs. The
                // choice comes from the first element only, so every later point is formatted by
                // the same rule.
                if (!serie1[0].Xt.HasValue)
                {
                    Modo = 1;
                    if (!serie1[0].Xd.HasValue)
                        Modo = 2;
                }
                int ModoY = 0;
                // ModoY 1 reads Y when the first point has no Yh. In mode 0, a later point without
                // Yh throws on .Value and is skipped by the catch.
                if (!serie1[0].Yh.HasValue) ModoY = 1;
                int ind = 0;
                // Reading through serie1[ind] matches x1. ind is incremented outside the try, so a
                // skipped point does not shift the index for later ones.
                foreach (var x1 in serie1)
                {
                    try
                    {
                        RegistroG r = new RegistroG();
                        r.Name = serie1[ind].Nombre;
                        if (Modo == 0)
                            r.X = serie1[ind].Xt.ToString();
                        else if (Modo == 1)
                            r.X = serie1[ind].Xd.ToString();
                        else
                            r.X = serie1[ind].Xs;
                        if (ModoY == 0)
                            r.Y = serie1[ind].Yh.Value;
                        else
                            r.Y = serie1[ind].Y;
                        r1.Add(r);
                    }
                    catch (Exception ex)
                    {
                    }
                    ind++;
                }
            }
            return r1;
        }

        /// <summary>
        /// Export row; X is always text, whichever mode produced it.
        /// </summary>
        public class RegistroG
        {
            public string Name { get; set; }
            public string X { get; set; }
            public decimal Y { get; set; }
        }
    }
}
