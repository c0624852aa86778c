/*
 * A ring of LineBuffer rows in which logical row r sits at physical index (r + Origin) % Count, so
 * changing Origin rotates the rows without copying them. Removal and insertion adjust Origin to
 * keep logical order. Indexing needs at least one row, since a Count of zero divides by zero.
 */
using System.Collections.Generic;

namespace Briderix.Internal
{
	class LineBuffer2 : List<LineBuffer>
	{
		#region LineBuffer2(int rows, int columns, bool backColorErase, CharsetState cursor)

		public LineBuffer2(int rows, int columns, bool backColorErase, CharsetState cursor)
		{
			for (int r = 0; r < rows; r++)
			{
				this.Add(new LineBuffer(columns, backColorErase, cursor.savedForeground, cursor.savedBackground, 0));
			}
		}

		#endregion
		#region LineBuffer2()

		public LineBuffer2()
		{
		}

		#endregion

		#region Property Origin

		private int origin;

		public int Origin
		{
			get
			{
				return origin;
			}
			set
			{
				origin = value;

				// Wraps values at or past Count; for example, 25 with 24 rows becomes 1. Negative
				// values are kept as they are.
				if (origin >= Count && Count > 0)
				{
					origin %= Count;
				}
			}
		}

		#endregion
		#region Property Items

		public LineBuffer this[int r]
		{
			get
			{
				return base[(r + Origin) % Count];
			}
			set
			{
				base[(r + Origin) % Count] = value;
			}
		}

		#endregion

		#region Method RemoveLines(int r, int x)

		public void RemoveLines(int r, int x)
		{
			while (x > 0)
			{
				int y = (r + Origin) % Count;

				RemoveAt(y);
				x--;

				// Removing a row that sits physically before origin moves the first logical row
				// down one place.
				if (y < origin)
				{
					origin--;
				}

				if (Origin == Count)
				{
					Origin = 0;
				}
			}
		}

		#endregion
		#region Method Append(LineBuffer r)

		public void Append(LineBuffer r)
		{
			InsertAt(Count, r);
		}

		#endregion
		#region Method InsertAt(int r, LineBuffer x)

		public void InsertAt(int r, LineBuffer x)
		{
			int y = Count == 0 ? 0 : (r + Origin) % Count;

			// When y equals origin and r is above 0, r has wrapped to the logical end, as in
			// Append. Origin then moves up so the new row becomes the last row, not row 0.
			if (y < origin || (y == origin && r > 0))
			{
				origin++;
			}
			Insert(y, x);
		}

		#endregion
	}
}
