/*
 * Checks drawing helpers by painting onto fresh bitmaps and reading single pixels: the shape over
 * a blurred shadow, the outline above or below the fill, the rounded-rectangle radius cap, shadow
 * bounds and string measuring. PenWrapperTests checks how stroke modes set the compound array and
 * border bounds, that the width is doubled on a copy, and when a pen counts as visible.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using PenStyling;
using ShadowDrawing;
using Xunit;

namespace QuavaVex.Tests
{
    public class GraphicsHelperTests
    {
        private static Bitmap Draw(System.Action<Graphics> paint)
        {
            // A new 32-bit ARGB bitmap starts fully transparent, so an alpha of 0 marks a pixel
            // nothing painted.
            var bitmap = new Bitmap(100, 100);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                paint(graphics);
            }

            return bitmap;
        }

        [Fact]
        public void DrawShadow_PaintsShapeOverBlurredShadowMovedByOffset()
        {
            var shape = new Rectangle(20, 20, 40, 30);
            using (var bitmap = Draw(g => GraphicsHelper.DrawShadow(g, shape, Brushes.Red, null, 5, Color.Black, 3, 5, 5)))
            {
                // The shape spans x 20–59 and y 20–49; at 40,35 the fill covers whatever shadow
                // lies below.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(40, 35).ToArgb());
                // Below and right of the shape lies the moved shadow, in its colour.
                var shadow = bitmap.GetPixel(58, 52);
                // 58,52 lies three pixels below the shape's bottom edge, so only a shadow moved
                // down can colour it.
                Assert.True(shadow.A > 0 && shadow.R == 0 && shadow.G == 0 && shadow.B == 0);
                // Its edge is blurred: neither clear nor solid.
                var edge = bitmap.GetPixel(66, 40).A;
                Assert.InRange(edge, 1, 254);
                Assert.Equal(0, bitmap.GetPixel(90, 90).A);
            }
        }

        [Fact]
        public void DrawShadow_DrawsOnlyTheShapeWithoutShadow()
        {
            var shape = new Rectangle(20, 20, 40, 30);
            using (var transparent = Draw(g => GraphicsHelper.DrawShadow(g, shape, Brushes.Red, null, 5, Color.Transparent, 3, 5, 5)))
            using (var unmoved = Draw(g => GraphicsHelper.DrawShadow(g, shape, Brushes.Red, null, 5, Color.Black)))
            {
                foreach (var bitmap in new[] { transparent, unmoved })
                {
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(40, 35).ToArgb());
                    // 62,52 is just right of and below the shape; a clear pixel there shows no
                    // shadow was painted.
                    Assert.Equal(0, bitmap.GetPixel(62, 52).A);
                }
            }
        }

        [Fact]
        public void PaintPath_OutlineGoesUnderTheFillWhenDrawUnderFillAndOverItOtherwise()
        {
            var shape = new Rectangle(10, 10, 40, 40);
            foreach (var underFill in new[] { true, false })
            {
                // The 2-wide pen is doubled to 4, and the centred compound band keeps its middle
                // half: a 2-pixel stroke straddling x = 10. So 9,30 is stroke only, while at 11,30
                // stroke and fill overlap and whichever is drawn last shows.
                using (var pen = new PenWrapper(new Pen(Color.Red, 2)) { DrawUnderFill = underFill })
                using (var bitmap = Draw(g => GraphicsHelper.DrawRoundedRect(g, shape, Brushes.Blue, pen)))
                {
                    Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(9, 30).ToArgb());
                    Assert.Equal((underFill ? Color.Blue : Color.Red).ToArgb(), bitmap.GetPixel(11, 30).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 30).ToArgb());
                }
            }
        }

        [Fact]
        public void DrawRoundedRect_CapsRadiusAtHalfTheShorterSide()
        {
            var shape = new Rectangle(10, 10, 40, 20);
            using (var round = Draw(g => GraphicsHelper.DrawRoundedRect(g, shape, Brushes.Blue, null, 100)))
            using (var square = Draw(g => GraphicsHelper.DrawRoundedRect(g, shape, Brushes.Blue)))
            {
                // Capped at 10, the ends are half circles: corners clear, the middle of each end filled.
                Assert.Equal(0, round.GetPixel(11, 11).A);
                Assert.Equal(255, round.GetPixel(11, 20).A);
                Assert.Equal(255, round.GetPixel(48, 20).A);
                Assert.Equal(255, round.GetPixel(30, 11).A);
                Assert.Equal(255, square.GetPixel(10, 10).A);
                // 52,20 is right of the shape's last column, 49: with no pen nothing is drawn
                // beyond the rectangle.
                Assert.Equal(0, square.GetPixel(52, 20).A);
            }
        }

        [Fact]
        public void ComputeShadowBounds_UnitesShapeWidenedByPenWithMovedShadow()
        {
            using (var pen = new PenWrapper(new Pen(Color.Black, 3)))
            {
                // A centred 3 wide stroke widens by 2; the shadow adds twice its size and moves right.
                Assert.Equal(new Rectangle(8, 6, 30, 28), GraphicsHelper.ComputeShadowBounds(new Rectangle(10, 10, 20, 20), pen, 1, 4));
                pen.Mode = StrokeMode.Outside;
                // Outside mode widens by the full 3 on each side, 20 + 6 = 26, and with no shadow
                // arguments nothing else is added.
                Assert.Equal(new Rectangle(7, 7, 26, 26), GraphicsHelper.ComputeShadowBounds(new Rectangle(10, 10, 20, 20), pen));
            }

            // Without a pen or shadow the bounds are the shape itself.
            Assert.Equal(new Rectangle(10, 10, 20, 20), GraphicsHelper.ComputeShadowBounds(new Rectangle(10, 10, 20, 20)));
        }

        [Fact]
        public void MeasureStringSize_MeasuresOneLineAndWrapsAtWidth()
        {
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            {
                const string text = "a text long enough to wrap over several lines";
                var line = GraphicsHelper.MeasureStringSize(text, font);
                var wrapped = GraphicsHelper.MeasureStringSize(text, font, 60);
                Assert.True(line.Width > 60 && line.Height > 0);
                Assert.True(wrapped.Width <= 60);
                // More than twice a single line's height means the text wrapped onto at least
                // three lines.
                Assert.True(wrapped.Height > line.Height * 2);
            }
        }
    }

    public class PenWrapperTests
    {
        [Fact]
        public void StrokeModesSetCompoundArrayAndBorderBounds()
        {
            var rect = new Rectangle(10, 10, 20, 20);
            using (var pen = new PenWrapper(new Pen(Color.Black, 3)))
            {
                Assert.Equal(new[] { 0.25f, 0.75f }, pen.Pen.CompoundArray);
                // A centred 3-wide stroke widens 10,10,20,20 by 2 on every side, giving 8,8,24,24.
                Assert.Equal(new Rectangle(8, 8, 24, 24), pen.GetBorderBounds(rect));
                pen.Mode = StrokeMode.Inside;
                Assert.Equal(new[] { 0.5f, 1f }, pen.Pen.CompoundArray);
                // Inside keeps the stroke within the outline, so the bounds do not grow.
                Assert.Equal(rect, pen.GetBorderBounds(rect));
                pen.Mode = StrokeMode.Outside;
                Assert.Equal(new[] { 0f, 0.5f }, pen.Pen.CompoundArray);
                Assert.Equal(new Rectangle(7, 7, 26, 26), pen.GetBorderBounds(rect));
            }
        }

        [Fact]
        public void WidthIsDoubledOnACopyAndVisibilityNeedsWidthAndColour()
        {
            var original = new Pen(Color.Black, 1.5f);
            using (var pen = new PenWrapper(original))
            {
                // The wrapper works on a copy with width 1.5 doubled to 3; the caller's pen keeps
                // 1.5.
                Assert.Equal(3f, pen.Pen.Width);
                Assert.Equal(1.5f, original.Width);
                Assert.Equal(PenAlignment.Center, pen.Pen.Alignment);
                Assert.True(pen.IsVisible());
                pen.Color = Color.Transparent;
                Assert.False(pen.IsVisible());
            }

            using (var thin = new PenWrapper(new Pen(Color.Black, 0.2f)))
            {
                Assert.False(thin.IsVisible());
                Assert.False(PenWrapper.IsNotNullAndVisible(null));
                // A 0.2-wide pen counts as invisible and adds nothing to the border bounds.
                Assert.Equal(new Rectangle(1, 1, 5, 5), thin.GetBorderBounds(new Rectangle(1, 1, 5, 5)));
            }
        }
    }
}
