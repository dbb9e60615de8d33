namespace Rennetor.LiveLink.Excel.Ribbon
{
    using Rennetor.LiveLink.Excel.Core.Interfaces;
    using VelteLix;

    public class RennetorModelFunction : IRennetorModelFunction
    {
        private IRennetorModelService _RennetorModelService;

        public RennetorModelFunction(IRennetorModelService rennetorModelService)
        {
            this._RennetorModelService = rennetorModelService;
        }

        public FunctionFeature GetFunctionFeature(string tag)
        {
            FunctionFeature functionFeature;
            // A dotted tag addresses a feature inside a function: "f1.sub" looks up function "f1",
            // then feature "sub". Only the first dot splits the tag, so "a.b.c" looks up feature
            // "b.c" of "a".
            if (tag.Contains("."))
            {
                int indexOfDot = tag.IndexOf('.');
                functionFeature = _RennetorModelService.Model.func(tag.Substring(0, indexOfDot)).feature(tag.Substring(indexOfDot + 1));
            }
            else
            {
                functionFeature = _RennetorModelService.Model.func(tag);
            }

            return functionFeature;
        }
    }
}
