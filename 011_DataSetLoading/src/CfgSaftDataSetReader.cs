/*
 * Builds a display volume by SAFT reconstruction on the GPU from a grid of raw scan files named
 * "<H>_<V>.raw". Read chains the steps. CheckForData sets grid bounds from the names, and
 * ReadHeader takes steps, depth and signal parameters from the chosen file and lets the user
 * confirm the velocity. CheckGPUmemory compares the reconstruction's needs with device memory,
 * ReadData loads all samples with a map of which positions were read, and PerformReconstruction
 * runs the GPU work on a dedicated thread and finds a scale to the 16-bit range. CompressVolume
 * then reduces the result into the display and cube arrays; each step reads fields set by earlier
 * ones, and GPU failures are shown to the user and returned as NoReport.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Linq;

namespace DataSetLoading
{
	//======================================================================================================================
	/// <summary>
	/// The SAFT reconstructor of cylindric adopted data
	/// </summary>
	public class CfgSaftDataSetReader: DataSetReader
	//======================================================================================================================
	{
		#region protected and private data

		/// <summary>
		/// Grid bounds from file names; the first values rebuild file names in ReadData.
		/// </summary>
		protected int firstHorizPosition;
		protected int lastHorizPosition;
		protected int firstVertPosition;
		protected int lastVertPosition;
        protected int fileCountHoriz;
        protected int fileCountVert;

		/// <summary>
		/// Input grid and depth sample counts and step sizes, all passed on to the reconstruction.
		/// </summary>
		protected int			pixelHorizFromFile;
		protected int			pixelVertFromFile;
		protected int			pixelDepthFromFile;
		protected float			stepHorizFromFile;
		protected float			stepVertFromFile;
		protected float			stepDepthFromFile;

		protected float			materialVelocity;	// ultrasound velocity in the material
		protected float			adcFrequency;		// ADC sampling frequency
		protected float			signalFrequency;	// effective ultrasound (signal) frequency
		protected float			filterBW;			// effective signal width (0.5 or 1.0)		

		/// <summary>
		/// inputMap is indexed horizontal * vertical count + vertical, and inputData holds
		/// pixelDepthFromFile samples for each such entry.
		/// </summary>
		protected bool[]		inputMap;			// measurements presence map
		protected short[]		inputData;			// input ultrasound data

		/// <summary>
		/// Output sizes reported by the reconstruction object; the vertical one is its slice count.
		/// </summary>
		private int				pixelHorizFromSaft;
		private int				pixelVertFromSaft;
		private int				pixelDepthFromSaft;

		/// <summary>
		/// Reconstructed values, and the factor that maps their maximum to UInt16.MaxValue.
		/// </summary>
		protected float[]		outputData;
		protected float			outputScale;

        #endregion

        private string GetGpuErrorMessage(int errorNumber)
        {
            // Message text is the localized GPU error plus the numeric code in parentheses.
            return DictionaryAdv.Languages.GuiResource.MessageGpuSystemError + " (" + DictionaryAdv.Languages.GuiResource.ErrorCode + " " + errorNumber.ToString() + ")";
        }
		#region public methods

		public CfgSaftDataSetReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, bool isFull)
            : base(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull)
		{}
		
		//--------------------------------------------------------------------------------------------------------------
		/// <summary>
        /// Method checks presence of the data and if data exists calls <b>ReadHeader</b>, <b>CheckGPUmemory</b>, 
        /// <b>ReadData</b>, <b>PerformReconstruction</b> and <b>CompressVolume</b> 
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

            // The private result enum is mapped to LoadingErrorEnum; OK falls through.
            switch (ReadHeader())
            {
                case InternalErrorEnum.FileNotFound:
                    return LoadingErrorEnum.FileNotFound;
                case InternalErrorEnum.NoReport:
                    return LoadingErrorEnum.NoReport;
            }

            // Memory is checked before the samples are loaded, so a device that is too small fails
            // without reading the files.
            if (!CheckGPUmemory())
            {
                return LoadingErrorEnum.NoReport;
            }

			ReadData();

            if (!PerformReconstruction()){
                return LoadingErrorEnum.NoReport;
            }

			CompressVolume();

			return LoadingErrorEnum.OK;
		}

		#endregion

		#region private methods

		private bool CheckForData()
		{
			string fileOnlyName = Path.GetFileName(fileName);
			string dirName = Path.GetDirectoryName(fileName);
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
				// Strips the directory and its separator and removes the extension in
				// either case, leaving just "<H>_<V>".
				names[i] = names[i].Replace(dirName + Path.DirectorySeparatorChar, "");
				// Either extension case is removed, and the split at the last underscore turns
				// e.g. "12_7" into H=12 and V=7; names that do not parse are skipped.
				names[i] = names[i].Replace(".raw", "");
				names[i] = names[i].Replace(".RAW", "");
				int ind = names[i].LastIndexOf("_");
				int xhex;
				bool result1 = Int32.TryParse(names[i].Remove(ind), out xhex);
				int yhex;
				bool result2 = Int32.TryParse(names[i].Remove(0, ind + 1), out yhex);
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
			
			// With no parsable name the seeds give negative counts and the data is rejected.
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

			// Any grid at least two files long in one direction is accepted, and only a 1 x 1 grid
			// is rejected; by the last line both counts are at least 2, so it returns true.
			if (fileCountHoriz == 1)
			{
				return fileCountVert >= 2;
			}
			if (fileCountVert == 1)
			{
                return fileCountHoriz >= 2;
			}
            return fileCountHoriz >= 2 && fileCountVert >= 2;
		}


		private InternalErrorEnum ReadHeader()
		{
			if (!File.Exists(fileName))
			{
				return InternalErrorEnum.FileNotFound;
			}

			// Only the first 2048 bytes are read; a shorter file leaves the rest zero.
			int readerSize = 2048;
			byte[] reader = new byte[readerSize];
			BinaryReader br = new BinaryReader(File.OpenRead(fileName));
			int readBytes = br.Read(reader, 0, readerSize);
			br.Close();

			if (readBytes <= 0)
			{
				return InternalErrorEnum.FileNotFound;
			}

			// The signature "A122" is accepted at bytes 4-7 or, after the buffer is shifted two
			// bytes toward its end, at bytes 2-5; later offsets are read from the shifted buffer.
			if (reader[4] != 'A' || reader[5] != '1' || reader[6] != '2' || reader[7] != '2')
			{
				Buffer.BlockCopy(reader, 0, reader, 2, readerSize - 2);
				if (reader[4] != 'A' || reader[5] != '1' || reader[6] != '2' || reader[7] != '2')
				{
					return InternalErrorEnum.FileNotFound;
				}
			}

			// Datatype is A1220
			DataType = DataSetType.MONOLITH_CFG_ADVANCED;

			// Horizontal pixel number
			pixelHorizFromFile = fileCountHoriz;
			pixelVertFromFile = fileCountVert;
			// Little-endian 16-bit header fields; the lateral counts come from the grid, one file
			// per position.
			stepHorizFromFile = Decipher2ushort(reader[206], reader[207]);
			stepVertFromFile = Decipher2ushort(reader[208], reader[209]);
			pixelDepthFromFile = Decipher2ushort(reader[160], reader[161]);

			int velocity = Decipher2ushort(reader[184], reader[185]);
			// adcFreq, excFreq and pulseType are single-byte header fields.
			ushort adcFreq = (ushort)(reader[197]);
			ushort excFreq = (ushort)(reader[192]);
			ushort pulseType = (ushort)(reader[201]);
			// The header velocity only seeds a modal dialog; the user's value is used.
			EnterVelocityForm enterVelocityForm = new EnterVelocityForm();
			enterVelocityForm.Velocity = velocity;
			enterVelocityForm.ShowDialog();
			velocity = enterVelocityForm.Velocity;
			enterVelocityForm.Dispose();
			// e.g. velocity 2500, adcFreq 100 and excFreq 50 give 2.5, 10.0 and 0.05 and a depth
			// step of 2.5 / 20 = 0.125; pulseType 1 selects filter width 1.0, any other value 0.5.
			materialVelocity = velocity / 1000.0f;
			adcFrequency = adcFreq / 10.0f;
			signalFrequency = excFreq / 1000.0f;
			filterBW = (pulseType == 1? 1.0f : 0.5f);
			stepDepthFromFile = (float)materialVelocity / (2.0f * adcFrequency);

			// GL sizes and bit count are set in PerformReconstruction, once the output grid size
			// is known.
			originGLX = 0.0f;
			originGLY = 0.0f;
			originGLZ = 0.0f;

			return InternalErrorEnum.OK;
		}

		private static ushort Decipher2ushort(byte b0, byte b1)
		{
			return (ushort)(b0 + ((b1 << 8) & 0xFF00));
		}

		private bool CheckGPUmemory()
		{
			try
            {
                // The needed size depends on the grid, the lateral steps, the depth count and the
                // total depth span (step times count minus one).
                ulong fullGPUmem = DataSetProcessingOnCUDA.Memory.GetMemorySize();

                ulong gpuMemoryNeeded = DataSetProcessingOnCUDA.A1220Monolith.GetNeededMemorySize(pixelHorizFromFile, pixelVertFromFile, stepHorizFromFile, stepVertFromFile,
                                                                pixelDepthFromFile, stepDepthFromFile * (pixelDepthFromFile - 1));

                // Equal sizes also fail; the user sees code 1985 and Read returns NoReport.
                if (fullGPUmem <= gpuMemoryNeeded)
                {
                    MessageForm gpuForm = new MessageForm();
                    gpuForm.MessageText = GetGpuErrorMessage(1985);
                    gpuForm.ShowDialog();
                    gpuForm.Dispose();
                    return false;
                }

				return true;
			}
			catch (Exception ex)
			{
                Trace.TraceError(ex.ToString());
                int errorNumber;
                // Only an exception of exactly the CudaErrorException type reports its own number;
                // any other, subclasses included, reports 454.
                if (ex.GetType() == typeof(DataSetProcessingOnCUDA.CudaErrorException))
                {
                    errorNumber = ((DataSetProcessingOnCUDA.CudaErrorException)ex).ErrorNumber;
                } 
                else{
                    errorNumber = 454;
                }
                MessageForm gpuForm = new MessageForm();
                gpuForm.MessageText = GetGpuErrorMessage(errorNumber);
                gpuForm.ShowDialog();
                gpuForm.Dispose();
                return false;
			}
		}

		public void ReadData()
		{	
			string dirName = Path.GetDirectoryName(fileName);

			// Both arrays start false and zero, so positions without a file count as absent and
			// hold zeros.
			inputMap = new bool[pixelHorizFromFile * pixelVertFromFile];
			inputData = new Int16[pixelHorizFromFile * pixelVertFromFile * pixelDepthFromFile];

			for (int i = 0; i < pixelVertFromFile; i++)
			{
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
					int proc = ((i * fileCountHoriz) + j + 1) * 50 / (fileCountVert * fileCountHoriz);
					if (proc > percentLoaded)
					{
						RaiseEvent(proc, DictionaryAdv.Languages.GuiResource.DataLoading);
					}
					percentLoaded = proc;
				}
			}
		}

		private void ReadOneFile(string actFileName, int vertInd, int horizInd)
		{
			BinaryReader br = new BinaryReader(File.Open(actFileName, FileMode.Open, FileAccess.Read));

			try
			{
				for (int k = 0; k < pixelDepthFromFile; k++)
				{
					// Depth varies fastest, then vertical, then horizontal.
					inputData[(horizInd * pixelVertFromFile + vertInd) * pixelDepthFromFile + k] = br.ReadInt16();
				}
				// A position is marked present only after all its samples were read; an exception
				// part way leaves the partial samples but the map false.
				inputMap[horizInd * pixelVertFromFile + vertInd] = true;
			}
			catch
			{}

			br.Close();
		}

		private bool PerformReconstruction()
		{
			// Reconstruction starts the second half of the progress range.
			RaiseEvent(50, DictionaryAdv.Languages.GuiResource.DataReconstruction);

			// The GPU object is created, used and disposed inside delegates on the same worker
			// thread, while its output sizes are read on this thread between the two calls.
			ShaderCommonLibrary.SingleThreadWorker worker = new ShaderCommonLibrary.SingleThreadWorker(System.Threading.ThreadPriority.Normal);
            try
            {
                DataSetProcessingOnCUDA.A1220Monolith _saft = null;
                worker.Execute(() =>
                {
                    _saft = new DataSetProcessingOnCUDA.A1220Monolith(pixelHorizFromFile, pixelVertFromFile, stepHorizFromFile, stepVertFromFile,
                                                                   pixelDepthFromFile, materialVelocity, adcFrequency, signalFrequency, filterBW,
                                                                   stepDepthFromFile * (pixelDepthFromFile - 1));
                });
            
                pixelHorizFromSaft = _saft.ResultSizeX;
				pixelDepthFromSaft = _saft.ResultSizeY;
				pixelVertFromSaft = _saft.SliceCount;
             
                worker.Execute(() =>
                {
                    // The last argument is the number of positions actually read.
                    outputData = _saft.CalculateSaftRaw(inputData, inputMap, inputMap.Where(x => x).Count());
                    _saft.Dispose();

                    GC.SuppressFinalize(this);
                });
                
                // завершить работоспособность последовательного потока
                worker.Dispose();
			}
            catch (Exception ex)
            {
                // The worker is disposed on both paths; exact CudaErrorException instances report
                // their own number, anything else 953.
                Trace.TraceError(ex.ToString());
                worker.Dispose();
                int errorNumber;
                if (ex.GetType() == typeof(DataSetProcessingOnCUDA.CudaErrorException))
                {
                    errorNumber = ((DataSetProcessingOnCUDA.CudaErrorException)ex).ErrorNumber;
                }
                else
                {
                    errorNumber = 953;
                }
                MessageForm gpuForm = new MessageForm();
                gpuForm.MessageText = GetGpuErrorMessage(errorNumber);
                gpuForm.ShowDialog();
                gpuForm.Dispose();
                return false;
			}

			// A null result is reported to the user as code 5333.
			if (outputData == null)
			{
                MessageForm gpuForm = new MessageForm();
                gpuForm.MessageText = GetGpuErrorMessage(5333);
                gpuForm.ShowDialog();
                gpuForm.Dispose();
                return false;
			}

			// It is assumed that all degments has identical lateral steps and that axii are normal
			float lateralStep = 5.0f; // in millimeters for 3D visualizer !!!!!
			sizeGLX = lateralStep * (pixelVertFromSaft - 1);
			sizeGLY = lateralStep * (pixelDepthFromSaft - 1);
			sizeGLZ = lateralStep * (pixelHorizFromSaft - 1);

			// Finding the local maximum
			float max = 0.0f;
			// Only positive values raise max above its start of 0; the scale then maps the maximum
			// to 65535, e.g. max 2.5 gives 26214.
			for (int i = 0; i < pixelVertFromSaft * pixelHorizFromSaft * pixelDepthFromSaft; i++)
			{
				if (max < outputData[i])
				{
					max = outputData[i];
				}
			}
			outputScale = (float)UInt16.MaxValue / max;

			dataBitCount = 16;
			
			// Progress jumps to 90; CompressVolume raises no further progress.
			RaiseEvent(90, "");

			return true;
		}

		
		//--------------------------------------------------------------------------------------------------------------
		/// <summary>
		/// Method compresses the volume to be submitted into 3D visualizer
		/// </summary>
		//--------------------------------------------------------------------------------------------------------------
		private void CompressVolume()
		{
            // The common factor is the cube root of points over the budget (maxTextureAllSize in
            // full mode, else 10e+6, which is 1e7); e.g. 400 x 200 x 1000 = 8e7 points over 1e7
            // gives 2, so targets 200, 100 and 500. A factor below 1 makes targets larger than the
            // sizes, which leaves them unchanged.
            int pointCountInit = pixelHorizFromSaft * pixelVertFromSaft * pixelDepthFromSaft;

            // Compression factor
            double littleFactor = pointCountInit / (isFull ? maxTextureAllSize : 10e+6);
            littleFactor = Math.Pow(littleFactor, 1.0 / 3.0);

            // Targets are clamped between 1 and maxTextureDimSize.
            int pt1 = Math.Min(maxTextureDimSize, Math.Max(1, (int)((double)pixelHorizFromSaft / littleFactor)));
            int pt2 = Math.Min(maxTextureDimSize, Math.Max(1, (int)((double)pixelVertFromSaft / littleFactor)));
            int pt3 = Math.Min(maxTextureDimSize, Math.Max(1, (int)((double)pixelDepthFromSaft / littleFactor)));

            // Dimensions and ratios

            int pixelHorizLimit;
            double ratioHoriz;
            if (pixelHorizFromSaft > pt1)
            {
                // Dividing back by the ratio gives about the target (floor can lose one); the kept
                // ratio maps source indices to target indices.
                double ratio = (double)pixelHorizFromSaft / (double)pt1;
                pixelHorizLimit = (int)Math.Floor((double)pixelHorizFromSaft / ratio);
                ratioHoriz = (double)pixelHorizFromSaft / (double)pixelHorizLimit;
            }
            else
            {
                pixelHorizLimit = pixelHorizFromSaft;
                ratioHoriz = 1.0;
            }

            int pixelVertLimit;
            double ratioVert;
            if (pixelVertFromSaft > pt2)
            {
                double ratio = (double)pixelVertFromSaft / (double)pt2;
                pixelVertLimit = (int)Math.Floor((double)pixelVertFromSaft / ratio);
                ratioVert = (double)pixelVertFromSaft / (double)pixelVertLimit;
            }
            else
            {
                pixelVertLimit = pixelVertFromSaft;
                ratioVert = 1.0;
            }

            int pixelDepthLimit;
            double ratioDepth;
            if (pixelDepthFromSaft > pt3)
            {
                double ratio = (double)pixelDepthFromSaft / (double)pt3;
                pixelDepthLimit = (int)Math.Floor((double)pixelDepthFromSaft / ratio);
                ratioDepth = (double)pixelDepthFromSaft / (double)pixelDepthLimit;
            }
            else
            {
                pixelDepthLimit = pixelDepthFromSaft;
                ratioDepth = 1.0;
            }

            // Dimensions

            dimensionGLX = pixelVertLimit;
            dimensionGLY = pixelDepthLimit;
            dimensionGLZ = pixelHorizLimit;

            // Second compression - for cubes

            littleFactor = pointCountInit / 100000.0;
            littleFactor = Math.Pow(littleFactor, 1.0 / 3.0);

            int cubesPixelHorizLimit = Math.Max(1, (int)(pixelHorizFromSaft / littleFactor));
            int cubesPixelVertLimit = Math.Max(1, (int)(pixelVertFromSaft / littleFactor));
            int cubesPixelDepthLimit = Math.Max(1, (int)(pixelDepthFromSaft / littleFactor));

            int dimCubesX;
            double ratioCubesX;
            if (pixelHorizFromSaft > cubesPixelHorizLimit)
            {
                double ratio = (double)pixelHorizFromSaft / (double)cubesPixelHorizLimit;
                dimCubesX = (int)Math.Floor((double)pixelHorizFromSaft / ratio);
                ratioCubesX = (double)pixelHorizFromSaft / (double)dimCubesX;
            }
            else
            {
                dimCubesX = pixelHorizFromSaft;
                ratioCubesX = 1.0;
            }

            int dimCubesY;
            double ratioCubesY;
            if (pixelVertFromSaft > cubesPixelVertLimit)
            {
                double ratio = (double)pixelVertFromSaft / (double)cubesPixelVertLimit;
                dimCubesY = (int)Math.Floor((double)pixelVertFromSaft / ratio);
                ratioCubesY = (double)pixelVertFromSaft / (double)dimCubesY;
            }
            else
            {
                dimCubesY = pixelVertFromSaft;
                ratioCubesY = 1.0;
            }

            int dimCubesZ;
            double ratioCubesZ;
            if (pixelDepthFromSaft > cubesPixelDepthLimit)
            {
                double ratio = (double)pixelDepthFromSaft / (double)cubesPixelDepthLimit;
                dimCubesZ = (int)Math.Floor((double)pixelDepthFromSaft / ratio);
                ratioCubesZ = (double)pixelDepthFromSaft / (double)dimCubesZ;
            }
            else
            {
                dimCubesZ = pixelDepthFromSaft;
                ratioCubesZ = 1.0;
            }

            // For SAFTHollow
            dimensionCubesX = dimCubesY;
            dimensionCubesY = dimCubesZ;
            dimensionCubesZ = dimCubesX;

            // Containers

            int pointCount = pixelHorizLimit * pixelVertLimit * pixelDepthLimit;
            // Both arrays start zeroed, and each cell keeps the largest scaled value mapped to it.
            dataSet = new UInt16[pointCount];

            long pointCountCubes = dimCubesX * dimCubesY * dimCubesZ;
            cubesSet = new UInt16[pointCountCubes];

            for (int j = 0; j < pixelVertFromSaft; j++)
            {
                // Each source index maps to the nearest target index round(j / ratio), clamped to
                // the last; with ratio 2, j=3 gives floor(1.5+0.5)=2.
                int indVert = Math.Min((int)Math.Floor(((float)j) / ratioVert + 0.5f), pixelVertLimit - 1);
                int indCubesY = Math.Min((int)Math.Floor(((float)j) / ratioCubesY + 0.5f), dimCubesY - 1);

                for (int k = 0; k < pixelHorizFromSaft; k++)
                {
                    int indHoriz = Math.Min((int)Math.Floor(((float)k) / ratioHoriz + 0.5f), pixelHorizLimit - 1);
                    int indCubesX = Math.Min((int)Math.Floor(((float)k) / ratioCubesX + 0.5f), dimCubesX - 1);

                    for (int i = 0; i < pixelDepthFromSaft; i++)
                    {
                        int indDepth = Math.Min((int)Math.Floor(((float)i) / ratioDepth + 0.5f), pixelDepthLimit - 1);
                        int indCubesZ = Math.Min((int)Math.Floor(((float)i) / ratioCubesZ + 0.5f), dimCubesZ - 1);

                        // Source layout is slice outermost, then horizontal, then depth; scaled
                        // values are capped at 65535 and truncated by the cast.
                        double valueD3 = outputData[(j * pixelHorizFromSaft + k) * pixelDepthFromSaft + i] * outputScale;
                        if (valueD3 > UInt16.MaxValue)
                        {
                            valueD3 = UInt16.MaxValue;
                        }

                        // Both targets are laid out horizontal outermost, then depth, with
                        // vertical varying fastest.
                        int indDataSet = indHoriz * pixelDepthLimit * pixelVertLimit + indDepth * pixelVertLimit + indVert;
                        if (dataSet[indDataSet] < valueD3)
                        {
                            dataSet[indDataSet] = (UInt16)valueD3;
                        }

                        int indCubesSet = indCubesX * dimCubesZ * dimCubesY + indCubesZ * dimCubesY + indCubesY;
                        if (cubesSet[indCubesSet] < valueD3)
                        {
                            cubesSet[indCubesSet] = (UInt16)valueD3;
                        }
                    }
                }
            }
		}
        #endregion

        /// <summary>
        /// Internal result of ReadHeader, translated to LoadingErrorEnum by Read.
        /// </summary>
        private enum InternalErrorEnum
        {
            OK,			///< Dataset is found and loaded
		    FileNotFound,	///< File Not Found
		    NoReport		///< An error exists, which should not be notified 
        }
    }
}
