/*
 * Looks up a FunctionFeature by its tag string.
 */
using VelteLix;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    public interface IRennetorModelFunction
    {
        FunctionFeature GetFunctionFeature(string tag);
     }
}
