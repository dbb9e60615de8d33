using System;
using System.Collections.Generic;

namespace Rennetor.NData
{
    /// <summary>
    /// A widget that holds others (those sent with it, and those added to it later), in a frame
    /// with or without a title, with an optional background image and how it is placed.
    /// </summary>
    public class NAbstractContainer : NWidget
    {
        public List<NWidget> Children { get; set; }

        public string Title { get; set; }

        public bool Border { get; set; }

        public string BgImage { get; set; }

        public string BgImageHorMode { get; set; }

        public string BgImageVerMode { get; set; }

        /// <summary>
        /// An unknown or missing mode is NONE.
        /// </summary>
        public static BgImageHorizontalMode GetBgImgHorizontalMode(string mode)
        {
            BgImageHorizontalMode value;
            return Enum.TryParse(mode, true, out value) ? value : BgImageHorizontalMode.NONE;
        }

        public static BgImageVerticalMode GetBgImgVerticalMode(string mode)
        {
            BgImageVerticalMode value;
            return Enum.TryParse(mode, true, out value) ? value : BgImageVerticalMode.NONE;
        }

        public BgImageHorizontalMode GetBgImgHorizontalMode()
        {
            return GetBgImgHorizontalMode(BgImageHorMode);
        }

        public BgImageVerticalMode GetBgImgVerticalMode()
        {
            return GetBgImgVerticalMode(BgImageVerMode);
        }
    }
}
