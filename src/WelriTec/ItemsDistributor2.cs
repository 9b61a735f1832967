/*
 * Searches for a grid layout for board items. It takes each item's center, bounds the centers by
 * their extreme coordinates, and tries every column and row count up to the item count whose cells
 * can hold all items. AssignToGrid scores each candidate lattice, the candidates are ranked with
 * the lowest score first, and the result is only written to the trace; the items themselves are
 * not moved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Diagnostics;

namespace WelriTec

{
    class ItemsDistributor2
    {
       
        /// <summary>
        /// Marks an empty cell: index -1 and the largest float as its distance.
        /// </summary>
        static KeyValuePair<int, float> noitem = new KeyValuePair<int, float>(-1, float.MaxValue);
                                              

        public static void Distribute(List<IBoardItem> items)
        {
            // With fewer than two items there is nothing to arrange, so the method returns before
            // building any grid.
            if (items.Count() < 2)
            {
                Trace.WriteLine(" too few items to distribute");
                return;
            }
            List<PointF> centers = new List<PointF>();
            foreach (var i in items)
            {
                centers.Add(new PointF(i.X + i.Width/2f, i.Y + i.Heigh/2f));
            }

            Trace.WriteLine("got " + centers.Count + " to distribute");

            float left = items.Min(a => a.HorizontalCenter);
            float top = items.Min(a => a.VerticalCenter);
            float right = items.Max(a => a.HorizontalCenter);
            float bottom = items.Max(a => a.VerticalCenter);

            var area_w = right - left;
            var area_h = bottom - top;
            Trace.WriteLine("area_w " + area_w + ", area_h " + area_h);


            // maxc bounds both loops and the grid size; minc, ceil(sqrt(n)), is only traced, e.g.
            // 5 items give 3.
            int maxc = items.Count;
            int minc = (int)Math.Ceiling(Math.Sqrt(items.Count));

            Trace.WriteLine("min size " + minc + ", max size: " + maxc);

            // XY: grid[width][height]
            List<List<KeyValuePair<int, float>>> grid = new List<List<KeyValuePair<int, float>>>();

            // maxc columns of maxc cells fit every tested shape; ResetGrid clears only the part in
            // use.
            for (int i = 0; i < maxc; i++)
            {
                var chunk = new List<KeyValuePair<int, float>>();
                for (int j = 0; j < maxc; j++)
                {
                    chunk.Add(noitem);
                }
                grid.Add(chunk);
            }



            List<KeyValuePair<float, KeyValuePair<int, int>>> rank = new List<KeyValuePair<float, KeyValuePair<int,int>>>();


            for (int cols = 1; cols <= maxc; cols++)
            {
                for (int rows = 1; rows <= maxc; rows++)
                {
                    // Shapes with fewer cells than items are skipped, e.g. 5 items allow 1×5 and
                    // 2×3 but not 2×2.
                    if ((rows * cols) >= items.Count)
                    {
                        ResetGrid(grid, rows, cols);
                        Trace.WriteLine("performing test c/r " + cols + "/" + rows + " space: " + (rows * cols));
                        float val = AssignToGrid(grid, centers, left, right, top, bottom, cols, rows);
                        if (val >= 0)
                        {
                            Trace.WriteLine("CANDIDATE");
                            rank.Add(new KeyValuePair<float, KeyValuePair<int, int>>(val, new KeyValuePair<int, int>(cols, rows)));
                        }
                        else
                            Trace.WriteLine("test failed");
                    }
                }
            }
            Trace.WriteLine("rank has " + rank.Count + " entries");
            if (rank.Count > 0)
            {
                // An ascending sort puts the lowest total distance first; Value holds (cols,
                // rows).
                rank.Sort((a, b) => a.Key.CompareTo(b.Key));
                Trace.WriteLine("winner is: "  + rank[0].Key + " " + rank[0].Value);
            }
            else
                Trace.WriteLine("item winner");


        }

        /// <summary>
        /// Lays c columns and r rows of points from left/top to right/bottom and sums the distance
        /// from every center to every point. Each center overwrites each cell, so the cells end up
        /// holding the last center's index and distance.
        /// </summary>
        private static float AssignToGrid(List<List<KeyValuePair<int, float>>> grid, List<PointF> centers, float left, float right, float top, float bottom, int c, int r )
        {
            var w = right - left;
            var h = bottom - top;
            var dist = 0.0f;

            // With a single column or row, every point sits at left or top; otherwise, e.g., width
            // 90 with 4 columns gives a step of 30: left, +30, +60, +90.
            var deltax = c == 1 ? 0: w / (c - 1);
            var deltay = r == 1 ? 0: h / (r - 1);
            
            for (int centerIndex = 0; centerIndex < centers.Count; centerIndex++)
            {
                var center = centers[centerIndex];
                // Each center is measured against the same lattice, from its left column on.
                var x = left;

                for (int i = 0; i < c; i++)
                {
                    var y = top;
                    var chunk = grid[i];
                    for (int j = 0; j < r; j++)
                    {
                        var d = Distance(center, x, y);
                        dist += d;
                        Trace.WriteLine("x: " + x + ", y: " + y + ", winner: " + centerIndex + ", dist: " + d);
                        chunk[j] = new KeyValuePair<int, float>(centerIndex, d);
                        y += deltay;
                    }
                    x += deltax;
                }
            }

            return dist;

        }




        private static float Distance(PointF xy , float x, float y)
        {
            double a = x - xy.X;
            double b = y - xy.Y;
            return (float)Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Scans all centers linearly; the strict &lt; keeps the first center on ties, and an empty
        /// list returns -1.
        /// </summary>
        private static int GetNearestPoint(List<PointF> centers , float x, float y )
        {
            var winner = -1;
            var ndist = float.MaxValue;
          
            for (int centerIndex = 0; centerIndex < centers.Count; centerIndex++)
            {
                var center = centers[centerIndex];
                var d = Distance(center, x, y);
                if (d < ndist)
                {
                    winner = centerIndex;
                    ndist = d;
                }
            }

            return winner;
        }

        /// <summary>
        /// The parameters are rows then columns, and callers pass them in that order.
        /// </summary>
        private static void ResetGrid(List<List<KeyValuePair<int, float>>> grid, int r, int c)
        {
            for (int i = 0; i < c; i++)
            {
                var chunk = grid[i];
                for (int j = 0; j < r; j++)
                {
                    chunk[j] = noitem;
                }
            }
        }



    }
}
