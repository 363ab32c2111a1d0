/*
 * Stores one scenario's settings in an Access file through OLE DB and Dapper, and upgrades that
 * file's schema. CompruebaVersion reads the version stored in the Modelos row with code 14 and
 * runs each later schema step in order, returning the first error text or an empty string.
 * DameXdEscenario and SaveXdEscenario read and write the XDEscenario row chosen by CodEscenario,
 * which must be set first. Saving builds insert or update text by reflection through ScriptInsert,
 * ScripUpdate and ToSQL. Each public method creates the connection on its first call and reuses it
 * afterwards.
 */
using Dapper;
using MiraRa.CSV;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;

namespace MiraRa.Compartido.Database
{
    public class XdDataBase
    {
        public XdDataBase(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Created by Open and shared by every query; it stays null until a public method has
        /// called Open.
        /// </summary>
        public OleDbConnection connection { get; set; }
        /// <summary>
        /// Set to true once the connection object exists and never reset, so Open runs only on the
        /// first call.
        /// </summary>
        private bool IsOpen { get; set; }
        public string FileName { get; }
        /// <summary>
        /// Key of the XDEscenario row that DameXdEscenario and SaveXdEscenario look up; set it
        /// before calling them.
        /// </summary>
        public int CodEscenario { get; set; }

        /// <summary>
        /// Builds the connection object without opening it, because Dapper opens a closed
        /// connection for each call and closes it again. If construction throws, it returns null
        /// and leaves IsOpen false; callers use the connection property, not the return value.
        /// </summary>
        private OleDbConnection? Open()
        {
            try
            {
                connection = new OleDbConnection(
                    @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source="
                    + FileName + ";Persist Security Info=True;");

                IsOpen = true;
                return connection;
            }
            catch (Exception)
            {
                IsOpen = false;
                return null;
            }
        }

        /// <summary>
        /// Builds an insert into the table named after the record's class, listing only properties
        /// whose value is not null, so a null property falls to the column's default. For an
        /// XDEscenario whose only non-null property is CodEscenario=3, the text is "insert into
        /// XDEscenario (CodEscenario)  values (3)".
        /// </summary>
        private string ScriptInsert(object registro)
        {
            // props is enumerated once for the names and once for the values, and the same filter
            // keeps both lists in the same order.
            var props = registro.GetType().GetProperties().Where(o => o.GetValue(registro) != null);
            var script =
                $"insert into {registro.GetType().Name} ({string.Join(",", props.Select(o => o.Name))}) " +
                $" values ({string.Join(",", props.Select(o => ToSQL(o, registro)))})";

            return script;
        }
        /// <summary>
        /// Builds an update on the class-name table. Properties marked with KeyAttribute form the
        /// where clause, joined by "and", and every other property goes into the set list, with
        /// null values written as null. A key CodEscenario=3 and one other property Escala=2 give
        /// "update XDEscenario set Escala=2  where CodEscenario=3".
        /// </summary>
        private string ScripUpdate(object registro)
        {
            var props = registro.GetType().GetProperties().Where(o=>Attribute.IsDefined(o, typeof(KeyAttribute)));
            var props2 = registro.GetType().GetProperties().Except(props);
            var script =
                $"update {registro.GetType().Name} set {string.Join(",", props2.Select(o =>o.Name+"="+ ToSQL(o, registro)))} "+
                $" where {string.Join(" and ", props.Select(o => o.Name + "=" + ToSQL(o, registro)))}";

            return script;
        }
        /// <summary>
        /// Turns one property value into SQL literal text, choosing the format by the property's
        /// type name. Strings get single quotes with each apostrophe doubled, so it's becomes
        /// 'it''s', and dates are wrapped in # as Access date literals.
        /// </summary>
        private string ToSQL(PropertyInfo info, object registro)
        {
            if (info.GetValue(registro) == null)
            {
                return "null";
            }
            else
            {
                Type tipo = info.PropertyType;
                // Property types must be non-generic or Nullable<T>, since GetUnderlyingType gives
                // null for any other generic type.
                if (tipo.IsGenericType)
                {
                    tipo = Nullable.GetUnderlyingType(tipo);
                }
                switch (tipo.Name)
                {
                    case "String":
                        return "'"+((string)info.GetValue(registro)).Replace("'", "''")+"'";
                    case "DateTime":
                        var fecha = (DateTime)info.GetValue(registro);
                        // Invariant "g" writes month/day/year and then hours:minutes, so seconds
                        // are not stored.
                        return "#" + fecha.ToString("g", DateTimeFormatInfo.InvariantInfo) +"#";
                    case "ECodModelo":
                        // Unboxing to int writes the enum's number rather than its name, which
                        // requires the enum's underlying type to be int.
                        int valor = (int)info.GetValue(registro);
                        return valor.ToString();
                    default:
                        break;
                }
                
                return info.GetValue(registro).ToString();
            }
        }

        /// <summary>
        /// Runs every schema step above the starting version in ascending order, because the local
        /// Version is never raised. A file at 0.15 skips to the 0.151 step and then runs all later
        /// steps. Each step writes its own number into Modelos last, so the stored version advances
        /// only after all of that step's statements succeed. The first failure returns "Versión:
        /// &lt;step&gt;" with the messages, and no later step runs.
        /// </summary>
        public string CompruebaVersion()
        {

            // Starts at 0, so a file without Modelos row 14 runs every step. If the stored value
            // is null, every decimal? comparison below is false and no step runs.
            decimal? Version = 0;
            if (!IsOpen) Open();
            var resul = connection.Query<Modelos>("SELECT * from Modelos where CodModelo=14").ToList();
            if (resul.Count == 0)
            {
                // Registers the model at version 0.00, and Version stays 0, so all steps follow.
                connection.Execute(
                    "INSERT INTO Modelos(CodModelo, NombreCorto, NombreLargo, Version) VALUES (14,'OptiDia', 'Programa para la optimización de modelos en escala libre',0.00)");
              
            }
            else
            {
                Version = (decimal?)resul.First()?.Version;
            }
            if (Version <0.1m)
            {
                try
                {
                    // The scenario table is keyed by scenario code, and the element tables by
                    // scenario and element.
                    connection.Execute ("create table XDEscenario(CodEscenario long, DatoMensual long, Escala long, Paso1 long, Agnio1 long, NumPOpt long, NumPSalto long, NumPasos long, constraint pk primary key(CodEscenario))");
                    connection.Execute("create table XDConduccion (CodEscenario long, CodElemento long, QMaxGest float, constraint pk primary key (CodEscenario,CodElemento))");
                    connection.Execute("create table XDEmbalse (CodEscenario long, CodElemento long, Capacidad float, constraint pk primary key (CodEscenario,CodElemento))");
                    connection.Execute("create table XDTomaEmbalse (CodEscenario long, CodElemento long,Cota0 float, coefA float, coefB float, constraint pk primary key (CodEscenario,CodElemento))");
                    connection.Execute("UPDATE Modelos SET Version=0.1 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.1 "+ ex.Message+" "+ex.InnerException?.Message;
                }
            }
            if (Version < 0.110m)
            {
                try
                {
                    connection.Execute("create table XDIsop (CodEscenario long,NGrupo long, ActivaControlIsop long, constraint pk primary key (CodEscenario,NGrupo ))");
                    connection.Execute("UPDATE Modelos SET Version=0.11 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.11 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.120m)
            {
                try
                {
                    connection.Execute("create table XDCostos (CodEscenario long,CodElemento long, IdCosto char(10), Valor long, constraint pk primary key (CodEscenario,CodElemento ))");
                    connection.Execute("UPDATE Modelos SET Version=0.12 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.12 " + ex.Message + " "+ ex.InnerException?.Message;
                }
            }
            if (Version < 0.13m)
            {
                try
                {
                    // TAuxIAVolCoef is never created here, so the file must already contain it.
                    connection.Execute("alter table TAuxIAVolCoef add column CodIndicador integer");
                    connection.Execute("UPDATE Modelos SET Version=0.13 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.13 " + ex.Message + " " + ex.InnerException?.Message;
                }

            }
            if (Version < 0.14m)
            {
                try
                {
                    connection.Execute("alter table XDEscenario add CodTiempo integer");
                    connection.Execute("alter table XDEscenario drop column DatoMensual");
                    connection.Execute("create table XDDatosFecha (CodEscenario long,CodElemento long, TipoDato long, Fecha datetime, Valor double, constraint pk primary key (CodEscenario,CodElemento,TipoDato,Fecha))");
                    connection.Execute("UPDATE Modelos SET Version=0.14 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.14 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.15m)
            {
                try
                {
                    connection.Execute("alter table XDEscenario add Mes integer");
                    connection.Execute("UPDATE Modelos SET Version=0.15 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.15 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.151m)
            {
                try
                {
                    connection.Execute("alter table XDEscenario  drop column Mes");
                    connection.Execute("alter table XDEscenario add FechaInicio datetime");
                    connection.Execute("UPDATE Modelos SET Version=0.151 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.151 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.20m)
            {
                try
                {
                    // Dropping XDDatosFecha discards its rows; nothing copies them into the new
                    // series tables.
                    connection.Execute("drop table XDDatosFecha");
                    connection.Execute("create table XDSeriesTiempo (CodEscenario long,CodElemento long, TipoDato long, Fecha datetime, Annio long, Paso long,Valor double)");
                    connection.Execute("create table XDSeriesMedio (CodEscenario long,CodElemento long, TipoDato long, Paso long,Valor double, constraint pk primary key (CodEscenario,CodElemento,TipoDato,Paso))");
                    connection.Execute("UPDATE Modelos SET Version=0.20 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.20 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.201m)
            {
                try
                {
                    connection.Execute("drop table XDSeriesTiempo");
                    // XDSeriesTiempo is recreated with an autoincrement Id as its key, because a
                    // row may be identified either by date or by year and step.
                    connection.Execute("create table XDSeriesTiempo (Id AUTOINCREMENT, CodEscenario long,CodElemento long, TipoDato long, Fecha datetime, Annio long, Paso long,Valor double, constraint pk primary key (Id))");
                    // Both unique indexes use WITH IGNORE NULL, so a row with nulls in an index's
                    // fields is left out of that index. A row must still be unique within each
                    // index that includes it.
                    connection.Execute("create unique index paso on XDSeriesTiempo (CodEscenario, CodElemento, TipoDato, Annio, Paso) WITH IGNORE NULL");
                    connection.Execute("create unique index fecha on XDSeriesTiempo (CodEscenario, CodElemento, TipoDato, Fecha) WITH IGNORE NULL");
                    connection.Execute("UPDATE Modelos SET Version=0.201 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.201 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.202m)
            {
                try
                {
                    connection.Execute("alter table XDEscenario add FechaFin datetime");
                    connection.Execute("alter table XDEscenario add PasoFin long");
                    connection.Execute("alter table XDEscenario add AgnioFin long");
                    connection.Execute("alter table XDEscenario  drop column NumPasos");
                    connection.Execute("UPDATE Modelos SET Version=0.202 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.202 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }
            if (Version < 0.211m)
            {
                try
                {
                    // Columns are renamed by adding the new ones, copying the values across and
                    // only then dropping the old ones; dropping first would lose the stored
                    // settings.
                    connection.Execute("alter table XDEscenario add column PasoIni long");
                    connection.Execute("alter table XDEscenario add column AnyoIni long");
                    connection.Execute("alter table XDEscenario add column AnyoFin long");
                    connection.Execute("alter table XDEscenario add column FechaIni datetime");

                    connection.Execute("update XDEscenario set PasoIni=Paso1");
                    connection.Execute("update XDEscenario set AnyoIni=Agnio1");
                    connection.Execute("update XDEscenario set FechaIni=FechaInicio");
                    connection.Execute("update XDEscenario set AnyoFin=AgnioFin");

                    connection.Execute("alter table XDEscenario drop column Paso1 long");
                    connection.Execute("alter table XDEscenario drop column Agnio1 long");
                    connection.Execute("alter table XDEscenario drop column FechaInicio long");
                    connection.Execute("alter table XDEscenario drop column AgnioFin datetime");


                    connection.Execute("UPDATE Modelos SET Version=0.211 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.211 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }

            if (Version < 0.22m)
            {
                try
                {
                    // DameXdEscenario writes CodModelo=1 into new rows, so it needs this step to
                    // have run.
                    connection.Execute("alter table XDEscenario add column CodModelo  integer");
                    connection.Execute("UPDATE Modelos SET Version=0.22 WHERE CodModelo=14");
                }
                catch (Exception ex)
                {
                    return "Versión: 0.22 " + ex.Message + " " + ex.InnerException?.Message;
                }
            }


            return String.Empty;
        }

        /// <summary>
        /// Checks for an existing row by this object's CodEscenario, but the written values, keys
        /// included, come from xDEscenario, so the two should match. The update targets rows by the
        /// properties marked with KeyAttribute. The affected-row counts are discarded.
        /// </summary>
        public void SaveXdEscenario(XDEscenario xDEscenario)
        {
            if (!IsOpen) Open();
            var escenario = connection.Query<XDEscenario>($"SELECT * from XDEscenario where CodEscenario={CodEscenario}").FirstOrDefault();
            if (escenario == null)
            {
                var insert = connection.Execute(ScriptInsert(xDEscenario));
            }
            else
            {
                var insert = connection.Execute(ScripUpdate(xDEscenario));
            }

        }

        /// <summary>
        /// If no row exists for CodEscenario, inserts one with only CodEscenario and CodModelo=1,
        /// then reads it back. The result therefore shows what the database stored, including any
        /// column defaults.
        /// </summary>
        public XDEscenario? DameXdEscenario()
        {
            if (!IsOpen) Open();
            var escenario = connection.Query<XDEscenario>($"SELECT * from XDEscenario where CodEscenario={CodEscenario}").FirstOrDefault();
            if (escenario == null)
            {
                connection.Execute($"insert into XDEscenario (CodEscenario, CodModelo) values ({CodEscenario},1)");
                escenario = connection.Query<XDEscenario>($"SELECT * from XDEscenario where CodEscenario={CodEscenario}").FirstOrDefault();
            }
            return escenario;
        }

    }
}
