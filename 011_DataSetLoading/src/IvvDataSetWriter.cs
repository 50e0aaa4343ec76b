/*
 * Writes a volume file in the layout IvvDataSetReader reads. The header starts with a header size
 * of 64 and a device code, followed by the dimensions, voxel sizes and origins at offsets 16, 32
 * and 48. The raw Data bytes follow from offset 64. Callers fill the public fields, then call
 * Write, which deletes any existing file of that name first.
 */
using System.IO;

namespace DataSetLoading
{
    public class IvvDataSetWriter
    {
        public string FileName;
        public DataSetType Type;
        public int DimX;
        public int DimY;
        public int DimZ;
        public float SizeX;
        public float SizeY;
        public float SizeZ;
        public float OriginX;
        public float OriginY;
        public float OriginZ;
        /// <summary>
        /// For IvvDataSetReader to accept the file, Data must hold DimX*DimY*DimZ*2 bytes of 16-bit
        /// samples with x varying fastest; Write itself does not check the length.
        /// </summary>
        public byte[] Data;

        public void Write()
        {
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            BinaryWriter file = new BinaryWriter(File.Create(FileName));
            
            // Header size
            file.Write(64);

            // Device
            switch(Type)
            {
                // The codes mirror the table in IvvDataSetReader.ReadHeader. A Type not listed
                // here writes no code, and the stream stays at offset 4 until the next seek.
                case DataSetType.MONOLITH_CFG_CLASSIC:
                    file.Write(16);
                    break;
                case DataSetType.MONOLITH_CFG_ADVANCED:
                    file.Write(11);
                    break;
                case DataSetType.JALBETOR_LBV:
                    file.Write(13);
                    break;
                case DataSetType.MIRALITE_MLC:
                    file.Write(17);
                    break;
                case DataSetType.MIRANEO_M3D:
                    file.Write(19);
                    break;
                case DataSetType.INTROVISOR_SGR:
                    file.Write(31);
                    break;
                case DataSetType.INTROVISOR_SCM:
                    file.Write(33);
                    break;
                case DataSetType.SIMPLE_VOLUME:
                    file.Write(1);
                    break;
                case DataSetType.MONOLITH_TCF:
                    file.Write(21);
                    break;
                case DataSetType.LAUS_LIE:
                    file.Write(23);
                    break;
            }
            
            // Seeking to fixed offsets puts each group where the reader seeks for it, whatever was
            // written before.
            file.BaseStream.Seek(16, SeekOrigin.Begin);

            // Dimensions
            file.Write(DimX);
            file.Write(DimY);
            file.Write(DimZ);

            file.BaseStream.Seek(32, SeekOrigin.Begin);

            // Voxel sizes
            file.Write(SizeX);
            file.Write(SizeY);
            file.Write(SizeZ);

            file.BaseStream.Seek(48, SeekOrigin.Begin);

            // Voxel origins
            file.Write(OriginX);
            file.Write(OriginY);
            file.Write(OriginZ);

            // The data begins at 64, matching the header size written at offset 0.
            file.BaseStream.Seek(64, SeekOrigin.Begin);

            // Data
            file.Write(Data);

            file.Close();
        }

        /// <summary>
        /// Writes Data alone, with no header, to a name made by replacing ".ivv" with ".bin"; the
        /// replacement is case-sensitive.
        /// </summary>
        protected void WriteData()
        {
            string fileName = FileName.Replace(".ivv", ".bin");
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            BinaryWriter file = new BinaryWriter(File.Create(fileName));
            file.Write(Data);
            file.Close();
        }
    }
}
