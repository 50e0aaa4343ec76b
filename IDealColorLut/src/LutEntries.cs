using System;
using System.Xml.Serialization;

namespace IDealColorLut
{
    /// <summary>
    /// A colour table: its entries in order of BinRange; the document a .clt file holds.
    /// </summary>
    [XmlRoot("LutEntries")]
    public class LutEntries
    {
        /// <summary>
        /// The entries.
        /// </summary>
        public BinData[] Entries = new BinData[0];

        /// <summary>
        /// Number of entries.
        /// </summary>
        [XmlIgnore]
        public int Count
        {
            get { return Entries.Length; }
        }

        /// <summary>
        /// The entry at index.
        /// </summary>
        public BinData this[int index]
        {
            get { return Entries[index]; }
            set { Entries[index] = value; }
        }
    }
}
