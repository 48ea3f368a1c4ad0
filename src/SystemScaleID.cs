/*
 * Three scale identifiers, x1 to x3, numbered 0, 1 and 2.
 */
namespace Stimulsoft.Reports.Setup
{
    public enum SystemScaleID
    {
        x1,
        x2,
        x3
    }
}
