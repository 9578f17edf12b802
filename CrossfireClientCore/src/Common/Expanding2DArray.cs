using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// An expandable screen representation
    /// </summary>
    public class Expanding2DArray<T> : IEnumerable<T>
    {
        #region Constants

        /// <summary>
        /// Cells live in four arrays, one per sign combination of x and y, so negative coordinates
        /// need no offset. Each quadrant starts at expand width by expand height and grows only in
        /// whole multiples of those sizes.
        /// </summary>
        private const int MaxQuadrants = 4;
        private const int DimensionX = 0;
        private const int DimensionY = 1;

        #endregion

        #region Variables

        //4-Quadrant array
        private T[][,] _array;
        //Expansion factors
        private int _expandWidth;
        private int _expandHeight;
        #endregion

        #region Properties

        /// <summary>
        /// Indicates if the array is completely empty
        /// </summary>
        public bool IsEmpty { get; private set; } = true;

        /// <summary>
        /// The current horizontal buffer
        /// </summary>
        public int MinimumX { get; private set; }

        /// <summary>
        /// The current vertical buffer
        /// </summary>
        public int MinimumY { get; private set; }

        /// <summary>
        /// The current top right
        /// </summary>
        public int MaximumX { get; private set; }

        /// <summary>
        /// The current top right 
        /// </summary>
        public int MaximumY { get; private set; }

        /// <summary>
        /// Return the number of cols in the buffer
        /// </summary>
        public int Width
        {
            get
            {
                // Bounds always include the origin once anything is set, because they start at 0
                // and only widen. Setting just (5, 7) gives Width 6 and Height 8.
                return IsEmpty ? 0 : (MaximumX - MinimumX + 1);
            }
        }

        /// <summary>
        /// Return the number of rows in the buffer
        /// </summary>
        public int Height
        {
            get
            {
                return IsEmpty ? 0 : ((MaximumY - MinimumY) + 1);
            }
        }
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Creates a new expanding 2D array
        /// </summary>
        /// <param name="Width">Expand width</param>
        /// <param name="Height">Expand height</param>
        public Expanding2DArray(int Width, int Height)
        {
            if (Width <= 0)
                throw new ArgumentOutOfRangeException("Width", "Width must be greater than 0");

            if (Height <= 0)
                throw new ArgumentOutOfRangeException("Height", "Height must be greater than 0");

            _array = new T[MaxQuadrants][,];
            _expandWidth = Width;
            _expandHeight = Height;

            // Reset allocates the quadrants from the expansion sizes, so it must run after they
            // are stored. Being virtual, an override runs here before a derived constructor's
            // body.
            Reset();
        }

        #endregion

        #region Indexer

        public T this[int x, int y]
        {
            get
            {
                return GetElement(x, y);
            }
            set
            {
                SetElement(x, y, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Drops every cell, shrinks each quadrant back to one expansion block and returns the
        /// bounds to the origin.
        /// </summary>
        public virtual void Reset()
        {
            //Resets our zones 
            for (int Zone = 0; Zone < MaxQuadrants; Zone++)
                _array[Zone] = new T[_expandWidth, _expandHeight];

            //Reset our boundaries
            this.MinimumX = 0;
            this.MinimumY = 0;
            this.MaximumX = 0;
            this.MaximumY = 0;
            IsEmpty = true;
        }

        /// <summary>
        /// Makes room for the cell without writing it or touching the bounds. While the array is
        /// empty this allocates nothing and IsEmpty stays true.
        /// </summary>
        public bool CreateElement(int x, int y)
        {
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);

            if (!CheckCoordinates(Quadrant, NormalizedX, NormalizedY) && !Resize(Quadrant, NormalizedX, NormalizedY))
                return false;

            return true;
        }

        public bool CheckElement(int x, int y)
        {
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);
            return CheckCoordinates(Quadrant, NormalizedX, NormalizedY);
        }

        public T GetElement(int x, int y)
        {
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);
            // Unallocated cells, out-of-range cells and any cell while empty read as default(T).
            return CheckCoordinates(Quadrant, NormalizedX, NormalizedY) ? _array[Quadrant][NormalizedX, NormalizedY] : default(T);
        }

        public bool TryGetElement(int x, int y, out T element)
        {
            element = default(T);
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);
            if (!CheckCoordinates(Quadrant, NormalizedX, NormalizedY))
                return false;
            element = _array[Quadrant][NormalizedX, NormalizedY];
            return true;
        }

        public virtual void SetElement(int x, int y, T element)
        {
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);

            //Do we need to expand the buffer zone?
            if (!CheckCoordinates(Quadrant, NormalizedX, NormalizedY))
            {
                //Resize the array and set the element
                if (!Resize(Quadrant, NormalizedX, NormalizedY))
                    return;
            }

            _array[Quadrant][NormalizedX, NormalizedY] = element;

            //Check our minimums and maximums
            if (x < MinimumX)
                MinimumX = x;

            if (y < MinimumY)
                MinimumY = y;

            if (x > MaximumX)
                MaximumX = x;

            if (y > MaximumY)
                MaximumY = y;
            
			IsEmpty = false;
		}

        /// <summary>
        /// Writes default(T) without shrinking the bounds or resetting IsEmpty, so cleared cells
        /// are still enumerated.
        /// </summary>
        public virtual void ClearElement(int x, int y)
        {
            int Quadrant;
            int NormalizedX;
            int NormalizedY;

            NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);

            if (CheckCoordinates(Quadrant, NormalizedX, NormalizedY))
                _array[Quadrant][NormalizedX, NormalizedY] = default(T);
        }

        #endregion

        #region Internals

        /// <summary>
        /// Quadrant bit 1 is set for x &gt;= 0 and bit 2 for y &gt;= 0, so quadrant 3 holds the
        /// non-negative cells and quadrant 0 the all-negative ones. Negative values are mirrored: x
        /// = -1 maps to index 1, so index 0 on a negative axis is never used.
        /// </summary>
        private static void NormalizeCoordinates(int CellX, int CellY, out int Quadrant, out int NormalizedX, out int NormalizedY)
        {
            Quadrant = 0;
            NormalizedX = CellX;
            NormalizedY = CellY;

            //Check our x
            if (NormalizedX < 0)
                //Fold the x back in
                NormalizedX = -NormalizedX;
            else
                Quadrant |= 1;

            //Check our y
            if (NormalizedY < 0)
                NormalizedY = -NormalizedY;
            else
                Quadrant |= 2;
        }

        /// <summary>
        /// Reports false for every cell while IsEmpty, even allocated ones. The first SetElement
        /// therefore depends on Resize accepting an in-range cell without growing.
        /// </summary>
        private bool CheckCoordinates(int Quadrant, int NormalizedX, int NormalizedY)
        {
            //Empty?
            if (IsEmpty)
                return false;

            //Out of range of our quadrants?
            if (Quadrant < 0 || Quadrant >= MaxQuadrants)
                return false;

            //Is there anything in our quadrant?
            if (_array[Quadrant] == null)
                return false;

            //Check the normalized boundaries
            if (NormalizedX < _array[Quadrant].GetLowerBound(DimensionX) || NormalizedX > _array[Quadrant].GetUpperBound(DimensionX) ||
                NormalizedY < _array[Quadrant].GetLowerBound(DimensionY) || NormalizedY > _array[Quadrant].GetUpperBound(DimensionY))
                return false;
            
            return true;
        }

        /// <summary>
        /// Resized the array to meet the coordinates
        /// </summary>
        /// <param name="NormalizedX">Normalized X</param>
        /// <param name="NormalizedY">Normalized Y</param>
        /// <returns>True once the array can hold the coordinates</returns>
        protected bool Resize(int Quadrant, int NormalizedX, int NormalizedY)
        {
            bool Expanded = false;
            //Get the length of the dimensions
            T [,] quadrantArray = _array[Quadrant];
            // A T[,] is stored with y varying fastest, so each x holds a contiguous run of OldY
            // cells.
            int OldX = quadrantArray.GetLength(DimensionX);
            int OldY = quadrantArray.GetLength(DimensionY);
            int NewX = OldX;
            // Growth rounds to the next multiple strictly above the index. With an expand height
            // of 16, index 16 or 31 gives 32 and index 32 gives 48.
            int NewY = OldY;

            //First check our Y
            if (NormalizedY >= NewY)
            {
                //Round up to the next multiple of the expand height
                NewY = ((NormalizedY + _expandHeight) / _expandHeight) * _expandHeight;
                Expanded = true;
            }

            //Check our X
            if (NormalizedX >= NewX)
            {
                //Try out bulk resize
                NewX = ((NormalizedX + _expandWidth) / _expandWidth) * _expandWidth;

                // With the run length unchanged, the old cells form one contiguous prefix of the
                // new array, so a single copy keeps every (x, y) in place.
                if (!Expanded)
                {
                    Array newArray = Array.CreateInstance(typeof(T), new int[] { NewX, NewY });
                   
                    Array.Copy(quadrantArray, newArray, OldX * OldY);
                    _array[Quadrant] = (T[,])newArray;
                    return true;
                }
                //Fallthrough
                Expanded = true;
            }

            //If not expanded them just return
            if (!Expanded)
                return true;

            //We need to do a copy
            Array NewArray = Array.CreateInstance(typeof(T), new int[] { NewX, NewY });
            int SourceSkip = 0;
            int DestSkip = 0;

            // The run length changed from OldY to NewY, so each x run is copied separately into
            // its wider slot. With OldY 16 and NewY 32, each pass copies 16 cells and leaves 16
            // default cells behind them.
            for (int RowIndex = 0; RowIndex < OldX; RowIndex++)
            {
                Array.Copy(quadrantArray, SourceSkip, NewArray, DestSkip, OldY);
                SourceSkip += OldY;
                DestSkip += NewY;
            }

            _array[Quadrant] = (T[,])NewArray;
            return true;
        }
        #endregion
        /// <summary>
        /// Walks x, then y, across the min/max box and yields every allocated cell in it, including
        /// cells never set or cleared back to default(T). Yields nothing while empty.
        /// </summary>
        protected virtual IEnumerable<T> Elements()
        {
            for (int x = MinimumX; x <= MaximumX; x++)
                for (int y = MinimumY; y <= MaximumY; y++)
                {
                    int Quadrant;
                    int NormalizedX;
                    int NormalizedY;

                    NormalizeCoordinates(x, y, out Quadrant, out NormalizedX, out NormalizedY);
                    if (CheckCoordinates(Quadrant, NormalizedX, NormalizedY))
                        yield return _array[Quadrant][NormalizedX, NormalizedY];
                }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Elements().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
