/*
 * Preset choices for a date range filter, from no range through fixed spans to a custom range;
 * values run from 0 to 11.
 */
namespace ParcelPrep.Web.Shared.Models
{
    public enum SelectedDateRange
    {
        NoRange = 0,
        Last7Days = 1,
        Last14Days = 2,
        Last30Days = 3,
        Last90Days = 4,
        CurrentWeek = 5,
        LastWeek = 6,
        CurrentMonth = 7,
        LastMonth = 8,
        Today = 9,
        Month = 10,
        CustomRange = 11

    }
}
