/*
 * Wraps one OLE DB connection to an Access database file through the ACE provider and runs queries
 * into DataTables. AbrirBDA must succeed before dtConsultaBD is called, and cerrarBDA closes the
 * connection it opened. Two small field holders sit alongside.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace MiraRa.ImportarBDA
{
    public class EditorBDA
    {
        public string filename { get; private set; } // se asigna en el constructor

        public int CodEscenario { get; set; } = 1;

        public bool Abierto { get; private set; } = false;

        private OleDbConnection MiConexion;

        public EditorBDA(string archivoBDA) 
        { 
            this.filename = archivoBDA; 
        }


        /// <summary>
        /// Abierto is set only after Open succeeds. On failure it is reset and the exception is
        /// rethrown to the caller.
        /// </summary>
        internal void AbrirBDA()
        {
            try
            {
                this.MiConexion = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.filename + ";");
                this.MiConexion.Open();
                this.Abierto = true;
            }        
            catch (Exception)
            {
                Abierto= false;
                throw;
            }

        }



        /// <summary>
        /// Throws if called before AbrirBDA, since the connection field is still null then.
        /// </summary>
        internal void cerrarBDA()
        {
            MiConexion.Close();
            Abierto= false;
        }

        /// <summary>
        /// Returns the first table filled from the query, or null when the query or the fill fails
        /// for any reason, so callers must check for null rather than catch.
        /// </summary>
        public DataTable dtConsultaBD(string asSQL, bool aFiltraEsce = true)
        {
            DataSet PuvDataSet = new DataSet();
            OleDbDataAdapter PuvDataAdapter;
            string PvSql;

            PvSql = asSQL;
            PuvDataAdapter = new OleDbDataAdapter(PvSql, this.MiConexion);
            try
            {
                PuvDataAdapter.Fill(PuvDataSet);
                DataTable dtResult = PuvDataSet.Tables[0];
                return dtResult;
            }
            catch
            {
                return null;
            }
        }
    }

    internal class Coeficiente
    {
        public string eti;
        public double valor;
        public string obs;

        public Coeficiente(string etiqueta, double numero, string otro)
        {
            this.eti = etiqueta;
            this.valor = numero;
            this.obs = otro;
        }

    }

    internal class Cont
    {
        public string nomcont;
        public double tecta;
        public string nomarch;

        public Cont()
        {
        }
    }
}
