/*
 * Converts color lookup tables between XML files, the LutEntries type and the GDI+ ColorBlend used
 * for gradients. ReadCLT and WriteCLT move LutEntries to and from disk with XmlSerializer. The two
 * converters map each entry to one color and one position, and ReadCB chains reading and
 * conversion so that a file yields a ColorBlend directly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using IDealColorLut;

namespace ViewerControls
{
    public static class CLThelper
    {
        #region I/O

        /// <summary>
        /// Strips the folder and the extension, so "tables/warm.xml" gives "warm".
        /// </summary>
        public static String GetName(String filePath)
        {
            String fileName = Path.GetFileNameWithoutExtension(filePath);

            return fileName;
        }

        /// <summary>
        /// Returns null instead of throwing when the file is missing, unreadable or not a valid
        /// LutEntries document. DTD processing and external resolution are switched off for the
        /// reader.
        /// </summary>
        public static LutEntries ReadCLT(String filePath)
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(LutEntries));
            LutEntries entries = null;
            try
            {
                using (TextReader reader = new StreamReader(filePath))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    entries = xmlser.Deserialize(xmlReader) as LutEntries;
                }
            }
            catch (Exception)
            {
                entries = null;
            }

            return entries;
        }

        /// <summary>
        /// Creates or overwrites the file. Unlike ReadCLT, I/O and serialization errors reach the
        /// caller.
        /// </summary>
        public static void WriteCLT(String filePath, LutEntries data)
        {
            XmlSerializer xmlser = new XmlSerializer(typeof(LutEntries));
            using (TextWriter writer = new StreamWriter(filePath))
            {
                xmlser.Serialize(writer, data);
            }
        }

        /// <summary>
        /// BinRange is read as a percent, so a value of 50 becomes position 0.5. Entries keep their
        /// order, so colors[i] and positions[i] stay paired.
        /// </summary>
        public static ColorBlend LutEntries2ColorBlend(LutEntries entries)
        {
            if (entries == null) return null;

            Color[] colors = new Color[entries.Count];
            float[] positions = new float[entries.Count];

            for (int i = 0; i < entries.Count; i++)
            {
                IDealColorLut.BinData b = entries[i];
                colors[i] = Color.FromArgb(b.ColorVal);
                positions[i] = b.BinRange / 100f;
            }

            return new ColorBlend
            {
                Colors = colors,
                Positions = positions
            };
        }

        /// <summary>
        /// Reverses LutEntries2ColorBlend. Positions must have at least as many items as Colors.
        /// The cast truncates, so position 0.257 becomes BinRange 25, and fractions of a percent
        /// are lost on a round trip.
        /// </summary>
        public static LutEntries ColorBlend2LutEntries(ColorBlend colorTable)
        {
            if (colorTable == null) return null;

            Color[] colors = colorTable.Colors;
            float[] positions = colorTable.Positions;
            int num = colors.Length;

            LutEntries entries = new LutEntries();
            entries.Entries = new BinData[num];

            for (int i = 0; i < num; i++)
            {
                BinData b = new BinData();
                b.ColorVal = colors[i].ToArgb();
                b.BinRange = (int)(positions[i] * 100f);

                entries[i] = b;
            }

            return entries;
        }

        public static ColorBlend ReadCB(String filePath)
        {
            LutEntries entries = ReadCLT(filePath);
            if (entries == null) return null;

            return LutEntries2ColorBlend(entries);
        }

        #endregion
    }
}
