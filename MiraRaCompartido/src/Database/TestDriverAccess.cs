/*
 * Checks that the Access driver works by opening bdAQT.0 in the program's own folder and reading
 * its Version table. It returns an empty string when the first row's BaseDatos is 7 or higher, and
 * otherwise a Spanish error text.
 */
using Dapper;

namespace MiraRa.Compartido.Database
{
    public class TestDriverAccess
    {
        public static string Test()
        {
            string mens = "";
            string bdTest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bdAQT.0");
            try
            {
                var dbTest = new Bda();
                dbTest.Open(bdTest);
                var versionDbTests = dbTest.connection.Query<VersionDB>("select * from Version").ToList();
                if (versionDbTests== null || versionDbTests.Count()==0)
                {
                    mens = "error leyendo base de datos";
                }
                else
                {
                    if (versionDbTests.First().BaseDatos >= 7)
                    {
                        mens = "";
                    }
                    else
                    {
                        mens = "versión de la base de datos inferior a la 7";
                    }
                }


                
            }
            catch (Exception e)
            {
                // Any exception, such as a missing provider or file, is returned as its message
                // instead of being thrown.
                mens = e.Message;
            }

            return mens;


        }
    }
}
