/*
 * Reads and writes a tagged text format in which each value follows a marker "<name>", the name
 * being looked up from an integer code through Comm.Etic. aqtLeeDatos loads a whole file into
 * memory, and ir_a finds the first occurrence of a tag. get_contenido cuts the text from there up
 * to the next "<", and the leeVector overloads consume that content in sequence through
 * PosicionEtiqueta. aqtEscritura opens an output file with retries and writes values, tags and
 * fixed-width fields, flushing after every write.
 */
using aqtComunes;
using System.Threading;
using EcoAlgorit = aqtComunes.ecoProceso;
namespace aqtOptimizador
{
  public class aqtLeeDatos
  {
    /// <summary>
    /// True only after inicia found and loaded the file; ir_a returns -1 while it is false.
    /// </summary>
    public bool fOK;
    string TodoArchivo, ContenidoEtiqueta;
    Etiquetas E = new Etiquetas();
    int posicion, PosicionEtiqueta;
    char[] sepLin = new char[] { ' ', '\r', '\n', '\t', ',', ';' };
    /// <summary>
    /// Values given to vector elements whose text is an empty quoted string.
    /// </summary>
    int leeVectorPorDefectoI = -1; float leeVectorPorDefectoF = -1;

        public aqtLeeDatos()
    {
      fOK = false; E = new Etiquetas(); ContenidoEtiqueta = "";
    }
    public aqtLeeDatos(string archivoS, bool eco=false): this() 
    {
      inicia(archivoS);
    }
    /// <summary>
    /// Returns false on success and true when the file does not exist, the opposite of fOK.
    /// </summary>
    public bool inicia(string archivo)
    {
      if (File.Exists(archivo))
      {
        TodoArchivo = File.ReadAllText(archivo);
        fOK = true;
        return false;  // no falla
      }
      else
      {
        fOK = false;
        return true;   //  falla
      }
    }
    /// <summary>
    /// Parses with the current culture's rules; a missing tag yields an empty string, on which
    /// Parse throws.
    /// </summary>
    public DateTime lee1Fecha(int aCod)
    {
      string s = lee1dato(aCod); // f_iniSim = dd_MM_yyyy
        DateTime ds = DateTime.Parse(s);
        return ds;
    }
    /// <summary>
    /// Reads through the float overload and rounds with Convert.ToInt32, so a missing or unparsable
    /// tag sets D to -1.
    /// </summary>
    public int lee1dato(ref int D, int aCod)
    {
      float F=D;
      D=Convert.ToInt32(lee1dato(ref F, aCod));
      return D;
    }
    /// <summary>
    /// Takes only the first token of the tag content: content "12.5 3 4" gives 12.5. A missing tag
    /// returns -1 and leaves D unchanged, while an unparsable token sets D to -1.
    /// </summary>
    public float lee1dato(ref float D, int aCod)
    {
      string s = get_contenido(aCod);
      if (s.Length < 1) return -1;
      string[] sp = s.Split(sepLin, StringSplitOptions.RemoveEmptyEntries);
      try
      {
        D = float.Parse(sp[0]);
      }
      catch
      {
        D = -1;
      };
      return D;
    }
    /// <summary>
    /// Splits before removing quotes, so a quoted text containing a space is cut at that space.
    /// </summary>
    public string lee1dato(int aCod)
    {
      string s = get_contenido(aCod);  // f_iniSim = dd_MM_yyyy
      if (s.Length < 1) return "";
      string[] sp = s.Split(sepLin, StringSplitOptions.RemoveEmptyEntries);
      sp[0]= sp[0].Trim('"'); 
      return sp[0];
    }
    public int leeVector(ref int[] D, int dim, int aCod)
    {
      if (ir_a(aCod) != 0) return -1;
      int n= leeVector(ref D, dim);
      return n;
    }
    public int leeVector(ref string[] D, int dim, int aCod)
    {
      if (ir_a(aCod) != 0) return -1;
      int n = leeVector(ref D, dim);
      return n;
    }
    /// <summary>
    /// D must already hold at least dim elements. An empty quoted token becomes
    /// leeVectorPorDefectoI, and any other token must parse as an int or int.Parse throws.
    /// </summary>
    public int leeVector(ref int[] D, int dim)
    { string[] Ds = null;
        int Err = leeVector(ref Ds, dim);
        if (Err != 0) return Err;
        for (int i = 0; i < dim; i++)
        { Ds[i] = Ds[i].Trim('"');
          if ((Ds[i]=="")) D[i] = leeVectorPorDefectoI; else D[i] =int.Parse(Ds[i]);
        }
        return 0;
    }
    /// <summary>
    /// Any failure is rethrown with the tag name appended, so the faulty entry can be located.
    /// </summary>
    public int leeVector(ref float[] D, int dim, int aCod)
    {
      try
      {
        if (ir_a(aCod) != 0) return -1;
        return leeVector(ref D, dim);
      }
      catch(Exception e)
      {
        throw new Exception(e.ToString() + "- Cod: " + E.Etic(aCod));
      }
    }


    public int leeVector(ref float[] D, int dim)
    { try
        {
            string[] Ds = null;
            int Err = leeVector(ref Ds, dim);
            if (Err != 0) return Err;
            for (int i = 0; i < dim; i++)
            {
                Ds[i] = Ds[i].Trim('"');
                if ((Ds[i] == "")) D[i] = leeVectorPorDefectoF; else D[i] = float.Parse(Ds[i]);
            }
        }
        catch (Exception e)
        {
            throw new Exception(e.ToString()+"- INT");
        }
        return 0;
    }
    /// <summary>
    /// Continues from PosicionEtiqueta, so consecutive calls on one tag read successive groups.
    /// Text containing a double quote is split on quotes and the odd pieces are taken, so "a" "b"
    /// yields a and b. Other text is split on the separators. Fewer than dim pieces throws message
    /// 124.
    /// </summary>
    public int leeVector(ref string[] D, int dim)
    {
      if (ContenidoEtiqueta.Length < 1) return -1;
      if (ContenidoEtiqueta.Length < PosicionEtiqueta)  return -1;
      string s=ContenidoEtiqueta.Substring(PosicionEtiqueta);
      int nsDs = s.Length;
      s = s.TrimStart(sepLin);
      // Moves past the skipped leading separators so the position points at the first value.
      PosicionEtiqueta+=nsDs-s.Length;
      string[] sp = new string[dim];
      if (s.IndexOf('"') >= 0)
      {
        char[] comillas = new char[] { '"' };
        string[] partes = s.Split(comillas);
        for (int ip=0; ip<dim; ip++) sp[ip] = partes[2*ip+1];
      }
      else
      {
        sp= s.Split(sepLin, StringSplitOptions.RemoveEmptyEntries);
      }

      D = new string[dim];

      if (sp.Length < dim) throw new Exception(
          aqtComunes.Comm.msg(124));
      int p = 0;
      for (int i = 0; i < dim; i++)
      { if (s.IndexOf('"') >= 0) p = s.IndexOf('"', s.IndexOf('"', p) + 1) + 1;
        else p = s.IndexOf(sp[i], p, StringComparison.Ordinal) + sp[i].Length + 1;
        D[i] = sp[i].Trim(sepLin);
      }
      PosicionEtiqueta += p;
      return 0;
    }
    /// <summary>
    /// Searches from the start of the file, so only the first occurrence of a tag is found. Returns
    /// -1 when no file is loaded or the tag is absent, leaving the previous content in place.
    /// </summary>
    public int ir_a(int aCod)
    {
      if (!fOK) return -1;
      string S = E.Etic(aCod);
      S = "<"+ S + ">";
      int pos = TodoArchivo.IndexOf(S);  // busca la etiqueta de la cuenta
      if (pos < 0) return -1;
      posicion = pos + S.Length;
      get_contenido();
      return 0;
    }
    /// <summary>
    /// Afterwards get_contenido yields empty content, because it requires posicion greater than
    /// zero.
    /// </summary>
    public void ir_a0()
    {
      posicion = 0; ContenidoEtiqueta = "";
    }
    public string get_contenido(int aCod)
    {

      int err = ir_a(aCod);
      if (err != 0) return "";
      else return ContenidoEtiqueta;
    }
    /// <summary>
    /// Content runs from just after the tag to the next "&lt;", either a closing tag or the next
    /// tag, or to the end of the file. It is trimmed of separators, and PosicionEtiqueta is reset
    /// so vector reads start at the beginning.
    /// </summary>
    string get_contenido() // devuelve la entrada de la cuenta aCod
    // una vez que se ha posicionado el puntero
    {
      string S = "";
      if (posicion > 0)  // debe haberse definido, y ser un numero valido
      {
        int im = TodoArchivo.IndexOf("<", posicion);
        // es el comienzo de la siguiente etiqueta
        if (im < posicion) im = TodoArchivo.Length;
        int l = im - posicion;
        S = TodoArchivo.Substring(posicion, l);
        S = S.Trim(sepLin);
      }
      ContenidoEtiqueta = S;
      PosicionEtiqueta = 0;
      return S;
    }
  }

  public class aqtEscritura
  {
    public bool OK { get { return fOK; } }
    bool fOK;
    StreamWriter F;
    Etiquetas E;
    string formatoDecimales;
    /// <summary>
    /// Builds a format with n optional decimals: n = 2 gives "0.##", so 3.456 prints as 3.46 and 3
    /// prints as 3.
    /// </summary>
    public string defineNumeroDecimales(int n)
    {
      string f = "0.";
      for (int i = 0; i < n; i++) f += "#";
      return f;
    }

    public aqtEscritura()
    {
      fOK = false; E = new Etiquetas(); formatoDecimales= defineNumeroDecimales(Comm.NumDecimalesEscritura);
    }
    public aqtEscritura(string archivoS, int app = 0) : this()
    {
      inicia(archivoS, app);
    }
    /// <summary>
    /// Does nothing while a file is already open. It creates or truncates the file unless app &gt;
    /// 0, in which case it appends. After a failure it waits 500 ms and retries, making up to
    /// nIntentos + 1 attempts before throwing message 67 with the file name.
    /// </summary>
    public int inicia(string archivo, int app = 0)
    {
      if (!fOK)
      {
        FileMode fm = FileMode.Create;  // borra si existe
        if (app > 0) fm = FileMode.Append;  // para cuando el optimizador escribe en el log
        int cuenta = 0;
        int nIntentos = Comm.OpcionIntentosAperturaArchivos;
        do
        {
          try
          {
            F = new StreamWriter(System.IO.File.Open(archivo, fm), System.Text.Encoding.UTF8);
            fOK = true;
            return 0;

          }
          catch
          {
            fOK = false;
            Thread.Sleep(500);
          }

        } while ((!fOK) && (cuenta++ < nIntentos));
        if (!fOK)
        {
          throw new Exception(
              Comm.msg(67) //  "Archivo de resultados "
              + ": " + archivo );
        }

      }
      return 0;
    }

    public void Write(decimal n, byte sep=0)
    {
      string s = n.ToString(formatoDecimales);
      escribe(s, sep);
    }

    /// <summary>
    /// With nDec &lt; 0 the pattern is nCar '#' characters, so zero prints as an empty field. With
    /// nCar 8, nDec 2 and nSpc 1 the pattern is "####0.00 ", so 3.14159 prints "3.14 " left-padded
    /// to 9 characters. nCar below nDec + 2 makes the string constructor throw.
    /// </summary>
    public void Write_fmt(float n, int nCar, int nDec, int nSpc)
    {
      string fm = new string('#', nCar) + new string(' ', nSpc);
      if (nDec >= 0)
      {
        fm = new string('#', nCar - nDec - 2) + "0." + new string('0', nDec)
            + new string(' ', nSpc);
      }
      string s = n.ToString(fm);
      if (s.Length < nCar + nSpc)
        s = new string(' ', nCar + nSpc - s.Length) + s;
      escribe(s,0);
    }
    /// <summary>
    /// Right-aligns within nCar characters and then adds nSpc spaces; longer numbers are not
    /// truncated.
    /// </summary>
    public void Write_fmt(int n, int nCar, int nSpc)
    {
      string s = n.ToString();
      if (s.Length < nCar) s = new string(' ', nCar - s.Length) + s;
      s=s+ new string(' ', nSpc);
      escribe(s,0);
    }
    /// <summary>
    /// Truncates or right-pads to exactly nCar characters.
    /// </summary>
    public void Write_fmt(string s, int nCar)
    {
      string ss = s;
      if (s.Length > nCar) ss = ss.Substring(0, nCar);
      else 
      ss = ss + new string(' ', nCar - ss.Length);
      escribe(ss,0);
    }
    /// <summary>
    /// Non-empty text is written in double quotes followed by CRLF; empty text writes only CRLF.
    /// </summary>
    public void WriteLine(string s = "")
    {
      if (s == "") escribe("\r\n",0);
      else
      {
        s = "\"" + s + "\"";
        escribe(s);
      }
    }

    public void WriteLine_Et(int n, string texto="")
    {
      texto = msg(n) + texto;
      escribe(texto);
    }
    public void WriteLine_Et(int n, float valor)
    {
      string s = msg(n) + Convert.ToString(valor);
      escribe(s);
    }
    public int ecoEtiqueta(int aCod, bool AbreoCierra = true) // se escribe la etiqueta aCod 
                                                             // en la posicion en la que se encuentra el puntero
    {
      string atx = E.Etic(aCod);
      if (AbreoCierra) atx = "<" + atx + ">";
      else atx = "</" + atx + ">";
      escribe(atx);
      return 0;
    }
    /// <summary>
    /// Writes the opening tag, value and closing tag on three lines. aqtLeeDatos reads this back
    /// because get_contenido stops at the "&lt;" of the closing tag.
    /// </summary>
    public int ecoEtiquetaValor(int valor, int aCod)
    {
      ecoEtiqueta(aCod, true);    // abre etiqueta   nivelesEmbalse->turbinado
      escribe(Convert.ToString(valor));
      ecoEtiqueta(aCod, false);   // cierra etiqueta
      return 0;
    }
    public int ecoEtiquetaValor(string valor, int aCod)
    {
      ecoEtiqueta(aCod, true);    // abre etiqueta   nivelesEmbalse->turbinado
      escribe(valor);
      ecoEtiqueta(aCod, false);   // cierra etiqueta
      return 0;
    }



    /// <summary>
    /// If Close throws, fOK is set back to true.
    /// </summary>
    public void cierra()
    {
      try
      { if (fOK) F.Close(); fOK = false; }
      catch { fOK = true;  }
    }
    public void Write_crlf()
    { F.Write("\r\n"); }
    /// <summary>
    /// sep selects the terminator: 0 none, 1 CRLF, 2 tab, 3 semicolon, and larger values append the
    /// character with that code, so 44 appends a comma. Text is dropped silently when no file is
    /// open.
    /// </summary>
    public void escribe(string atx, int sep=1)
    {
      if (sep == 0) atx = atx ?? "";
      if (sep==1) atx += "\r\n";
      if (sep ==2) atx += "\t";
      if (sep == 3) atx += ";";
      if (sep > 3) { atx += ((char)sep).ToString(); }
      if (fOK)
      {
        F.Write(atx);
        F.Flush();
      }
    }
    public void escribe(int a, int sep=2)
    {
      escribe(Convert.ToString(a), sep);
    }
    private string msg(int aErr)
    {
      string s = aqtComunes.Comm.msg(aErr);
      return s;
    }

  }
  /// <summary>
  /// Stateless mapping from tag codes to names through Comm.Etic.
  /// </summary>
  public struct Etiquetas
  {
    public string Etic(int aEt)
    {
        return aqtComunes.Comm.Etic(aEt);
    }
  }
}
