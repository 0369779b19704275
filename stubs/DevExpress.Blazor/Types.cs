// Stands in for the DevExpress.Blazor option enums, template contexts, event arguments and
// interfaces that the client uses; each enum holds the members the pages pass.
using Microsoft.AspNetCore.Components;

namespace DevExpress.Blazor
{
    public enum SizeMode { Small, Medium, Large }
    public enum GridPagerPosition { Bottom }
    public enum GridColumnFixedPosition { Left, Right }
    public enum GridFilterMenuButtonDisplayMode { Always }
    public enum GridColumnFilterMode { DisplayText }
    public enum GridColumnSortOrder { Descending }
    public enum GridColumnResizeMode { NextColumn }
    public enum GridSearchTextParseMode { GroupWordsByAnd }
    public enum GridSelectAllCheckboxMode { AllPages }
    public enum GridSelectionMode { Single }
    public enum GridElementType { DataRow, HeaderCell, DetailRow }
    public enum MenuDropDownActionMode { Click, Hover }
    public enum ItemPosition { Center, End }
    public enum ButtonRenderStyle { Info, Secondary }
    public enum CheckType { Switch }
    public enum LabelPosition { Left }
    public enum DataEditorClearButtonDisplayMode { Auto }
    public enum DropDownWidthMode { ContentWidth, EditorWidth }
    public enum DataGridFilteringMode { None, Contains }
    public enum ListSearchFilterCondition { StartsWith }
    public enum ListSearchMode { AutoSearch }
    public enum FlyoutCloseMode { Close }
    public enum HorizontalAlignment { Center }
    public enum VerticalAlignment { Top }
    public enum ListBoxSelectionMode { Multiple }

    /// <summary>Mask strings for <see cref="DxMaskedInput{T}"/>: .NET numeric format strings.</summary>
    public static class NumericMask
    {
        public const string Currency = "c";
    }

    public class GridColumnCellDisplayTemplateContext
    {
        public object DataItem { get; set; }
        public int VisibleIndex { get; set; }
    }

    public class GridDataColumnCellDisplayTemplateContext : GridColumnCellDisplayTemplateContext
    {
        public object Value { get; set; }
        public string DisplayText { get; set; }
    }

    public class GridDetailRowTemplateContext
    {
        public object DataItem { get; set; }
        public int VisibleIndex { get; set; }
    }

    public class GridColumnHeaderCaptionTemplateContext
    {
        public string Caption { get; set; }
    }

    public class GridCustomizeElementEventArgs
    {
        public GridElementType ElementType { get; set; }
        public int VisibleIndex { get; set; }
        public string CssClass { get; set; }
        public string Style { get; set; }
    }

    /// <summary>
    /// Declares only these four methods, where the DevExpress IGrid interface has many more, such
    /// as members for selection, paging and reloading data, so code that uses any other member will
    /// not compile against this stub.
    /// </summary>
    public interface IGrid
    {
        void CollapseAllDetailRows();
        void ExpandDetailRow(int visibleIndex);
        Task SetFocusedDataItemAsync(object dataItem);
        Task MakeDataItemVisibleAsync(object dataItem);
    }

    public interface IDropDownBox
    {
        object Value { get; set; }
        void BeginUpdate();
        void EndUpdate();
        void HideDropDown();
    }

    public class DropDownBoxTemplateContext
    {
        public IDropDownBox DropDownBox { get; set; }
    }

    public class DropDownBoxQueryDisplayTextContext
    {
        public object Value { get; set; }
    }

    public interface IMenuItemInfo { }

    public interface IPopupElementInfo { }

    public interface IFileInputSelectedFile
    {
        long Size { get; }
        string Type { get; }
        Stream OpenReadStream(long maxAllowedSize);
    }

    public class FilesUploadingEventArgs
    {
        public IReadOnlyList<IFileInputSelectedFile> Files { get; set; }
    }

    /// <summary>A grid column declared inside <see cref="DxGrid.Columns"/>; the grid reads its parameters, it renders nothing itself.</summary>
    public abstract class DxGridColumn : ComponentBase
    {
        [Parameter] public string Width { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter(CaptureUnmatchedValues = true)] public IDictionary<string, object> Attributes { get; set; }
    }

    public class DxGridDataColumn : DxGridColumn
    {
        [Parameter] public string FieldName { get; set; }
        [Parameter] public string Caption { get; set; }
        [Parameter] public string DisplayFormat { get; set; }
        [Parameter] public int MinWidth { get; set; }
        [Parameter] public bool? AllowSort { get; set; }
        [Parameter] public GridColumnSortOrder? SortOrder { get; set; }
        [Parameter] public GridColumnFixedPosition? FixedPosition { get; set; }
        [Parameter] public GridColumnFilterMode? FilterMode { get; set; }
        [Parameter] public GridFilterMenuButtonDisplayMode? FilterMenuButtonDisplayMode { get; set; }
        [Parameter] public RenderFragment<GridDataColumnCellDisplayTemplateContext> CellDisplayTemplate { get; set; }
    }

    public class DxGridSelectionColumn : DxGridColumn
    {
        [Parameter] public bool AllowSelectAll { get; set; }
    }

    /// <summary>A list column of <see cref="DxComboBox{TData, TValue}"/>; the combo box reads its parameters.</summary>
    public class DxListEditorColumn : ComponentBase
    {
        [Parameter] public string FieldName { get; set; }
        [Parameter] public string Caption { get; set; }
        [Parameter] public string Width { get; set; }
    }
}
