/*
 * Stand-in for the rest of System.Linq.Dynamic.Core that Radzen.Blazor uses: ParsingConfig with its custom type
 * provider, GroupResult, and DynamicExpressionParser.ParseLambda, handed on to 1.6.2 (Real).
 */
using System.Collections;
using System.Linq.Dynamic.Core.CustomTypeProviders;
using System.Linq.Expressions;
using System.Reflection;

namespace System.Linq.Dynamic.Core.CustomTypeProviders
{
    public interface IDynamicLinqCustomTypeProvider
    {
    }

    public interface IDynamicLinkCustomTypeProvider : IDynamicLinqCustomTypeProvider
    {
    }
}

namespace System.Linq.Dynamic.Core
{
    public class ParsingConfig
    {
        /// <summary>
        /// The library's ParsingConfig has many more settings. Only this provider is kept here, and
        /// Real uses its own config in its place, so the provider is never used.
        /// </summary>
        public IDynamicLinkCustomTypeProvider CustomTypeProvider { get; set; }
    }

    public class GroupResult
    {
        public object Key { get; private set; }
        public IEnumerable Items { get; private set; }
        public IEnumerable<GroupResult> Subgroups { get; private set; }

        /// <summary>El GroupResult de 1.6.2 con sus subgrupos.</summary>
        internal static GroupResult De(object real) => new GroupResult
        {
            Key = Real.Propiedad(real, nameof(Key)),
            Items = (IEnumerable)Real.Propiedad(real, nameof(Items)),
            Subgroups = ((IEnumerable)Real.Propiedad(real, nameof(Subgroups)))?.Cast<object>().Select(De).ToList()
        };
    }

    public static class DynamicExpressionParser
    {
        public static Expression<Func<T, TResult>> ParseLambda<T, TResult>(ParsingConfig parsingConfig, bool createParameterCtor, string expression, params object[] values)
            => (Expression<Func<T, TResult>>)Real.Llama(MethodBase.GetCurrentMethod(), [typeof(T), typeof(TResult)], parsingConfig, createParameterCtor, expression, values);
    }
}
