/*
 * Collects variables, optionally only external ones; ta defaults to null.
 */
namespace Rennetor.LiveLink.Excel.Core.Interfaces {
    public interface IVariablesExtractor {
        void GetVariables(bool onlyExtern, string[] ta = null);
    }
}
