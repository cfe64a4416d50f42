/*
 * Keeps named groups of settings for one user and project in an XML file and reads them back. Get
 * builds the file path from a root folder, a user id and a project id; callers then Load, read or
 * change groups through the indexer or CreateColumnSettingsGroup, and Save. Save and Load hand the
 * work to XmlSerializer, which calls this class's ReadXml and WriteXml. Those walk each group
 * element, each group walks its Setting elements, and DataGridColumnState reads and writes one
 * column's visibility, width and display order. Group names and setting keys are matched ignoring
 * case.
 */
using System;
using BCFMCore;
using System.IO;
using System.Xml;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace BCF_Manager
{
    public sealed class PersistentSettingsStorage : System.Xml.Serialization.IXmlSerializable
    {
        /// <summary>
        /// GUID string in the 36-character hyphenated "D" format, built from Guid.Empty.
        /// </summary>
        public static readonly string OFFLINE_PROJECT_UUID = System.Guid.Empty.ToString(@"D");

        public static readonly string ISSUE_COLUMNS_STATE_GROUP = @"IssueGridColumns";  

        /// <summary>
        /// Root element name used by Save, Load, ReadXml and EnsureStorageExists; changing it makes
        /// existing files fail the root-name check in ReadXml.
        /// </summary>
        private static readonly string XML_ROOT_ELEMENT_NAME = @"Settings";

        /// <summary>
        /// Receives any exception caught by Save or Load; those methods then return false instead
        /// of throwing.
        /// </summary>
        public delegate void HandleExceptionDelegate(Exception ex);


        /// <summary>
        /// Generates a unique (difficult to guess) user id for a given user e-mail string.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static string GeneratePersistUserId(string email)
        {
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                byte[] data = Encoding.UTF8.GetBytes(email.ToLower());
                // SHA-1 yields 20 bytes; formatting each as two upper-case hex digits (a byte of
                // 10 becomes "0A") gives a 40-character id.
                byte[] hash = sha1.ComputeHash(data);

                // Convert each byte to a hexadecimal string and concatenate them
                return string.Join("", hash.Select(x => x.ToString("X2")));
            }
        }


        public static PersistentSettingsStorage Get(string settingsRoot, string userGuid, string projectGuid)
        {
            var userDir = Path.Combine(settingsRoot, userGuid);
            var storageFilename = Path.ChangeExtension(projectGuid, @".xml");
            var path = Path.Combine(userDir, storageFilename);
            return new PersistentSettingsStorage() { StorageFilename = path };
        }

        /// <summary>
        /// Private, so instances come from Get or from the serializer inside Load.
        /// </summary>
        private PersistentSettingsStorage()
        { }

        public string StorageFilename { get; private set; }

        /// <summary>
        /// Case-insensitive under the current culture: "Columns" and "columns" name the same group,
        /// and a later entry with the same name replaces the earlier one.
        /// </summary>
        private Dictionary<string, SettingsGroup> mSettingGroups = new Dictionary<string, SettingsGroup>(StringComparer.CurrentCultureIgnoreCase);

        /// <summary>
        /// Returns null for an unknown name instead of throwing; setting adds or replaces the group
        /// under that name, and the group's own Name is not compared with it.
        /// </summary>
        public SettingsGroup this[string groupName]
        {
            get
            {
                SettingsGroup g;
                if (mSettingGroups.TryGetValue(groupName, out g))
                    return g;

                return null;
            }
            set
            {
                mSettingGroups[groupName] = value;
            }
        }


        /// <summary>
        /// Returns the existing column group of that name. If the name is free, or holds a plain
        /// SettingsGroup, a new empty DataGridColumnStateGroup is stored in its place, so the plain
        /// group's settings are dropped.
        /// </summary>
        public DataGridColumnStateGroup CreateColumnSettingsGroup(string name)
        {
            SettingsGroup g;
            if (mSettingGroups.TryGetValue(name, out g))
            {
                if (g is DataGridColumnStateGroup cg)
                    return cg;
            }
            g = new DataGridColumnStateGroup(name);
            mSettingGroups[name] = g;

            return (DataGridColumnStateGroup)g;
        }


        /// <summary>
        /// Writes every group to StorageFilename, replacing the file's content. Returns false
        /// without calling the handler when the folder or file cannot be created, and false after
        /// calling the handler when serialization fails.
        /// </summary>
        public bool Save(PersistentSettingsStorage.HandleExceptionDelegate exceptionHandler)
        {
            if (!EnsureStorageExists())
                return false;

            var serializeAttribs = new XmlRootAttribute(XML_ROOT_ELEMENT_NAME);
            var overrides = new XmlAttributeOverrides();
            // Same root name, overrides and type list as Load, so both build matching serializers.
            var extraTypes = new List<Type>() { typeof(SettingsGroup), typeof(DataGridColumnStateGroup), typeof(DataGridColumnState) };
            bool result = false;
            try
            {
                // The empty default namespace keeps elements unqualified. The serializer writes
                // the Settings root element and calls WriteXml for its content.
                var xmlSerializer = new XmlSerializer(GetType(), overrides, extraTypes.ToArray(), serializeAttribs, "");
                using (TextWriter textWriter = new StreamWriter(StorageFilename))
                {
                    xmlSerializer.Serialize(textWriter, this);
                }

                result = true;
            }
            catch (Exception ex)
            {
                exceptionHandler?.Invoke(ex);
            }
            return result;
        }
        /// <summary>
        /// Returns false and leaves the groups untouched when the file does not exist. Otherwise
        /// the groups are cleared first, so a failed read leaves this instance with no groups and
        /// returns false after calling the handler.
        /// </summary>
        public bool Load(PersistentSettingsStorage.HandleExceptionDelegate exceptionHandler)
        {
            if (!System.IO.File.Exists(StorageFilename))
                return false;

            mSettingGroups.Clear();

            var deserializeAttribs = new XmlRootAttribute(XML_ROOT_ELEMENT_NAME);
            var overrides = new XmlAttributeOverrides();
            var extraTypes = new List<Type>() { typeof(SettingsGroup), typeof(DataGridColumnStateGroup), typeof(DataGridColumnState)  };
            bool result = false;
            try
            {
                var xmlSerializer = new XmlSerializer(GetType(), overrides, extraTypes.ToArray(), deserializeAttribs, "");
                using (var xmlTextReader = new XmlTextReader(StorageFilename))
                {
                    // With DTD processing prohibited, a file that declares a DTD throws, and that
                    // exception reaches the handler.
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    // Deserialize builds a second instance and runs its ReadXml; only that
                    // instance's group dictionary is kept, so this instance's StorageFilename
                    // stays as it was.
                    var deserializeResult = xmlSerializer.Deserialize(xmlTextReader) as PersistentSettingsStorage;
                    mSettingGroups = deserializeResult.mSettingGroups;
                    result = true;
                }                 
            }
            catch (Exception ex)
            {
                exceptionHandler?.Invoke(ex);
            }
            return result;
        }



        #region IXmlSerializable implementation
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Expects the reader on the &lt;Settings&gt; start tag and leaves it past the closing tag.
        /// Each check throws an exception carrying an XmlHelpers message, and that failure ends up
        /// at Load's handler.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                // Verify
                if (reader.NodeType != XmlNodeType.Element)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                if (!reader.Name.Equals(XML_ROOT_ELEMENT_NAME))
                    throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                reader.ReadStartElement(XML_ROOT_ELEMENT_NAME);
                reader.SkipWS();

                // Each pass needs an element. Its name decides whether a SettingsGroup or a
                // DataGridColumnStateGroup is built, matching the names WriteXml emits from each
                // group's runtime type.
                do
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                    if (reader.Name.Equals(nameof(SettingsGroup)) || reader.Name.Equals(nameof(DataGridColumnStateGroup)) )
                    {
                        // Verify
                        if (!reader.HasAttributes)
                            throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);

                        SettingsGroup sg;
                        if ( reader.Name.Equals(nameof(SettingsGroup)) )
                            sg = new SettingsGroup(string.Empty);
                        else
                            sg = new DataGridColumnStateGroup(string.Empty);

                        // The group's ReadXml reads its Name attribute and settings and moves past
                        // its end tag, so the loop test sees the next sibling or </Settings>. A
                        // later group with an already used name replaces the earlier one.
                        sg.ReadXml(reader);
                        mSettingGroups[sg.Name] = sg;
                    }
                }
                while (reader.NodeType == XmlNodeType.Element);

                // Verify
                if (reader.NodeType != XmlNodeType.EndElement)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                if (!reader.Name.Equals(XML_ROOT_ELEMENT_NAME))
                    throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                // Nothing may follow the root: after the closing tag the reader must have reached
                // the end, where NodeType is None.
                reader.Read();
                // Verify
                if (reader.NodeType != XmlNodeType.None)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Writes the groups in dictionary enumeration order; each emits an element named after its
        /// runtime type, which ReadXml uses to rebuild the same type.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            foreach (var g in mSettingGroups)
                g.Value.WriteXml(writer);
        }
        #endregion
        /// <summary>
        /// Creates the folder if missing and writes an XML declaration with an empty
        /// &lt;Settings/&gt; root. Any exception during this gives false; an existing file is left
        /// as it is and gives true.
        /// </summary>
        private bool EnsureStorageExists()
        {
            if (File.Exists(StorageFilename))
                return true;

            var dir = Path.GetDirectoryName(StorageFilename);
            try
            {
                Directory.CreateDirectory(dir);

                XmlDocument xmlDoc = new XmlDocument();

                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");

                xmlDoc.AppendChild(xmldecl);

                xmlDoc.AppendChild(xmlDoc.CreateElement(XML_ROOT_ELEMENT_NAME));
                xmlDoc.Save(StorageFilename);
             }
            catch
            {
                return false;
            }
            return true;
        }
    }




    /// <summary>
    /// Name has a protected setter so SettingsGroup.ReadXml can fill it from the file after
    /// construction with an empty name.
    /// </summary>
    public abstract class SettingsGroupBase
    {
        public string Name { get; protected set; }
        protected SettingsGroupBase(string name)
        {
            Name = name;
        }
    }
    /// <summary>
    /// Key-value settings under one group name. Keys ignore case under the current culture; values
    /// are held as object, and only some kinds survive a save and load, as WriteXml and ReadXml
    /// show.
    /// </summary>
    public class SettingsGroup : SettingsGroupBase, System.Xml.Serialization.IXmlSerializable
    {
        /// <summary>
        /// A missing key reads as null, and so does a key stored with a null value; Contains tells
        /// the two apart.
        /// </summary>
        public object this[string key]
        {
            get
            {
                object v;
                if (storage.TryGetValue(key, out v))
                    return v;
                return null;
            }
            set
            {
                storage[key] = value;
            }
        }

        public bool Contains(string key)
            => storage.ContainsKey(key);

        protected Dictionary<string, object> storage = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);

        protected SettingsGroup()  : base("")
        { }

        internal SettingsGroup(string name) : base(name)
        {}



        #region IXmlSerializable implementation
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        private static readonly string XML_ELEMENT_SETTING = @"Setting";
        private static readonly string XML_ATTR_NAME = @"Name";
        private static readonly string XML_ATTR_TYPE = @"Type";
        private static readonly string XML_ATTR_VALUE = @"Value";
        /// <summary>
        /// Expects an element named after this instance's runtime type, so a plain SettingsGroup
        /// rejects a DataGridColumnStateGroup element and the other way round. Existing settings
        /// are cleared first, even if reading then fails.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            storage.Clear();
            try
            {
                // Verify
                if (reader.NodeType != XmlNodeType.Element)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                if (!reader.Name.Equals( GetType().Name))
                    throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                if (!reader.HasAttributes)
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);
                    
                Name = reader.GetAttribute(XML_ATTR_NAME);
                if (Name == null)
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);

                // Captured before ReadStartElement, because afterwards the reader sits on the next
                // node and IsEmptyElement describes that node instead.
                bool isEmptyGroup = reader.IsEmptyElement;
                reader.ReadStartElement();
                reader.SkipWS();
                // An empty group element has no children and no end tag.
                if (isEmptyGroup)
                    return;

                do
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                    if (reader.Name.Equals(XML_ELEMENT_SETTING))
                    {
                        // Verify
                        if (!reader.HasAttributes)
                            throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);

                        var name = reader.GetAttribute(XML_ATTR_NAME);
                        var type = reader.GetAttribute(XML_ATTR_TYPE);

                        if (name == null)
                            throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);
                        if (type == null)
                            throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);

                        // Only this type name is restored. A setting written by WriteXml as
                        // Type="Int32" Value="5", or a string written with no Value at all, goes
                        // to the skipping branch.
                        if ( type.Equals( @"DataGridColumnState"))
                        {
                            // Steps from the <Setting> start tag to its child, which must be a
                            // <DataGridColumnState> element; DataGridColumnState.ReadXml reads it
                            // and advances, leaving the reader on </Setting>.
                            reader.ReadStartElement();

                            reader.SkipWS();
                            if ( ! reader.Name.Equals( @"DataGridColumnState"))
                                throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                            DataGridColumnState cs = new DataGridColumnState();
                            cs.ReadXml(reader);
                            storage[name] = cs;
                        }
                        else
                        {
                            // Other types are not restored; the whole <Setting> element is passed over.
                            reader.Skip();
                            reader.SkipWS();
                            continue;
                        }




                        // Verify
                        if (reader.NodeType != XmlNodeType.EndElement)
                            throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                        if (!reader.Name.Equals(XML_ELEMENT_SETTING))
                            throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                        // Moves past </Setting> to the next sibling or to the group's end tag.
                        if (!reader.Read())
                            throw new Exception(XmlHelpers.EX_READ_ERROR);
                        reader.SkipWS();


                    }
                }
                while (reader.NodeType == XmlNodeType.Element);


                // Verify
                if (reader.NodeType != XmlNodeType.EndElement)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);

                // The closing tag must match the opening type name, e.g.
                // </DataGridColumnStateGroup> for a column group.
                if (!reader.Name.Equals(GetType().Name))
                    throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);

                if (!reader.Read())
                    throw new Exception(XmlHelpers.EX_READ_ERROR);
                reader.SkipWS();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Output looks like &lt;DataGridColumnStateGroup Name="g"&gt;&lt;Setting Name="col"
        /// Type="DataGridColumnState"&gt;&lt;DataGridColumnState Visible="True" Width="80"
        /// DisplayIndex="1" /&gt;&lt;/Setting&gt;&lt;/DataGridColumnStateGroup&gt;.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
             writer.WriteStartElement( GetType().Name);
            writer.WriteAttributeString(XML_ATTR_NAME, Name);

            // Null values are not written, so such keys are gone after the next save and load.
            foreach (var s in storage.Where(s => s.Value != null))
            {
                writer.WriteStartElement(XML_ELEMENT_SETTING);
                writer.WriteAttributeString(XML_ATTR_NAME, s.Key);
                writer.WriteAttributeString(XML_ATTR_TYPE, s.Value.GetType().Name);

                // Primitive values such as Int32 or Boolean become a Value attribute via ToString.
                // A string is not primitive and not IXmlSerializable, so it gets only Name and
                // Type.
                if (s.Value.GetType().IsPrimitive )
                    writer.WriteAttributeString(XML_ATTR_VALUE, s.Value.ToString());
                else if (s.Value is IXmlSerializable serializable  )
                    serializable.WriteXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        #endregion
    }



    /// <summary>
    /// Settings group whose values are column states keyed by column name.
    /// </summary>
    public class DataGridColumnStateGroup : SettingsGroup
    {
        protected DataGridColumnStateGroup() : base("")
        { }

        internal DataGridColumnStateGroup(string name) : base(name)
        { }

        /// <summary>
        /// Reading never returns null. A missing key, or a value that is not a column state, is
        /// replaced by a new DataGridColumnState (Visible false, Width 0, DisplayIndex 0), which is
        /// stored and so written on the next save.
        /// </summary>
        public DataGridColumnState this[string columnName]
        {
            get
            {
                var s = base[columnName];
                if ( s is DataGridColumnState cs )
                    return cs;
                cs = new DataGridColumnState();
                base[columnName] = cs;
                return cs;
            }
            set
            {
                base[columnName] = value;
            }
        }

    }


    /// <summary>
    /// Persistent state of a data grid column (visibility, width and display order).
    /// It uses its own serializer (IXmlSerializable).
    /// </summary>
    public class DataGridColumnState : System.Xml.Serialization.IXmlSerializable
    {
        private static readonly string XML_ATTR_VISIBLE = @"Visible";
        private static readonly string XML_ATTR_WIDTH = @"Width";
        private static readonly string XML_ATTR_DISPLAYINDEX = @"DisplayIndex";

        public bool Visible { get; set; }
        public int Width { get; set; }
        public int DisplayIndex { get; set; }

        #region IXmlSerializable implementation
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Reads Visible, Width and DisplayIndex by attribute name, so their order in the file does
        /// not matter; all three must be present and must parse, or it throws.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                if (reader.NodeType != XmlNodeType.Element)
                    throw new Exception(XmlHelpers.EX_WRONG_NODE_TYPE);
                if (!reader.Name.Equals(GetType().Name))
                    throw new Exception(XmlHelpers.EX_WRONG_ELEMENT_NAME);
                if (!reader.HasAttributes)
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);


                var displayIndexStr = reader.GetAttribute(XML_ATTR_DISPLAYINDEX);
                var visibleStr = reader.GetAttribute(XML_ATTR_VISIBLE);
                var widthStr = reader.GetAttribute(XML_ATTR_WIDTH);

                if (displayIndexStr == null )
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);
                if (visibleStr == null )
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);
                if (widthStr == null )
                    throw new Exception(XmlHelpers.EX_HAS_NO_ATTRIBUTES);

                int di = -1, w = -1;
                bool v;
                if (!int.TryParse(displayIndexStr, out di))
                    throw new Exception(XmlHelpers.EX_VALUE_CONVERSION_ERROR);
                if (!int.TryParse(widthStr, out w))
                    throw new Exception(XmlHelpers.EX_VALUE_CONVERSION_ERROR);
                if (!bool.TryParse(visibleStr, out v))
                    throw new Exception(XmlHelpers.EX_VALUE_CONVERSION_ERROR);

                // Negative values are clamped to zero: Width="-20" is stored as 0.
                DisplayIndex = Math.Max(di, 0);
                Width = Math.Max(w, 0);
                Visible = v;

                // Advance position to next element, consuming whitespaces
                if (!reader.Read())
                    throw new Exception(XmlHelpers.EX_READ_ERROR);
                reader.SkipWS();

            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// bool.ToString writes "True" or "False", which bool.TryParse in ReadXml accepts back.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(GetType().Name);
            writer.WriteAttributeString(XML_ATTR_VISIBLE, Visible.ToString());
            writer.WriteAttributeString(XML_ATTR_WIDTH, Width.ToString());
            writer.WriteAttributeString(XML_ATTR_DISPLAYINDEX, DisplayIndex.ToString() );
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Exception texts shared by the readers above, plus the SkipWS extension they call.
    /// </summary>
    internal static class XmlHelpers
    {
        public static readonly string EX_WRONG_NODE_TYPE = "XmlReader: At wrong node type.";
        public static readonly string EX_WRONG_ELEMENT_NAME = "XmlReader: Element name wrong.";
        public static readonly string EX_HAS_NO_ATTRIBUTES = "XmlReader: Missing element attributes.";
        public static readonly string EX_READ_ERROR = "XmlReader: Xml Read error.";
        public static readonly string EX_VALUE_CONVERSION_ERROR = "XmlReader: Value conversion error.";

        /// <summary>
        /// Skips plain Whitespace nodes only; a comment or processing instruction between elements
        /// stays in place, so the node-type checks that follow throw. When the reader reports None,
        /// one more Skip is issued.
        /// </summary>
        public static void SkipWS(this System.Xml.XmlReader reader)
        {
            while (reader.NodeType == XmlNodeType.Whitespace)
                reader.Skip();
            if (reader.NodeType == XmlNodeType.None)
                reader.Skip();
        }
    }
}
