/*
 * Datos comunes de todo el motor: el programa en curso (CodPrograma y el MiPrograma que se deduce
 * de él), el archivo de proyecto, las opciones de cálculo que config.aqt puede cambiar, los textos
 * numerados de los mensajes (msg), los nombres de las etiquetas de config.aqt y de los archivos
 * de datos (Etic), los nombres de tipos de elemento y de resultado, y las conversiones de unidades
 * que usan los días del paso de tiempo de Fechas.
 */
using System.Globalization;
using System.Numerics;
using System.Reflection;
using aqtOptimizador;
using MiraRa.CSV;
using MiraRa.CSV.resultados;

namespace aqtComunes
{
    public static class Comm
    {
        #region Programa en curso
        /// <summary>
        /// Código del modelo que se ejecuta (ECodModelo): 1 optimización, 2 simulación, 3 riesgo,
        /// 4 calidad... Lo fija Sistema0 (y Calc para la calidad).
        /// </summary>
        public static int CodPrograma = 0;
        /// <summary>
        /// Siempre el mismo valor que CodPrograma, visto como ECodModelo.
        /// </summary>
        public static ECodModelo MiPrograma => (ECodModelo)CodPrograma;
        public static string txtPrograma => $"{MiPrograma} (versión {Version.ToString(CultureInfo.InvariantCulture)})";
        public static float Version = 1;
        /// <summary>
        /// Archivo del modelo (.mirara); el mismo nombre por defecto que CargaCSVQ y GestorSeries.
        /// </summary>
        public static string ArchivoProyecto = "esquema.mirara";
        #endregion

        #region Opciones de cálculo (config.aqt)
        public static int MINITER = 3;
        public static int MAXITER = 20;
        /// <summary>
        /// Sin eco de datos ni comprobación de arcos de entrada y salida de los nudos.
        /// </summary>
        public static bool masRapido = false;
        /// <summary>
        /// Calla los avisos de estado inicial de acuíferos.
        /// </summary>
        public static bool siages = false;
        /// <summary>
        /// Escribe la tabla de resultados en formato base de datos (aqtBDCaudal.csv).
        /// </summary>
        public static bool ESCRIBESERIES = true;
        /// <summary>
        /// 1: las series se toman primero de archivos externos y de la serie con fechas.
        /// </summary>
        public static int OpcionSeriesDatos = 0;
        /// <summary>
        /// Número de puntos de la función de distribución en RISK (config.aqt admite 10 a 200).
        /// </summary>
        public static int RKnDatFuncDistrib = 20;
        /// <summary>
        /// Decimales que conserva el optimizador de la red de flujo (Ook.Redondeo, 0 a 8).
        /// </summary>
        public static int PrecisionOptimizador = 4;
        public static int NumDecimalesEscritura = 3;
        /// <summary>
        /// Formato con NumDecimalesEscritura decimales opcionales: 3 da "0.###".
        /// </summary>
        public static string FmtoNumDecimalesEscritura => "0." + new string('#', NumDecimalesEscritura);
        /// <summary>
        /// Reintentos, cada 500 ms, al abrir un archivo de salida ocupado.
        /// </summary>
        public static int OpcionIntentosAperturaArchivos = 5;
        #endregion

        #region Mensajes y etiquetas
        static readonly Dictionary<int, string> mensajes = new Dictionary<int, string>
        {
            { 2, "Falta la serie de datos." },
            { 16, "Periodo " },
            { 17, "FIN del proceso" },
            { 18, "Iteraciones:" },
            { 23, "Los resultados superan el número de filas de la tabla de resultados" },
            { 31, "Creando el objeto de resultados" },
            { 32, "Iteradores" },
            { 37, "La red de flujo no tiene solución" },
            { 38, "Editando los costes de la red de flujo" },
            { 43, "El salto de optimización no puede ser mayor que el número de pasos optimizados" },
            { 44, "El número total de pasos debe ser al menos 1" },
            { 45, "Error en la red de flujo " },
            { 46, "Error de la red de flujo (4) en" },
            { 47, "Error de la red de flujo (3) en" },
            { 48, "Nudo sin arcos de entrada:" },
            { 49, "Nudo sin arcos de salida:" },
            { 54, "Límite mínimo negativo en un arco" },
            { 56, "Iteradores de retornos: " },
            { 57, "Iteradores de centrales hidroeléctricas: " },
            { 59, "Límite máximo negativo en un arco" },
            { 60, "El coeficiente alfa del acuífero debe ser positivo" },
            { 62, "Aportación negativa; se toma 0" },
            { 63, "Acuífero no encontrado" },
            { 65, "Límite máximo demasiado grande en un arco" },
            { 66, "Fin de periodo" },
            { 67, "No se puede abrir el archivo de resultados" },
            { 71, "Tipo de elemento" },
            { 72, "Elemento" },
            { 73, "Dato" },
            { 74, "Aportación" },
            { 75, "Embalse" },
            { 76, "Conducción" },
            { 77, "Demanda" },
            { 78, "Toma de embalse" },
            { 79, "Toma" },
            { 80, "Retorno" },
            { 81, "Central hidroeléctrica" },
            { 82, "Acuífero" },
            { 83, "Bombeo adicional" },
            { 84, "Volumen" },
            { 86, "Parámetro de control" },
            { 94, "Caudal captado" },
            { 98, "Capacidad máxima" },
            { 102, "Falta la serie de recarga del acuífero. Elemento " },
            { 104, "Probabilidad de volumen embalsado" },
            { 105, "Probabilidad de no excedencia" },
            { 106, "Probabilidad de déficit" },
            { 107, "Probabilidad de excedencia de déficit" },
            { 112, "El número de pasos por año debe ser al menos 1" },
            { 114, "Error en el cálculo del indicador." },
            { 115, "Regla de operación no aplicable; se anula en la conducción " },
            { 116, "Regla de operación no aplicable; se anula en la toma " },
            { 117, "Regla de operación no aplicable; se anula en la demanda " },
            { 122, "Coeficiente" },
            { 123, "Indicador" },
            { 124, "Faltan datos en la lectura" },
            { 126, "El plazo de uso del programa ha terminado" },
            { 127, "El paso diario no puede superar 31 días" },
            { 128, "Retorno no encontrado" },
            { 129, "Iniciando la red de flujo" },
            { 130, "Indicadores de reglas de operación: " },
            { 131, "Iteradores de filtración:" },
            { 136, "Fechas de inicio y fin de la simulación no válidas" },
            { 137, "Tomas de río" },
            { 138, "Caudal mínimo" },
            { 139, "Capacidad" },
            { 142, "Volumen máximo" },
            { 143, "Volumen mínimo" },
            { 144, "Volumen objetivo" },
            { 145, "Caudal objetivo" },
            { 148, "Error en la regla de operación del indicador" },
            { 149, "Error al aplicar la restricción al elemento" },
            { 150, "Parámetro de control fuera de rango" },
            { 151, "Acción elemental fuera de rango" },
            { 152, "Año" },
            { 154, "Cálculo de la serie de pasos de tiempo" },
            { 155, "Desde" },
            { 156, "hasta" },
            { 160, "Recarga" },
            { 161, "Sin volumen inicial del acuífero" },
            { 164, "Volumen" },
            { 168, "Acuífero de recarga no encontrado" },
            { 170, "Límites incoherentes en la red de flujo." },
            { 171, "¡Cuidado! Valores elevados." },
            { 172, "Redondee los costes a unidades razonables." },
            { 173, "¡Cuidado! Prioridad mayor que 100." },
            { 174, "Restricciones" },
            { 175, "Caudal mínimo" },
            { 176, "Filtración" },
            { 177, "Control de caudal máximo" },
            { 370, "Escribiendo el eco de datos" },
            { 371, "Hecho" },
            { 372, "Elementos en la red de flujo" },
            { 373, "Conducciones:" },
            { 374, "Aportaciones:" },
            { 375, "Embalses:" },
            { 376, "Demandas:" },
            { 377, "Acuíferos:" },
            { 379, "Tomas de embalse:" },
            { 383, "Bombeos:" },
            { 385, "Retornos:" },
            { 386, "Tomas:" },
            { 387, "Centrales hidroeléctricas:" },
            { 388, "Aportaciones" },
            { 389, "Conducciones" },
            { 390, "Datos de inicio" },
            { 391, "Año inicial:" },
            { 392, "Paso inicial en el año:" },
            { 393, "Número de años:" },
            { 394, "Número total de pasos:" },
            { 395, "Pasos por periodo de optimización:" },
            { 396, "Salto del periodo de optimización:" },
            { 400, "Demandas" },
            { 401, "Embalses" },
            { 402, "Acuíferos" },
            { 403, "Centrales hidroeléctricas" },
            { 405, "Tipo de elemento no admitido en las estadísticas: " },
            { 406, "Sin volumen inicial del embalse" },
            { 407, "Sin volumen inicial del acuífero " },
            { 410, "Error al crear el sistema de simulación" },
            { 412, "Series de datos" },
            { 415, "Bombeos" },
            { 418, "Indicadores" },
            { 420, "Restricciones de los indicadores" },
            { 421, "Recargas de acuíferos" },
            { 425, "Recarga" },
            { 426, "Bombeo" },
            { 431, "Tomas de río:" },
            { 500, "Caudal" },
            { 501, "Salida" },
            { 502, "Salida inferior" },
            { 1001, "Costes editados" },
            { 1010, "Demanda;Demanda media anual (hm3);Garantía volumétrica;Garantía anual;Garantía mensual;Déficit máximo en un mes (hm3);Déficit máximo en dos meses (hm3);Déficit máximo anual;Déficit máximo en dos años;Déficit máximo en diez años;Criterio urbano;Criterio agrícola" },
        };

        /// <summary>
        /// Texto del mensaje n; un número sin texto da "Mensaje n".
        /// </summary>
        public static string msg(int n)
        {
            return mensajes.TryGetValue(n, out string s) ? s : "Mensaje " + n.ToString();
        }

        /// <summary>
        /// Nombres de las etiquetas &lt;nombre&gt; de config.aqt (173 ... 1001) y de las secciones del
        /// archivo de datos que lee redflujo.resuelve1 (0 ... 20). El código 8 es el redondeo en ambos.
        /// </summary>
        static readonly Dictionary<int, string> etiquetas = new Dictionary<int, string>
        {
            { 0, "Aportaciones" },
            { 1, "Conducciones" },
            { 2, "PasosOptimizacion" },
            { 5, "SeriesAportaciones" },
            { 6, "CaudalesMaximos" },
            { 7, "CaudalesMinimos" },
            { 8, "Redondeo" },
            { 9, "Embalses" },
            { 13, "Evaporacion" },
            { 16, "TramosAvenida" },
            { 17, "Precipitacion" },
            { 18, "Aliviadero" },
            { 19, "Demandas" },
            { 20, "NivelesDemanda" },
            { 26, "Version" },
            { 83, "outLinea" },
            { 85, "Costes" },
            { 86, "EcoFObj" },
            { 172, "RKnDatFuncDistrib" },
            { 173, "DirectorioTrabajo" },
            { 174, "masRapido" },
            { 175, "OpcionSeriesDatos" },
            { 176, "UsoROenOpt" },
            { 177, "ArchivoProyecto" },
            { 178, "MINITER" },
            { 179, "MAXITER" },
            { 1001, "CaudalGenerador" },
        };

        public static string Etic(int n)
        {
            return etiquetas.TryGetValue(n, out string s) ? s : n.ToString();
        }

        /// <summary>
        /// Unidades para títulos de ejes.
        /// </summary>
        public static string Etic(eResultadosUnidades u)
        {
            switch (u)
            {
                case eResultadosUnidades.None: return "";
                case eResultadosUnidades.Desconocido: return "";
                case eResultadosUnidades.m3s: return "m³/s";
                case eResultadosUnidades.hm3: return "hm³";
                case eResultadosUnidades.mmdia: return "mm/día";
                case eResultadosUnidades.MWh: return "MWh";
                case eResultadosUnidades.m3dia: return "m³/día";
                case eResultadosUnidades.hm3mes: return "hm³/mes";
                case eResultadosUnidades.m: return "m";
                case eResultadosUnidades.mm: return "mm";
                default: return u.ToString();
            }
        }

        /// <summary>
        /// Nombre de cada tipo de elemento, por su código eTipoElemento.
        /// </summary>
        public static string[] EticElemento = Tabla(typeof(eTipoElemento), new Dictionary<int, string>
        {
            { 0, "" }, { 1, "Nudo final" }, { 10, "Nudo" }, { 11, "Azud" }, { 12, "Embalse" },
            { 20, "Aportación intermedia" }, { 21, "Aportación a embalse" }, { 22, "Evaporación de embalse" },
            { 23, "Recarga de acuífero" }, { 25, "Subcuenca" },
            { 30, "Demanda consuntiva" }, { 31, "Demanda urbana" }, { 32, "Demanda agrícola" },
            { 40, "Toma de demanda" }, { 41, "Toma de embalse" },
            { 50, "Conducción" }, { 51, "Conducción tipo 2" }, { 52, "Conducción tipo 3" }, { 53, "Conducción tipo 4" }, { 54, "Conducción tipo 5" },
            { 60, "Bombeo adicional" }, { 61, "Bombeo de demanda" }, { 70, "Recarga artificial" },
            { 80, "Central hidroeléctrica" }, { 90, "Retorno" },
            { 100, "Indicador de alarma" }, { 101, "Indicador de alarma con corrección" }, { 104, "Indicador de dato libre" },
            { 110, "Acuífero depósito" }, { 111, "Acuífero manantial" }, { 112, "Acuífero unicelular" },
            { 113, "Acuífero pluricelular" }, { 114, "Acuífero de tres niveles" },
            { 115, "Acuífero rectangular homogéneo con un río" }, { 116, "Acuífero rectangular con dos ríos" },
            { 117, "Acuífero de autovalores" }, { 119, "Acuífero" }, { 120, "Aforo de seguimiento" },
        });

        /// <summary>
        /// Nombre de cada tipo de resultado, por su código eTipoResultado.
        /// </summary>
        public static string[] EticResultado = Tabla(typeof(eTipoResultado), new Dictionary<int, string>
        {
            { 0, "" }, { 1, "Valor medio" }, { 2, "Valor mínimo" }, { 3, "Valor máximo" },
            { 213, "Recarga" }, { 221, "Demanda neta" },
            { 300, "Suministro" }, { 301, "Bombeo" }, { 302, "Toma" }, { 303, "Déficit" }, { 304, "Dotación" },
            { 305, "Filtración" }, { 306, "Suministro a parcela" }, { 307, "Déficit de cultivo" }, { 308, "Humedad del suelo" },
            { 310, "Caudal" }, { 312, "Valor máximo" }, { 313, "Caudal" },
            { 321, "Caudal de entrada" }, { 322, "Volumen embalsado" }, { 324, "Caudal de salida" }, { 325, "Vertido" },
            { 326, "Evaporación" }, { 327, "Filtración" }, { 328, "Precipitación" },
            { 330, "Caudal" }, { 341, "Filtración" }, { 342, "Caudal mínimo" }, { 343, "Déficit de caudal mínimo" },
            { 380, "Caudal de retorno" }, { 391, "Caudal turbinado" }, { 392, "Altura de salto" }, { 393, "Producción" },
            { 400, "Caudal bombeado" },
            { 420, "Volumen" }, { 422, "Parámetro de control" }, { 423, "Acción elemental" }, { 424, "Salida del sistema" },
            { 425, "Detracción imposible" },
            { 430, "Volumen" }, { 431, "Coeficiente" }, { 432, "Volumen 2" }, { 433, "Estado" },
            { 700, "Función de distribución" }, { 701, "Probabilidad de niveles" }, { 702, "Probabilidad de no excedencia" },
            { 703, "Probabilidad de fallo de nivel" }, { 704, "Probabilidad de excedencia de déficit" },
            { 707, "Simulación múltiple" }, { 1111, "Datos de aforo" },
        });

        /// <summary>
        /// Vector indexado por código: el nombre dado, si no el del primer miembro del enum con ese
        /// valor, si no el propio código.
        /// </summary>
        static string[] Tabla(Type tipoEnum, Dictionary<int, string> nombres)
        {
            FieldInfo[] miembros = tipoEnum.GetFields(BindingFlags.Public | BindingFlags.Static);
            int max = nombres.Keys.Max();
            foreach (FieldInfo f in miembros) max = Math.Max(max, Convert.ToInt32(f.GetValue(null)));
            string[] t = new string[max + 1];
            foreach (FieldInfo f in miembros)
            {
                int v = Convert.ToInt32(f.GetValue(null));
                if (v >= 0 && t[v] == null) t[v] = f.Name;
            }
            foreach (var kv in nombres) t[kv.Key] = kv.Value;
            for (int i = 0; i < t.Length; i++) t[i] ??= i.ToString();
            return t;
        }

        /// <summary>
        /// Nombre del elemento con ese código; si no está en la lista, tipo y código.
        /// </summary>
        public static string NombElem(int tipo, int cod)
        {
            XDElemento e = Listas.ListaElementos?.FirstOrDefault(o => o.CodElemento == cod);
            if (e != null) return e.NomElem;
            return EticElemento[tipo] + " " + cod.ToString();
        }
        #endregion

        #region Unidades
        // Los volúmenes son hm3 por paso de tiempo; el paso tiene Fechas.DiasPaso días.
        const float segDia = 86400f;

        /// <summary>
        /// De m3/s a hm3 en n días; n = -1 toma los días del paso de tiempo.
        /// </summary>
        public static float m3s_a_Hm3(float v, int n = -1)
        {
            float dias = n < 0 ? Fechas.DiasPaso : n;
            return v * segDia * dias / 1000000f;
        }
        public static decimal m3s_a_Hm3(decimal v, int n = -1)
        {
            decimal dias = n < 0 ? (decimal)Fechas.DiasPaso : n;
            return v * (decimal)segDia * dias / 1000000m;
        }
        /// <summary>
        /// De hm3 en el paso de tiempo a m3/s.
        /// </summary>
        public static decimal Hm3_a_m3s(this decimal v)
        {
            return v * 1000000m / ((decimal)segDia * (decimal)Fechas.DiasPaso);
        }
        public static float Hm3_a_m3s(float v)
        {
            return v * 1000000f / (segDia * Fechas.DiasPaso);
        }
        public static double Hm3_a_m3s(double v)
        {
            return v * 1000000.0 / (segDia * Fechas.DiasPaso);
        }
        /// <summary>
        /// De m3/día a hm3 en el paso de tiempo.
        /// </summary>
        public static double m3dia_a_Hm3(double v)
        {
            return v * Fechas.DiasPaso / 1000000.0;
        }
        public static double Hm3_a_m3dia(double v)
        {
            return v * 1000000.0 / Fechas.DiasPaso;
        }
        #endregion

        #region Cálculo
        /// <summary>
        /// Interpolación lineal de x0 en la tabla (x, y) de n puntos con x creciente; fuera de la
        /// tabla da el primer o el último y. Una tabla vacía da 0.
        /// </summary>
        public static T interpola<T>(T[] x, T[] y, T x0, int n) where T : INumber<T>
        {
            if (n < 1) return T.Zero;
            if (x0 <= x[0]) return y[0];
            for (int i = 1; i < n; i++)
            {
                if (x0 <= x[i])
                    return y[i - 1] + (y[i] - y[i - 1]) * (x0 - x[i - 1]) / (x[i] - x[i - 1]);
            }
            return y[n - 1];
        }
        /// <summary>
        /// Máximo de los n primeros valores.
        /// </summary>
        public static float Max(float[] v, int n)
        {
            float m = v[0];
            for (int i = 1; i < n; i++) if (v[i] > m) m = v[i];
            return m;
        }
        /// <summary>
        /// Suma de los n primeros valores.
        /// </summary>
        public static float Suma(float[] v, int n)
        {
            float s = 0;
            for (int i = 0; i < n; i++) s += v[i];
            return s;
        }
        /// <summary>
        /// Número escrito con coma o punto decimal: el último separador es el decimal y los demás
        /// se quitan ("1.234,5" da 1234.5). Un texto no válido da 0.
        /// (La misma lógica que SuperVal de Interprete y de las páginas, que este proyecto no puede
        /// referenciar.)
        /// </summary>
        public static double SuperVal(string valor)
        {
            try
            {
                string vstr = valor.Trim().Replace(" ", "").Replace(",", ".");
                string[] w = vstr.Split('.');
                if (w.Count() > 1)
                {
                    vstr = string.Join("", (w.Take(w.Count() - 1)).ToArray());
                    vstr = string.Format("{0}.{1}", vstr, w.Last());
                }
                try
                {
                    return Convert.ToDouble(vstr, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion
    }
}
