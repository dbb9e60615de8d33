/*
 * Defines the base for canvas painters, which carries a size, a tag, a relative position and a
 * visibility flag. A factory builds the concrete painter from a paintable description and copies
 * those common values onto it. Only the quality histogram description is recognised, and any other
 * type throws ArgumentException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Rennetor.NData;
using Rennetor.NDim;

namespace IxteTia.Util
{
    public abstract class Painter
    {
        /// <summary>
        /// Starts false, and only subclasses can change it through the protected setter.
        /// </summary>
        private bool isClip = false;

        public abstract void Draw(Canvas gc);

        public bool IsClip
        {
            get { return isClip; }
            protected set { isClip = value; }
        }

        public int Width { get; set; }

        public int Height { get; set; }

        public string PaintableTag { get; set; }

        public int XRel { get; set; }

        public int YRel { get; set; }

        public bool IsVisible { get; set; }
    }

	public class PainterFactory
	{

        public static Painter Create(NPaintable np)
		{
            Painter p;
            if (np is NQualityHistogramPainter)
            {
                p = new QualityHistogramPainter((NQualityHistogramPainter)np);
            }
			else
			{
                throw new ArgumentException("Unknow Painter type in PaintPanel");
			}

			// The shared values are copied after the concrete painter exists, so subclass
			// constructors cannot read them yet.
			p.Height	  = np.Height;
			p.Width		  = np.Width;
			p.PaintableTag = np.PaintableTag;
            p.IsVisible = np.IsVisible;
			p.XRel		  = np.XRel;
			p.YRel		  = np.YRel;

			return p;
		}
    }
}
