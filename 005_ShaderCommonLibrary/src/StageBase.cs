/*
 * Helps compute stages choose work group sizes that divide the data exactly. Init reads the device
 * limits for group count, size per axis and total invocations. CalculateWorkGroup then lists the
 * divisors of each dimension, keeps the largest size, or product of sizes, that fits those limits
 * or the per-group overrides, and sets the group count to the dimension divided by the size.
 * ShaderSource loads GLSL text from a file or from an embedded resource.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using OpenTK.Graphics.OpenGL;
using OpenTK;

namespace ShaderCommonLibrary
{
    /*
     * Common base class for all computing stages. Allows to add some debug functions
     */
    public abstract class StageBase
    {
        protected StageBase()
        {
        }

        /// <summary>
        /// Needs a current GL context on the calling thread. Until it runs, the invocation limit
        /// stays 0, so no size above 1 passes the checks and every group comes out as 1 or 1x1.
        /// </summary>
        public virtual void Init()
        {
            //max work group count, known as local work count
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupCount, 0, out int lwcx);
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupCount, 1, out int lwcy);
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupCount, 2, out int lwcz);

            this.MaxWorkGroupCount = new Vector3(lwcx, lwcy, lwcz);

            // max size per single dimension
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupSize, 0, out _maxWorkGroupSizeX);
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupSize, 1, out _maxWorkGroupSizeY);
            GL.GetInteger((GetIndexedPName)All.MaxComputeWorkGroupSize, 2, out _maxWorkGroupSizeZ);

            // max total group size
            GL.GetInteger((GetPName)All.MaxComputeWorkGroupInvocations, out this.MaxWorkGroupInvocations);
        }

        // variables
        protected Vector3 MaxWorkGroupCount = Vector3.One;
        protected int MaxWorkGroupInvocations = 0;
        protected int _maxWorkGroupSizeX = 1;
        protected int _maxWorkGroupSizeY = 1;
        protected int _maxWorkGroupSizeZ = 1;

        // Helpers to find workgroup count and size
        protected List<int> FindNumberDividers(int number)
        {
            // Trial division up to number yields all divisors in ascending order, e.g. 12 gives 1,
            // 2, 3, 4, 6, 12; zero or a negative number gives an empty list, and the search then
            // keeps size 1.
            List<int> dividers = new List<int>();
            for (int i = 1; i <= number; i++)
            {
                if (number % i == 0)
                {
                    dividers.Add(i);
                }
            }
            return dividers;
        }

        protected void FindWorkGroupSize2D(int sizeX, int sizeY, out int groupSizeX, out int groupSizeY)
        {
            List<int> dividersX = FindNumberDividers(sizeX);
            List<int> dividersY = FindNumberDividers(sizeY);

            FindWorkGroupSize2D(dividersX, dividersY,
                MaxWorkGroupInvocations, _maxWorkGroupSizeX, _maxWorkGroupSizeY,
                out groupSizeX, out groupSizeY
                );
        }

        protected void CalculateWorkGroup(ProcessingWorkGroup2D workGroup)
        {
            // A zero override means the device limit read by Init applies.
            int maxInv = workGroup.MaxInvocations == 0 ? MaxWorkGroupInvocations : workGroup.MaxInvocations;
            int maxX =  workGroup.MaxSizeX == 0 ? _maxWorkGroupSizeX : workGroup.MaxSizeX;
            int maxY =  workGroup.MaxSizeY == 0 ? _maxWorkGroupSizeY : workGroup.MaxSizeY;

            List<int> dividersX = FindNumberDividers(workGroup.DimX);
            List<int> dividersY = FindNumberDividers(workGroup.DimY);

            FindWorkGroupSize2D(dividersX, dividersY,
                maxInv, maxX, maxY,
                out int sizeX, out int sizeY
                );

            workGroup.SizeX = sizeX;
            workGroup.SizeY = sizeY;
            // Sizes are divisors, so count times size equals the dimension exactly and no partial
            // group is dispatched.
            workGroup.CountX = workGroup.DimX / sizeX;
            workGroup.CountY = workGroup.DimY / sizeY;
        }

        /// <summary>
        /// Keeps the divisor pair with the largest product that fits all three limits. The strict
        /// comparison keeps the first pair found on a tie, and the outer loop walks y in ascending
        /// order, so the smaller y wins. E.g. x=12, y=8 with every limit 32: 4x8=32 is chosen,
        /// giving counts 3 and 1; with every limit 24, 12x2 is kept over 6x4.
        /// </summary>
        protected void FindWorkGroupSize2D(List<int> x, List<int> y, int maxInvocations, int maxX, int maxY, out int groupSizeX, out int groupSizeY)
        {
            groupSizeX = 1;
            groupSizeY = 1;
            int tSize = groupSizeX * groupSizeY;

            foreach (int i in y)
            {
                foreach (int j in x)
                {
                    int newSize = j * i;

                    if (newSize > tSize && newSize <= maxInvocations && j <= maxX && i <= maxY)
                    {
                        groupSizeX = j;
                        groupSizeY = i;
                        tSize = newSize;
                    }
                }
            }
        }

        protected void CalculateWorkGroup(ProcessingWorkGroup1D workGroup)
        {
            int maxInv = workGroup.MaxInvocations == 0 ? MaxWorkGroupInvocations : workGroup.MaxInvocations;
            int max =  workGroup.MaxSize == 0 ? _maxWorkGroupSizeX : workGroup.MaxSize;

            List<int> dividers = FindNumberDividers(workGroup.Dim);

            FindWorkGroupSize1D(dividers,
                maxInv, max,
                out int size
                );

            workGroup.Size = size;
            workGroup.Count = workGroup.Dim / size;
        }

        /// <summary>
        /// Picks the largest divisor within both limits, e.g. Dim 2048 with limits of 1024 gives
        /// size 1024 and count 2; a prime Dim such as 1031 above the limit leaves size 1 and count
        /// 1031.
        /// </summary>
        protected void FindWorkGroupSize1D(List<int> x, int maxInvocations, int max, out int groupSize)
        {
            groupSize = 1;

            foreach (int v in x)
            {
                if (v > groupSize && v <= maxInvocations && v <= max)
                {
                    groupSize = v;
                }
            }
        }

        // various helpers to get shader source code externally
        protected string ShaderSource(string filename)
        {
            // The path is relative, so it resolves against the process's current directory.
            using (StreamReader reader = new StreamReader(Path.Combine("Shaders", filename)))
            {
                return reader.ReadToEnd();
            }
        }

        protected string ShaderSource(Assembly assembly, string filename)
        {
            // Single throws unless exactly one resource name ends with filename, so a file name
            // shared by two embedded resources fails.
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single(str => str.EndsWith(filename))))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /* workgroup data */
    public class ProcessingWorkGroup1D
    {
        // use total invocation count or define manually
        public int MaxInvocations = 0;
        /// <summary>
        /// Zero limits fall back to the device values, and Dim must be set before calculation;
        /// Count and Size are outputs written by CalculateWorkGroup.
        /// </summary>
        public int MaxSize = 0;

        // total dimension
        public int Dim;

        // count of workgroups
        public int Count;

        // size of workgroup
        public int Size;

        public ProcessingWorkGroup1D() {
        }

        public ProcessingWorkGroup1D(int dim)
        {
            Dim = dim;
        }
    }

    public class ProcessingWorkGroup2D
    {
        // use total invocation count or define manually
        public int MaxInvocations = 0;
        public int MaxSizeX = 0;
        public int MaxSizeY = 0;

        // where x, y from dimensions
        public int DimX;
        public int DimY;

        // count x and count y of workgroup
        public int CountX;
        public int CountY;

        // size of workgrup; x and y
        public int SizeX;
        public int SizeY;

        public ProcessingWorkGroup2D() {
        }

        public ProcessingWorkGroup2D(int dimX, int dimY)
        {
            DimX = dimX;
            DimY = dimY;
        }
    }
}
