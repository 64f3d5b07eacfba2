using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI.WebControls;

namespace LANNOFEN {
    /// <summary>
    /// Методы расширения для коллекций и строк
    /// </summary>
    public static class Extensions {
        /// <summary>
        /// Сортировка коллекции по имени свойства или поля
        /// </summary>
        /// <param name="source">Исходная коллекция</param>
        /// <param name="sortExpression">Имя свойства или поля</param>
        /// <param name="direction">Направление сортировки</param>
        public static IEnumerable<T> SortBy<T>(this IEnumerable<T> source, String sortExpression, SortDirection direction) {
            // Fail early here; otherwise AsQueryable below would throw with a less clear message.
            if (source == null) {
                throw new ArgumentNullException("source");
            }

            String methodName = "OrderBy";
            if (direction == SortDirection.Descending) {
                methodName += "Descending";
            }

            // A parameter name is not needed because the lambda is only built, never printed.
            ParameterExpression parameter = Expression.Parameter(typeof(T), String.Empty);
            // Throws ArgumentException when T has no property or field with this name; the lookup
            // ignores case.
            MemberExpression member = Expression.PropertyOrField(parameter, sortExpression);
            LambdaExpression selector = Expression.Lambda(member, parameter);

            // Over an in-memory collection this wraps LINQ to Objects, so the built expression is
            // compiled and run locally.
            IQueryable<T> query = source.AsQueryable();
            // Calls Queryable.OrderBy or OrderByDescending with the key type taken from the
            // member, so value-type keys need no boxing. The sort is stable: equal keys keep their
            // input order.
            MethodCallExpression call = Expression.Call(
                typeof(Queryable),
                methodName,
                new Type[] { typeof(T), member.Type },
                query.Expression,
                Expression.Quote(selector));

            return (IEnumerable<T>)query.Provider.CreateQuery(call);
        }

        /// <summary>
        /// Проверка вхождения подстроки с заданным способом сравнения
        /// </summary>
        public static bool Contains(this String source, String toCheck, StringComparison comparison) {
            // A null source throws NullReferenceException; an empty toCheck always returns true,
            // since IndexOf returns 0.
            return source.IndexOf(toCheck, comparison) >= 0;
        }

        /// <summary>
        /// Отбор элементов с различающимися ключами
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector) {
            // Keeps the first element for each key and drops later ones, keeping the input order.
            // Uses the default comparer of TKey, and runs lazily as the result is enumerated.
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source) {
                if (seenKeys.Add(keySelector(element))) {
                    yield return element;
                }
            }
        }
    }
}
