/*
 * Typed DataSet of the external tools: one table Herramientas, one row per tool with its Titulo.
 * The list is kept as XML (GetXml/ReadXml) in the HerramientasExternas setting; the Tools menu adds
 * an item per row.
 */
using System;
using System.Data;

namespace MiraRa._2021
{
    public class HerramientasDataSet : DataSet
    {
        public HerramientasDataSet()
        {
            DataSetName = "HerramientasDataSet";
            Herramientas = new HerramientasDataTable();
            Tables.Add(Herramientas);
        }

        public HerramientasDataTable Herramientas { get; }

        public class HerramientasDataTable : TypedTableBase<HerramientasRow>
        {
            public HerramientasDataTable()
            {
                TableName = "Herramientas";
                Columns.Add(new DataColumn("Titulo", typeof(string)) { DefaultValue = "" });
            }

            protected override DataTable CreateInstance() => new HerramientasDataTable();

            protected override Type GetRowType() => typeof(HerramientasRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new HerramientasRow(builder);
        }

        public class HerramientasRow : DataRow
        {
            internal HerramientasRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string Titulo
            {
                get => this["Titulo"] is string titulo ? titulo : "";
                set => this["Titulo"] = value;
            }
        }
    }
}
