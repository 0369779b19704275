/*
 * Holds one nullable count, mapped to the CountOutputs entry, which has no key declared.
 */
namespace ParcelPrep.Reports.Data.Models;

public partial class CountOutput
{
	public int? Count { get; set; }
}
