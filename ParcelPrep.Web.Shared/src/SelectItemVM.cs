/*
 * Value and display text for one drop-down option; DisplayModelUtility's builders leave
 * ParentValue and ParentText null.
 */
namespace ParcelPrep.Web.Shared
{
        public class SelectItemVM
        {
                public string Value { get; set; }
                public string Text { get; set; }
                public string ParentValue { get; set; }
                public string ParentText { get; set; }
        }
}
