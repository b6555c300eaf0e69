/*
 * Extends the full XML reader with fallbacks: when the primary file is missing or cannot be read
 * into T, it asks a list of other readers in order and takes the first non-null result. With
 * serializeOnResult set, that result is written back to the primary file, so later loads read it
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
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
	public class XmlFullReaderAdditionalReaders<T>: XmlFullReader<T> where T:class 
	{

		/// <summary>
		/// Kept here because the base class stores the same flag privately and this override needs
		/// it.
		/// </summary>
		private  bool _checkForCanDeserialize;

		private List<IXmlReader<T>> _additionalReaders;

		private bool _serializeOnResult;

		

		public XmlFullReaderAdditionalReaders(string repositoryPath, List<IXmlReader<T>> additionalReaders, bool serializeOnResult, bool checkForCanDeserialize) : 
									 base(repositoryPath, checkForCanDeserialize)
		{
			_serializeOnResult = serializeOnResult;
			_checkForCanDeserialize = checkForCanDeserialize; 
			_additionalReaders = additionalReaders;
		}

		public override T DeserializeItem()
		{ 
			T result = null;
			try
			{
				if (InputOutputUtilities.FileExists(XmlFilePath))
				{
					result = Serializer.DeserializeXml(typeof(T), XmlFilePath, false, _checkForCanDeserialize) as T;
				}

				// Fallback readers are tried only when the primary read gives null; a null or
				// empty list leaves result null.
				if (result==null && !CollectionUtils.IsNullOrEmptyIList(_additionalReaders))
				{
					foreach (var reader in _additionalReaders)
					{
						result =  reader.DeserializeItem();
						if (result!=null)
						{
							// Exceptions land in the empty catch below, so a failed write-back
							// still returns the found item, while a throwing reader ends the
							// search with null.
							if (_serializeOnResult) SerializeItem(result);
							break;
						}
					}
				}
			}
			catch
			{
			}

			return result;
		}
	}
}
