/*
 * Stores a size as lengths along and across an orientation, so code can read and write it in an
 * axis-neutral form. Direct is the length along the orientation and Indirect the length across it,
 * and Width and Height map onto them by orientation. For Vertical with width 100 and height 40,
 * Direct is 40 and Indirect is 100.
 */
namespace System.Windows.Controls
{
    internal struct OrientedSize
    {
        /// <summary>
        /// Has no setter, so only a constructor sets it.
        /// </summary>
        private Orientation _orientation;
        private double _direct;
        private double _indirect;

        public Orientation Orientation
        {
            get
            {
                return this._orientation;
            }
        }

        public double Direct
        {
            get
            {
                return this._direct;
            }
            set
            {
                this._direct = value;
            }
        }

        public double Indirect
        {
            get
            {
                return this._indirect;
            }
            set
            {
                this._indirect = value;
            }
        }

        public double Width
        {
            get
            {
                if (this.Orientation == Orientation.Horizontal)
                    return this.Direct;
                else
                    return this.Indirect;
            }
            set
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    this.Direct = value;
                }
                else
                {
                    this.Indirect = value;
                }
            }
        }

        public double Height
        {
            get
            {
                if (this.Orientation == Orientation.Horizontal)
                    return this.Indirect;
                else
                    return this.Direct;
            }
            set
            {
                if (this.Orientation == Orientation.Horizontal)
                {
                    this.Indirect = value;
                }
                else
                {
                    this.Direct = value;
                }
            }
        }

        public OrientedSize(Orientation orientation)
            : this(orientation, 0, 0)
        {
        }

        public OrientedSize(Orientation orientation, double width, double height)
        {
            this._orientation = orientation;
            // A struct constructor must assign every field before calling instance members such as
            // the Width and Height setters, so both lengths are zeroed first.
            this._direct = 0;
            this._indirect = 0;

            // NOTE the order width -> height.
            this.Width = width;
            this.Height = height;
        }
    }
}
