/*
 * Picks a dataset reader by file extension, compared in lower case, and constructs it with the
 * shared texture limits and the file name. Only .cfg involves the user, through a modal dialog
 * that decides between two readers. An unrecognized extension returns null, so callers must check
 * the result before calling Read.
 */
using System.IO;
using System.Windows.Forms;

namespace DataSetLoading
{
    public class Loader
    {
        /// <summary>
        /// scanItem reaches only the .scm reader, and edgeZero and centerZero reach only the .lbv
        /// and .mlc readers.
        /// </summary>
        public static DataSetReader CreateReader(int maxTextureAllSize, int maxTextureDimSize, string dataFileName, string scanItem, bool isFull, bool edgeZero, bool centerZero)
        {
            string extention = Path.GetExtension(dataFileName).ToLower();
            if (extention == ".lbv")
            {
                return new LbvDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull, edgeZero, centerZero);
            }
            else if (extention == ".mlc")
            {
                return new MlcDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull, edgeZero, centerZero);
            }
            else if (extention == ".m3d" || extention == ".json")
            {
                // .json files go to the same reader as .m3d.
                return new M3dDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
            }
            else if (extention == ".sgr")
            {
                return new SgrDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
            }
            else if (extention == ".cfg")
            {
                // The dialog is shown modally and disposed after IsRaw is read, before either
                // reader is created.
                MonolithReadingForm mrForm = new MonolithReadingForm();
                mrForm.ShowDialog();
                bool isRaw = mrForm.IsRaw;
                mrForm.Dispose();
                if (isRaw)
                {
                    return new CfgRawDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
                }
                else
                {
                    return new CfgSaftDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
                }
            }
            else if (extention == ".ivv")
            {
                return new IvvDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
            }
            else if (extention == ".vlm")
            {
                return new VlmDataSetReader(maxTextureAllSize, maxTextureDimSize, dataFileName, isFull);
            }
            else if (extention == ".scm")
            {
                return new ScmDataReader(maxTextureAllSize, maxTextureDimSize, dataFileName, scanItem, isFull);
            }

            return null;
        }
    }
}
