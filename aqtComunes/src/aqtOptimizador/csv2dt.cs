/*
 * Extension methods that load a delimited text file into a DataTable with all values as text, and
 * append a table back as tab-separated lines. Each reader enumerates the file lazily more than
 * once, first for the column layout and then for the data rows.
 */
using System.Data;
using System.Text;

namespace aqtOptimizador
{
  public static class csv2dt
  {
    /// <summary>
    /// heading 1 names columns from the first line. Above 1, columns are named Field1..FieldN,
    /// counted from the fifth line, and heading lines are skipped; the fourth line must then parse
    /// as an integer. Empty entries are removed, so repeated delimiters collapse. limit &gt; 0 caps
    /// the lines read, blank lines included.
    /// </summary>
    public static DataTable FileToTable(this string path, int heading, int offset, int limit, params char[] delimiter)
    {
      DataTable dt = new DataTable();
      string primeraLinea = File.ReadLines(path).FirstOrDefault();
      string[] columnas = primeraLinea.Split(delimiter);
      int saltar = heading == 0 ? 0 : 1;
      int nCampo = 1;
      int nDatos = 0;
      int cuenta;
      if (heading > 1)
      {
        saltar = heading;
        int nLinea = 0;
        foreach (string linea in File.ReadLines(path))
        {
          nLinea++;
          if (nLinea == 4) nDatos = int.Parse(linea) + 2;
          if (nLinea == 5)
          {
            columnas = linea.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            break;
          }
        }
      }
      foreach (string col in columnas)
      {
        if (heading == 1) dt.Columns.Add(col);
        else
        {
          dt.Columns.Add("Field" + nCampo.ToString());
          nCampo++;
        }
      }
      cuenta = 0;
      foreach (string linea in File.ReadLines(path).Skip(saltar + offset))
      {
        if (!string.IsNullOrEmpty(linea))
        {
          dt.Rows.Add(linea.Split(delimiter, StringSplitOptions.RemoveEmptyEntries));
        }
        if (limit > 0 && ++cuenta >= limit) break;
      }
      return dt;
    }

    /// <summary>
    /// Empty fields are kept. When heading is false, columns are named Field1..FieldN and the first
    /// line is read as data. An empty file makes primeraLinea null and Split throws, and a row with
    /// more fields than columns makes Rows.Add throw.
    /// </summary>
    public static DataTable FileToTable(this string path, bool heading = true, char delimiter = '\t', int offset = 0, int limit = 100000)
    {
      DataTable dt = new DataTable();
      string primeraLinea = File.ReadLines(path).FirstOrDefault();
      string[] columnas = primeraLinea.Split(delimiter, StringSplitOptions.None);
      int saltar = 1;
      int nCampo = 1;
      foreach (string col in columnas)
      {
        if (heading)
        {
          dt.Columns.Add(col);
        }
        else
        {
          dt.Columns.Add("Field" + nCampo.ToString());
          nCampo++;
          saltar = 0;
        }
      }
      foreach (string linea in File.ReadLines(path).Skip(saltar + offset).Take(limit))
      {
        if (!string.IsNullOrEmpty(linea))
        {
          dt.Rows.Add(linea.Split(delimiter, StringSplitOptions.None));
        }
      }
      return dt;
    }

    /// <summary>
    /// The header is written only when creating or overwriting the file. Values use ToString, so
    /// DBNull becomes an empty field, and all text is built in memory and then written in one call.
    /// </summary>
    public static void TableToFile(this DataTable table, string path, bool append = true)
    {
      StringBuilder sb = new StringBuilder();
      if (!File.Exists(path) || !append)
        sb.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
      using (StreamWriter fichero = new StreamWriter(path, append))
      {
        foreach (DataRow fila in table.Rows)
          sb.AppendLine(string.Join("\t", fila.ItemArray.Select(v => v.ToString())));
        fichero.Write(sb.ToString());
      }
    }
  }
}
