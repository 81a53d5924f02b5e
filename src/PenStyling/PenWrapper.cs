using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PenStyling
{
    /// <summary>
    /// Wraps a pen so that its stroke lies centered on, inside or outside a path.
    /// 中文：包装画笔，使描边位于路径中间、内侧或外侧。
    /// </summary>
    internal partial class PenWrapper : IDisposable
    {
        /// <summary>
        /// Compound array pattern for the current stroke mode.
        /// 中文：当前描边模式对应的复合数组模式。
        /// </summary>
        private float[] CompoundPattern
        {
            get
            {
                if (patternCache == null)
                {
                    // The same array is rewritten and returned every time, so a caller holding it
                    // sees later mode changes.
                    patternCache = new float[2];//基本为两个值模式 直接分配 (two values, allocated once)
                }
                // Each pattern keeps a band half the pen's width. 0.25 to 0.75 straddles the
                // outline; the other two patterns take one half of the pen's width each.
                switch (mode)
                {
                    case StrokeMode.Inside:
                        patternCache[0] = 0.5f;
                        patternCache[1] = 1f;
                        break;
                    case StrokeMode.Outside:
                        patternCache[0] = 0f;
                        patternCache[1] = 0.5f;
                        break;
                    default:
                        patternCache[0] = 0.25f;
                        patternCache[1] = 0.75f;
                        break;
                }
                return patternCache;
            }
        }

        /// <summary>
        /// Pen used by the wrapper.
        /// 中文：包装器使用的画笔。
        /// </summary>
        public Pen Pen { get { return wrappedPen; } }
        /// <summary>
        /// Visible stroke width (half of the internal pen width).
        /// 中文：可见描边宽度（内部画笔宽度的一半）。
        /// </summary>
        public int HalfWidth
        {
            // The cast applies to Width before the division, so this is integer division. A width
            // of 5 gives 2.
            get { return (int)Pen.Width / 2; }
            // Setting 3 gives a pen width of 6, which keeps the doubled-width rule.
            set { Pen.Width = value * 2; }
        }


        /// <summary>
        /// Reused buffer for the compound array pattern.
        /// 中文：复合数组模式的复用缓冲区。
        /// </summary>
        private float[] patternCache;

        /// <summary>
        /// Wrapped pen instance.
        /// 中文：被包装的画笔实例。
        /// </summary>
        private readonly Pen wrappedPen;

        /// <summary>
        /// Stroke mode.
        /// 中文：描边模式。
        /// </summary>
        private StrokeMode mode;

        /// <summary>
        /// Pen color value.
        /// 中文：画笔颜色值。
        /// </summary>
        public Color Color
        {
            get { return Pen.Color; }
            set { Pen.Color = value; }
        }


        /// <summary>
        /// Stroke mode accessor; changing it updates the pen's compound array.
        /// 中文：描边模式访问器，更改时更新画笔的复合数组。
        /// </summary>
        public StrokeMode Mode
        {
            get { return mode; }
            set
            {
                if (mode == value) return;
                mode = value;
                // The pattern array is rewritten in place, so it has to be assigned again for the
                // pen to use the new mode.
                Pen.CompoundArray = CompoundPattern;
            }
        }

        /// <summary>
        /// Draw the stroke before the fill, so that the fill covers its inner part.
        /// 中文：先于填充绘制描边，使填充覆盖其内侧部分。
        /// </summary>
        public bool DrawUnderFill { get; set; }

        /// <summary>
        /// Inflate a rectangle by the part of the stroke that lies outside it.
        /// 中文：按描边超出部分扩展矩形。
        /// </summary>
        public Rectangle GetBorderBounds(Rectangle rect)
        {
            if (IsVisible() && mode != StrokeMode.Inside)
            {
                // A centred stroke pokes out by half the visible width, rounded up. HalfWidth 3
                // gives ceil(1.5) = 2. An outside stroke pokes out by the full HalfWidth, and an
                // inside stroke or an invisible one leaves the rectangle unchanged.
                int outset = (mode == StrokeMode.Center) ? (int)Math.Ceiling(HalfWidth / 2d) : HalfWidth;
                rect.Inflate(outset, outset);
            }
            return rect;
        }


        /// <summary>
        /// Create an instance from a copy of the given pen.
        /// 中文：使用给定画笔的副本创建实例。
        /// </summary>
        public PenWrapper(Pen pen) : this(pen, true) { }


        /// <summary>
        /// Create an instance from the given pen or a copy of it.
        /// 中文：使用给定画笔或其副本创建实例。
        /// </summary>
        protected PenWrapper(Pen pen, bool clone)
        {
            RegisterInstance(this);
            // With clone false, the wrapper takes the caller's pen and will dispose it in Dispose.
            wrappedPen = clone ? (Pen)pen.Clone() : pen;
            wrappedPen.Alignment = PenAlignment.Center;
            // The width is doubled because each compound pattern keeps only a band half the pen's
            // width. A 1.5 pen becomes 3, and Convert.ToInt32 rounds the doubled value to a whole
            // number.
            wrappedPen.Width = Convert.ToInt32(wrappedPen.Width * 2f);
            // At this point mode still holds its default value, so any mode other than Inside or
            // Outside gets the centred band.
            wrappedPen.CompoundArray = CompoundPattern;
        }
        /// <summary>
        /// Indicates whether the stroke would draw anything.
        /// 中文：判断描边是否会绘制内容。
        /// </summary>
        public bool IsVisible()
        {
            // Pens that are not solid colour count as visible whatever the alpha of Color.
            return HalfWidth > 0 && (Pen.PenType != PenType.SolidColor || Color.A > 0);
        }

        /// <summary>
        /// Check whether an object is a wrapper whose stroke would draw anything.
        /// 中文：判断对象是否为会绘制内容的包装器。
        /// </summary>
        public static bool IsNotNullAndVisible(object pen) => pen != null && ((PenWrapper)pen).IsVisible();
        /// <summary>
        /// Release the wrapped pen.
        /// 中文：释放被包装的画笔。
        /// </summary>
        public void Dispose()
        {
            if (Pen != null) Pen.Dispose();
        }
    }
}
