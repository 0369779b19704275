// Stand-in for the ZPL label renderer (Neodynamic.SDK.ZPLPrinter): the formats a label can be rendered to.
namespace Neodynamic.SDK.ZPLPrinter
{
    public enum RenderOutputFormat
    {
        PNG,
        PDF
    }
}
