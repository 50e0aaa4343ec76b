/*
 * Describes a regular sample grid by its sample count per axis, its physical extent and its
 * origin. From these it derives the grid spacing, the world position of a sample index and the
 * enclosing box.
 */
using OpenTK;
using RenderingBaseLibrary;

namespace RenderingDataBaseLibrary
{
    public class DataGeometry
    {
        public int DimX { get; set; }
        public int DimY { get; set; }
        public int DimZ { get; set; }

        public float SizeX { get; set; }
        public float SizeY { get; set; }
        public float SizeZ { get; set; }

        public float OriginX { get; set; }
        public float OriginY { get; set; }
        public float OriginZ { get; set; }

        /// <summary>
        /// Size spans from the first sample to the last, so the spacing divides by Dim - 1: Size 10
        /// over Dim 11 gives 1. Dim must be at least 2 for the spacing to be finite.
        /// </summary>
        public float SpacingX
        {
            get { return SizeX / (DimX - 1); }
        }

        public float SpacingY
        {
            get { return SizeY / (DimY - 1); }
        }

        public float SpacingZ
        {
            get { return SizeZ / (DimZ - 1); }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                // The minimum corner is at the origin and the maximum corner at origin plus size.
                return new BoundingBox(new Vector3(OriginX, OriginY, OriginZ),
                                       new Vector3(OriginX + SizeX, OriginY + SizeY, OriginZ + SizeZ));
            }
        }

        public float xPosition(int x)
        {
            // Index 0 maps to OriginX and index DimX - 1 maps to OriginX + SizeX.
            return OriginX + SpacingX * x;
        }

        public float yPosition(int y)
        {
            return OriginY + SpacingY * y;
        }

        public float zPosition(int z)
        {
            return OriginZ + SpacingZ * z;
        }
    }
}
