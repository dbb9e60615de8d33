using System;

namespace Rennetor.NData
{
    /// <summary>
    /// A widget that holds others, with an optional background image and how it is placed.
    /// </summary>
    public class NAbstractContainer : NWidget
    {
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
