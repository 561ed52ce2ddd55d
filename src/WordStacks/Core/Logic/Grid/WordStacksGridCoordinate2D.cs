/*
 * Represents an integer grid position or offset with public mutable X and Y, compared by value and
 * combined with vector arithmetic. The direction properties give unit offsets, so adding one to a
 * position moves one cell, and multiplying an offset by an int moves several cells. Equals,
 * GetHashCode, == and != all work from X and Y, so separate instances holding the same components
 * count as equal.
 */
namespace WordStacks.Core.Logic.Grid
{
    [System.Serializable]
    public class  WordStacksGridCoordinate2D
    {
        public int X;
        public int Y;


        public WordStacksGridCoordinate2D(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        #region Static Properties
        /// <summary>
        /// Each getter builds a new instance on every access, so changing a returned value never
        /// affects later calls; Up is (0, 1), so Y grows upward.
        /// </summary>
        public static WordStacksGridCoordinate2D Up { get { return new WordStacksGridCoordinate2D(0, 1); } }
        public static WordStacksGridCoordinate2D Down { get { return new WordStacksGridCoordinate2D(0, -1); } }
        public static WordStacksGridCoordinate2D Left { get { return new WordStacksGridCoordinate2D(-1, 0); } }
        public static WordStacksGridCoordinate2D Right { get { return new WordStacksGridCoordinate2D(1, 0); } }
        public static WordStacksGridCoordinate2D None { get { return new WordStacksGridCoordinate2D(0, 0); } }

        #endregion Properties

      
        /// <summary>
        /// The first argument is matched against X and the second against Y.
        /// </summary>
        public bool Equals (int row, int column)
        {   

            if (row == X && column == Y)
            {
                return true;
            }
            return false;
        }

        public bool Equals (WordStacksGridCoordinate2D coord)
        {
            return Equals(coord.X, coord.Y);
        }

        override public bool Equals (System.Object obj)
        {
            // Cast it - this will raise an exception if they are different types.
            WordStacksGridCoordinate2D o = (WordStacksGridCoordinate2D)obj;
            return o.X == X && o.Y == Y; 
        }

        override public string ToString ()
        {
            return string.Format("GC({0}, {1})", X, Y);
        }

        #region General Operators

        /// <summary>
        /// An int's hash is its own value, so (1, 0) gives 1, (0, 1) gives 4 and (1, 1) gives 1 ^ 4
        /// = 5; shifting Y keeps (1, 0) and (0, 1) from colliding.
        /// </summary>
        override public int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() << 2

                );
        }

        public static WordStacksGridCoordinate2D operator + (WordStacksGridCoordinate2D a, WordStacksGridCoordinate2D b)
        {            
            return new WordStacksGridCoordinate2D( a.X+b.X,  a.Y+b.Y);
        }


        public static WordStacksGridCoordinate2D operator - (WordStacksGridCoordinate2D a, WordStacksGridCoordinate2D b)
        {
            return new WordStacksGridCoordinate2D (a.X - b.X, a.Y - b.Y);
        }

        public static WordStacksGridCoordinate2D operator - (WordStacksGridCoordinate2D a)
        {
            return new WordStacksGridCoordinate2D( -a.X,  -a.Y);
        }

        /// <summary>
        /// Scales both components, so Right * 3 gives (3, 0), a step of three cells.
        /// </summary>
        public static WordStacksGridCoordinate2D operator * (WordStacksGridCoordinate2D a, int value)
        {
            return new WordStacksGridCoordinate2D (a.X * value, a.Y * value);
        }

        /// <summary>
        /// Goes through the typed Equals overload, so two instances match by their components
        /// rather than by reference.
        /// </summary>
        public static bool operator == (WordStacksGridCoordinate2D a, WordStacksGridCoordinate2D b)
        {
            // If they are equal
            return a.Equals(b);
        }

        public static bool operator != (WordStacksGridCoordinate2D a, WordStacksGridCoordinate2D b)
        {
            return !a.Equals(b);
        }  

        #endregion operators
    }
}
