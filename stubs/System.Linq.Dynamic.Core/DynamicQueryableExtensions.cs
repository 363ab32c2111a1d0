/*
 * Stand-in for System.Linq.Dynamic.Core's DynamicQueryableExtensions and DynamicEnumerableExtensions: the
 * overloads Radzen.Blazor calls, each handed on to 1.6.2 (Real).
 */
using System.Collections;
using System.Reflection;

namespace System.Linq.Dynamic.Core
{
    public static class DynamicQueryableExtensions
    {
        private static readonly Type[] ninguno = Type.EmptyTypes;

        /// <summary>
        /// The ParsingConfig passed in is ignored: Real.Llama swaps every ParsingConfig argument
        /// for one of its own, which allows Equals and ToString on object, while the library parses
        /// with the config it is given.
        /// </summary>
        public static bool Any(this IQueryable source) => (bool)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source);
        public static IQueryable Cast(this IQueryable source, Type type) => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, type);
        public static int Count(this IQueryable source) => (int)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source);
        public static IQueryable Distinct(this IQueryable source) => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source);
        public static object FirstOrDefault(this IQueryable source) => Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source);
        public static IQueryable Skip(this IQueryable source, int count) => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, count);
        public static IQueryable Take(this IQueryable source, int count) => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, count);

        public static IOrderedQueryable OrderBy(this IQueryable source, string ordering, params object[] args)
            => (IOrderedQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, ordering, args);
        public static IOrderedQueryable OrderBy(this IQueryable source, ParsingConfig config, string ordering, params object[] args)
            => (IOrderedQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, config, ordering, args);
        public static IOrderedQueryable<TSource> OrderBy<TSource>(this IQueryable<TSource> source, string ordering, params object[] args)
            => (IOrderedQueryable<TSource>)Real.Llama(MethodBase.GetCurrentMethod(), [typeof(TSource)], source, ordering, args);
        public static IOrderedQueryable<TSource> OrderBy<TSource>(this IQueryable<TSource> source, ParsingConfig config, string ordering, params object[] args)
            => (IOrderedQueryable<TSource>)Real.Llama(MethodBase.GetCurrentMethod(), [typeof(TSource)], source, config, ordering, args);

        public static IQueryable Select(this IQueryable source, ParsingConfig config, string selector, params object[] args)
            => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, config, selector, args);

        public static IQueryable Where(this IQueryable source, ParsingConfig config, string predicate, params object[] args)
            => (IQueryable)Real.Llama(MethodBase.GetCurrentMethod(), ninguno, source, config, predicate, args);
        public static IQueryable<TSource> Where<TSource>(this IQueryable<TSource> source, ParsingConfig config, string predicate, params object[] args)
            => (IQueryable<TSource>)Real.Llama(MethodBase.GetCurrentMethod(), [typeof(TSource)], source, config, predicate, args);

        /// <summary>
        /// Unlike the library, which hands back its own GroupResult objects, this stub copies each
        /// group and its subgroups into this stub's GroupResult and returns them as a list.
        /// </summary>
        public static IEnumerable<GroupResult> GroupByMany<TElement>(this IEnumerable<TElement> elements, params string[] keySelectors)
            => ((IEnumerable)Real.Llama(MethodBase.GetCurrentMethod(), [typeof(TElement)], elements, keySelectors)).Cast<object>().Select(GroupResult.De).ToList();
    }

    public static class DynamicEnumerableExtensions
    {
        public static List<object> ToDynamicList(this IEnumerable source) => (List<object>)Real.Llama(MethodBase.GetCurrentMethod(), Type.EmptyTypes, source);
    }
}
