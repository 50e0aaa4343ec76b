using System.Collections.Generic;
using OpenTK;

namespace RenderingBaseLibrary
{
    /// <summary>
    /// A base class providing operations for axis aligned bounding boxes <see cref="BoundingBox"/>
    /// </summary>
    public class BoundingBox
    {
        /// <summary>
        /// Returns a minimum value from the bounding box
        /// </summary>
        public Vector3 Min { get; protected set; }

        /// <summary>
        /// Returns a maximum value from the bounding box
        /// </summary>
        public Vector3 Max { get; protected set; }

        /// <summary>
        /// Creates a new axis-aligned bounding box
        /// </summary>
        /// <param name="minBound"></param>
        /// <param name="maxBound"></param>
        public BoundingBox(Vector3 minBound, Vector3 maxBound)
        {
            Min = minBound;
            Max = maxBound;
        }

        /// <summary>
        /// Constructs a minimal axis-aligned box containing the points
        /// </summary>
        /// <param name="vertices">The vertex set.</param>
        public BoundingBox(IList<Vector3> vertices)
        {
            // Bounds start inverted so the first vertex sets both. With an empty list Min stays at
            // float.MaxValue and Max at float.MinValue, so Size is negative on every axis.
            var min = new[] {float.MaxValue, float.MaxValue, float.MaxValue};

            var max = new[] {float.MinValue, float.MinValue,  float.MinValue};

            foreach (Vector3 vert in vertices)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (vert[j] < min[j])
                        min[j] = vert[j];
                    if (vert[j] > max[j])
                        max[j] = vert[j];
                }
            }

            Min = new Vector3(min[0], min[1], min[2]);
            Max = new Vector3(max[0], max[1], max[2]);
        }

        /// <summary>
        /// Midpoint per axis. For example, Min (0,0,0) and Max (4,2,6) give (2,1,3).
        /// </summary>
        public Vector3 Center => Min + (Max - Min) * 0.5f;

        public Vector3 Size => Max - Min;

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked so the multiply wraps on overflow instead of throwing in a checked
                // build.
                return (Min.GetHashCode() * 397) ^ Max.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a derived box never equals a base box with the
            // same bounds.
            if (obj.GetType() != GetType()) return false;
            return Equals((BoundingBox) obj);
        }

        /// <summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        /// </summary>
        public override string ToString()
        {
            return string.Format("{{Min:{0} Max:{1}}}", Min, Max);
        }

        public static bool operator ==(BoundingBox b1, BoundingBox b2)
        {
            return ReferenceEquals(b1, null) ? ReferenceEquals(b2, null) : b1.Equals(b2);
        }

        public static bool operator !=(BoundingBox b1, BoundingBox b2)
        {
            return !(b1 == b2);
        }

        public bool Equals(BoundingBox other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Components compare exactly, so boxes that differ only by float rounding are unequal.
            return Equals(Min, other.Min) && Equals(Max, other.Max);
        }
    }
}
