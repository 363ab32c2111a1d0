/*
 * Turns a distribution description into one random number. Genera_numero picks uniform, normal,
 * lognormal or triangular sampling by d.Distrib, and all samplers share one static Random. Normal
 * values come from the Box-Muller transform and are redrawn until they are non-negative. Lognormal
 * first works out the parameters of its underlying normal from the given mean and deviation.
 */
using MiraRa.CSV.GenerarSeries;
using System;

namespace aqt.GeneradorSeries
{
    internal static class G_alt
    {
        public static float Genera_numero(Q_XdSeriesDistribucion d)
        {
            var a = 0.0;
            // A distribution not listed here leaves a at 0, so the result is 0.
            switch (d.Distrib)
            {
                case eFuncionDistribucion.Uniforme:
                    // For Uniforme, Med and Desv are the lower and upper bounds: Med 2 and Desv 6
                    // give values in [2, 6).
                    a = uniforme(d.Med, d.Desv);
                    break;
                case eFuncionDistribucion.Normal:
                    a = normal(d.Med, d.Desv);
                    break;
                case eFuncionDistribucion.Lognormal:
                    a = lognormal(d.Med, d.Desv);
                    break;
                case eFuncionDistribucion.Triangular:
                    // For Triangular, Med is the minimum, Desv the maximum and Par3 the mode; Par3
                    // must hold a value or .Value throws.
                    a = triang(d.Med, d.Desv, d.Par3.Value);
                    break;
                default:
                    break;
            }
            return (float)a;
        }
        public static Random rnd = new Random();
        static double uniforme(double low, double upp)
        {
            return low + rnd.NextDouble() * (upp - low);
        }
        internal static double normal(double media, double desv)
        {
            double n = -1;
            // Redraws until n >= 0, so every value returned is non-negative.
            while (n < 0)
            {
                // Subtracting from 1 keeps u1 in (0, 1], so Math.Log never receives zero.
                double u1 = 1.0 - rnd.NextDouble();
                double u2 = 1.0 - rnd.NextDouble();

                double randStdNormal = Math.Sqrt(-2.0 * Math.Log(u1)) *
                                       Math.Sin(2.0 * Math.PI * u2);

                n = media + desv * randStdNormal;
            }
            return n;
        }

        private static double normal_sincortar(double media, double desv)
        {
            double n;

            double u1 = 1.0 - rnd.NextDouble();
            double u2 = 1.0 - rnd.NextDouble();


            double randStdNormal = Math.Sqrt(-2.0 * Math.Log(u1)) *
                                   Math.Sin(2.0 * Math.PI * u2);
            n = media + desv * randStdNormal;
            return n;
        }

        private static double lognormal(double media, double desv)
        {
            double n, m, s = 0;

            // calculo parámetros
            double mu_norm = Math.Pow(media, 2);
            double part1 = Math.Pow(Math.Pow(media, 2) + Math.Pow(desv, 2), 0.5);

            // m = ln(media²/√(media²+desv²)) and s = √ln(1+desv²/media²); for example media 1 and
            // desv 0 give m 0 and s 0.
            m = Math.Log(mu_norm / part1);
            s = Math.Pow(Math.Log(1.0 + (Math.Pow(desv, 2) / (Math.Pow(media, 2)))), 0.5);

            double norm = normal_sincortar(0, 1);

            n = Math.Exp(m + s * norm);

            // The value returned is exp of an untruncated draw from normal(m, s).
            s = n; //lognormal

            return s;
        }
        /// <summary>
        /// Distribución triangular T(a,c,b)
        /// </summary>
        private static double triang(double a, double b, double c)
        {
            double n;
            if (c == a) return a;
            // F is the cumulative probability at the mode. Draws below F use the rising side, the
            // rest the falling side. Example: a 0, b 10, c 5 gives F 0.5; a draw of 0.5 is not
            // below F, so n = 10 − √(0.5·10·5) = 5.
            var F = (c - a) / (b - a);
            double randStdNormal = rnd.NextDouble();
            if (randStdNormal < F)
            {
                n = a + Math.Pow(randStdNormal * (b - a) * (c - a), 0.5);
            }
            else
            {
                n = b - Math.Pow((1.0 - randStdNormal) * (b - a) * (b - c), 0.5);
            }
            return n;
        }
    }
}
