using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using Tallenex.LANTAVIA.Utilities;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;

namespace Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations
{
	/// <summary>
	/// Full XML file reader - tries to instantiate it's generic type from XML file
	/// </summary>
	public class XmlFullReader<T> : IXmlReader<T> where T : class
	{
		/// <summary>
		/// Path to XML file we at
		/// </summary>
		public string XmlFilePath { get; private set; }

		/// <summary>
		/// Passed to the serializer so a root element of the wrong type gives null before full
		/// deserialization.
		/// </summary>
		private bool _checkForCanDeserialize;

		/// <summary>
		/// Constructor for full XML reader which tries to instantiate object from XML file
		/// </summary>
		/// <param name="repositoryPath">Path to XML file we at</param>
		public XmlFullReader(string repositoryPath)
		{
			XmlFilePath = repositoryPath;
		}

		/// <summary>
		/// Constructor for full XML reader with need if logic of Microsoft XmlSerializer.CanDeserialize
		/// </summary>
		/// <param name="repositoryPath"></param>
		/// <param name="checkForCanDeserialize"></param>
		public XmlFullReader(string repositoryPath, bool checkForCanDeserialize) : this(repositoryPath)
		{
			_checkForCanDeserialize = checkForCanDeserialize;
		}

		/// <summary>
		/// Gets full XML as item of generic type
		/// </summary>
		/// <returns>null in case path to XML does not exist or XML text cannot be serialized into generic type</returns>
		public virtual T DeserializeItem()
		{
			T result=null; 
			try
			{
				// A missing file gives null without touching the serializer.
				if (InputOutputUtilities.FileExists(XmlFilePath))
				{
					// Any failure during reading is swallowed below, so callers only ever see null
					// for a bad file.
					result = Serializer.DeserializeXml(typeof(T), XmlFilePath, false, _checkForCanDeserialize) as T; 
				}
			}
			catch
			{
			}

			return result;
		}

		/// <summary>
		/// Stores items as it is into XML file
		/// </summary>
		/// <param name="item">Item to serialize</param>
		/// <returns>True in case serialization was successfull</returns>
		public bool SerializeItem(T item)
		{
			// Runs outside the try, so a failure creating the folder throws to the caller.
			CreateDirectoryIfNotExist(XmlFilePath);
			try
			{
				Serializer.SerializeXml(item, XmlFilePath);
				return true;
			}
			catch
			{
			}
			return false;
		}

		private void CreateDirectoryIfNotExist(string fullPath)
		{
			// For a bare file name GetDirectoryName returns an empty string: the file goes into the
			// current folder.
			string dir = Path.GetDirectoryName(fullPath);
			if (dir != "" && !Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
		}
	}
}
