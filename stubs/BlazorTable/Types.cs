// Stands in for BlazorTable's column, detail and pager declarations, its server-side loader
// types and its table interface; the table reads the declarations, they render nothing.
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using BlazorTable.Components.ServerSide;

#pragma warning disable BL0006 // the declarations in ChildContent are read from its render frames

namespace BlazorTable.Components.ServerSide
{
    public class FilterData
    {
        public int? Skip { get; set; }
        public int? Top { get; set; }
    }

    public class PaginationResult<T>
    {
        public IEnumerable<T> Records { get; set; }
        public int Skip { get; set; }
        public int Top { get; set; }
        public int Total { get; set; }
    }
}

namespace BlazorTable.Interfaces
{
    /// <summary>Loads one page of a table's rows from a server.</summary>
    public interface IDataLoader<T>
    {
        Task<PaginationResult<T>> LoadDataAsync(FilterData parameters);
    }
}

namespace BlazorTable
{
    /// <summary>
    /// This stub declares only ToggleEditMode, while BlazorTable's ITable also declares the table's
    /// paging, column and refresh members.
    /// </summary>
    public interface ITable<TableItem>
    {
        /// <summary>Switches the cells between their templates and their edit templates.</summary>
        void ToggleEditMode();
    }

    /// <summary>
    /// BlazorTable's Column takes the enclosing table as a cascading parameter and adds itself to
    /// it when initialized; this stub has no such parameter and is found only when
    /// Declarations.Read replays the fragment.
    /// </summary>
    public class Column<TableItem> : ComponentBase
    {
        private Func<TableItem, object> getter;

        [Parameter] public string Title { get; set; }
        [Parameter] public Expression<Func<TableItem, object>> Field { get; set; }
        [Parameter] public bool Sortable { get; set; } = true;
        [Parameter] public bool Filterable { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public RenderFragment<TableItem> Template { get; set; }
        [Parameter] public RenderFragment<TableItem> EditTemplate { get; set; }

        /// <summary>The value Field points at: read by reflection for a member path, else by the compiled expression.</summary>
        internal object Value(TableItem item)
        {
            if (this.Field == null)
            {
                return null;
            }
            if (this.getter == null)
            {
                var body = this.Field.Body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert ? unary.Operand : this.Field.Body;
                var names = new List<string>();
                for (; body is MemberExpression member; body = member.Expression)
                {
                    names.Insert(0, member.Member.Name);
                }
                this.getter = body == this.Field.Parameters[0]
                    ? i => names.Aggregate((object)i, (o, n) => o?.GetType().GetProperty(n)?.GetValue(o))
                    : this.Field.Compile();
            }
            return this.getter(item);
        }
    }

    public class DetailTemplate<TableItem> : ComponentBase
    {
        [Parameter] public RenderFragment<TableItem> ChildContent { get; set; }
    }

    /// <summary>
    /// This stub renders nothing, unlike BlazorTable's Pager, which draws the paging controls that
    /// these flags switch on; here the flags are only read.
    /// </summary>
    public class Pager : ComponentBase
    {
        [Parameter] public bool ShowPageNumber { get; set; }
        [Parameter] public bool ShowPageSizes { get; set; }
        [Parameter] public bool ShowTotalCount { get; set; }
    }

    internal static class Declarations
    {
        /// <summary>The components declared in a fragment, with their attributes applied, in order.</summary>
        public static List<ComponentBase> Read(RenderFragment fragment)
        {
            var list = new List<ComponentBase>();
            if (fragment == null)
            {
                return list;
            }
            using var builder = new RenderTreeBuilder();
            fragment(builder);
            var frames = builder.GetFrames();
            ComponentBase current = null;
            for (var i = 0; i < frames.Count; i++)
            {
                var frame = frames.Array[i];
                if (frame.FrameType == RenderTreeFrameType.Attribute)
                {
                    current?.GetType().GetProperty(frame.AttributeName)?.SetValue(current, frame.AttributeValue);
                    continue;
                }
                current = frame.FrameType == RenderTreeFrameType.Component && frame.ComponentType.Assembly == typeof(Pager).Assembly
                    ? (ComponentBase)Activator.CreateInstance(frame.ComponentType) : null;
                if (current != null)
                {
                    list.Add(current);
                }
            }
            return list;
        }
    }
}
