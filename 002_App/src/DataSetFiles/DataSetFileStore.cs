namespace DataSetFiles
{
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;
    using DataSetModes;
    using DataSetXmlSerialization;
    using Localization3;

    /// <summary>
    /// Provides the ability to save and load a DataSet to a file.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This classes main supports comes from overridable methods SaveToFile() and
    /// LoadFromFile().  The default implementation simply saves and loads a specified DataSet.
    /// The file is saved as an attributed XML document; <see cref="DataSetFileStore"/> uses
    /// a header element to save version and format information, and it saves the
    /// actual data base64-encoded in a separate element.
    /// </para>
    /// </remarks>
    public abstract class DataSetFileStore
    {
        #region XML ATTRIBUTE VARIABLES

        /// <summary>
        /// XML Namespace String for xmlns element.
        /// </summary>
        private const string XMLNS_ELEMENT = "http://datasetfiles.example/FileDataSet";

        /// <summary>
        /// File version written to every saved file.
        /// </summary>
        private const int FILE_VERSION = 1;

        // Attributes. 
        private const string FILEVERSION_ATTR = "fileversion";
        private const string DATAVERSION_ATTR = "dataversion";
        private const string FORMAT_ATTR = "dataformat";

        #endregion

        #region PRIVATE MEMBER VARIABLES

        private DataSetLoadMode mFormat;
        private DataSetLoadMode mLoadFormat;
        private bool mIncludeSchema;
        private object mFile;

        #endregion

        public DataSetFileStore()
        {
            // New stores save in Binary by default; subclasses can change this through DataFormat.
            mFormat = DataSetLoadMode.Binary;
            mIncludeSchema = false;
        }

        /// <summary>
        /// Format used when saving the DataSet.
        /// </summary>
        protected DataSetLoadMode DataFormat
        {
            get { return mFormat; }
            set { mFormat = value; }
        }

        /// <summary>
        /// Format of the most recently loaded file.
        /// </summary>
        protected DataSetLoadMode LoadFormat
        {
            get { return mLoadFormat; }
        }

        /// <summary>
        /// Indicates whether the schema is read together with the data when loading.
        /// </summary>
        protected bool IncludeSchema
        {
            get { return mIncludeSchema; }
            set { mIncludeSchema = value; }
        }

        /// <summary>
        /// The file the DataSet is saved to and loaded from.
        /// </summary>
        public string FilePath
        {
            // mFile is only set through this property, so the cast always holds a string or null.
            get { return (string)mFile; }
            set { mFile = value; }
        }

        /// <summary>
        /// Indicates the version of the DataSet schema.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This should report a unique version number for every distinct "version"
        /// of your dataset.  As you develop your data, when you add new tables
        /// or columns, this number should change.
        /// </para>
        /// <para>
        /// This number gets saved during <see cref="DataSetFileStore.SaveToFile"/>.  During
        /// <see cref="DataSetFileStore.LoadFromFile"/>, the saved number is passed to
        /// <see cref="CreateDataSet"/> to build the DataSet the data is loaded into.
        /// </para>
        /// </remarks>
        protected abstract int GetDataVersion();


        /// <summary>
        /// Handles building any DataSet that this DataSetFileStore will load.  
        /// </summary>
        /// <remarks>
        /// <para>
        /// The only requirement of your implementation is to return a DataSet with
        /// the needed schema.
        /// </para>
        /// </remarks>
        /// <param name="version">The DataSet version being requested, as saved in the file.
        /// Use this to determine what DataSet schema is requested.</param>
        /// <returns>A DataSet with the requested schema</returns>
        protected abstract DataSet CreateDataSet(int version);


        #region public virtual SaveToFile()
        /// <summary>
        /// Handles saving a DataSet to a file.
        /// </summary>
        /// <param name="argDataSet"><see cref="DataSet"/> to save.</param>
        /// <remarks>
        /// <para>
        /// The passed DataSet is saved into the file specified by the public
        /// property <see cref="DataSetFileStore.FilePath"/>.
        /// </para>
        /// <para>
        /// The resultant file will be in an attributed XML format, with the actual
        /// data saved base64-encoded.
        /// </para>
        /// </remarks>
        protected virtual void SaveToFile(DataSet argDataSet)
        {

            // The whole document is built in memory first, so the target file is opened and
            // truncated only after serialization has succeeded; a failure while writing the XML
            // leaves the existing file untouched.
            byte[] data;

            // A null path is reported as an ApplicationException before any serialization work is
            // done.
            if (mFile != null)
            {

                using (MemoryStream schemaMs = new MemoryStream())
                {

                    XmlTextWriter xmlOut = new XmlTextWriter(schemaMs, System.Text.Encoding.UTF8);

                    // Begin marker.
                    xmlOut.WriteStartDocument();

                    // Data Namespace declaration.
                    xmlOut.WriteStartElement(StringTable.GetFormatName(221510), StringTable.GetFormatName(221536));
                    // This header element holds the file version, data version and format
                    // attributes that LoadFromFile reads back before touching the data.
                    xmlOut.WriteStartElement(StringTable.GetFormatName(221606), StringTable.GetFormatName(221622));

                    // Write version information.
                    xmlOut.WriteAttributeString(StringTable.GetFormatName(221692), FILE_VERSION.ToString());
                    xmlOut.WriteAttributeString(StringTable.GetFormatName(221718), this.GetDataVersion().ToString());
                    // The format is stored as its integer value, so renumbering DataSetLoadMode
                    // members would make older files load in the wrong format.
                    xmlOut.WriteAttributeString(StringTable.GetFormatName(221744), ((int)mFormat).ToString());

                    xmlOut.WriteEndElement();

                    // Set up data element.
                    xmlOut.WriteStartElement(StringTable.GetFormatName(221768), StringTable.GetFormatName(221780));

                    // Generate raw data binary stream.
                    byte[] rawData;
                    using (MemoryStream dataMs = new MemoryStream())
                    {

                        // Take a snapshot of the DataSet.
                        DataSetXmlHelper.SaveDataSet(dataMs, argDataSet, mFormat);
                        // The DataSet is serialized to its own buffer first so the finished bytes
                        // can go to WriteBase64 in one call.
                        rawData = dataMs.ToArray();
                        dataMs.Close();
                    }

                    // Base64 keeps binary-format output valid inside the XML text; the file grows
                    // by about a third, e.g. 300 bytes become 400 characters.
                    xmlOut.WriteBase64(rawData, 0, rawData.Length);

                    // End data element.
                    xmlOut.WriteEndElement();
                    // Closes the root element opened before the header; the data element was
                    // closed just above.
                    xmlOut.WriteEndElement();
                    xmlOut.WriteEndDocument();

                    // Flush must come before ToArray, or text still buffered in the writer would
                    // be left out of the saved bytes.
                    xmlOut.Flush();
                    data = schemaMs.ToArray();
                    schemaMs.Close();

                }

                // FileMode.Create overwrites an existing file of the same name entirely.
                FileStream outFile = new FileStream((string)mFile, FileMode.Create, FileAccess.Write);
                try
                { outFile.Write(data, 0, data.Length); }
                finally
                { outFile.Close(); }
            }
            else
            {
                throw new ApplicationException(StringTable.GetFormatName(221474));
            }

        }

        #endregion

        #region public virtual LoadFromFile()
        /// <summary>
        /// Handles loading a DataSet from a file.
        /// </summary>
        /// <returns>Loaded <see cref="DataSet"/>.</returns>
        /// <remarks>
        /// The DataSet is loaded from the file specified by the public property
        /// <see cref="DataSetFileStore.FilePath"/>, in the format recorded in that file.
        /// </remarks>
        protected virtual DataSet LoadFromFile()
        {
            XmlDocument xDoc;
            string xmlFileVersion = null, xmlDataVersion = null, xmlFormat = null;
            int fileVersion, dataVersion;

            XmlNamespaceManager nsMgr = null;
            XmlNode schemaNode;

            // this is the resulting DataSet
            DataSet loadedDataSet;

            if (mFile == null)
            {
                throw new ApplicationException(StringTable.GetFormatName(221850));
            }

            // Load the XML document.
            xDoc = new XmlDocument();
            // With no resolver, the loader will not fetch external DTDs or entities named in the
            // file.
            xDoc.XmlResolver = null;
            xDoc.Load((string)mFile);
            nsMgr = new XmlNamespaceManager(xDoc.NameTable);
            nsMgr.AddNamespace(StringTable.GetFormatName(221886), StringTable.GetFormatName(221902));

            // The header and data are found through the prefix registered just above, so the
            // lookup depends on the same namespace that SaveToFile writes.
            schemaNode = xDoc.DocumentElement.SelectSingleNode(StringTable.GetFormatName(221972), nsMgr);
            if (schemaNode == null)
            {
                throw new ApplicationException(StringTable.GetFormatName(222002));
            }

            XmlElement schemaElement = (XmlElement)schemaNode;

            xmlFileVersion = schemaElement.GetAttribute(StringTable.GetFormatName(222048));
            // int.Parse throws FormatException when the attribute is absent, since GetAttribute
            // then returns an empty string; a file with no file version fails here rather than
            // being read as version 0.
            fileVersion = int.Parse(xmlFileVersion);

            // Version 1 files record their storage format in an attribute; version 0 files carry
            // none and are always read as XML. A version above 1 is rejected, and the message
            // reports FILE_VERSION, the highest version this class can read.
            if (fileVersion == 1)
            {
                // Get save format from XML attribute
                xmlFormat = schemaElement.GetAttribute(StringTable.GetFormatName(222074));
                // The saved integer is cast straight to DataSetLoadMode without a range check, so
                // a value with no named member passes through to LoadDataSet.
                mLoadFormat = (DataSetLoadMode)int.Parse(xmlFormat);
            }
            else if (fileVersion == 0)
            {
                mLoadFormat = DataSetLoadMode.Xml;
            }
            else if (fileVersion > 1)
            {
                throw new ApplicationException(
                    StringTable.GetFormatName(222098) + FILE_VERSION.ToString());
            }

            // Load version information.
            xmlDataVersion = schemaElement.GetAttribute(StringTable.GetFormatName(222178));
            // The data version is parsed the same way for every accepted file version, so version
            // 0 files must also carry this attribute.
            dataVersion = int.Parse(xmlDataVersion);

            // The DataSet is built from the data version saved in the file, not from
            // GetDataVersion(), so an older file gets the schema it was written with.
            loadedDataSet = CreateDataSet(dataVersion);

            // Find data node
            XmlNode dataFragment = xDoc.DocumentElement.SelectSingleNode(StringTable.GetFormatName(222204), nsMgr);
            if (dataFragment == null)
            {
                throw new ApplicationException(StringTable.GetFormatName(222230));
            }

            XmlElement dataElement = (XmlElement)dataFragment;

            // Extract data from dataElement.
            byte[] data = Convert.FromBase64String(dataElement.InnerText);

            using (MemoryStream dataMs = new MemoryStream(data))
            {
                // mLoadFormat comes from the file, not from DataFormat, so a store saving as
                // Binary can still read an XML-format file.
                DataSetXmlHelper.LoadDataSet(dataMs, loadedDataSet, mLoadFormat, mIncludeSchema);
            }

            return loadedDataSet;

        }
        #endregion
    }
}
