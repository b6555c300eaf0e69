/*
 * Factories that turn a path into XML-based readers and repositories. The first returns a bare
 * XmlFullReader for the path. The second builds a reader on the file path and passes both the path
 * and that reader to an XmlFileRepository, which then works through that reader.
 */
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.LANTAVIA.CommonInterfaces.Utils;
using System.Xml.Serialization;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;
using Tallenex.Repository.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.BaseClasses;

namespace Tallenex.LANTAVIA.CommonInterfaces.Repositories
{
    public class XmlFullReaderFactory<T> : IFactory<IXmlReader<T>, string>
        where T : class
    {
        public IXmlReader<T> Construct(string repositoryPath)
        {
            return new XmlFullReader<T>(repositoryPath);
        }
    }

    public class XmlRepositoryFullReaderFactory<T> : IFactory<IRepository<T>, string>
        where T : class
    {
        public IRepository<T> Construct(string filePath)
        {
            // The reader and the repository get the same filePath, so both address one file.
            var reader = new XmlFullReader<T>(filePath);
            return new XmlFileRepository<T>(filePath, reader);
        }
    }
}
