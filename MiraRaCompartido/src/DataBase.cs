/*
 * Builds Access SQL text from an entity object by reflection and runs it through Dapper. The table
 * name comes from TableAttribute, the columns come from all public properties except byte arrays,
 * and ValorConTipo turns each value into a literal. Insert drops the Identity properties. Update sets every
 * property that is neither Key nor Identity and filters on the Key properties. Values are embedded
 * in the statement text as literals, and every helper reflects over the entity again on each call.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MiraRa.Compartido
{
    /// <summary>
    /// Estructura de intercambio de valores. De momento se conserva por aquí
    /// </summary>
    public class Campos
    {
        /// <summary>
        /// Name is the property name used to join against the column lists. Valor is the SQL
        /// literal text, and Tipo is the property's full type name.
        /// </summary>
        public string? Name { get; set; }

        public string? Tipo { get; set; }

        public string? Valor { get; set; }

        public Campos()

        { }

    }    
    
    public static class Entidades
    {

        #region Métodos personalizado para Acces (En pruebas)
                
        /// <summary>
        /// Solo funciona en access, por eso está muy limitado. 
        /// En el futuro para otra base de datos habrá que ampliar con otros metodos
        /// </summary>
        public static int Update(this OleDbConnection cnn, object entity)
        {
            // Returns the affected-row count from Execute, or -1 for any failure, including a
            // missing TableAttribute or a database error.
            try
            {
                // Take a Modelos entity with CodModelo 3, NombreCorto A, no NombreLargo and
                // Version 1.5. The resulting text is update Modelos set NombreCorto= 'A' ,
                // NombreLargo= null , Version= 1.5 where CodModelo = 3.
                string update = $"update {TableName(entity)} {SetCampos(entity)} {WhereCampos(entity)}";
                return SqlMapper.Execute(cnn, update);
            }

            catch (Exception)
            {

                return -1;
            }            
        }          

        /// <summary>
        /// Inserta en una base de datos de Access
        /// </summary>
        public static int Insert(this OleDbConnection cnn, object entity)
        {
            try
            {
                string sqlInsert = $"insert into {TableName(entity)} ({string.Join(",", FieldsSinIdentity(entity).ToArray())}) ";
                // The join keeps the order of the column list, so each value lines up with its
                // column name.
                var values = from o in FieldsSinIdentity(entity)
                             join e in FieldsValue(entity) on o equals e.Name
                             select e.Valor;
                sqlInsert += " values (" + string.Join(",", values.ToArray()) + ")";

                return SqlMapper.Execute(cnn, sqlInsert);
            }
            catch (Exception)
            {
                // Like Update, any failure is reported as -1 instead of an exception.
                return -1;
            }
        }

        /// <summary>
        /// Prepara los campos, con sus valores y comilllas que sean necesarias
        /// </summary>
        private static object SetCampos(object entity)
        {
            //Devuelve ", campo = 'valor' "

            IEnumerable<Campos> usados = from j in Fields(entity).Except(KeyFields(entity)).Except(IdentityFields(entity)) join v in FieldsValue(entity) on j equals v.Name select v;

            // Pairs are separated by a spaced comma. An entity whose only properties are Key or
            // Identity leaves the set list empty.
            return " set " + string.Join(" , ", usados.Select(o => o.Name + "= " + o.Valor).ToArray());
        }

        /// <summary>
        /// Nombre de una tabla
        /// </summary>
        private static string TableName(object valor)
        {
            // First throws when the class has no TableAttribute. Inherited attributes are not
            // searched because inherit is false.
            return (valor.GetType().GetCustomAttributes(typeof(TableAttribute), false).First() as TableAttribute).Nombre;            
        }

        /// <summary>
        /// Todos los nombres de campos
        /// </summary>
        private static List<string> Fields(object valor)
        {        
           return AllFields(valor).Select(o => o.Name).ToList();
        }

        /// <summary>
        /// Todos los campos
        /// </summary>
        private static List<PropertyInfo> AllFields(object valor)
        {
            Type t = valor.GetType();
            // Every public property except byte arrays becomes a field, not only the mapped columns.
            return t.GetProperties().Where(p => p.PropertyType != typeof(byte[])).ToList();
        }

        /// <summary>
        /// Todos los campos clave
        /// </summary>
        private static List<string> KeyFields(object valor)
        {
            return AllFields(valor).Where(o => o.GetCustomAttributes(typeof(KeyAttribute), false).Count() > 0).Select(o => o.Name).ToList();
        }

        /// <summary>
        /// Todos los campos autonuméricos
        /// </summary>
        private static List<string> IdentityFields(object valor)
        {
            return AllFields(valor).Where(o => o.GetCustomAttributes(typeof(IdentityAttribute), false).Count() > 0).Select(o => o.Name).ToList();
        }

        /// <summary>
        /// Todos los valores formateados
        /// </summary>
        private static List<Campos> FieldsValue(object valor)
        {
            // Each property is read once per call and formatted by its declared type, not by the
            // runtime type of the value.
            return AllFields(valor).Select(o => new Campos { Valor = ValorConTipo(o.PropertyType, o.GetValue(valor, null)), Name = o.Name, Tipo = o.PropertyType.ToString() }).ToList();
        }

        /// <summary>
        /// Prepara la lista de campos sin los campos autonuméricos
        /// </summary>
        private static List<string> FieldsSinIdentity(object valor)
        {
            return Fields(valor).Except(IdentityFields(valor)).ToList();
        }


        /// <summary>
        /// Prepara la cadena en el formato correcto de los campos clave, y añade el where.
        /// </summary>
        private static string WhereCampos(object value)
        {

            // Several keys are joined with and. With no Key property the clause is just where with
            // nothing after it, the statement fails, and Update returns -1.
            IEnumerable<Campos> usados = from k in KeyFields(value) join v in FieldsValue(value) on k equals v.Name select v ;

            return " where " + string.Join(" and ", usados.Select(o => o.Name + " = " + o.Valor).ToArray());
        }

        /// <summary>
        /// Pone el valor correcto según el tipo del campo
        /// Cuando es String, monta comillas
        /// Las fechas las monta en formato ISO
        /// </summary>
        private static string ValorConTipo(Type FullTipo, object valor)
        {
            // FullTipo, es el tipo completo, y al ser del Nullable<
            string sValor;
            string rValor = ""; //Es el valor que retornará
            

            if (valor == null)
            {
                // Null values become the SQL keyword null regardless of type.
                return "null";
            }
             
            // For nullable types the name is taken from the property at index 1 of Nullable<T>
            // instead of the wrapper's own name, so the switch sees the underlying type.
            if ((FullTipo.FullName.StartsWith("System.Nullable")))
                sValor = FullTipo.GetProperties()[1].PropertyType.Name;
            else
                sValor = FullTipo.Name;

            switch (sValor)
            {
                case "String":
                    // Single quotes are doubled, so it's is written as 'it''s'.
                    return "'" + valor.ToString().Replace("'", "''") + "'";

                case "DateTime":
                    DateTime fecha = (DateTime)valor;
                    // Only the date part is kept; the time of day is dropped.
                    return "#" + fecha.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "#";
                case "Byte[]":
                    //Se excluye porque no es válido tratar este campo
                    return null;
                case "Boolean":
                    // Access stores true as -1 and false as 0.
                    if ((bool)valor)
                        return "-1";
                    else
                        return "0";

                default:
                    try
                    {
                        // Numbers are parsed with the current culture and rewritten with a dot, so
                        // 2.5 shown as 2,5 in a comma culture still becomes 2.5. Enums give their
                        // numeric value; other values that do not parse give an empty string.
                        rValor = decimal.Parse(valor.ToString()).ToString(CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        if (valor is Enum)
                            rValor = Convert.ToDecimal(valor).ToString(CultureInfo.InvariantCulture);
                    }
                    return rValor;
            }
        }
        #endregion
    }
}
