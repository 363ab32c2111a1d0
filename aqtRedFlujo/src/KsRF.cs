/*
 * Holds the integer cost weights of the flow model as public static fields, and formats them into
 * a text report grouped by element type. The arc-building code reads them: KForz prices seepage
 * arcs, KDEM2T prices pumping arcs, KDEM1u prices urban demand and KAFO1 to KAFO3 price gauging
 * arcs. In a minimum-cost solver a negative weight draws flow onto an arc and a positive one
 * pushes flow away. The fields are mutable, so a value changed at run time is used by every arc
 * built after the change.
 */
namespace aqtRedFlujo
{
    public static class KsRF
    {
        /// <summary>
        /// Writes each weight with the format "000000", which pads to six digits and keeps the
        /// sign, so -20000 prints as -020000 and 5 prints as 000005. Knsf and KForz print without
        /// padding. The fields are read at call time, so the report shows any run-time changes.
        /// </summary>
        public static string EcoParametros() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append($@"EMBALSES
        KEMB1    ={KEMB1.ToString("000000")}  KEMB2MIN ={KEMB2MIN.ToString("000000")}  KEMB3MAX  ={KEMB3MAX.ToString("000000")}  KEMB3MAX2 ={KEMB3MAX2.ToString("000000")}  KEMB4VER ={KEMB4VER.ToString("000000")}
");
            sb.Append($@"        KEMB5P   ={KEMB5P.ToString("000000")}  KEMB5P2  ={KEMB5P2.ToString("000000")}  KEMB6N    ={KEMB6N.ToString("000000")}  KEMB6N2   ={KEMB6N2.ToString("000000")}  KEMB7VMAX {KEMB7VMAX.ToString("000000")}
");
            sb.Append($@"        KEMB8QM2 ={KEMB8QM2.ToString("000000")}  KEMB9VM  ={KEMB9VM.ToString("000000")}  KEMB10SG1 ={KEMB10SG1.ToString("000000")}  KEMB10SG2 ={KEMB10SG2.ToString("000000")}
");
            sb.Append($@"TRAMOS DE RIO
        KCOND1    ={KCOND1.ToString("000000")} KCOND2P   ={KCOND2P.ToString("000000")}  KCOND3N ={KCOND3N.ToString("000000")}  KCOND4MAX ={KCOND4MAX.ToString("000000")}  KCOND5QM2 ={KCOND5QM2.ToString("000000")}
");
            sb.Append($@"        KCOND6SG1 ={KCOND6SG1.ToString("000000")} KCOND6SG2 ={KCOND6SG2.ToString("000000")}
");
            sb.Append($@"DEMANDAS
        KDEM1 ={KDEM1.ToString("000000")}  KDEM1u ={KDEM1u.ToString("000000")}  KDEM2T ={KDEM2T.ToString("000000")}  KDEM3N ={KDEM3N.ToString("000000")}
");
            sb.Append($@"APROVECHAMIENTOS HIDROELÉCTRICOS
        KCH1MAX ={KCH1MAX.ToString("000000")}  KCH2OBJ ={KCH2OBJ.ToString("000000")}  KCH3SG ={KCH3SG.ToString("000000")}
");

            sb.Append($@"ACUÍFEROS
        KACU1V ={KACU1V.ToString("000000")} KACU2VF ={KACU2VF.ToString("000000")}  KACU3DI ={KACU3DI.ToString("000000")}
");
            sb.Append($@"SEGUIMIENTO AFOROS
        KAFO1 ={KAFO1.ToString("000000")}  KAFO2 ={KAFO2.ToString("000000")}  KAFO3 ={KAFO3.ToString("000000")}
");

            sb.Append($@"Restricciones:  Knsf ={Knsf.ToString()}  KForz ={KForz.ToString()}
");

            return sb.ToString();
        }


        //  de registro de embalse
        public static int KEMB1 = -20000;      //  Coste volumen objetivo embalse
        public static int KEMB2MIN = -15000;      //  Coste penalizar el no alcanzar el Volumen MINIMO

        //  de termino de embalse
        public static int KEMB3MAX = -1100;     //  Coste de obtener caudales superiores al caudal máximo ecológico
        public static int KEMB4VER = 1000;     //  Máxima cuota de vertido obligatorio

        //  Bajas en embalse
        public static int KEMB5P = 1;      //  Coeficiente de filtraciones
        public static int KEMB6N = 20;      //  Coste pérdidas por evaporación
        public static int KEMB3MAX2 = -1;     //  Coste de obtener caudales superiores al segundo máximo
        public static int KEMB5P2 = 0;      //  Coeficiente de filtraciones del segundo embalse
        public static int KEMB6N2 = 0;      //  Coste pérdidas por evaporación seundo embaqlse VMAX2 -V
        public static int KEMB7VMAX = 10000;    //  Coste de ascenso por encima del <<V máximo normal>>

        //  Caudal y su pendiente con nivel
        public static int KEMB8QM2 = -200;     // Multplicador para paso de caudal en m³ a m³/s
        public static int KEMB9VM = 8500;     // Saturación del Index Fill /1mill
        public static int KEMB10SG1 = -110;    //  Bono asociado Index Fill entre 16,67 y 80 %
        public static int KEMB10SG2 = 90;     //  Bono asociado Index Fill superior a 80 %

        //  de registro Conducción
        public static int KCOND1 = -10000;    //  Coste registro por ausencia de prioridad 
        public static int KCOND2P = 5;     //  Factor de coste por prioridad de la misma
        public static int KCOND3N = 200;     //  Canon servicio
        public static int KCOND4MAX = 40000;    //  Capacidad máxima de la red
        public static int KCOND5QM2 = 39000;    //  Limitación Red 
        public static int KCOND6SG1 = -100;    //  Bono asociado INM entre 16,67 y 80 %
        public static int KCOND6SG2 = 100;    //  Bono asociado INM superior a 80 %


        //  Demandas
        public static int KDEM1 = -1600;     //  Coste demanda hasta su DOTACIÓN
        /// <summary>
        /// Computed once when the class is initialized: -10000 - 100 = -10100 with the defaults,
        /// which is far more negative than KDEM1. A later change to KCOND1 does not update it. It
        /// must stay declared after KCOND1, because static initializers run in text order.
        /// </summary>
        public static int KDEM1u = KCOND1 - 100;  //  Coste demanda hasta su DOTACIÓN en tipo urbano
        /// <summary>
        /// add_bombeo multiplies this by one more than the top priority, so a priority of 2 gives a
        /// pumping cost of 5 * 3 = 15.
        /// </summary>
        public static int KDEM2T = 5;       //  Factor de coste por prioridad de la misma
        public static int KDEM3N = 90;    //  Máxima pendiente prioridades de las demandas


        //  Centrales hidroeléctricas
        public static int KCH1MAX = -10;    //  Coste Producción hidroeléctrica
        public static int KCH2OBJ = -1200;    //  Aportación a su volumen objetivo 
        public static int KCH3SG = -80;    //  Bono asociado INM entre 50 y 80 %

        //  Acuiferos
        public static int KACU1V = KEMB3MAX2 + KEMB6N2 + KEMB5P2;     // Equivale a conducto perfecto
        /// <summary>
        /// Also fixed at initialization: -1100 + 20 = -1080 with the defaults.
        /// </summary>
        public static int KACU2VF = KEMB3MAX + KEMB6N;        // Este es el objetivo de referencia
        public static int KACU3DI = -12000;   // Cota Inferior en sobreexplotación


        public static int Knsf = 500000;
        /// <summary>
        /// Cost of every seepage arc that add_filtracion creates. Those arcs start with both bounds
        /// at zero, so this weight only acts once def_filtracion raises the upper bound.
        /// </summary>
        public static int KForz = -50000;


        /// <summary>
        /// In DefineRed each priority level lowers these bases by KAFO3. Priority 3 gives 100000 -
        /// 300 = 99700 for the theoretical gauge cost and 60000 - 300 = 59700 for the imposed one.
        /// </summary>
        public static int KAFO1 = 100000;     //  Base Ramal distribución
        public static int KAFO2 = 60000;     //  Base Ramal distribución
        public static int KAFO3 = 100;     //  Incremento Base Ramal distribución por prioridad
    }
}
