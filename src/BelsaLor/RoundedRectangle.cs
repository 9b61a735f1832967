using System.Drawing.Drawing2D;
using System.Drawing;

namespace BelsaLor {
	/// <summary>
	/// Only static factory methods live here, so the class is never instantiated.
	/// </summary>
	public abstract class RoundedRectangle {

		/// <param name="corners">Specify corners to round. </param>

		public static GraphicsPath Create(int x, int y, int width, int height,
			int radius, int linew,
			RectangleCorners corners) {
			// calculate correct linew offset
			int offset = linew / 2;
			// The path is pulled inward by half the pen width so the stroke stays inside the given
			// bounds. For example, linew 3 gives offset 1, and the width and height shrink by 3.
			x += offset;
			y += offset;
			width -= linew;
			height -= linew;

			// Begin path.
			GraphicsPath path = new GraphicsPath();
			path.StartFigure();



			int xl = x;
			int xr = x + width;
			int yt = y;
			int yb = y + height;

			// The straight edges run between these points, one radius in from each side: xl_c is
			// the left edge plus radius, and xr_c is the right edge minus radius.
			int xr_c = xr - radius;
			int xl_c = x + radius;
			int yt_c = yt + radius;
			int yb_c = yb - radius;

			// Each arc is drawn inside a square one diameter wide that sits in its corner. For
			// example, radius 5 gives a 10x10 square.
			int dia = (radius * 2);
			int xr_cd = xr - dia;
			int yb_cd = yb - dia;



			// Top corners. ------------------------------------------------------

			if (((int)corners & (int)RectangleCorners.TopLeft) > 0 && radius>0)
				// Draw a nice curvy corner as the top left corner
				path.AddArc(xl, yt, dia, dia,180,90);
			else {
				// Draw a top left square corner instead
				path.AddLine(xl, yt_c, xl, yt);
				path.AddLine(xl, yt, xl_c, yt);
			}

			// Go right towards right corner. 
			path.AddLine(xl_c, yt, xr_c, yt);

			// A corner is rounded only when its flag bit is set and radius is positive, so radius
			// 0 always gives square corners.
			if (((int)corners & (int)RectangleCorners.TopRight) > 0 && radius>0)
				// Draw a nice curvy corner as the top right corner
				path.AddArc(xr_cd, yt, dia, dia, 270, 90);
			else {
				// Draw a normal square corner instead
				path.AddLine(xl_c, yt, xr, yt);
				path.AddLine(xr, yt, xr, yt_c);
			}

			path.AddLine(xr, yt_c, xr, yb_c);


			// Bottom corners. ---------------------------------------------------
			if (((int)corners & (int)RectangleCorners.BottomRight) > 0 && radius>0)
				// Draw a nice curvy corner as the bottom right corner
				path.AddArc(xr_cd, yb_cd, dia, dia, 0, 90);
			else {
				// Draw a normal square corner instead
				path.AddLine(xr, yb_c, xr, yb);
				path.AddLine(xr, yb, xr_c, yb);
			}

			// Go left towards bottom left corner. 
			path.AddLine(xr_c, yb, xl_c, yb);


			if (((int)corners & (int)RectangleCorners.BottomLeft) > 0 && radius>0)
				// Draw a nice curvy corner as the bottom left corner
				path.AddArc(xl, yb_cd, dia, dia, 90, 90);
			else {
				// Draw a normal square corner instead
				path.AddLine(xl_c, yb, xl, yb);
				path.AddLine(xl, yb, xl, yb_c);
			}

			// Go up towards the top left corner. 
			path.AddLine(xl, yb_c, xl, yt_c);

			// CloseFigure joins the last point back to the start, which completes the left edge.
			path.CloseFigure();

			return path;
		}

		/// <param name="c">Specify corners to round. </param>
		public static GraphicsPath Create(Rectangle rect, int radius, int linew,
			RectangleCorners c) {
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, linew, c);
		}


		/// <summary> Creates a rectangle with rounded corners. </summary>
		public static GraphicsPath Create(int x, int y, int width, int height, int radius, int linew) {
			return Create(x, y, width, height, radius, linew, RectangleCorners.All);
		}
		/// <summary> Creates a rectangle with rounded corners. </summary>
		public static GraphicsPath Create(System.Drawing.Rectangle rect, int radius, int linew) {
			return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, linew);
		}



		/// <summary>
		/// Specify which corners to round. None == no rounding, All == all rounding.
		/// </summary>
		public enum RectangleCorners {
			None = 0,
			TopLeft = 1,
			TopRight = 2,
			BottomLeft = 4,
			BottomRight = 8,
			/// <summary>
			/// The values are single bits, so any set of corners can be combined with the |
			/// operator.
			/// </summary>
			All = TopLeft | TopRight | BottomLeft | BottomRight
		}
	}
}
