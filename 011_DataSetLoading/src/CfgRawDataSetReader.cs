/*
 * Loads a grid of raw scan files named "<H>_<V>.raw" from the directory of the chosen file into a
 * reduced 16-bit volume for display. Read runs the steps in a fixed order. CheckForData scans the
 * directory and sets the grid bounds and file counts. ReadHeader takes the grid size from those
 * counts and the depth, steps and velocity from the chosen file's header. CheckSizes picks the
 * reduced depths for the display and cube volumes, and ReadDataVolume reads every present file
 * into both arrays, keeping the largest magnitude per cell, so each step relies on fields written
 * by the one before.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DataSetLoading
{
	//======================================================================================================================
	/// <summary>
	/// Reader of raw data from A1220 machine
	/// </summary>
	public class CfgRawDataSetReader: DataSetReader
	//======================================================================================================================
	{
		#region protected and private data

		/// <summary>
		/// Smallest and largest H and V numbers parsed from the file names; ReadDataVolume uses the
		/// first values to rebuild file names.
		/// </summary>
		protected int firstHorizPosition;
		protected int lastHorizPosition;
		protected int firstVertPosition;
		protected int lastVertPosition;
        /// <summary>
        /// Grid size in files, last minus first plus one; gaps in the numbering still count, and
        /// their files are just skipped when reading.
        /// </summary>
        protected int fileCountHoriz;
        protected int fileCountVert;

		/// <summary>
		/// Volume size in samples: horizontal and vertical equal the file counts, depth comes from
		/// the header.
		/// </summary>
		protected int		pixelHorizFromFile;
		protected int		pixelVertFromFile;
		protected int		pixelDepthFromFile;

		/// <summary>
		/// Depth size after reduction and the source-to-target ratio (1.0 or more), set by
		/// CheckSizes and used by ReadOneFile; the cubes pair does the same for the coarser cube
		/// volume.
		/// </summary>
		private int		pixelDepthLimit;
		private double		scaleDepth;
		private int		cubesPixelDepthLimit;
		private double		cubesScaleDepth;

		#endregion

		#region public methods

		public CfgRawDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
		{}
		
		//--------------------------------------------------------------------------------------------------------------
		/// <summary>
        /// Method checks presence of the data and if data exists calls <b>ReadHeader</b>, 
        /// <b>CheckSizes</b>, <b>ReadDataVolume</b>    
		/// </summary>
		/// <returns> 
		/// It returns LoadingErrorEnum value 
		/// </returns>
		//--------------------------------------------------------------------------------------------------------------
		public override LoadingErrorEnum Read()
		{
			// Checking the existense of the dataset files !
            if (!CheckForData())
            {
                return LoadingErrorEnum.FileNotFound;
            }

            // Any other result, OK included, falls through to the remaining steps.
            switch (ReadHeader())
            {
                case LoadingErrorEnum.FileNotFound:
                    return LoadingErrorEnum.FileNotFound;
                case LoadingErrorEnum.NoReport:
                    return LoadingErrorEnum.NoReport;
            }

			CheckSizes();

			ReadDataVolume();

			return LoadingErrorEnum.OK;
		}

	
		#endregion

		#region private methods

		private bool CheckForData()
		{
			string fileOnlyName = Path.GetFileName(fileName);
			string dirName = Path.GetDirectoryName(fileName);
			// Only names with an underscore and a .raw extension are candidates; with none the
			// data is reported missing.
			string[] names = Directory.GetFiles(dirName, "*_*.raw");

			if (names.Length == 0)
			{
				return false;
			}

			int firstH = Int32.MaxValue;
			int lastH = -1;
			int firstV = Int32.MaxValue;
			int lastV = -1;

			for (int i = 0; i < names.Length; i++)
			{
				// Strips the directory and the extension in either case to leave "<H>_<V>", then
				// splits at the last underscore; e.g. "12_7" gives H=12 and V=7.
				names[i] = names[i].Replace(dirName + Path.DirectorySeparatorChar, "");
				names[i] = names[i].Replace(".raw", "");
				names[i] = names[i].Replace(".RAW", "");
				int ind = names[i].LastIndexOf("_");
				int xhex;
				bool result1 = Int32.TryParse(names[i].Remove(ind), out xhex);
				int yhex;
				bool result2 = Int32.TryParse(names[i].Remove(0, ind + 1), out yhex);
				// Names whose two parts are not both integers are ignored and leave the bounds
				// untouched.
				if (result1 && result2) 
				{
					if (xhex < firstH)
					{
						firstH = xhex;
					}
					if (xhex > lastH)
					{
						lastH = xhex;
					}
					if (yhex < firstV)
					{
						firstV = yhex;
					}
					if (yhex > lastV)
					{
						lastV = yhex;
					}				
				}				
			}
			
			// If no name parsed, the seeds remain and the counts turn negative (-1 -
			// Int32.MaxValue + 1), so the check below rejects the data.
			fileCountHoriz = lastH - firstH + 1;
			fileCountVert = lastV - firstV + 1;

			if (fileCountHoriz < 1 || fileCountVert < 1)
			{
				return false;
			}
			
			firstHorizPosition = firstH;
			lastHorizPosition = lastH;
			firstVertPosition = firstV;
			lastVertPosition = lastV;

			// A grid only one file wide or tall is rejected here, after the bounds have already
			// been stored.
			if (fileCountHoriz == 1 || fileCountVert == 1)
			{
				return false;
			}

			return true;
		}


		private LoadingErrorEnum ReadHeader()
		{
			if (!File.Exists(fileName))
			{
				return LoadingErrorEnum.FileNotFound;
			}

			// Only the first 2048 bytes are read; a shorter file leaves the rest of the buffer
			// zero.
			int readerSize = 2048;
			byte[] reader = new byte[readerSize];
			BinaryReader br = new BinaryReader(File.OpenRead(fileName));
			int readBytes = br.Read(reader, 0, readerSize);
			br.Close();

			if (readBytes <= 0)
			{
				return LoadingErrorEnum.FileNotFound;
			}

			// The signature "A122" is expected at bytes 4-7; otherwise the buffer is shifted two
			// bytes toward its end so a signature at bytes 2-5 lines up, and every later offset is
			// then read from the shifted buffer.
			if (reader[4] != 'A' || reader[5] != '1' || reader[6] != '2' || reader[7] != '2')
			{
				Buffer.BlockCopy(reader, 0, reader, 2, readerSize - 2);
				if (reader[4] != 'A' || reader[5] != '1' || reader[6] != '2' || reader[7] != '2')
				{
					return LoadingErrorEnum.FileNotFound;
				}
			}

			// Datatype is A1220
			DataType = DataSetType.MONOLITH_CFG_ADVANCED;

			// Horizontal pixel number
			pixelHorizFromFile = fileCountHoriz;
			// One file per grid position, so the lateral sample counts equal the file counts.
			pixelVertFromFile = fileCountVert;
			float stepHorizFromFile = Decipher2ushort(reader[206], reader[207]);
			float stepVertFromFile = Decipher2ushort(reader[208], reader[209]);
			// Header fields are little-endian 16-bit values; depth is the number of samples in
			// each file.
			pixelDepthFromFile = Decipher2ushort(reader[160], reader[161]);

			int velocity = Decipher2ushort(reader[184], reader[185]);
			ushort adcFreq = reader[197];
			// The header velocity only seeds a modal dialog; whatever value the user leaves there
			// is used.
			EnterVelocityForm enterVelocityForm = new EnterVelocityForm();
			enterVelocityForm.Velocity = velocity;
			enterVelocityForm.ShowDialog();
			velocity = enterVelocityForm.Velocity;
			enterVelocityForm.Dispose();

			// 'stepH' & 'v' must be in millimeters
			float materialVelocity = velocity / 1000.0f;		// mm/mks
			float adcFrequency = adcFreq / 10.0f;				// MHz
			// The factor 2 halves the distance covered per sample: e.g. velocity 2500 and adcFreq
			// 100 give 2.5 / (2 * 10.0) = 0.125.
			float stepDepthFromFile = materialVelocity / (2.0f * adcFrequency);

			originGLX = 0.0f;
			originGLY = 0.0f;
			originGLZ = 0.0f;
			// GL sizes span first to last sample, hence count minus one; vertical files map to X,
			// depth to Y, horizontal files to Z.
			sizeGLX = stepVertFromFile * (pixelVertFromFile - 1);
			sizeGLY = stepDepthFromFile * (pixelDepthFromFile - 1);
			sizeGLZ = stepHorizFromFile * (pixelHorizFromFile - 1);

			dataBitCount = 10;

			return LoadingErrorEnum.OK;
		}

		private static ushort Decipher2ushort(byte b0, byte b1)
		{
			// b0 is the low byte and b1 the high byte: (0x34, 0x12) gives 0x1234 = 4660.
			return (ushort)(b0 + ((b1 << 8) & 0xFF00));
		}
		
				
		private void CheckSizes()
		{
			// Checking if there is the OpenGL texture size limitation
			// limitationDimSize and maxTextureAllSize depend on graphical card
			int limitationDimSize;
            // In full mode the depth cap is the texture budget divided by the lateral area, capped
            // by the per-dimension limit; e.g. a budget of 64,000,000 over a 100 x 80 grid allows
            // 8000 before that cap.
            if (isFull)
            {
                int dimsize = (int)(maxTextureAllSize / (pixelVertFromFile * pixelHorizFromFile));
                if (dimsize > maxTextureDimSize)
                {
                    dimsize = maxTextureDimSize;
                }
                limitationDimSize = dimsize;
            }
			else
			{
                // for normal 3D visualization
				limitationDimSize = 1000;
			}

			// Dimensions and ratios

			if (pixelDepthFromFile > limitationDimSize)
			{
				// The ratio is above 1 here, and dividing back by it gives about limitationDimSize
				// (floor can make it one less); e.g. 2500 samples over 1000 give ratio 2.5, limit
				// 1000 and scale 2.5.
				double ratio = (double)pixelDepthFromFile / (double)limitationDimSize;
				pixelDepthLimit = (int)Math.Floor((double)pixelDepthFromFile / ratio);
				scaleDepth = (double)pixelDepthFromFile / (double)pixelDepthLimit;
			}
			else
			{
				pixelDepthLimit = pixelDepthFromFile;
				scaleDepth = 1.0;
			}

			// Dimensions

			dimensionGLX = pixelVertFromFile;
			dimensionGLY = pixelDepthLimit;
			dimensionGLZ = pixelHorizFromFile;

			// Second compression - for cubes !!!

			int limitCubesDimSize = 100;
			// The cube volume is reduced the same way to at most 100 depth samples; e.g. 2500
			// gives 100 and scale 25.
			if (pixelDepthFromFile > limitCubesDimSize)
			{
				double ratio = (double)pixelDepthFromFile / (double)limitCubesDimSize;
				cubesPixelDepthLimit = (int)Math.Floor((double)pixelDepthFromFile / ratio);
				cubesScaleDepth = (double)pixelDepthFromFile / (double)cubesPixelDepthLimit;
			}
			else
			{
				cubesPixelDepthLimit = pixelDepthFromFile;
				cubesScaleDepth = 1.0;
			}

			// Dimensions

			dimensionCubesX = pixelVertFromFile;
			dimensionCubesY = cubesPixelDepthLimit;
			dimensionCubesZ = pixelHorizFromFile;
		}


		private void ReadDataVolume()
		{
			string dirName = Path.GetDirectoryName(fileName);

			// Both arrays start zeroed, so positions with no file stay zero and ReadOneFile can
			// fill cells by keeping the maximum.
			int pointCount = pixelHorizFromFile * pixelVertFromFile * pixelDepthLimit;
			dataSet = new UInt16[pointCount];

			int pointCountCubes = pixelHorizFromFile * pixelVertFromFile * cubesPixelDepthLimit;
			cubesSet = new UInt16[pointCountCubes];

			for (int i = 0; i < pixelVertFromFile; i++)
			{
				// File names are rebuilt from decimal numbers offset from the first positions.
				string strV = Convert.ToString(firstVertPosition + i);

				for (int j = 0; j < pixelHorizFromFile; j++)
				{
					string strH = Convert.ToString(firstHorizPosition + j);
					string curFileName = Path.Combine(dirName, strH + "_" + strV + ".raw");
					if (File.Exists(curFileName))
					{
						ReadOneFile(curFileName, i, j);
					}

					// Only loader reports about progress (not thread suspension methods)!!!!!!!!!!!!!!!!
					int proc = ((i * fileCountHoriz) + j + 1) * 100 / (fileCountVert * fileCountHoriz);
					if (proc > percentLoaded)
					{
						RaiseEvent(proc, "");
					}
					percentLoaded = proc;
				}
			}

			// A final 100 is raised even if the last position already reported it.
			RaiseEvent(100, "");
		}

		private void ReadOneFile(string actFileName, int vertInd, int horizInd)
		{
			BinaryReader br = new BinaryReader(File.Open(actFileName, FileMode.Open, FileAccess.Read));

			try
			{
				for (int k = 0; k < pixelDepthFromFile; k++)
				{
					// Sample k maps to the nearest reduced depth round(k / scale), clamped to the
					// last index; with scale 2.5, k=4 gives floor(1.6+0.5)=2, so several samples
					// share one cell.
					int indInDataSet = (int)Math.Floor(((float)k) / scaleDepth + 0.5f);
					if (indInDataSet >= pixelDepthLimit)
					{
						indInDataSet = pixelDepthLimit - 1;
					}

					int indInCubesSet = (int)Math.Floor(((float)k) / cubesScaleDepth + 0.5f);
					if (indInCubesSet >= cubesPixelDepthLimit)
					{
						indInCubesSet = cubesPixelDepthLimit - 1;
					}

					// Samples are signed 16-bit and stored as magnitudes.
					UInt16 valueH = (UInt16)Math.Abs(br.ReadInt16());

					// Layout is horizontal outermost, then depth, with vertical varying fastest,
					// matching dimensionGLX/Y/Z; when samples share a cell the larger magnitude
					// wins.
					int indDataSet = horizInd * pixelDepthLimit * pixelVertFromFile + indInDataSet * pixelVertFromFile + vertInd;
					if (valueH > dataSet[indDataSet])
					{
						dataSet[indDataSet] = valueH;
					}

					int indCubesSet = horizInd * cubesPixelDepthLimit * pixelVertFromFile + indInCubesSet * pixelVertFromFile + vertInd;
					if (valueH > cubesSet[indCubesSet])
					{
						cubesSet[indCubesSet] = valueH;
					}
				}
			}
			catch
			{}

			// Any exception while reading, such as end of stream on a short file, is swallowed;
			// samples already stored are kept and the stream is closed.
			br.Close();
		}
		
		#endregion
	}
}
