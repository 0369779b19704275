namespace ParcelPrep.Web.Client.Pages.Core
{
    /// <summary>
    /// The sites and sub-clients chosen in a SubClientMultiSelectComponent. Assigning either list
    /// from outside tells the component, which then shows the new choice.
    /// </summary>
    public class SubClientMultiSelectSearch
    {
        private List<string> siteNames = new List<string>();
        private List<string> subclientNames = new List<string>();

        internal event Action Changed;

        public List<string> SiteNames
        {
            get { return this.siteNames; }
            set { this.siteNames = value ?? new List<string>(); this.Changed?.Invoke(); }
        }

        public List<string> SubclientNames
        {
            get { return this.subclientNames; }
            set { this.subclientNames = value ?? new List<string>(); this.Changed?.Invoke(); }
        }
    }
}
