namespace LinkTwo.Core.Logic.Grid
{
    /// <summary>
    /// A cell position on the board; two coordinates with the same X and Y are equal, so they
    /// serve as dictionary keys.
    /// </summary>
    [System.Serializable]
    public struct LinkTwoGridCoordinate2D : System.IEquatable<LinkTwoGridCoordinate2D>
    {
        public int X;
        public int Y;

        public LinkTwoGridCoordinate2D(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public static LinkTwoGridCoordinate2D Up { get { return new LinkTwoGridCoordinate2D(0, 1); } }
        public static LinkTwoGridCoordinate2D Down { get { return new LinkTwoGridCoordinate2D(0, -1); } }
        public static LinkTwoGridCoordinate2D Left { get { return new LinkTwoGridCoordinate2D(-1, 0); } }
        public static LinkTwoGridCoordinate2D Right { get { return new LinkTwoGridCoordinate2D(1, 0); } }

        public bool Equals(LinkTwoGridCoordinate2D coord)
        {
            return coord.X == X && coord.Y == Y;
        }

        public override bool Equals(object obj)
        {
            return obj is LinkTwoGridCoordinate2D && Equals((LinkTwoGridCoordinate2D)obj);
        }

        /// <summary>
        /// Y is shifted before the XOR so that matching X and Y do not cancel out.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format("GC({0}, {1})", X, Y);
        }

        public static LinkTwoGridCoordinate2D operator +(LinkTwoGridCoordinate2D a, LinkTwoGridCoordinate2D b)
        {
            return new LinkTwoGridCoordinate2D(a.X + b.X, a.Y + b.Y);
        }
    }
}
