/*
 * Draws filled and outlined rounded rectangles with an optional soft drop shadow, computes how
 * much area such a shadow covers, and measures text against the screen. DrawShadow builds the
 * rounded path and hands it to the nested ShadowRenderer. ShadowRenderer paints the path into a
 * bitmap padded by twice the shadow size, then box-blurs its alpha channel twice. DrawShadow draws
 * that bitmap at the shadow's offset and paints the shape over it with PaintPath.
 * ComputeShadowBounds and InflateBounds use the same padding rule, twice the shadow size on each
 * side, so their result matches where DrawShadow puts the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using PenStyling;

namespace ShadowDrawing
{
	internal static class GraphicsHelper
	{
		[DllImport("User32.dll")]
		private static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("User32.dll")]
		private static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

		/// <summary>
		/// Returns the smallest rectangle covering both the shape and its shadow. Given a pen, the
		/// shape bounds come from the pen wrapper's GetBorderBounds first. Example: bounds
		/// (10,10,100,50), shadowSize 3, offset (2,4) inflates by 6 to (4,4,112,62), shifts to
		/// (6,8,112,62), and the union with the original is also (6,8,112,62).
		/// </summary>
		public static Rectangle ComputeShadowBounds(Rectangle bounds, PenWrapper pen = null, int shadowSize = 0, int offsetX = 0, int offsetY = 0)
		{
			if (pen != null)
			{
				bounds = GraphicsHelper.GetBorderBounds(pen, bounds);
			}
			Rectangle shadow = GraphicsHelper.InflateBounds(bounds, shadowSize);
			shadow.Offset(offsetX, offsetY);
			return GraphicsHelper.UnionBounds(bounds, shadow);
		}

		/// <summary>
		/// A positive width gives a layout box that wide and 999999 tall, so text wraps at that
		/// width with effectively no height limit. A width of zero or less passes an empty size.
		/// </summary>
		public static SizeF MeasureStringSize(object text, object font, int width = 0, StringFormat format = null)
		{
			return GraphicsHelper.MeasureStringWithDc(text, font, new SizeF(width, (width <= 0) ? 0 : 999999), format);
		}

		/// <summary>
		/// Measures on a Graphics made from the screen device context, since GetDC(IntPtr.Zero)
		/// needs no window or control. The finally block disposes the Graphics before releasing the
		/// DC it wraps, and skips the release if GetDC returned zero.
		/// </summary>
		public static SizeF MeasureStringWithDc(object text, object font, SizeF layoutArea, StringFormat format = null)
		{
			IntPtr hDC = IntPtr.Zero;
			Graphics graphics = null;
			try
			{
				hDC = GraphicsHelper.GetDC(IntPtr.Zero);
				graphics = GraphicsHelper.GraphicsFromHdc(hDC);
				GraphicsHelper.SetPixelOffsetMode(graphics, PixelOffsetMode.HighQuality);
				return GraphicsHelper.MeasureString(graphics, text, font, layoutArea, format);
			}
			finally
			{
				if (graphics != null)
				{
					GraphicsHelper.DisposeGraphics(graphics);
				}
				if (GraphicsHelper.IsValidHandle(hDC, IntPtr.Zero))
				{
					GraphicsHelper.ReleaseDC(IntPtr.Zero, hDC);
				}
			}
		}

		/// <summary>
		/// The radius is clamped to half the shorter side so opposite corner arcs cannot overlap.
		/// Example: a 40x20 rectangle with radius 15 clamps to 10, giving 20x20 arc boxes. A
		/// clamped radius below 1, including any negative one, yields a plain rectangle. The four
		/// arcs are added clockwise from top-left (180, 270, 0, 90 degrees), and CloseFigure joins
		/// the last arc back to the first.
		/// </summary>
		private static GraphicsPath CreateRoundedRectanglePath(Rectangle bounds, int radius)
		{
			radius = GraphicsHelper.MinInt(radius, GraphicsHelper.MinInt(bounds.Width, bounds.Height) / 2);
			GraphicsPath graphicsPath = new GraphicsPath();
			if (radius < 1)
			{
				GraphicsHelper.AddRectanglePath(graphicsPath, bounds);
				return graphicsPath;
			}
			int diameter = radius * 2;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Y, diameter, diameter);
			GraphicsHelper.AddArcToPath(graphicsPath, rectangle, 180f, 90f);
			// The same arc box is moved from corner to corner, so each step changes only one
			// coordinate.
			rectangle.X = bounds.X + bounds.Width - diameter;
			GraphicsHelper.AddArcToPath(graphicsPath, rectangle, 270f, 90f);
			rectangle.Y = bounds.Y + bounds.Height - diameter;
			GraphicsHelper.AddArcToPath(graphicsPath, rectangle, 0f, 90f);
			rectangle.X = bounds.X;
			GraphicsHelper.AddArcToPath(graphicsPath, rectangle, 90f, 90f);
			GraphicsHelper.CloseFigure(graphicsPath);
			return graphicsPath;
		}

		/// <summary>
		/// A fully transparent shadow colour, or a zero size with zero offset, skips shadow
		/// rendering and just paints the shape. Otherwise the shadow bitmap is drawn first so the
		/// shape lands on top of it. The brush and pen arrive as object and are cast, so they must
		/// be a Brush and a PenWrapper, or null.
		/// </summary>
		public static void DrawShadow(object graphics, Rectangle bounds, object brush, object pen, int radius, Color shadowColor, int shadowSize = 0, int offsetX = 0, int offsetY = 0)
		{
			if (shadowColor.A == 0 || (shadowSize == 0 && offsetX == 0 && offsetY == 0))
			{
				GraphicsHelper.DrawRoundedRect(graphics, bounds, (Brush)brush, (PenWrapper)pen, radius);
				return;
			}
			GraphicsPath graphicsPath = null;
			Bitmap bitmap = null;
			try
			{
				graphicsPath = GraphicsHelper.GetRoundedPath(bounds, radius);
				bitmap = ShadowRenderer.CreateShadowBitmap(graphicsPath, shadowColor, shadowSize);
				// The bitmap was made with a margin of 2*shadowSize around the path, so inflating
				// by the same amount gives its top-left corner before the offset is applied.
				Rectangle shadowBounds = GraphicsHelper.InflateBounds(bounds, shadowSize);
				shadowBounds.Offset(offsetX, offsetY);
				GraphicsHelper.DrawImageAt(graphics, bitmap, shadowBounds.Location);
				GraphicsHelper.PaintPath(graphics, graphicsPath, (Brush)brush, (PenWrapper)pen);
			}
			finally
			{
				if (graphicsPath != null)
				{
					GraphicsHelper.DisposePath(graphicsPath);
				}
				if (bitmap != null)
				{
					GraphicsHelper.DisposeImage(bitmap);
				}
			}
		}

		/// <summary>
		/// Paints the path and then disposes it, even if painting throws.
		/// </summary>
		public static void DrawRoundedRect(object graphics, Rectangle bounds, Brush brush = null, PenWrapper pen = null, int radius = 0)
		{
			GraphicsPath graphicsPath = GraphicsHelper.GetRoundedPath(bounds, radius);
			try
			{
				GraphicsHelper.PaintPath(graphics, graphicsPath, brush, pen);
			}
			finally
			{
				if (graphicsPath != null)
				{
					GraphicsHelper.DisposeObject(graphicsPath);
				}
			}
		}

		public static void PaintPath(object graphics, object path, Brush brush = null, PenWrapper pen = null)
		{
			// When the pen's DrawUnderFill is true, the outline is drawn before the fill, so the fill
			// covers its inner half. Otherwise the outline is drawn on top after the fill.
			if (pen != null && GraphicsHelper.IsPenVisible(pen) && GraphicsHelper.IsDrawnUnderFill(pen))
			{
				GraphicsHelper.DrawGraphicsPath(graphics, GraphicsHelper.GetPen(pen), path);
			}
			if (brush != null)
			{
				GraphicsHelper.FillGraphicsPath(graphics, brush, path);
			}
			if (pen != null && GraphicsHelper.IsPenVisible(pen) && !GraphicsHelper.IsDrawnUnderFill(pen))
			{
				GraphicsHelper.DrawGraphicsPath(graphics, GraphicsHelper.GetPen(pen), path);
			}
		}

		/// <summary>
		/// Delegates to the pen wrapper, which decides how far the outline extends past the bounds.
		/// </summary>
		internal static Rectangle GetBorderBounds(object pen, Rectangle bounds)
		{
			return ((PenWrapper)pen).GetBorderBounds(bounds);
		}

		/// <summary>
		/// Inflates by 2*shadowSize per side, the same margin ShadowRenderer pads its bitmap with.
		/// </summary>
		internal static Rectangle InflateBounds(Rectangle bounds, int shadowSize)
		{
			return ShadowRenderer.InflateRectangle(bounds, shadowSize);
		}

		internal static Rectangle UnionBounds(Rectangle first, Rectangle second)
		{
			return Rectangle.Union(first, second);
		}

		internal static Graphics GraphicsFromHdc(IntPtr hdc)
		{
			return Graphics.FromHdc(hdc);
		}

		internal static void SetPixelOffsetMode(object graphics, PixelOffsetMode mode)
		{
			((Graphics)graphics).PixelOffsetMode = mode;
		}

		internal static SizeF MeasureString(object graphics, object text, object font, SizeF layoutArea, object format)
		{
			return ((Graphics)graphics).MeasureString((string)text, (Font)font, layoutArea, (StringFormat)format);
		}

		internal static void DisposeGraphics(object graphics)
		{
			((Graphics)graphics).Dispose();
		}

		internal static bool IsValidHandle(IntPtr handle, IntPtr invalid)
		{
			return handle != invalid;
		}

		internal static int MinInt(int first, int second)
		{
			return Math.Min(first, second);
		}

		internal static void AddRectanglePath(object path, Rectangle bounds)
		{
			((GraphicsPath)path).AddRectangle(bounds);
		}

		internal static void AddArcToPath(object path, Rectangle bounds, float startAngle, float sweepAngle)
		{
			((GraphicsPath)path).AddArc(bounds, startAngle, sweepAngle);
		}

		internal static void CloseFigure(object path)
		{
			((GraphicsPath)path).CloseFigure();
		}

		internal static GraphicsPath GetRoundedPath(Rectangle bounds, int radius)
		{
			return CreateRoundedRectanglePath(bounds, radius);
		}

		internal static void DrawImageAt(object graphics, object image, Point location)
		{
			((Graphics)graphics).DrawImageUnscaled((Image)image, location);
		}

		internal static void DisposePath(object path)
		{
			((GraphicsPath)path).Dispose();
		}

		internal static void DisposeImage(object image)
		{
			((Image)image).Dispose();
		}

		internal static void DisposeObject(object value)
		{
			((IDisposable)value).Dispose();
		}

		internal static bool IsPenVisible(object pen)
		{
			return PenWrapper.IsNotNullAndVisible(pen);
		}

		internal static bool IsDrawnUnderFill(object pen)
		{
			return ((PenWrapper)pen).DrawUnderFill;
		}

		internal static object GetPen(object pen)
		{
			return ((PenWrapper)pen).Pen;
		}

		internal static void DrawGraphicsPath(object graphics, object pen, object path)
		{
			((Graphics)graphics).DrawPath((Pen)pen, (GraphicsPath)path);
		}

		internal static void FillGraphicsPath(object graphics, object brush, object path)
		{
			((Graphics)graphics).FillPath((Brush)brush, (GraphicsPath)path);
		}

		/// <summary>
		/// Renders a path's shadow as a standalone bitmap whose colour pixels are the shadow colour
		/// and whose alpha carries the blurred shape.
		/// </summary>
		private static class ShadowRenderer
		{
			/// <summary>
			/// Path bounds are rounded outward with Ceiling so the whole path fits in whole pixels.
			/// The spread, twice the shadow size, is returned so callers can place the path inside
			/// the padded area.
			/// </summary>
			public static Rectangle GetInflatedBounds(object path, int shadowSize, out Rectangle pathBounds, out int spread)
			{
				pathBounds = CeilingRectangle(GetPathBounds(path));
				Rectangle bounds = pathBounds;
				spread = shadowSize * 2;
				bounds.Inflate(spread, spread);
				return bounds;
			}

			public static Rectangle InflateRectangle(Rectangle bounds, int shadowSize)
			{
				int spread = shadowSize * 2;
				bounds.Inflate(spread, spread);
				return bounds;
			}

			/// <summary>
			/// Two blur passes of radius shadowSize can each spread alpha by shadowSize pixels, so
			/// the 2*shadowSize margin holds the full blur without clipping. A transparent colour
			/// returns an empty bitmap of the padded size.
			/// </summary>
			public static Bitmap CreateShadowBitmap(object path, Color color, int shadowSize = 5)
			{
				Rectangle pathBounds;
				int spread;
				Rectangle bounds = GetInflatedBounds(path, shadowSize, out pathBounds, out spread);
				Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
				if (color.A == 0)
				{
					return bitmap;
				}
				Graphics graphics = null;
				GraphicsPath shadowPath = null;
				Matrix matrix = null;
				SolidBrush brush = null;
				try
				{
					matrix = new Matrix();
					// Moves the path so its bounds' top-left lands at (spread, spread) inside the
					// bitmap, leaving an equal margin on every side.
					TranslateMatrix(matrix, -pathBounds.X + spread, -pathBounds.Y + spread);
					shadowPath = (GraphicsPath)ClonePath(path);
					TransformPath(shadowPath, matrix);
					brush = new SolidBrush(color);
					graphics = GraphicsFromImage(bitmap);
					// Anti-aliased fill gives the shape soft partial-alpha edges before blurring.
					SetSmoothingMode(graphics, SmoothingMode.HighQuality);
					SetPixelOffset(graphics, PixelOffsetMode.HighQuality);
					FillPathOnGraphics(graphics, brush, shadowPath);
				}
				finally
				{
					if (graphics != null)
					{
						DisposeGraphicsObject(graphics);
					}
					if (brush != null)
					{
						DisposeBrush(brush);
					}
					if (shadowPath != null)
					{
						DisposePathObject(shadowPath);
					}
					if (matrix != null)
					{
						DisposeMatrix(matrix);
					}
				}
				// With no shadow size there is no margin to blur into, so the hard-edged fill is
				// returned as is.
				if (shadowSize <= 0)
				{
					return bitmap;
				}
				BitmapData data = null;
				try
				{
					// Locking as 32bppArgb fixes the byte layout BlurAlpha relies on: four bytes
					// per pixel in B, G, R, A order.
					data = LockBitmapBits(bitmap, new Rectangle(0, 0, GetImageWidth(bitmap), GetImageHeight(bitmap)), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
					ApplyBlur(data, shadowSize, color);
					// A second box pass makes a smoother, tent-shaped falloff than one box blur
					// alone.
					ApplyBlur(data, shadowSize, color);
				}
				finally
				{
					UnlockBitmapBits(bitmap, data);
				}
				return bitmap;
			}

			/// <summary>
			/// Box-blurs only the alpha byte of each pixel. A horizontal pass reads from pixels
			/// into buffer, then a vertical pass reads buffer back into pixels, and the whole array
			/// is copied back into the locked bits.
			/// </summary>
			private static void BlurAlpha(object data, int radius, Color color)
			{
				byte[] pixels = new byte[GetBitmapStride(data) * GetBitmapHeight(data)];
				CopyToManaged(GetBitmapScan0(data), pixels, 0, pixels.Length);
				byte red = color.R;
				byte green = color.G;
				byte blue = color.B;
				// Transparent pixels get the shadow colour in their colour bytes, so pixels that
				// gain alpha from the blur show the shadow colour rather than the default zero
				// (black). In B,G,R,A order, alpha-1 is red and alpha-3 is blue.
				for (int alpha = 3; alpha < pixels.Length; alpha += 4)
				{
					if (pixels[alpha] == 0)
					{
						pixels[alpha - 1] = red;
						pixels[alpha - 2] = green;
						pixels[alpha - 3] = blue;
					}
				}
				byte[] buffer = new byte[pixels.Length];
				// Each output is the mean of a 2*radius+1 pixel window. Pixels past an edge count
				// as copies of the edge pixel.
				int divisor = 2 * radius + 1;
				int stride = GetBitmapStride(data);
				int width = GetBitmapWidth(data);
				int height = GetBitmapHeight(data);

				for (int row = 0; row < height; row++)
				{
					int target = row * stride;
					int trailing = target;
					int leading = target + radius * 4;
					int first = pixels[target + 3];
					int last = pixels[target + stride - 1];
					// The starting sum is the window centred one pixel before the row start, with
					// the first pixel repeated for positions off the edge. Example: radius 2 gives
					// 3*a0 + a1 after this loop, and adding a2 - a0 below gives 3*a0 + a1 + a2,
					// the window a0,a0,a0,a1,a2 for pixel 0.
					int sum = (radius + 1) * first;
					for (int i = 0; i < radius; i++)
					{
						sum += pixels[target + i * 4 + 3];
					}
					// The left edge: the window grows on the right while the pixel leaving on the
					// left is always the repeated first value.
					for (int i = 0; i <= radius; i++)
					{
						sum += pixels[leading + 3] - first;
						buffer[target + 3] = (byte)(sum / divisor);
						leading += 4;
						target += 4;
					}
					// The interior: a running sum adds the entering pixel and subtracts the
					// leaving one, so each output costs constant work whatever the radius.
					for (int i = radius + 1; i < width - radius; i++)
					{
						sum += pixels[leading + 3] - pixels[trailing + 3];
						buffer[target + 3] = (byte)(sum / divisor);
						trailing += 4;
						leading += 4;
						target += 4;
					}
					// The right edge: the entering value is the repeated last pixel of the row.
					for (int i = width - radius; i < width; i++)
					{
						sum += last - pixels[trailing + 3];
						buffer[target + 3] = (byte)(sum / divisor);
						trailing += 4;
						target += 4;
					}
				}

				// Same scheme down each column, stepping by stride instead of 4 and reading the
				// horizontally blurred alpha from buffer.
				for (int column = 0; column < width; column++)
				{
					int target = column * 4;
					int trailing = target;
					int leading = target + radius * stride;
					int first = buffer[target + 3];
					int last = buffer[target + (height - 1) * stride + 3];
					int sum = (radius + 1) * first;
					for (int i = 0; i < radius; i++)
					{
						sum += buffer[target + i * stride + 3];
					}
					for (int i = 0; i <= radius; i++)
					{
						sum += buffer[leading + 3] - first;
						pixels[target + 3] = (byte)(sum / divisor);
						leading += stride;
						target += stride;
					}
					for (int i = radius + 1; i < height - radius; i++)
					{
						sum += buffer[leading + 3] - buffer[trailing + 3];
						pixels[target + 3] = (byte)(sum / divisor);
						trailing += stride;
						leading += stride;
						target += stride;
					}
					for (int i = height - radius; i < height; i++)
					{
						sum += last - buffer[trailing + 3];
						pixels[target + 3] = (byte)(sum / divisor);
						trailing += stride;
						target += stride;
					}
				}

				// Colour bytes in pixels are untouched by either pass, so writing the whole array
				// back only changes alpha, apart from the recoloured transparent pixels.
				CopyToUnmanaged(pixels, 0, GetBitmapScan0(data), pixels.Length);
			}

			internal static RectangleF GetPathBounds(object path)
			{
				return ((GraphicsPath)path).GetBounds();
			}

			internal static Rectangle CeilingRectangle(RectangleF bounds)
			{
				return Rectangle.Ceiling(bounds);
			}

			internal static void TranslateMatrix(object matrix, float offsetX, float offsetY)
			{
				((Matrix)matrix).Translate(offsetX, offsetY);
			}

			internal static object ClonePath(object path)
			{
				return ((GraphicsPath)path).Clone();
			}

			internal static void TransformPath(object path, object matrix)
			{
				((GraphicsPath)path).Transform((Matrix)matrix);
			}

			internal static Graphics GraphicsFromImage(object image)
			{
				return Graphics.FromImage((Image)image);
			}

			internal static void SetSmoothingMode(object graphics, SmoothingMode mode)
			{
				((Graphics)graphics).SmoothingMode = mode;
			}

			internal static void SetPixelOffset(object graphics, PixelOffsetMode mode)
			{
				((Graphics)graphics).PixelOffsetMode = mode;
			}

			internal static void FillPathOnGraphics(object graphics, object brush, object path)
			{
				((Graphics)graphics).FillPath((Brush)brush, (GraphicsPath)path);
			}

			internal static void DisposeGraphicsObject(object graphics)
			{
				((Graphics)graphics).Dispose();
			}

			internal static void DisposeBrush(object brush)
			{
				((Brush)brush).Dispose();
			}

			internal static void DisposePathObject(object path)
			{
				((GraphicsPath)path).Dispose();
			}

			internal static void DisposeMatrix(object matrix)
			{
				((Matrix)matrix).Dispose();
			}

			internal static int GetImageWidth(object image)
			{
				return ((Image)image).Width;
			}

			internal static int GetImageHeight(object image)
			{
				return ((Image)image).Height;
			}

			internal static BitmapData LockBitmapBits(object bitmap, Rectangle bounds, ImageLockMode mode, PixelFormat format)
			{
				return ((Bitmap)bitmap).LockBits(bounds, mode, format);
			}

			internal static void ApplyBlur(object data, int radius, Color color)
			{
				BlurAlpha(data, radius, color);
			}

			internal static void UnlockBitmapBits(object bitmap, object data)
			{
				((Bitmap)bitmap).UnlockBits((BitmapData)data);
			}

			internal static int GetBitmapStride(object data)
			{
				return ((BitmapData)data).Stride;
			}

			internal static int GetBitmapHeight(object data)
			{
				return ((BitmapData)data).Height;
			}

			internal static IntPtr GetBitmapScan0(object data)
			{
				return ((BitmapData)data).Scan0;
			}

			/// <summary>
			/// The managed array is sized stride*height, so any padding at the end of each row is
			/// copied too. That is why row starts are computed as row*stride.
			/// </summary>
			internal static void CopyToManaged(IntPtr source, object destination, int startIndex, int length)
			{
				Marshal.Copy(source, (byte[])destination, startIndex, length);
			}

			internal static int GetBitmapWidth(object data)
			{
				return ((BitmapData)data).Width;
			}

			internal static void CopyToUnmanaged(object source, int startIndex, IntPtr destination, int length)
			{
				Marshal.Copy((byte[])source, startIndex, destination, length);
			}
		}
	}
}
