// Stands in for DevExpress.Blazor internals: helpers the stand-in components share, and
// GridDevExtremeDataSource<T>, the grid's server data source.
using System.Collections;
using System.Globalization;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;

#pragma warning disable BL0006 // the columns declared in a fragment are read from its render frames

namespace DevExpress.Blazor
{
    /// <summary>Loads one page of rows for <see cref="DxGrid"/>.</summary>
    internal interface IGridRemoteSource
    {
        Task<(IList Rows, int Total)> LoadAsync(int skip, int take, string sort, string filter);
    }

    /// <summary>
    /// Grid data read page by page from a URL that answers {data, totalCount}; the grid's paging,
    /// sorting and search go along as the skip, take, sort and filter query parameters.
    /// </summary>
    public class GridDevExtremeDataSource<T> : IGridRemoteSource
    {
        private readonly HttpClient httpClient;
        private readonly Uri url;

        public GridDevExtremeDataSource(HttpClient httpClient, Uri url = null)
        {
            this.httpClient = httpClient;
            this.url = url;
        }

        async Task<(IList Rows, int Total)> IGridRemoteSource.LoadAsync(int skip, int take, string sort, string filter)
        {
            if (this.httpClient == null || this.url == null)
            {
                return (new List<T>(), 0);
            }
            var query = $"skip={skip}&requireTotalCount=true" + (take > 0 ? $"&take={take}" : "")
                + (sort == null ? "" : "&sort=" + Uri.EscapeDataString(sort))
                + (filter == null ? "" : "&filter=" + Uri.EscapeDataString(filter));
            var address = this.url.AbsoluteUri + (string.IsNullOrEmpty(this.url.Query) ? "?" : "&") + query;
            var page = await this.httpClient.GetFromJsonAsync<Page>(address);
            return (page?.Data ?? new List<T>(), page?.TotalCount ?? 0);
        }

        private class Page
        {
            public List<T> Data { get; set; }
            public int TotalCount { get; set; }
        }
    }

    internal static class Dx
    {
        /// <summary>The components of type T declared in a fragment, with their attributes applied, in order.</summary>
        public static List<T> Read<T>(RenderFragment fragment) where T : class
        {
            var list = new List<T>();
            if (fragment == null)
            {
                return list;
            }
            using var builder = new RenderTreeBuilder();
            fragment(builder);
            var frames = builder.GetFrames();
            T current = null;
            for (var i = 0; i < frames.Count; i++)
            {
                var frame = frames.Array[i];
                if (frame.FrameType == RenderTreeFrameType.Attribute)
                {
                    if (current != null)
                    {
                        Set(current, frame.AttributeName, frame.AttributeValue);
                    }
                    continue;
                }
                current = frame.FrameType == RenderTreeFrameType.Component && typeof(T).IsAssignableFrom(frame.ComponentType)
                    ? (T)Activator.CreateInstance(frame.ComponentType) : null;
                if (current != null)
                {
                    list.Add(current);
                }
            }
            return list;
        }

        private static void Set(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            if (value != null && !property.PropertyType.IsInstanceOfType(value))
            {
                value = type == typeof(string) ? Convert.ToString(value, CultureInfo.InvariantCulture)
                    : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            property.SetValue(target, value);
        }

        /// <summary>The value at a property path such as "Address.City", or null.</summary>
        public static object Get(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            foreach (var name in path.Split('.'))
            {
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            }
            return item;
        }

        /// <summary>Formats with "{0:N2}"-style or "N2"-style format strings.</summary>
        public static string Format(object value, string format)
        {
            if (value == null || string.IsNullOrEmpty(format))
            {
                return value?.ToString();
            }
            return format.Contains("{0") ? string.Format(format, value)
                : value is IFormattable formattable ? formattable.ToString(format, CultureInfo.CurrentCulture) : value.ToString();
        }

        /// <summary>Orders values of one type by their own comparison, others by their text.</summary>
        public static readonly IComparer<object> Comparer = Comparer<object>.Create((a, b) =>
            a is IComparable c && b != null && a.GetType() == b.GetType() ? c.CompareTo(b)
                : string.Compare(a?.ToString(), b?.ToString(), StringComparison.CurrentCulture));

        /// <summary>A CSS length: a bare number means pixels.</summary>
        public static string Length(string value) =>
            string.IsNullOrEmpty(value) ? null : double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? value + "px" : value;

        /// <summary>The unmatched attributes that are HTML attributes (lower-case names); parameters other versions take are dropped.</summary>
        public static Dictionary<string, object> Html(IDictionary<string, object> attributes, string except = null) =>
            attributes?.Where(a => a.Key.Length > 0 && char.IsLower(a.Key[0]) && a.Key != except).ToDictionary(a => a.Key, a => a.Value);
    }
}
