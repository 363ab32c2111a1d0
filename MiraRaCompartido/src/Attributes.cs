/*
 * Declares marker attributes for tagging code by element type, and a category-and-order attribute
 * for classifying results. It also declares the Key, Identity and Table attributes, which
 * Entidades reads through reflection to build Access insert and update statements. Only those last
 * three restrict where they may be applied.
 */
using System;


namespace MiraRa.Compartido
{
    public sealed class EmbalseAttribute : Attribute
    {
        public EmbalseAttribute() { }
    }

    public sealed class DemandaAttribute : Attribute
    {
        public DemandaAttribute() { }

    }

    public sealed class TomaAttribute : Attribute
    {
        public TomaAttribute() { }

    }

    public sealed class Conduccion1Attribute : Attribute
    {
        public Conduccion1Attribute() { }

    }

    public sealed class Conduccion2Attribute : Attribute
    {
        public Conduccion2Attribute() { }
    }


    public sealed class Conduccion3Attribute : Attribute
    {
        public Conduccion3Attribute() { }
    }

    public sealed class BombeoAttribute : Attribute
    {
        public BombeoAttribute() { }

    }

    public sealed class RecargaAttribute : Attribute
    {
        public RecargaAttribute() { }

    }

    public sealed class CentralHidroAttribute : Attribute
    {
        public CentralHidroAttribute() { }

    }

    public sealed class RetornoAttribute : Attribute
    {
        public RetornoAttribute() { }
    }

    public sealed class SubcuencaAttribute : Attribute
    {
        public SubcuencaAttribute() { }
    }


       /// <summary>
    /// Sirve para clasificar los resultados
    /// </summary>
    public sealed class CategoriaAttribute : Attribute
    {
        
        /// <summary>
        /// Stores a category name with an integer order; neither is checked, so duplicate or
        /// negative orders are accepted.
        /// </summary>
        public CategoriaAttribute(string category,int orden)
        {
           Category = category;
           Orden = orden;
        
        }
        
        public  string  Category { get; }

        public int Orden { get; }


    }

    /// <summary>
    /// Key properties go into the where clause of updates and are left out of the set list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
        public KeyAttribute()
        {

        }
    }

    /// <summary>
    /// Identity properties are left out of both the insert column list and the update set list, so
    /// the database supplies their values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IdentityAttribute : Attribute
    {
        public IdentityAttribute()
        {

        }
    }

    /// <summary>
    /// Its name is the target table; a class without it makes Insert and Update fail and return -1.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string NombreTabla)
        {
            this.Nombre = NombreTabla;
        }

        public string Nombre { get; }
    }
}
