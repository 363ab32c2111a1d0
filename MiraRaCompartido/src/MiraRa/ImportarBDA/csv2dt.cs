/*
 * Loads delimited text files into DataTables with every cell kept as a string, and writes
 * DataTables back out as delimited text. Both readers decide the column count from a header line,
 * skip the header lines plus an offset, then add one row per non-empty line. A line with more
 * fields than columns throws when it is added. The writer emits a header row only when it starts a
 * new file, and formats doubles and dates by the value's type.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MiraRa.ImportarBDA
{
        public static class csv2dt
        {
            public static DataTable FileToTable(this string path, int heading, int offset, int limit, params char[] delimiter)
            {
                var table = new DataTable();
                var firstLine = File.ReadLines(path).FirstOrDefault();
                if (firstLine != null)
                {
                    var headers = firstLine.Split(delimiter);

                    var index0 = heading == 0 ? 0 : 1;
                    var index1 = 1;
                    var nInstr = 0;

                    if (heading > 1)
                    {
                        index0 = heading;
                        var nl = 0;
                        foreach (var s in File.ReadLines(path))
                        {
                            nl += 1;
                            if (nl == 4)
                            {
                                nInstr = int.Parse(s) + 2;
                            }

                            if (nl == 5)
                            {
                                headers = s.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                                break;
                            }
                        }
                    }
                    foreach (var header in headers)
                    {
                        if (heading == 1)
                            table.Columns.Add(header);
                        else
                        {
                            table.Columns.Add("Field" + index1);
                            index1 += 1;
                        }
                    }

                    var i = 0;
                    // Skip counts the header lines plus offset, so with heading 1 and offset 2 the
                    // data begins at the fourth line. Empty fields are removed when splitting, so
                    // a;;b yields two values placed in the first two columns.
                    foreach (var s in File.ReadLines(path).Skip(index0 + offset))
                    {
                        if (!string.IsNullOrEmpty(s))
                            table.Rows.Add(s.Split(delimiter, StringSplitOptions.RemoveEmptyEntries));
                        // The counter rises for every line read, empty ones included, and a limit
                        // of 0 or less reads to the end.
                        if (limit > 0)
                            if (++i >= limit) break;
                    }


                    return table;
                }
                return null;

            }

            /// <summary>
            /// The bool overload keeps empty fields when splitting, so values stay in their column
            /// positions; a tab is the default delimiter.
            /// </summary>
            public static DataTable FileToTable(this string path, bool heading = true, char delimiter = '\t',
                                                                    int offset = 0, int limit = 100000)
            {
                var table = new DataTable();
                var firstLine = File.ReadLines(path).FirstOrDefault();
                if (firstLine != null)
                {
                    var headers = firstLine.Split(delimiter);

                    var index0 = 1;
                    var index1 = 1;

                    foreach (var header in headers)
                    {
                        if (heading)
                        {
                            table.Columns.Add(header);
                        }
                        else
                        {
                            table.Columns.Add("Field" + index1);
                            index1 += 1;
                            // Without a header the first line is data, so nothing is skipped
                            // before the offset.
                            index0 = 0;
                        }
                    }

                    // Take counts lines, not rows, so empty lines inside the range still count
                    // toward the limit of 100000.
                    foreach (var s in File.ReadLines(path).Skip(index0 + offset).Take(limit))
                    {
                        if (!string.IsNullOrEmpty(s))
                            table.Rows.Add(s.Split(delimiter, StringSplitOptions.None));
                    }
                    return table;
                }
                return null;

            }

            public static void TableToFile(this DataTable table, string path, char delimiter = ';', bool append = false)
            {
                var delStr = delimiter.ToString();
                var data = new StringBuilder();
                // The header is written unless appending to an existing file, so appended rows do
                // not repeat the column names.
                if (!File.Exists(path) || !append)
                    data.AppendLine(string.Join(delStr, table.Columns.Cast<DataColumn>().Select(arg => arg.ColumnName)));
                foreach (var row in table.Rows)
                    if (row is DataRow)
                    {
                        foreach (var item in (row as DataRow)!.ItemArray)
                        {
                            Type tipo = item.GetType();
                            switch (tipo.Name)
                            {
                                case "Double":
                                    // Doubles get three decimals with a dot, so 2.5 becomes 2.500
                                    // and 1.23456 becomes 1.235.
                                    data.Append(((double)item).ToString("0.000", CultureInfo.InvariantCulture));
                                    break;

                                case "DateTime":
                                    // Dates use the Spanish short date pattern, with the day
                                    // before the month. A DBNull cell falls to the default branch
                                    // and writes an empty string.
                                    data.Append(((DateTime)item).ToString("d", CultureInfo.GetCultureInfo("es-ES")));
                                    break;
                                default:
                                    data.Append(item.ToString());
                                    break;
                            }
                            data.Append(delStr);
                        }
                        // Drops the delimiter appended after the last cell of the row.
                        data.Remove(data.Length - 1, 1);
                        data.AppendLine();
                    }

                // The writer appends or overwrites according to the same flag that decided the
                // header.
                using (StreamWriter outfile = new StreamWriter(path, append))
                {
                    outfile.Write(data.ToString());
                }
            }
        }
    
}
