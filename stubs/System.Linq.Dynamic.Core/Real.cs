/*
 * The served System.Linq.Dynamic.Core 1.6.2, loaded in its own AssemblyLoadContext from dlinq/ (it has the same
 * name as this stand-in). Each member of the stand-in calls the 1.6.2 member of the same name and signature;
 * Radzen's ParsingConfig only carries its custom type provider, which gives no types: 1.6.2 gets its own config,
 * allowing Equals and ToString on object as 1.3.7 did (Radzen's filters call them).
 */
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace System.Linq.Dynamic.Core
{
    internal static class Real
    {
        private static readonly Assembly ensamblado = new AssemblyLoadContext("System.Linq.Dynamic.Core 1.6.2")
            .LoadFromAssemblyPath(Path.Combine(Path.GetDirectoryName(typeof(Real).Assembly.Location), "dlinq", "System.Linq.Dynamic.Core.dll"));
        private static readonly object configuracion = Configuracion();

        private static object Configuracion()
        {
            var tipo = ensamblado.GetType(typeof(ParsingConfig).FullName);
            var config = Activator.CreateInstance(tipo);
            tipo.GetProperty("AllowEqualsAndToStringMethodsOnObject").SetValue(config, true);
            return config;
        }

        /// <summary>Llama al miembro de 1.6.2 con el nombre y los tipos de parámetros de <paramref name="propio"/>.</summary>
        internal static object Llama(MethodBase propio, Type[] genericos, params object[] args)
        {
            var firma = propio.GetParameters().Select(p => p.ParameterType.Name);
            var metodo = ensamblado.GetType(propio.DeclaringType.FullName).GetMethods()
                .Single(m => m.Name == propio.Name && m.GetGenericArguments().Length == genericos.Length
                    && m.GetParameters().Select(p => p.ParameterType.Name).SequenceEqual(firma));
            if (genericos.Length > 0)
                metodo = metodo.MakeGenericMethod(genericos);
            try
            {
                return metodo.Invoke(null, args.Select(a => a is ParsingConfig ? configuracion : a).ToArray());
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        internal static object Propiedad(object objeto, string nombre) => objeto.GetType().GetProperty(nombre).GetValue(objeto);
    }
}
