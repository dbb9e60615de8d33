/*
 * Kinds of property values, numbered explicitly from zero.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public enum PropTypes : int {
        PropString = 0,
        PropInt = 1,
        PropStringArray = 2,
        PropIntArray = 3,
        PropDoubleMatrix = 4
    }
}
