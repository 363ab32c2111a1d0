/*
 * Map features are reduced to a single PointF by taking a point's own coordinates, the midpoint of
 * a line's bounding box, or the first point in a collection, with (0,0) when none applies.
 * Reflection helpers find the property named in a lambda, unwrapping a boxing conversion, and
 * return its DisplayName text or its plain name. General turns element type codes and month
 * numbers 1 to 12 into display text, from Textos.TX and from fixed labels.
 */
using MiraRa.Compartido;
using MiraRa.CSV;
using MiraRa.RevisionDatos;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Drawing;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using Point = GeoJSON.Net.Geometry.Point;

namespace MiraRa.Webview.Clases
{
    public static class Extensiones
    {
        /// <summary>
        /// In every case X carries latitude and Y longitude. Polygons, other geometries and a null
        /// geometry all reach the default branch and give (0,0), which cannot be told apart from a
        /// real point at the origin.
        /// </summary>
        public static PointF GetCenter(this GeoJSON.Net.Feature.Feature feature)
        {
            
            switch (feature.Geometry)
            {
                case Point pnt:
                    return new PointF((float)pnt.Coordinates.Latitude , (float)pnt.Coordinates.Longitude);
                case LineString line:
                    return CentroLinea(line);
                case GeometryCollection col:
                    return CentroCollection(col);
                default:
                    return new PointF();
            }
        }
        /// <summary>
        /// Returns the centre of the line's bounding box, not a point on the line: latitudes 40 and
        /// 42 with longitudes -3 and -1 give (41, -2).
        /// </summary>
        static PointF CentroLinea(LineString linea)
        {
            // The extremes start inverted, so the first coordinate sets all four of them.
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach(var item in linea.Coordinates)
            {
                minX = (float)Math.Min(minX, item.Latitude);
                maxX = (float)Math.Max(maxX, item.Latitude);
                minY = (float)Math.Min(minY, item.Longitude);
                maxY = (float)Math.Max(maxY, item.Longitude);
            }            
            // This is true only when the line has no coordinates and the loop never ran; (0,0) is
            // then returned instead of the inverted extremes.
            if (minX > maxX)
                return new PointF();

            return new PointF(minX + (maxX - minX) / 2, minY + (maxY - minY) / 2);
        }
        /// <summary>
        /// Only the first Point in the collection counts and other members are skipped; a
        /// collection without any Point gives (0,0).
        /// </summary>
        static PointF CentroCollection(GeometryCollection col)
        {
            foreach(var item in col.Geometries)
            {
                if (item is GeoJSON.Net.Geometry.Point p)
                {
                    var punto = (Point)item;
                    return new PointF((float)punto.Coordinates.Latitude, (float)punto.Coordinates.Longitude);
                }
                

            }
            return new();
        }


        /// <summary>
        /// Only attributes declared directly on the member are read, because inherit is false.
        /// SingleOrDefault throws if T appears more than once, and a missing attribute returns null
        /// when isRequired is false.
        /// </summary>
        public static T GetAttribute<T>(this MemberInfo member, bool isRequired)
    where T : Attribute
        {
            var attribute = member.GetCustomAttributes(typeof(T), false).SingleOrDefault();

            if (attribute == null && isRequired)
            {
                throw new ArgumentException(
                    string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "The {0} attribute must be defined on member {1}",
                        typeof(T).Name,
                        member.Name));
            }

            return (T)attribute;
        }

        /// <summary>
        /// Takes a lambda such as x =&gt; x.Nombre and returns that property's DisplayName, or the
        /// property name when no DisplayNameAttribute is set. A lambda whose body is not a property
        /// access throws ArgumentException.
        /// </summary>
        public static string GetPropertyDisplayName<T>(Expression<Func<T, object>> propertyExpression)
        {
            var memberInfo = GetPropertyInformation(propertyExpression.Body);
            if (memberInfo == null)
            {
                throw new ArgumentException(
                    "No property reference expression was found.",
                    "propertyExpression");
            }

            var attr = GetAttribute<DisplayNameAttribute>(memberInfo, false);
            if (attr == null)
            {
                return memberInfo.Name;
            }

            return attr.DisplayName;
        }

        public static MemberInfo GetPropertyInformation(Expression propertyExpression)
        {
            // A value-type property returned as object shows up as Convert(x.Prop), so the Convert
            // node is unwrapped to reach the member access.
            var memberExpr = propertyExpression as MemberExpression;
            if (memberExpr == null)
            {
                UnaryExpression unaryExpr = propertyExpression as UnaryExpression;
                if (unaryExpr != null && unaryExpr.NodeType == ExpressionType.Convert)
                {
                    memberExpr = unaryExpr.Operand as MemberExpression;
                }
            }

            // Fields give null here, which GetPropertyDisplayName reports as an error.
            if (memberExpr != null && memberExpr.Member.MemberType == MemberTypes.Property)
            {
                return memberExpr.Member;
            }

            return null;
        }
        /// <summary>
        /// Removes every character that is not an ASCII letter or digit, including spaces, dots and
        /// accented letters: "Dem. agraria" becomes "Demagraria" and "Conducción" becomes
        /// "Conduccin". A null string makes Regex.Replace throw.
        /// </summary>
        public static string ReplaceEspecial(this string valor)
        {
            return Regex.Replace(valor, @"[^0-9a-zA-Z]+", "");
        }

    }
    public class General
    {
        /// <summary>
        /// Filled once when the class is first used, so each entry keeps the Textos.TX text read at
        /// that moment.
        /// </summary>
        static Dictionary<int, string> Meses = new Dictionary<int, string>
        {
  {1, Textos.TX.Enero},
  {2, Textos.TX.Febrero},
  {3, Textos.TX.Marzo},
  {4, Textos.TX.Abril},
  {5, Textos.TX.Mayo},
  {6, Textos.TX.Junio},
  {7, Textos.TX.Julio},
  {8, Textos.TX.Agosto},
  {9, Textos.TX.Septiembre},
  {10, Textos.TX.Octubre},
  {11, Textos.TX.Noviembre},
  {12, Textos.TX.Diciembre}

        };


        /// <summary>
        /// Codes not listed below, including numbers outside eTipoElemento, return an empty string.
        /// Only TomaEmbalse reads its label from Textos.TX; the other labels are fixed Spanish
        /// text.
        /// </summary>
        public static string DameTipoElemento(int CodTipoElemento)
        {
            switch ((eTipoElemento)CodTipoElemento)
            {
                case eTipoElemento.Nudo:
                    return "Nudo";
                case eTipoElemento.NudoFinal:
                    return "Nudo Final";
                case eTipoElemento.Embalse:
                    return "Embalse";
                case eTipoElemento.SUP:
                    return "Apo. Superficial";
                case eTipoElemento.SUB:
                    return "Apo. Subterránea";               
                case eTipoElemento.Subcuenca:
                    return "Subcuenca";
                
                case eTipoElemento.Demanda:
                    return "Demanda";               
                case eTipoElemento.DemandaUrbana:
                    return "Dem. urbana";
                case eTipoElemento.DemandaAgraria:
                    return "Dem. agraria";

                case eTipoElemento.Toma:
                    return "Toma";
                    
                case eTipoElemento.TomaEmbalse:
                    return Textos.TX.Tomaembalse;
                   
                case eTipoElemento.Conduccion:
                    return "Conducción";
                   
                case eTipoElemento.Conduccion_tipo2:
                    return "Conducción T.2";
                    
                case eTipoElemento.Conduccion_tipo3:
                    return "Conducción T.3";
                    
                case eTipoElemento.bombeo:
                    return "Bombeo adicional";

                case eTipoElemento.bombeo_demanda:
                    return "Bombeo a demanda";
                case eTipoElemento.recarga:
                    return "Recarga";
                
                case eTipoElemento.CentralHidro:
                    return "Central hidro.";

                case eTipoElemento.Retorno:
                    return "Retorno";

                case eTipoElemento.AcuiferoDeposito:
                    return "Acuif. Depósito";
                case eTipoElemento.AcuiferoManantial:
                    return "Acuif. Manantial";
                case eTipoElemento.AcuiferoUnicelular:
                    return "Acuif. Unicelular";
                case eTipoElemento.AcuiferoPluricelular:
                    return "Acuif. Pluricelular";
                case eTipoElemento.Acuifero3Niveles:
                    return "Acuif. 3 niveles";
                case eTipoElemento.AcuiferoRectanHomogeneo1Rio:
                    return "Acuif. Rectang. Homogeneo 1 río";
                case eTipoElemento.AcuiferoRectang2Rios:
                    return "Acuif. Rectang. 2 ríos";
                case eTipoElemento.AcuiferoAutovalores:
                    return "Acuif. Autovalores";
                default:
                  return "";
            }
           
            
            

        }

        /// <summary>
        /// Only 1 to 12 are valid; any other number throws KeyNotFoundException from the dictionary
        /// indexer.
        /// </summary>
        public static string DameMes(int mes)
        {
            return Meses[mes];
        }
    }
}
