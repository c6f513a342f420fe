/*
 * Grid coordinates and a bounded cursor over them. RowCol is a row/column pair with value equality
 * and row-major ordering, and Int32.MinValue in both parts marks its void state. BoundRowCol takes
 * its row and column ranges, high end exclusive, from an IRowColLimiter and records the limiter's
 * Version at that moment. Bump and Dec then step through the cells in row-major order and stop
 * once that version changes. Iterate wraps those steps as a lazy sequence, and RowColAccessor
 * leaves a typed Value to subclasses.
 */
using System;
using System.Collections.Generic;
using ZenraTra.General;

namespace ZenraTra.General
{
    public class RowCol
    {
        /// <summary>
        /// Sentinel for an unset coordinate: Reset writes it to both parts, and IsVoid tests both
        /// parts for it.
        /// </summary>
        static public int MinValue{get{return(Int32.MinValue);}}

        public int Row { get; set; }

        public int Col { get; set; }

        public RowCol() { this.Reset(); }

        public RowCol(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public RowCol(RowCol rc)
        {
            Row = rc.Row;
            Col = rc.Col;
        }

        public void Reset()
        {
            this.Row = this.Col = RowCol.MinValue;
        }

        public bool IsVoid
        {
            get { return (Row == RowCol.MinValue && Col == RowCol.MinValue); }
        }

        static public bool operator !=(RowCol rc1, RowCol rc2)
        {
            return (!(rc1 == rc2));
        }

        static public bool operator ==(RowCol rc1, RowCol rc2)
        {
            // The reference check first makes null == null true; a null on only one side gives
            // false.
            if (ReferenceEquals(rc1, rc2))
                return (true);
            if (ReferenceEquals(rc1, null) || ReferenceEquals(rc2, null))
                return (false);
            return ((rc1.Row == rc2.Row) && (rc1.Col == rc2.Col));
        }

        static public bool operator <(RowCol rc1, RowCol rc2)
        {
            // Row-major order means the row decides first and the column breaks ties, so (1,5) <
            // (2,0) and (1,2) < (1,3).
            if (rc1.Row < rc2.Row)
                return (true);
            else if (rc1.Row == rc2.Row)
            {
                if (rc1.Col < rc2.Col)
                    return (true);
            }
            return (false);
        }

        static public bool operator >(RowCol rc1, RowCol rc2)
        {
            if (rc1.Row > rc2.Row)
                return (true);
            else if (rc1.Row == rc2.Row)
            {
                if (rc1.Col > rc2.Col)
                    return (true);
            }
            return (false);
        }

        static public bool operator <=(RowCol rc1, RowCol rc2)
        {
            return ((rc1 < rc2) || (rc1 == rc2));
        }

        static public bool operator >=(RowCol rc1, RowCol rc2)
        {
            return ((rc1 > rc2) || (rc1 == rc2));
        }

        public override bool Equals(object obj)
        {
            RowCol rc = obj as RowCol;
            // This == is the overloaded operator, so it acts as a null test on the result of the
            // as-cast.
            if (rc == default(RowCol))
                return (false);
            else
                return (this.Col == rc.Col && this.Row == rc.Row);
        }

        public override int GetHashCode()
        {
            // The column is shifted into the upper half before the XOR, so (1,2) hashes to 1 ^
            // 0x20000 = 131073. Equal coordinates always hash alike.
            return (Row ^ (Col << 16));
        }
        public override string ToString()
        {
            return (string.Format("({0},{1})", Row, Col));
        }
    }


    public abstract class RowColLimiter : IRowColLimiter
    {
        #region IRowColLimiter Members

        public abstract void ColumnLimits(out int iLow, out int iHigh);

        public abstract void RowLimits(out int iLow, out int iHigh);

        /// <summary>
        /// The explicit interface members forward to the public abstract ones, so a subclass
        /// implements each limit and Version only once.
        /// </summary>
        void IRowColLimiter.ColumnLimits(out int iLow, out int iHigh)
        {
            this.ColumnLimits(out iLow, out iHigh);
        }
        void IRowColLimiter.RowLimits(out int iLow, out int iHigh)
        {
            this.RowLimits(out iLow, out iHigh);
        }

        int IRowColLimiter.Version
        {
            get { return (this.Version); }
        }

        public abstract int Version{get;}


        #endregion
    }

    public class BoundRowCol<B> : RowCol
        where B : IRowColLimiter
    {
        #region Implementation
        /// <summary>
        /// Snapshot of the limiter's ranges taken in GetLimits. High values are exclusive, as
        /// ValidRow and Bump treat them.
        /// </summary>
        public int RowLow{get; private set; }
        public int RowHigh { get; private set; }

        public int ColLow { get; private set; }
        public int ColHigh { get; private set; }

        // virtual rows and cols.  row limits may not necessarily
        // be a min of 0; this is here so you don't have to strip off the bounds check
        // to use the dimension.
        public int Rows { get { return (this.RowHigh - this.RowLow); } }
        public int Cols { get { return (this.ColHigh - this.ColLow); } }

        protected IRowColLimiter Limiter = null;
        /// <summary>
        /// The limiter's Version at snapshot time; it is -1 until GetLimits runs.
        /// </summary>
        protected int iLimiterVersion = -1;

        public BoundRowCol(B bnd)
        {
            this.Limiter = bnd;
            GetLimits();
        }

        public BoundRowCol(B bnd, int row, int col) : this(bnd)
        {
            this.Row = row; this.Col = col;
        }

        public BoundRowCol(B bnd, RowCol rc) : this(bnd)
        {
            this.Row = rc.Row; this.Col = rc.Col;
        }

        protected void GetLimits()
        {
            // The version and the limits are read together, so IsVersionOK can later tell whether
            // this snapshot is stale.
            iLimiterVersion = Limiter.Version;
            int il, ih, jl, jh;
            this.Limiter.ColumnLimits(out jl, out jh);
            this.Limiter.RowLimits(out il, out ih);
            this.RowLow = il;
            this.RowHigh= ih;
            this.ColLow= jl;
            this.ColHigh= jh;
        }

        protected bool IsVersionOK()
        {
            return (this.Limiter.Version == this.iLimiterVersion);
        }



        public bool IsBoundTo(B bndTest)
        {
            IRowColLimiter idg = bndTest as IRowColLimiter;
            // Counts as bound only for the same limiter instance with a snapshot that still
            // matches its current Version.
            return ((this.Limiter == idg) && (this.iLimiterVersion == idg.Version));
        }

        public bool ValidRow(int iRow)
        {
            int irLow, irHigh;
            // Asks the limiter directly rather than using the cached limits, so validity follows
            // the current ranges even when the snapshot is stale.
            this.Limiter.RowLimits(out irLow, out irHigh);
            return ((iRow >= irLow) && (iRow < irHigh));
        }

        public bool ValidCol(int iCol)
        {
            int icLow, icHigh;
            this.Limiter.ColumnLimits(out icLow, out icHigh);
            return ((iCol >= icLow) && (iCol < icHigh));
        }

        public bool ValidRowCol(RowCol rc)
        {
            return (ValidRow(rc.Row) && ValidCol(rc.Col));
        }

        public bool ValidRowCol(B bnd, RowCol rc)
        {
            return (this.IsBoundTo(bnd) && this.ValidRowCol(rc));
        }

        public bool IsValid()
        {
            return (this.ValidRowCol(this));
        }

        public bool Bump(bool bByRow=false)
        {
            // A changed limiter version ends stepping at once and leaves the position as it was.
            if (!IsVersionOK())
                return false;

            // Example with rows [0,2) and cols [0,3), starting void. A void position is below the
            // low bounds, so the first call moves to (0,0). Later calls give (0,1), (0,2), (1,0),
            // (1,1) and (1,2), and the next wraps to (2,0) and returns false.
            RowCol bound = new RowCol(this.RowHigh, this.ColHigh);

            // if we are <, then we aren't at the end
            // stop before we are equal, then we return the 'false' condition.
            if (this < bound)
            {

                // we're less than the check, so we better find out if any of the
                // change below is actually feasible...
                if (this.Row < this.RowLow || this.Col < this.ColLow)
                {
                    // ... at this point, it appears that the values are void
                    // ... bad iterator, no values and no bounds?
                    this.Row = this.RowLow;
                    this.Col = this.ColLow;
                }
                else // all is well...
                {
                    // Increment the column and row properties based on
                    // the number of rows and columns in the array.

                    // start new row...
                    bool bDone;
                    // With bByRow the column is not advanced, and each call jumps to the start of
                    // the next row.
                    if (!bByRow)
                    {
                        bDone = ((++this.Col) >= this.ColHigh);
                    }
                    else
                        bDone = true;

                        if (bDone)
                        {
                            this.Col = this.ColLow;
                            ++this.Row;
                        }
                    }
            }

            // Returns true while the position is inside the row range, meaning a cell is ready to
            // use.
            return (this.Row < this.RowHigh);
        }
        // returns 'false' if DONE (a.k.a. False->done)
        /// <summary>
        /// Like bump, except decrements
        /// </summary>
        /// <returns></returns>
        public bool Dec(bool bByRow = false)
        {
            if (!IsVersionOK())
                return false;

            RowCol bound = new RowCol(this.RowLow, this.ColLow);
            // A void position is first parked one row past the end, so the step below lands on the
            // last cell. With rows [0,2) and cols [0,3) the sequence is (1,2), (1,1), ... down to
            // (0,0), then (-1,2) and false.
            if (this.IsVoid)
            {
                this.Row = this.RowHigh;
                this.Col = this.ColLow;
            }
            if (this >= bound)
            {
                // start new row...
                bool bDone;
                if (!bByRow)
                {
                    bDone = ((--this.Col) < this.ColLow);
                }
                else
                    bDone = true;

                if (bDone)
                {
                    this.Col = this.ColHigh - 1;
                    --this.Row;
                }
            }

            return (this.Row >= this.RowLow);
        }

        public System.Collections.Generic.IEnumerable<BoundRowCol<B>> Iterate(bool bRestart = true, bool bIncr = true, bool bByRow=false)
        {
            // the class only does 'iternext', since we cannot really
            // implement a transient iterator in the class
            if (bRestart)
            {
                // Reset voids the position so the first Bump or Dec lands on the first or last
                // cell. Because this is an iterator, none of it runs until the first MoveNext.
                this.Reset();
            }

            // iternext...
            if (bIncr)
            {
                while (Bump(bByRow))
                {
                    // Yields this same object each time, moved in place, so callers must copy it,
                    // e.g. with new RowCol(rc), to keep a position.
                    yield return this;
                }
            }
            else
            {
                while (Dec(bByRow))
                {
                    yield return this;
                }
            }
        }
        #endregion Implementation

    }

    public abstract class RowColAccessor<B, D>:BoundRowCol<B>
        where B:IRowColLimiter
    {
        public RowColAccessor(B bnd)
            : base(bnd) { }

        public RowColAccessor(B bnd, int row, int col)
            : base(bnd, row, col){}

        public RowColAccessor (B bnd, RowCol rc)
            :base(bnd, rc) { }

        /// <summary>
        /// Subclasses define how a value of type D is read and written; this class supplies only
        /// the position and bounds.
        /// </summary>
        public abstract D Value { get; set; }

    }


}
