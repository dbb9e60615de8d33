/*
 * Carries the tags of models changed on the server to a model-change handler.
 */
using System;

namespace VelteLix.Util
{
    public class ModelChangeInfo
    {
        public String[] ModelTags { get; private set; }

        public ModelChangeInfo(String[] modelTags)
        {
            ModelTags = modelTags;
        }
    }
}
