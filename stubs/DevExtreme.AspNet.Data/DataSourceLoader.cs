// Stands in for DevExtreme.AspNet.Data: the load options a DevExtreme grid sends in the query
// string (skip, take, sort, filter, requireTotalCount) and DataSourceLoader.LoadAsync, which
// applies them to an IQueryable and answers {data, totalCount}.
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace DevExtreme.AspNet.Data
{
    public class SortingInfo
    {
        public string Selector { get; set; }
        public bool Desc { get; set; }
    }

    /// <summary>Grid load options, bound from the query string by <see cref="DataSourceLoadOptionsBinder"/>.</summary>
    [ModelBinder(BinderType = typeof(DataSourceLoadOptionsBinder))]
    public class DataSourceLoadOptions
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public bool RequireTotalCount { get; set; }
        public SortingInfo[] Sort { get; set; }
        /// <summary>A DevExtreme filter: [field, op, value], [filter, "and"|"or", filter, ...] or ["!", filter].</summary>
        public IList Filter { get; set; }
    }

    public class DataSourceLoadOptionsBinder : IModelBinder
    {
        private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            string Get(string key) => bindingContext.ValueProvider.GetValue(key).FirstValue;
            // Only skip, take, requireTotalCount, sort and filter are read; DevExtreme load
            // options also take keys such as group, select and totalSummary, which this binder
            // ignores, so a grouped or summary request is answered as a plain page of rows.
            var options = new DataSourceLoadOptions
            {
                Skip = int.TryParse(Get("skip"), out var skip) ? skip : 0,
                Take = int.TryParse(Get("take"), out var take) ? take : 0,
                RequireTotalCount = bool.TryParse(Get("requireTotalCount"), out var count) && count,
                Sort = string.IsNullOrEmpty(Get("sort")) ? null : JsonSerializer.Deserialize<SortingInfo[]>(Get("sort"), Json),
                Filter = string.IsNullOrEmpty(Get("filter")) ? null : (IList)ToObject(JsonDocument.Parse(Get("filter")).RootElement),
            };
            bindingContext.Result = ModelBindingResult.Success(options);
            return Task.CompletedTask;
        }

        private static object ToObject(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Array => e.EnumerateArray().Select(ToObject).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.GetDecimal(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null,
        };
    }

    public class LoadResult
    {
        /// <summary>
        /// Carries only data and totalCount; the DevExtreme LoadResult also has groupCount and
        /// summary, which a client asking for groups or totals gets from the library but never from
        /// this stub.
        /// </summary>
        [JsonPropertyName("data")]
        public IEnumerable Data { get; set; }

        /// <summary>The filtered row count, or -1 when it was not asked for.</summary>
        [JsonPropertyName("totalCount")]
        public int TotalCount { get; set; } = -1;
    }

    public static class DataSourceLoader
    {
        /// <summary>Filters, counts, sorts and pages the source as the options say.</summary>
        public static async Task<LoadResult> LoadAsync<T>(IQueryable<T> source, DataSourceLoadOptions options, CancellationToken cancellationToken = default)
        {
            var parameter = Expression.Parameter(typeof(T), "x");
            if (options.Filter is { Count: > 0 })
            {
                source = source.Where(Expression.Lambda<Func<T, bool>>(Filter(options.Filter, parameter), parameter));
            }
            var result = new LoadResult { TotalCount = options.RequireTotalCount ? source.Count() : -1 };
            var first = true;
            foreach (var sort in options.Sort ?? Array.Empty<SortingInfo>())
            {
                var member = Member(parameter, sort.Selector);
                var method = (first ? "OrderBy" : "ThenBy") + (sort.Desc ? "Descending" : "");
                source = (IQueryable<T>)typeof(Queryable).GetMethods().First(m => m.Name == method && m.GetParameters().Length == 2)
                    .MakeGenericMethod(typeof(T), member.Type).Invoke(null, new object[] { source, Expression.Lambda(member, parameter) });
                first = false;
            }
            if (options.Skip > 0)
            {
                source = source.Skip(options.Skip);
            }
            if (options.Take > 0)
            {
                source = source.Take(options.Take);
            }
            var rows = new List<T>();
            if (source is IAsyncEnumerable<T> asyncRows)
            {
                await foreach (var row in asyncRows.WithCancellation(cancellationToken))
                {
                    rows.Add(row);
                }
            }
            else
            {
                rows.AddRange(source);
            }
            result.Data = rows;
            return result;
        }

        private static Expression Member(Expression target, string path) =>
            path.Split('.').Aggregate(target, Expression.PropertyOrField);

        private static Expression Filter(IList filter, ParameterExpression parameter)
        {
            if (filter.Count == 2 && filter[0] as string == "!")
            {
                return Expression.Not(Filter((IList)filter[1], parameter));
            }
            if (filter[0] is IList)
            {
                var or = filter.OfType<string>().FirstOrDefault() == "or";
                return filter.OfType<IList>().Select(f => Filter(f, parameter)).Aggregate(or ? Expression.OrElse : Expression.AndAlso);
            }
            var member = Member(parameter, (string)filter[0]);
            var op = filter.Count > 2 ? ((string)filter[1]).ToLowerInvariant() : "=";
            var value = filter[filter.Count - 1];
            if (op is "contains" or "notcontains" or "startswith" or "endswith")
            {
                var text = member.Type == typeof(string) ? member : Expression.Call(member, "ToString", null);
                var lower = Expression.Call(text, "ToLower", null);
                var call = Expression.Call(lower, op == "notcontains" ? "Contains" : op == "startswith" ? "StartsWith" : op == "endswith" ? "EndsWith" : "Contains",
                    null, Expression.Constant(Convert.ToString(value, CultureInfo.InvariantCulture)?.ToLowerInvariant() ?? ""));
                Expression test = Expression.AndAlso(Expression.NotEqual(text, Expression.Constant(null, typeof(string))), call);
                return op == "notcontains" ? Expression.Not(test) : test;
            }
            var constant = Expression.Constant(Coerce(value, member.Type), member.Type);
            if (member.Type == typeof(string) && op is ">" or ">=" or "<" or "<=")
            {
                member = Expression.Call(typeof(string).GetMethod(nameof(string.Compare), new[] { typeof(string), typeof(string) }), member, constant);
                constant = Expression.Constant(0);
            }
            return op switch
            {
                "<>" => Expression.NotEqual(member, constant),
                ">" => Expression.GreaterThan(member, constant),
                ">=" => Expression.GreaterThanOrEqual(member, constant),
                "<" => Expression.LessThan(member, constant),
                "<=" => Expression.LessThanOrEqual(member, constant),
                _ => Expression.Equal(member, constant),
            };
        }

        private static object Coerce(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || target.IsInstanceOfType(value))
            {
                return value;
            }
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return target.IsEnum ? Enum.Parse(target, text, true)
                : target == typeof(Guid) ? Guid.Parse(text)
                : target == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
                : Convert.ChangeType(target == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture) : value, target, CultureInfo.InvariantCulture);
        }
    }
}
