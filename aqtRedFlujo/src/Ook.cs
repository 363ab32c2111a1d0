/*
 * Holds a network of arcs with lower and upper bounds and per-unit costs, and finds minimum-cost
 * flows on it. It keeps a potential pi for each node and pushes flow around cycles until every arc
 * is in kilter. Callers build the graph with the add overloads, add_Nodo and divide2, which hand
 * out 0-based arc ids and node numbers from 1, and edit bounds and costs with ed_min, ed_max and
 * ed_cost. inicia then fixes the counts into 1-based arrays and scales the bounds through
 * Actualiza. calcula fills kArc, and get_flujo and get_flujoSuma read the flows back in the
 * caller's units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using aqtComunes;

namespace aqtRedFlujo
{
    public class Ook
    {
        /// <summary>
        /// Keeps one arc's endpoints, bounds and cost in the caller's units; Actualiza turns them
        /// into scaled integers, so edits reach the solver only through it.
        /// </summary>
        private class Arco
        {
            private int ninArc, nfiArc;
            private decimal costF, kInfArc, kSupArc;
            public int NfiArc { get => nfiArc; set => nfiArc = value; }
            public int NinArc { get => ninArc; set => ninArc = value; }
            public decimal CostF { get => costF; set => costF = value; }
            public decimal KInfArc { get => kInfArc; set => kInfArc = value; }
            public decimal KSupArc { get => kSupArc; set => kSupArc = value; }
            /// <summary>
            /// With no bounds given, the arc runs from 0 to long.MaxValue - 1 at zero cost, which
            /// Actualiza clamps and treats as unbounded.
            /// </summary>
            public Arco(int n1, int nf, decimal mn = 0M, decimal mx = 9223372036854775806M, decimal c = 0M)
            {
                ninArc = n1; nfiArc = nf; kInfArc = mn; kSupArc = mx; costF = c;
            }
        }
        private int nArcs;
        private int nNods;
        /// <summary>
        /// Tail and head nodes, indexed from 1, so internal arc i is external arc id i - 1.
        /// </summary>
        private int[] ninAr, nfiAr;
        /// <summary>
        /// Bounds and flows are scaled by 10^nDec and truncated to integers; pi holds one potential
        /// per node and changes only in the dual step of calcula.
        /// </summary>
        private long[] kInf, kSup, kArc, cost, pi;
        /// <summary>
        /// Labels used by calcula: na[n] is the node that n was reached from and nb[n] the arc
        /// used, both negated when the arc is crossed against its direction; zero means unlabeled.
        /// </summary>
        private int[] na, nb;
        private int nDec;
        public bool nDecArbitrario;
        /// <summary>
        /// factF2I = 10^nDec turns caller units into the solver's integers, and factI2F = 10^-nDec
        /// turns them back.
        /// </summary>
        private decimal factI2F, factF2I;
        private List<Arco> arcos = new List<Arco>();
        /// <summary>
        /// Number of arcs added so far, which is also the next arc id.
        /// </summary>
        private int iArco;
        /// <summary>
        /// Highest node number handed out so far; a new node takes the next one.
        /// </summary>
        private int iNodo;
        public int NumeroArcos { get { return nArcs; } }
        /// <summary>
        /// Decimal places kept when bounds become integers. The setter only acts before inicia has
        /// run and while nDecArbitrario is false, and nDec only grows: setting 3 then 2 leaves nDec
        /// at 3 and factF2I at 1000. A value outside 0 to 8 leaves nDec unchanged but still
        /// recomputes both factors.
        /// </summary>
        public int Redondeo
        {
            get { return nDec; }
            set
            {
                if (nArcs <= 0 && !nDecArbitrario)
                {
                    if (value >= 0 && value <= 8)
                        nDec = Math.Max(nDec, value);
                    factF2I = (decimal)Math.Pow(10, nDec);
                    factI2F = (decimal)Math.Pow(10, -1 * nDec);
                }
            }
        }
        /// <summary>
        /// Copies every Arco into the scaled arrays. It returns 1, with a console message, at the
        /// first arc whose lower bound is negative or above its upper bound, and 0 otherwise. Flows
        /// in kArc are left untouched, so it can run again after bounds are edited between solves.
        /// For example, with nDec = 2 a lower bound of 1.234 becomes 123.
        /// </summary>
        public int Actualiza()
        {
            decimal aux;
            decimal f = factF2I;
            // The offset is added before the cast to long, which truncates toward zero.
            decimal eps1 = 0.499M / f;
            for (int i = 1; i <= nArcs; ++i)
            {
                aux = eps1 + arcos[i - 1].KInfArc * f;
                kInf[i] = (long)aux;
                // The clamp keeps the unbounded default, once multiplied by the factor, inside the
                // range of long before the cast.
                aux = Math.Min(9223372036854775806, eps1 + arcos[i - 1].KSupArc * f);
                kSup[i] = (long)(aux);
                // Costs are truncated to whole numbers and not scaled, so a cost of 2.7 is used as
                // 2.
                cost[i] = (long)arcos[i - 1].CostF;
                if (kInf[i] < 0)
                {
                    miConsola.WriteLine(Comm.msg(170) + " Arco " + i.ToString());
                    return 1;
                }
                if (kInf[i] > kSup[i])
                {
                    miConsola.WriteLine(Comm.msg(170) + " Arco " + i.ToString());
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Códigos de tipo de elemento con los que se cuentan los elementos de la red (Datos.nElem).
        /// </summary>
        public enum Dtip
        {
            Embalse = 12, Aportacion = 20, RecargaNatural = 25, Demanda = 30, TomaEmbalse = 41,
            Conduccion = 50, BombeoAdicional = 60, CentralHidro = 80, Retorno = 90, Acuifero = 110
        }
        /// <summary>
        /// Duración del paso i en las unidades de la red: los arcos llevan el volumen del paso
        /// (hm3), así que flujo × deltaT es el volumen y cada paso vale 1.
        /// </summary>
        public float deltaT(int i)
        {
            return 1f;
        }
        public Ook()
        {
            iArco = 0; iNodo = 0;
            Redondeo = Comm.PrecisionOptimizador;
            nDecArbitrario = false; nArcs = 0;
        }
        /// <summary>
        /// Writes one tab-separated line per arc: its 0-based id, end nodes, scaled bounds,
        /// truncated cost and scaled flow. Write errors are caught and printed, and 0 is returned
        /// either way.
        /// </summary>
        public int escribe(string archivo)
        {
            try
            {
                FileStream salida = new FileStream(archivo, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(salida);
                sw.WriteLine("arco \t nudo1 \t nudo2 \t min \t max \t costo \t flujo");
                for (int i = 1; i <= nArcs; ++i)
                {
                    sw.Write(i - 1); sw.Write("\t");
                    sw.Write(ninAr[i]); sw.Write("\t");
                    sw.Write(nfiAr[i]); sw.Write("\t");
                    sw.Write(kInf[i]); sw.Write("\t");
                    sw.Write(kSup[i]); sw.Write("\t");
                    sw.Write(cost[i]); sw.Write("\t");
                    sw.WriteLine(kArc[i]);
                }
                sw.Flush();
                sw.Close();
            }
            catch (Exception ex)
            {
                miConsola.WriteLine("Problemas escribiendo red de flujo " + archivo + " ");
                miConsola.WriteLine(ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Returns the internal 1-based flow array itself, in scaled units.
        /// </summary>
        private long[] solucion()
        {
            return kArc;
        }
        //**********************************************
        public int inicia()
        {
            // Must run after the graph is complete, because arcs and nodes added later are missing
            // from the arrays sized here. All flows, potentials and labels start at zero.
            nArcs = iArco;
            nNods = iNodo;
            ninAr = new int[nArcs + 1];
            nfiAr = new int[nArcs + 1];
            kInf = new long[nArcs + 1];
            kSup = new long[nArcs + 1];
            kArc = new long[nArcs + 1];
            cost = new long[nArcs + 1];
            pi = new long[nNods + 1];
            na = new int[nNods + 1];
            nb = new int[nNods + 1];
            for (int i = 1; i <= nArcs; i++)
            {
                ninAr[i] = arcos[i - 1].NinArc;
                nfiAr[i] = arcos[i - 1].NfiArc;
                kArc[i] = 0;
            }
            for (int i = 0; i <= nNods; i++)
            {
                na[i] = 0;
                nb[i] = 0;
                pi[i] = 0;
            }
            // Unless Comm.masRapido is set, every node from 1 to nNods must have an incoming and
            // an outgoing arc. The first node lacking either ends the call with 100000000 or
            // 200000000 plus its number. The check visits every arc for every node.
            if (!Comm.masRapido)
            {
                for (int i = 1; i <= nNods; i++)
                {
                    int entros = 0, salieron = 0;
                    for (int ja = 1; ja <= nArcs; ja++)
                    {
                        if (ninAr[ja] == i)
                            ++salieron;
                        if (nfiAr[ja] == i)
                            ++entros;
                    }
                    //Solo dos errores abortan el cálculo pues la solución no sería real.
                    //      Un nudo no recibe nada --> inconsistencia de arcos de entrada
                    //      Un nudo no entrega nada, como nudo de entrada
                    if (entros == 0)
                        return  100000000 + i;
                    if (salieron == 0)
                        return 200000000 + i;
                }
            }
            // Returns 0, or the 1 from Actualiza when a bound is invalid.
            return Actualiza();
        }
        //**********************************************
        public int resuelve1(string archivo)
        {
            // Each line of the file must hold at least five tab-separated numbers: tail node, head
            // node, lower bound, upper bound and cost. A shorter or non-numeric line throws.
            decimal[] dat = new decimal[5];
            using (FileStream file = new FileStream(archivo, FileMode.Open, FileAccess.Read))
            using (StreamReader salida = new StreamReader(file))
            {
            while (salida.Peek() > -1)
            {
                var linea = salida.ReadLine();
                var datos = linea.Split('\t');
                for (int i = 0; i < 5; i++)
                    dat[i] = Convert.ToDecimal(datos[i]);
                add((int)dat[0], (int)dat[1], dat[2], dat[3], dat[4]);
                iNodo = Math.Max(iNodo, (int)dat[1]);
            }
            }
            int ret = inicia();
            // The result is the larger code of inicia and calcula, and the solution is written to
            // ook.sol even when either one failed.
            ret = Math.Max(ret, calcula());
            escribe("ook.sol");
            return ret;
        }
        /// <summary>
        /// Solves the network built by inicia. It scans arcs from sw for one out of kilter, then
        /// labels nodes from that arc's head (for an increase) or its tail (for a decrease) until
        /// its other end is reached, and moves the largest amount the resulting cycle allows. When
        /// labeling stalls, it raises pi on every unlabeled node and retries the same arc with the
        /// labels kept. Returns 0 once a scan from sw passes the last arc, or 2 when no potential
        /// change is possible.
        /// </summary>
        public int calcula()
        {
            int incremento = 0;
            int kar1 = 0;
            int sw = 1;
            for (int i = 0; i <= nNods; i++)
                pi[i] = 0;

            // Aquí ya no consideramos nudos aislados -> el primero será un nudo en la red
            int nacta = ninAr[1], nbcta = nfiAr[1];
            na[nacta] = 0;
            nb[nbcta] = 0;

            bool resuelto = false;
            int idxArco = 0;
            do
            {
                // encontrar un arco que satisfaga una de la condiciones
                idxArco = sw;
                // sw is the last arc found out of kilter, so each scan resumes there instead of at
                // arc 1.
                while (!(idxArco > nArcs))
                {
                    int n1 = ninAr[idxArco], nf = nfiAr[idxArco];
                    // Reduced cost under the current potentials. An arc is in kilter when its flow
                    // lies within its bounds and sits at the lower bound if this is positive, or
                    // at the upper bound if this is negative.
                    long costo_reduc = cost[idxArco] + pi[n1] - pi[nf];
                    bool todo_bien = true;
                    // Flow below the lower bound, or a negative reduced cost with room left, calls
                    // for more flow: labeling starts at the head and must reach the tail.
                    if (kArc[idxArco] < kInf[idxArco] ||
                        (costo_reduc < 0 && kArc[idxArco] < kSup[idxArco]))
                    {
                        // Incrementar el flujo a través del arco
                        incremento = 1;
                        nbcta = nf;
                        nacta = n1;
                        todo_bien = false;
                    }
                    // Flow above the upper bound, or a positive reduced cost with flow above the
                    // lower bound, calls for less flow, so the roles of the two ends swap.
                    if (kArc[idxArco] > kSup[idxArco]
                        || (costo_reduc > 0 && kArc[idxArco] > kInf[idxArco]))
                    {
                        //disminuir el flujo a través del arco
                        incremento = -1;
                        nbcta = n1;
                        nacta = nf;
                        todo_bien = false;
                    }
                    if (!todo_bien)    // Encontramos un arco
                    {
                        // A new arc, or the same arc whose start label was cleared after a flow
                        // change, starts from blank labels; the same arc after a potential change
                        // keeps its labels.
                        if (idxArco - sw != 0 || na[nbcta] == 0)
                        {
                            sw = idxArco;
                            for (int i = 1; i <= nNods; i++)
                            {
                                na[i] = 0;
                                nb[i] = 0;
                            }
                            // The start node's label points back through arc sw to the other end,
                            // carrying the sign of the change, which closes the cycle when flow is
                            // moved.
                            na[nbcta] = Math.Abs(nacta) * incremento;
                            nb[nbcta] = Math.Abs(sw) * incremento;
                        }
                        long costo = costo_reduc;
                        do
                        {
                            do
                            {
                                kar1 = 0;
                                // Passes over all arcs repeat until one pass adds no label (kar1
                                // stays 0) or the target node nacta gets labeled.
                                for (int jArco = 1; jArco <= nArcs; jArco++)
                                {
                                    resuelto = false;
                                    int ninarc = ninAr[jArco], nfiarc = nfiAr[jArco];
                                    // From a labeled tail, the head may be labeled if the arc's
                                    // flow can rise without spoiling its kilter: flow below the
                                    // lower bound, or below the upper bound with reduced cost zero
                                    // or less.
                                    if (na[ninarc] != 0)
                                    {
                                        if (na[nfiarc] != 0) continue;
                                        if (kArc[jArco] >= kInf[jArco])
                                        {
                                            if (kArc[jArco] >= kSup[jArco]) continue;
                                            if (cost[jArco] + pi[ninarc] - pi[nfiarc] > 0) continue;
                                        }
                                        na[nfiarc] = ninarc;
                                        nb[nfiarc] = jArco;
                                    }
                                    else
                                    {
                                        // From a labeled head, the tail may be labeled backwards
                                        // if the flow can fall: flow above the upper bound, or
                                        // above the lower bound with reduced cost zero or more.
                                        if (na[nfiarc] == 0) continue;
                                        if (kArc[jArco] <= kSup[jArco])
                                        {
                                            if (kArc[jArco] <= kInf[jArco]) continue;
                                            if (cost[jArco] + pi[ninarc] - pi[nfiarc] < 0) continue;
                                        }
                                        na[ninarc] = -nfiarc;
                                        nb[ninarc] = -jArco;
                                    }
                                    kar1 = 1;
                                    // Once nacta is labeled, the labels form a cycle from nbcta
                                    // back to itself through arc sw. The first walk finds epsilon,
                                    // the smallest change any arc on the cycle allows; the second
                                    // walk adds epsilon to forward arcs and subtracts it from
                                    // backward ones.
                                    if (na[nacta] != 0)
                                    {
                                        long epsilon = 9223372036854775806;
                                        int aux = nbcta;
                                        do
                                        {
                                            int idxArcnb = Math.Abs(na[aux]);
                                            jArco = Math.Abs(nb[aux]);
                                            // In both directions this equals the arc's reduced
                                            // cost, cost + pi[tail] - pi[head].
                                            costo = cost[jArco] - (pi[aux] - pi[idxArcnb]) * Math.Sign(nb[aux]);
                                            // A forward arc may rise to its lower bound when its
                                            // reduced cost is positive, and to its upper bound
                                            // otherwise. A backward arc may fall to its upper
                                            // bound when the reduced cost is negative, and to its
                                            // lower bound otherwise. Example: flow 2, bounds 5 and
                                            // 9 and a positive reduced cost allow a rise of at
                                            // most 3.
                                            if (nb[aux] >= 0)
                                            {
                                                if (costo > 0)
                                                    epsilon = Math.Min(epsilon, kInf[jArco] - kArc[jArco]);
                                                else
                                                    epsilon = Math.Min(epsilon, kSup[jArco] - kArc[jArco]);
                                            }
                                            else
                                            {
                                                if (costo < 0)
                                                    epsilon = Math.Min(epsilon, kArc[jArco] - kSup[jArco]);
                                                else
                                                    epsilon = Math.Min(epsilon, kArc[jArco] - kInf[jArco]);
                                            }
                                            aux = idxArcnb;
                                        } while (aux != nbcta && epsilon > 0);
                                        // A zero epsilon, which also ends the first walk early,
                                        // moves no flow and only prints a console message.
                                        if (epsilon != 0)
                                        {
                                            do
                                            {
                                                int idxArcnb = Math.Abs(na[aux]);
                                                jArco = Math.Abs(nb[aux]);
                                                kArc[jArco] = kArc[jArco] + epsilon * Math.Sign(nb[aux]);
                                                aux = idxArcnb;
                                            } while (aux != nbcta);
                                        }
                                        else
                                            miConsola.Write(" ¡EPSI=0 en OOK! ");
                                        // Clearing the start label makes the next visit to arc sw
                                        // relabel from scratch.
                                        na[nbcta] = 0;
                                        resuelto = true;
                                        break; // una solución dentro del arco
                                    }
                                }
                            } while (kar1 != 0 && !resuelto);
                            // After a flow change, the scan restarts at arc sw, which is tested
                            // again.
                            if (resuelto)
                            {
                                break;
                            }

                            // Labeling stalled without reaching nacta. altura_delta becomes the
                            // smallest absolute reduced cost among arcs that join a labeled and an
                            // unlabeled node and could still change in the needed direction. Every
                            // unlabeled node's potential then rises by that amount, which can let
                            // new arcs be labeled.
                            long altura_delta = 9223372036854775806;
                            bool zDelta = false;
                            for (int jArco = 1; jArco <= nArcs; ++jArco)
                            {
                                if ((na[ninAr[jArco]] == 0 && na[nfiAr[jArco]] == 0)
                                    || (na[ninAr[jArco]] != 0 && na[nfiAr[jArco]] != 0))
                                    continue; //salta
                                if ((na[nfiAr[jArco]] == 0 && kArc[jArco] < kSup[jArco])
                                    || (na[nfiAr[jArco]] != 0 && kArc[jArco] > kInf[jArco]))
                                {
                                    costo_reduc = cost[jArco] + pi[ninAr[jArco]] - pi[nfiAr[jArco]];
                                    altura_delta = Math.Min(altura_delta, Math.Abs(costo_reduc));
                                    zDelta = true;
                                }
                            }
                            // With no such arc, arc sw sitting exactly at one of its bounds still
                            // allows a step of |costo|, the last reduced cost computed.
                            if (!zDelta && (kArc[sw] == kSup[sw] || kArc[sw] == kInf[sw]))
                            {
                                altura_delta = Math.Abs(costo);
                                zDelta = true;
                            }
                            // Neither case gives a step, so solving stops with code 2.
                            if (!zDelta) return 2;
                            for (int i = 1; i <= nNods; i++)
                            {
                                if (na[i] == 0)
                                    pi[i] += altura_delta;
                            }
                        } while (false);
                        // Leaves the arc scan; the outer loop restarts it at sw, keeping the
                        // labels after a potential change.
                        break; // cont - arco
                    }
                    idxArco++;
                }
            } while (!(idxArco > nArcs));
            // Reached only when a scan from sw finds every remaining arc in kilter.
            return 0;
        }
        /// <summary>
        /// Añade un arco entre dos nudos
        /// </summary>
        /// <param name="ini">Nudo de entrada</param>
        /// <param name="fin">Nudo de salida</param>
        /// <param name="min">Caudal mínimo</param>
        /// <param name="mx">Caudal máximo</param>
        /// <param name="k">Coste hidráulico</param>
        public int add(int ini, int fin, decimal min, decimal mx, decimal k)
        {
            // Bounds and cost are stored unscaled. iNodo grows to cover both ends, so the next new
            // node is numbered above any node passed in.
            Arco ar = new Arco(ini, fin, min, mx, k);
            arcos.Add(ar);
            iNodo = Math.Max(iNodo, ini);
            iNodo = Math.Max(iNodo, fin);
            // Returns the 0-based id of the new arc. Consecutive calls give consecutive ids, which
            // the element classes rely on when they address arcs as a first id plus an offset.
            return iArco++;
        }
        /// <summary>
        /// Añade un arco con un único nudo y se puede confundir con el nudo de entrada (por defecto) o con el de salida
        /// </summary>
        /// <param name="ini">Nudo de entrada o salida, ambos de momento</param>
        /// <param name="esnIni">Por defecto true, si el único nudo es de entrada</param>
        public int add(int ini, bool esnIni = true)
        {
            // With esnIni true, a new node is created and the arc runs from ini to it; otherwise
            // the arc runs from the highest existing node to ini. Calling add(a, true) then add(b,
            // false) therefore builds a two-arc path a → new node → b.
            if (esnIni)
                return add(ini, ++iNodo);
            else
                return add(iNodo, ini);
        }
        public int add(int ini, int fin)
        {
            return add(ini, fin, 0, 9223372036854775806M, 0);
        }
        /// <summary>
        /// Adds an arc from the current highest node to a new one, extending a chain.
        /// </summary>
        public int add()
        {
            return add(iNodo, true);
        }
        /// <summary>
        /// Splits arc iArco at a new node: the old arc now ends there, and a new unbounded
        /// zero-cost arc carries on to the old head. Returns the new arc's id.
        /// </summary>
        public int divide2(int iArco)
        {
            int nAdd, nNodo;
            nNodo = ++iNodo;
            nAdd = add(nNodo, arcos[iArco].NfiArc);
            arcos[iArco].NfiArc = iNodo;
            return nAdd;
        }
        /// <summary>
        /// Head node of arc _iArco; for an index of 0 or less it returns the highest node number
        /// instead.
        /// </summary>
        public int get_ifinNodo(int _iArco = 0)
        {
            if (_iArco > 0)
                return arcos[_iArco].NfiArc;
            return iNodo;
        }
        /// <summary>
        /// Tail node of arc _iArco; an index of 0 or less, or one not yet added, gives the highest
        /// node number instead.
        /// </summary>
        public int get_NodoOrigen(int _iArco)
        {
            if (_iArco > 0 && _iArco < iArco)
                return arcos[_iArco].NinArc;
            return iNodo;
        }
        private int get_iArco() { return iArco; }
        public int add_Nodo()
        {
            return ++iNodo;
        }
        public int ed_min(int aiArco, float lMin)
        {
            return ed_min(aiArco, (decimal)lMin);
        }
        /// <summary>
        /// Sets the lower bound in caller units and throws for a negative value; an unknown arc id
        /// returns 1. The change reaches the solver at the next Actualiza.
        /// </summary>
        public int ed_min(int aiArco, decimal lMin)
        {
            if (aiArco >= 0 && aiArco < iArco)
            {
                if (lMin < 0) throw new Exception(Comm.msg(54));
                arcos[aiArco].KInfArc = lMin;
                return 0;
            }
            else
                return 1;
        }
        public int ed_max(int aiArco, float lMax)
        {
            return ed_max(aiArco, (decimal)lMax);
        }
        /// <summary>
        /// Sets the upper bound and throws for a negative value or one above decimal.MaxValue - 1;
        /// an unknown id returns 1. A bound below the lower one is only caught by Actualiza.
        /// </summary>
        public int ed_max(int aiArco, decimal lMax)
        {
            if(aiArco >= 0 && aiArco < iArco)
            {
                if (lMax < 0)
                    throw new Exception(Comm.msg(59));
                if (lMax > decimal.MaxValue - 1)
                    throw new Exception(Comm.msg(65));
                arcos[aiArco].KSupArc = lMax;
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Costs arrive as float and are later truncated to whole numbers by Actualiza.
        /// </summary>
        public int ed_cost(int aiArco, float c)
        {
            if(aiArco>=0 && aiArco < iArco)
            {
                arcos[aiArco].CostF = (decimal)c;
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Takes a 0-based arc id and scales the integer flow back: with nDec = 2, a flow of 123
        /// reads as 1.23.
        /// </summary>
        public decimal get_flujo(int aiArco)
        {
            decimal d = kArc[aiArco + 1];
            return factI2F * d;
        }
        /// <summary>
        /// Overwrites the flow directly, scaling it and truncating toward zero; calcula starts from
        /// whatever flows are present.
        /// </summary>
        public void ed_flujo(int aiArco, float q)
        {
            kArc[aiArco + 1] = (long)((decimal)q * factF2I);
        }
        /// <summary>
        /// Adds the first n listed flows as integers and scales the total once at the end.
        /// </summary>
        public decimal get_flujoSuma(int[] aiArcos, int n)
        {
            long la = 0;
            decimal d;
            for(int i=0;i<n;i++)
            {
                la = la + kArc[aiArcos[i] + 1];
            }
            d = la;
            return factI2F * d;
        }
        /// <summary>
        /// Reads the scaled upper bound from the last Actualiza, so edits made since then do not
        /// show.
        /// </summary>
        public decimal get_max(int aiArco)
        {
            return (decimal)kSup[aiArco + 1] * factI2F;
        }
        /// <summary>
        /// Returns, in insertion order, the 0-based ids of all arcs ending at nudoEntrada, and
        /// throws when there are none. It reads the arc list, so arcs added after inicia are
        /// included.
        /// </summary>
        public int[] get_arcosA_nudo(int nudoEntrada)
        {
            List<int> arn = new List<int>();
            int n=0;
            foreach(var a in arcos)
            {
                if (a.NfiArc == nudoEntrada)
                    arn.Add(n);
                n++;
            }
            int i=arn.Count;
            if (i < 1)
                throw new Exception("Error Nudo en la red de flujo sin arco de entrada "+nudoEntrada.ToString());
            int[] arcA = new int[i];
            n = 0;
            while (n<i)
            {
                arcA[n] = arn[n];
                ++n;
            }
            return arcA;
        }
    }
}
