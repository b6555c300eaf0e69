/*
 * Wraps XmlSerializer for writing objects to files or strings and reading them back. File-based
 * calls pass names through StringUtils.PrepareFileName first. The file and string readers return
 * null for a missing file, blank text or any exception. The writers let exceptions reach the
 * caller. The tool-folder pair places files below ApplicationData, and the clone helpers
 * round-trip an object through an XML string. CanDeserializeFile and CanDeserialize are optional
 * pre-checks that reject XML whose root the serializer does not accept.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;


namespace Tallenex.LANTAVIA.Utilities.SerializationUtils
{
	public class Serializer
	{
		/// <summary>
		/// Splits the relative folder on backslashes and creates each level in turn: productFolder
		/// "A" with subProductFolder "B\C" creates ApplicationData\A, then A\B, then A\B\C. The
		/// file is then deleted if present and written anew.
		/// </summary>
		public static void SerializeIntoToolAppFolder(object oSerializationObject, string sFileName, string productFolder, string subProductFolder)
		{
			string fullPathFolder = Path.Combine(productFolder, subProductFolder);
			string userAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string toolFolder = Path.Combine(userAppData, fullPathFolder);
			if (!Directory.Exists(toolFolder))
			{
				string[] folders = fullPathFolder.Split('\\');
				string path = userAppData;
				for (int i = 0; i <= folders.Length - 1; i++)
				{
					path = path + "\\" + folders[i];
					if (!Directory.Exists(path))
					{
						Directory.CreateDirectory(path);
					}
				}

			}

			string xmlSettingsPath = GetFullPath(toolFolder, sFileName, true);
			SerializeXml(oSerializationObject, xmlSettingsPath);
		}

		/// <summary>
		/// Creates no folders; GetFullPath is asked not to delete, and a missing file gives null.
		/// </summary>
		public static object DeserializeFromToolAppFolder(Type oSerializationClass, string sFileName, string productFolder, string subProductFolder)
		{
			string fullPathFolder = Path.Combine(productFolder, subProductFolder);
			string userAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string toolFolder = Path.Combine(userAppData, fullPathFolder);
			string xmlSettingsPath = GetFullPath(toolFolder, sFileName, false);
			if (File.Exists(xmlSettingsPath))
			{
				return DeserializeXml(oSerializationClass, xmlSettingsPath);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Joins with a literal backslash instead of Path.Combine: folder "C:\x" and "a.xml" give
		/// "C:\x\a.xml". The non-short-circuit &amp; checks File.Exists even when deleteExisting is
		/// false.
		/// </summary>
		public static string GetFullPath(string folder, string FileName, bool deleteExisting)
		{
			string fullPath = folder + @"\" + FileName;
			if (File.Exists(fullPath) & deleteExisting)
				InputOutputUtilities.DeleteFile(fullPath);
			return fullPath;
		}

		/// <summary>
		/// The serializer is built from the runtime type, so a null object throws at GetType;
		/// FileMode.Create overwrites any existing file.
		/// </summary>
		public static void SerializeXml(object oSerializationObject, string sFileName)
		{
			XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());
			sFileName = StringUtils.PrepareFileName(sFileName);
			using (FileStream stream = new FileStream(sFileName, FileMode.Create))
			{
				serializer.Serialize(stream, oSerializationObject);
			}
		}

		/// <summary>
		/// Same as SerializeXml to a file, but uses the caller's serializer instead of building one
		/// from the object's type.
		/// </summary>
		public static void SerializeXMLToFile(object oSerializationObject, string sFileName, XmlSerializer serializer)
		{
			sFileName = StringUtils.PrepareFileName(sFileName);
			using (FileStream stream = new FileStream(sFileName, FileMode.Create))
			{
				serializer.Serialize(stream, oSerializationObject);
			}
		}

		/// <summary>
		/// A StringWriter reports UTF-16, so the text's XML declaration names encoding utf-16;
		/// GenerateStreamFromString strips that before re-reading.
		/// </summary>
		public static string SerializeXmlToString(object oSerializationObject, XmlSerializer serializer)
		{
			StringWriter stringWriter = new StringWriter();
			serializer.Serialize(stringWriter, oSerializationObject);
			return stringWriter.GetStringBuilder().ToString();
		}

		public static string SerializeXml(object oSerializationObject)
		{
			XmlSerializer serializer = new XmlSerializer(oSerializationObject.GetType());

			StringWriter stringWriter = new StringWriter();
			serializer.Serialize(stringWriter, oSerializationObject);
			return stringWriter.GetStringBuilder().ToString();
		}

		/// <summary>
		/// Clones object by Serialization and deserialization
		/// </summary>
		/// <param name="oSerializationObject"></param>
		/// <returns></returns>
		public static T CloneObjectByXmlSerialization<T>(T oSerializationObject) where T : class
		{
			// Goes through the string overload of DeserializeXml, so any failure gives null rather
			// than an exception.
			return Serializer.DeserializeXml(SerializeXml(oSerializationObject), typeof(T)) as T;
		}

		/// <summary>
		/// Clones object by Serialization and deserialization
		/// </summary>
		/// <param name="oSerializationObject"></param>
		/// <returns></returns>
		public static T CloneObjectByXml<T>(T oSerializationObject)
		{
			// The direct cast means a failed round-trip yields null for a reference type and
			// throws when T is a value type.
			return (T)Serializer.DeserializeXml(SerializeXml(oSerializationObject), typeof(T));
		}

		public static object DeserializeXml(Type oSerializationClass, string sFileName, bool useFileStreamForDeserializer = false, bool useCanDeserializeToCheck = false)
		{
			try
			{
				sFileName = StringUtils.PrepareFileName(sFileName);
				if (!File.Exists(sFileName))
				{
					return null;
				}
				else
				{
					object result = null;
					XmlSerializer serializer = new XmlSerializer(oSerializationClass);
					// The file-stream path skips the CanDeserialize check even when
					// useCanDeserializeToCheck is set.
					if (useFileStreamForDeserializer)
					{
						using (FileStream fs = new FileStream(sFileName, FileMode.Open, FileAccess.Read))
						{
							result = serializer.Deserialize(fs);
						}
					}
					else
					{
						// CanDeserializeFile answers false only for a root the serializer rejects;
						// read errors there let deserialization proceed and fail into the catch.
						if (useCanDeserializeToCheck && !CanDeserializeFile(sFileName, serializer))
						{
							return null;
						}
						else
						{
							using (XmlTextReader reader = new XmlTextReader(new StreamReader(sFileName)))
							{
								result = serializer.Deserialize(reader);
							}
						}
					}
					return result;
				}

			}
			catch (Exception)
			{
			}
			return null;
		}


		/// <summary>
		/// XmlSerializer.CanDeserialize tests whether the reader's first element matches what the
		/// serializer expects; any exception returns true, so only a mismatched root gives false.
		/// </summary>
		public static bool CanDeserializeFile(string path, XmlSerializer serializer)
		{
			try
			{
				using (Stream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					XmlReader reader = XmlReader.Create(fs);
					if (!serializer.CanDeserialize(reader))
					{
						reader.Close();
						fs.Close();
						return false;
					}
				}

			}
			catch { }
			return true;
		}

		/// <summary>
		/// String counterpart of CanDeserializeFile, reading through GenerateStreamFromString.
		/// </summary>
		public static bool CanDeserialize(string s, XmlSerializer serializer)
		{
			try
			{
				using (Stream fs = GenerateStreamFromString(s))
				{
					XmlReader reader = XmlReader.Create(fs);
					if (!serializer.CanDeserialize(reader))
					{
						reader.Close();
						fs.Close();
						return false;
					}
				}

			}
			catch { }
			return true;
		}

		public static Stream GenerateStreamFromString(string s)
		{
			// To prevent Exception: System.NotSupportedException: there is no Unicode byte order mark. 
			//Cannot read that as Unicode.
			string mod = s.Replace(" encoding=\"utf-16\"", "");
			// Only these exact forms, with a leading space and double quotes, are removed: <?xml
			// version="1.0" encoding="utf-16"?> becomes <?xml version="1.0"?>.
			mod = mod.Replace(" encoding=\"utf-8\"", "");

			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter(stream);
			writer.Write(mod);
			writer.Flush();
			// Rewinding is needed because writing left the position at the end, where a reader
			// would see no content.
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Builds identifier of the type's assembly from the version ids of its modules
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private static string GenerateAssemblyId(Type type)
		{
			// Module version ids are sorted, so module order does not matter, and joined with a
			// trailing comma: ids "b" and "a" give "a,b,".
			Module[] modules = type.Assembly.GetModules();

			ArrayList mv = new ArrayList();
			for (int i = 0; i < modules.Length; i++)
				mv.Add(modules[i].ModuleVersionId.ToString());

			mv.Sort();

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < mv.Count; i++)
			{
				sb.Append((string)mv[i]);
				sb.Append(",");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Loads the assembly named after the type's own assembly with the suffix
		/// ".XmlSerializers", using invariant culture and no code base. It then compares the
		/// ParentAssemblyId in that assembly's XmlSerializerVersionAttribute with
		/// GenerateAssemblyId for the type.
		/// </summary>
		public static void AssertCanLoadXmlSerializers(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			// Load the XmlSerializers assembly
			Assembly serializers = null;
			AssemblyName name = type.Assembly.GetName(true);
			name.Name = name.Name + ".XmlSerializers";
			name.CodeBase = null;
			name.CultureInfo = CultureInfo.InvariantCulture;
			try
			{
				serializers = Assembly.Load(name);
			}
			catch (Exception)
			{
			}

			// Get the declared version attribute
			object[] o = serializers.GetCustomAttributes(typeof(XmlSerializerVersionAttribute), false);
			if (o == null || o.Length == 0)
			{

			}
			XmlSerializerVersionAttribute va = (XmlSerializerVersionAttribute)o[0];

			// Compare this with the generated attribute
			string generatedId = GenerateAssemblyId(type);
			if (va.ParentAssemblyId != generatedId)
			{
			}
		}

		/// <summary>
		/// Like the file overload of DeserializeXml without options, but hands the caught exception
		/// back; exception is untouched on success or a missing file, so callers should pass it in
		/// as null.
		/// </summary>
		public static object DeserializeXmlAndCatchException(Type oSerializationClass, string sFileName, ref Exception exception)
		{
			try
			{
				sFileName = StringUtils.PrepareFileName(sFileName);
				if (!File.Exists(sFileName))
				{
					return null;
				}
				else
				{
					object result = null;
					XmlSerializer serializer = new XmlSerializer(oSerializationClass);
					using (XmlTextReader reader = new XmlTextReader(new StreamReader(sFileName)))
					{
						result = serializer.Deserialize(reader);
					}

					return result;
				}

			}
			catch (Exception er)
			{
				exception = er;
			}
			return null;
		}

		/// <summary>
		/// Deserializes a string without the CanDeserialize pre-check; blank text or any exception
		/// gives null.
		/// </summary>
		public static object DeserializeXmlWithoutCheck(string s, Type oSerializationClass)
		{

			try
			{

				if (!string.IsNullOrWhiteSpace(s))
				{

					XmlSerializer serializer = new XmlSerializer(oSerializationClass);

					object result = null;
					using (StringReader reader = new StringReader(s))
					{
						result = serializer.Deserialize(reader);
					}

					return result;
				}
			}
			catch
			{
			}
			return null;
		}

		public static object DeserializeXml(string s, Type oSerializationClass)
		{
			try
			{
				if (!string.IsNullOrWhiteSpace(s))
				{
					XmlSerializer serializer = new XmlSerializer(oSerializationClass);
					// The pre-check returns null early for a mismatched root; other
					// deserialization errors also end in null through the catch.
					if (!CanDeserialize(s, serializer))
					{
						return null;
					}

					object result = null;
					using (StringReader reader = new StringReader(s))
					{
						result = serializer.Deserialize(reader);
					}

					return result;
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
