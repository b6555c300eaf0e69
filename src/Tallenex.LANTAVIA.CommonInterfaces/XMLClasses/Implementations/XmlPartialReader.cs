using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;


namespace Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations
{
    /// <summary>
    /// Partial XML file reader - tries to instantiate generic type from XML file silmply by finding attr. value from defined path in document
    /// </summary>
    public class XmlPartialReader<T> : IXmlReader<T>  where T: class 
    {
        /// <summary>
        /// Path to XML file
        /// </summary>
        private string _repositoryPath;

        /// <summary>
        /// The name of the tag we work with
        /// </summary>
        private string _elementName;

        /// <summary>
        /// Constructor for default XML jurnal reader
        /// </summary>
        /// <param name="repositoryPath">Path to XML file</param>
        /// <param name="elementName">The name of the tag we work with</param>
        public XmlPartialReader(string repositoryPath, string elementName)
        {
            _repositoryPath = repositoryPath;
            _elementName = elementName;
        }

        /// <summary>
        /// Gets full XML as item of generic type
        /// </summary>
        /// <returns>null in case path to XML does not exist or XML text cannot be serialized into generic type</returns>
        public T DeserializeItem()
        {
            var sb = new StringBuilder();
            try
            {
                if (InputOutputUtilities.FileExists(_repositoryPath))
                {
                    // Wraps the inner XML of the first element named _elementName in a fresh
                    // document with that element as root.
                    sb = ReadXml(_repositoryPath, _elementName);
                }
                else
                    return null;
            }
            catch (Exception)
            {
                return null;
            }
            // If the element was not found the text holds only the declaration and opening tag,
            // which fails to deserialize and yields null.
            return Deserialize(sb == null ? null : sb.ToString());
        }

        /// <summary>
        /// Stores items as it is into XML file
        /// </summary>
        /// <param name="item">Item to serialize</param>
        /// <returns>True in case serialization was successfull</returns>
        public bool SerializeItem(T item)
        {
            try
            {
                // Picks a free backup name by appending ".xml" until no such file exists, e.g.
                // "a.xml" becomes "a.xml.xml".
                string temp = GetNonExistingFile(_repositoryPath);
                string content = Serialize(item);
                // An item that fails to serialize leaves the file untouched and gives false.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    // The original is moved aside first so the rewritten file can take its path;
                    // it is the source for the transform.
                    File.Move(_repositoryPath, temp);
                    try
                    {
                        TransformXml(temp, _repositoryPath, _elementName, content);
                        File.Delete(temp);
                    }
                    catch
                    {
                        // On failure any partial output is removed and the backup is moved back,
                        // restoring the original file, and false is returned.
                        if (File.Exists(_repositoryPath))
                            File.Delete(_repositoryPath);
                        File.Move(temp, _repositoryPath);
                        return false;
                    }
                }
                else
                    return false;
                // A missing file makes File.Move throw and gives false.
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns string start of xml
        /// </summary>
        /// <returns>xml start string separated by new line</returns>
        private string GetStarting()
        {
            return "<?xml version=\"1.0\" ?>";
        }

        /// <summary>
        /// Creates XML tag which is being reapeaded. 
        /// </summary>
        /// <param name="elementName">The name of the tag we work with</param>
        /// <returns>XML starting tag</returns>
        private string GetStartingNode(string elementName)
        {
            string value = "<" + elementName + ">";
            return value;
        }

        /// <summary>
        /// Creats XML ending tag. 
        /// </summary>
        /// <param name="elementName">The name of the tag we work with</param>
        /// <returns>XML ending tag</returns>
        private string GetEndingNode(string elementName)
        {
            string value = "</" + elementName + ">";
            return value;
        }

        /// <summary>
        /// Creates fully readable XML text file containing various tags with the same meaning
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public StringBuilder ReadXml(string fullPath, string elementName)
        {
            StringBuilder value = new StringBuilder();
            value.Append(GetStarting());
            value.Append(GetStartingNode(elementName));
            using (Stream stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    // Walks forward node by node until a node with the element's local name
                    // appears or the stream ends.
                    while (reader.LocalName != elementName && !reader.EOF)
                    {
                        reader.Read();
                    }
                    if (reader.LocalName == elementName)
                    {
                        // ReadInnerXml returns only the children, so the root wrapper is rebuilt
                        // around them with the same element name.
                        value.Append(reader.ReadInnerXml());
                        value.Append(GetEndingNode(elementName));
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Deserialize XML string to expected object of generic type
        /// </summary>
        /// <param name="xmlText">String containing XML</param>
        /// <returns>Item of generic type</returns>
        public T Deserialize(string xmlText)
        {
            return Serializer.DeserializeXml(xmlText, typeof(T)) as T;
        }

        /// <summary>
        /// Serialize item of generic type to XML
        /// </summary>
        /// <param name="item">Item of generic type to serialize into XML string</param>
        /// <returns></returns>
        public string Serialize(T item)
        {
            StringBuilder sb = new StringBuilder();
            // A null declaration and an empty namespace prefix keep the fragment free of a header
            // and xmlns attributes, so it can be spliced into another document.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                try
                {
                    serializer.Serialize(writer, item, ns);
                }
                catch
                {
                    // Serialization failures become null, which SerializeItem treats as nothing to
                    // write.
                    return null;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates new XML from original XML, replaces all elements with same name of once
        /// </summary>
        /// <remarks>It is useful in case we have several tags with identical name but logically the same element type.</remarks>
        /// <param name="from">Original XML</param>
        /// <param name="to">Target XMl</param>
        /// <param name="elementNameToSwap">Element name to merge</param>
        /// <param name="swapValue">The new value which we want the elemnet to have</param>
        private void TransformXml(string from, string to, string elementNameToSwap, string swapValue)
        {
            var xws = new XmlWriterSettings();
            // Auto conformance allows the output to be written node by node without the writer
            // enforcing a single complete document.
            xws.ConformanceLevel = ConformanceLevel.Auto;

            using (Stream stream = new FileStream(from, FileMode.Open, FileAccess.Read))
            {
                using (var reader = XmlReader.Create(stream))
                {
                    using (var stream2 = File.Create(to))
                    {
                        using (var writer = XmlWriter.Create(stream2, xws))
                        {
                            while (reader.Read())
                            {
                                // Compared by qualified Name, unlike ReadXml which matches
                                // LocalName; a prefixed element is matched only here with its
                                // prefix.
                                while (reader.Name == elementNameToSwap)
                                {
                                    // Consumes the old element with its content and writes the new
                                    // serialized text in its place, again for a same-named element
                                    // right after it; WriteNode then copies the node the reader
                                    // sits on.
                                    reader.ReadInnerXml();
                                    writer.WriteRaw(swapValue);
                                }
                                WriteNode(reader, writer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Look for new name for file based on old name so a new file could be added same name as existing
        /// </summary>
        /// <param name="fullPath">Existing toll name</param>
        /// <returns>New tool name base don previous which does not exist yet in folder</returns>
        public string GetNonExistingFile(string fullPath)
        {
            StringBuilder notExist = new StringBuilder(fullPath);
            while (File.Exists(notExist.ToString()))
                notExist.Append(".xml");
            return notExist.ToString();
        }

        /// <summary>
        /// Copies the reader's current node to the writer; node types not listed are dropped.
        /// </summary>
        private static void WriteNode(XmlReader reader, XmlWriter writer)
        {
            switch (reader.NodeType)
            {
                // write regular element    the arrtibute are written same time  with this same method so they are not necesssary in this switch.
                case XmlNodeType.Element:
                    writer.WriteStartElement(reader.Prefix, reader.LocalName, reader.NamespaceURI);
                    writer.WriteAttributes(reader, true);

                    // if it is an empty element like "<item/>", then write one too
                    if (reader.IsEmptyElement)
                    {
                        writer.WriteEndElement();
                    }
                    break;

                // write text content
                case XmlNodeType.Text:
                    writer.WriteString(reader.Value);
                    break;

                // write whitespace
                case XmlNodeType.Whitespace:
                case XmlNodeType.SignificantWhitespace:
                    writer.WriteWhitespace(reader.Value);
                    break;

                // write CDATA
                case XmlNodeType.CDATA:
                    writer.WriteCData(reader.Value);
                    break;

                // write entity reference
                case XmlNodeType.EntityReference:
                    writer.WriteEntityRef(reader.Name);
                    break;

                // write ProcessingInstruction
                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    // The XML declaration is re-emitted as a processing instruction with the same
                    // name and value.
                    writer.WriteProcessingInstruction(reader.Name, reader.Value);
                    break;

                // write DocType
                case XmlNodeType.DocumentType:
                    writer.WriteDocType(reader.Name, reader.GetAttribute("PUBLIC"), reader.GetAttribute("SYSTEM"), reader.Value);
                    break;

                // write Comment
                case XmlNodeType.Comment:
                    writer.WriteComment(reader.Value);
                    break;

                // write closing element  the end of type  element
                case XmlNodeType.EndElement:
                    // Always writes a full closing tag, so elements that were open are closed
                    // explicitly.
                    writer.WriteFullEndElement();
                    break;
            }
        }
    }

}
