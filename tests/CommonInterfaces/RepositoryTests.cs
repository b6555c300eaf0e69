/*
 * Exercises the XML configuration storage on real files in a separate folder for each test. Config
 * builds the configurations, and the DefaultConfig factory supplies the object a repository falls
 * back on when a file is missing. The tests cover single-file repositories and their read mode,
 * directory repositories keyed by name, and the provider that remembers the current configuration
 * by GUID. They also cover listing and default-name lookups over a folder, a partial reader that
 * rewrites one element inside a larger file, fallback readers, the choice among configured
 * folders, and the raw serializer. Several tests plant malformed or foreign XML files to check
 * that these are skipped or give null.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tallenex.LANTAVIA.CommonInterfaces;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories;
using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Implementations;
using Tallenex.LANTAVIA.CommonInterfaces.XMLClasses.Interfaces;
using Tallenex.LANTAVIA.Pelvodor.Models.DTO;
using Tallenex.LANTAVIA.Utilities.SerializationUtils;
using Tallenex.Repository.Repositories.Implementations;
using Xunit;

namespace LANTAVIA.Tests.CommonInterfaces
{
    public class RepositoryTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, which
        /// Dispose releases after the test.
        /// </summary>
        private readonly TestFolder _folder = new TestFolder();

        public void Dispose() => _folder.Dispose();

        /// <summary>
        /// Repositories given this factory return its object, named "Default" and marked as the
        /// default, when their file is missing.
        /// </summary>
        private class DefaultConfig : IFactory<AutofillAndCopyValueConfiguration>
        {
            public AutofillAndCopyValueConfiguration Construct() =>
                new AutofillAndCopyValueConfiguration { ConfigurationName = "Default", IsDefaultConfiguration = true };
        }

        /// <summary>
        /// Each configuration carries one item whose property name is derived from the
        /// configuration name, so "Walls" gives "Walls property". This lets a load be checked below
        /// the top-level name.
        /// </summary>
        private static AutofillAndCopyValueConfiguration Config(string name) =>
            new AutofillAndCopyValueConfiguration
            {
                ConfigurationName = name,
                Items = { new AutofillAndCopyEntry { PropertyName = name + " property" } }
            };

        /// <summary>
        /// Without the default factory, loading a missing name gives null instead of a written
        /// default.
        /// </summary>
        private XmlDirectoryRepository<AutofillAndCopyValueConfiguration> DirectoryRepository(bool withDefault = true) =>
            withDefault
                ? new XmlDirectoryRepository<AutofillAndCopyValueConfiguration>(_folder.Path, new XmlFullReaderFactory<AutofillAndCopyValueConfiguration>(), new DefaultConfig())
                : new XmlDirectoryRepository<AutofillAndCopyValueConfiguration>(_folder.Path, new XmlFullReaderFactory<AutofillAndCopyValueConfiguration>());

        [Fact]
        public void XmlFileRepository_SavesAndLoadsAConfiguration()
        {
            var path = _folder.File("sub/config.xml");
            var repository = new XmlRepositoryFullReaderFactory<AutofillAndCopyValueConfiguration>().Construct(path);

            Assert.True(repository.Save(Config("Walls")));
            var loaded = repository.Load();

            Assert.Equal("Walls", loaded.ConfigurationName);
            Assert.Equal("Walls property", loaded.Items.Single().PropertyName);

            // A bare file name resolves against the working directory, not the test folder, so
            // finally deletes it even when the assertion fails.
            var bare = "lantavia-tests-bare.xml";
            try { Assert.True(new XmlFullReader<AutofillAndCopyValueConfiguration>(bare).SerializeItem(Config("Bare"))); }
            finally { File.Delete(bare); }
        }

        [Fact]
        public void XmlFileRepository_MissingFile_WritesTheDefault_ExceptInReadMode()
        {
            var path = _folder.File("config.xml");
            var reader = new XmlFullReader<AutofillAndCopyValueConfiguration>(path);

            // In read mode a missing file still loads as the default, and Save reports true
            // without writing anything.
            var readOnly = new XmlFileRepository<AutofillAndCopyValueConfiguration>(path, reader, new DefaultConfig()) { Mode = RepositoryMode.Read };
            Assert.Equal("Default", readOnly.Load().ConfigurationName);
            Assert.True(readOnly.Save(Config("Ignored")));
            Assert.False(File.Exists(path));

            // In the default mode the same load writes the default to disk. The first Delete then
            // removes the file, and the second finds nothing and returns false.
            var readWrite = new XmlFileRepository<AutofillAndCopyValueConfiguration>(path, reader, new DefaultConfig());
            Assert.Equal("Default", readWrite.Load().ConfigurationName);
            Assert.True(File.Exists(path));
            Assert.True(readWrite.Delete());
            Assert.False(readWrite.Delete());
        }

        [Fact]
        public void XmlDirectoryRepository_SavesLoadsListsAndDeletes()
        {
            var repository = DirectoryRepository();

            // Save returns the full path of the file, which is named after the key with an .xml
            // extension.
            Assert.Equal(_folder.File("A.xml"), repository.Save("A", Config("A")));
            repository.Save("B", Config("B"));
            // The malformed file sits among valid ones to check that GetAll leaves it out instead
            // of failing.
            File.WriteAllText(_folder.File("broken.xml"), "<not a configuration");

            Assert.Equal("A", repository.Load("A").ConfigurationName);
            Assert.Equal(new[] { "A", "B" }, repository.GetAll().Select(x => x.ConfigurationName).OrderBy(x => x));

            Assert.True(repository.Delete("A"));
            Assert.False(repository.Delete("A"));

            // A missing file gives the default, which is written under that name.
            Assert.Equal("Default", repository.Load("A").ConfigurationName);
            Assert.True(File.Exists(_folder.File("A.xml")));
            Assert.Null(DirectoryRepository(withDefault: false).Load("missing"));
        }

        [Fact]
        public void CurrentRepositoryProvider_RemembersTheCurrentConfiguration_AndFindsItByGuidAfterARename()
        {
            var repository = DirectoryRepository(withDefault: false);
            var config = Config("Walls");
            repository.Save("Walls", config);
            var provider = new CurrentRepositoryProvider<AutofillAndCopyValueConfiguration>(repository, new XmlRepositoryFullReaderFactory<CurrentRepository>());

            // Before Set there is no current configuration: the plain call gives null, while the
            // overload given a factory returns that factory's object.
            Assert.Null(provider.GetCurrentRepository());
            Assert.Equal("Default", provider.GetCurrentRepository(new DefaultConfig()).ConfigurationName);

            // Set records the GUID and the name, and the next call returns a configuration with
            // the same GUID.
            provider.Set(config.GUID, "Walls");
            Assert.Equal(config.GUID, provider.GetCurrentRepository().GUID);

            // After the rename, the stored name matches no file, yet the configuration is still
            // found, so the lookup must also match by GUID against the folder's contents.
            File.Move(_folder.File("Walls.xml"), _folder.File("Renamed.xml"));
            Assert.Equal("Walls", provider.GetCurrentRepository().ConfigurationName);

            File.WriteAllText(_folder.File("broken.xml"), "<not a configuration");
            // A file that cannot be parsed gives null rather than an exception.
            Assert.Null(SerializedTypeProvider.GetObjectAndFileInfoFromFullPath<AutofillAndCopyValueConfiguration>(_folder.File("broken.xml")));
        }

        [Fact]
        public void AvailableConfigsProvider_SkipsExcludedAndUnreadableFiles()
        {
            var repository = DirectoryRepository(withDefault: false);
            repository.Save("A", Config("A"));
            repository.Save("B", Config("B"));
            // Two kinds of unusable file are planted: one is not well-formed, and the other is
            // well-formed but its root is not a configuration. Both must be skipped.
            File.WriteAllText(_folder.File("broken.xml"), "<not a configuration");
            File.WriteAllText(_folder.File("other.xml"), "<Other />");

            // ExcludeNames matches file names including their extension, so "B.xml" drops the B
            // configuration.
            var provider = new AvailableConfigsProvider<AutofillAndCopyValueConfiguration>(_folder.Path, new XmlRepositoryFullReaderFactory<AutofillAndCopyValueConfiguration>())
            {
                ExcludeNames = new List<string> { "B.xml" }
            };
            var found = provider.Provide();

            // Each result bundles the parsed item, the file information and a repository bound to
            // that file, which loads the same content again.
            var single = Assert.Single(found);
            Assert.Equal("A", single.Item.ConfigurationName);
            Assert.Equal("A.xml", single.FileInformation.Name);
            Assert.Equal("A", single.FileRep.Load().ConfigurationName);
        }

        [Fact]
        public void ConfigurationFilesRepositorySimple_GivesTheDefaultByItsStoredName()
        {
            var repository = DirectoryRepository(withDefault: false);
            repository.Save("A", Config("A"));
            repository.Save("B", Config("B"));

            // With no default name stored yet, the name comes back empty. Setting it and calling
            // Persist stores "B".
            var defaultName = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_folder.Path);
            Assert.Equal("", defaultName.ConfigurationName);
            defaultName.ConfigurationName = "B";
            defaultName.Persist();

            var files = new ConfigurationFilesRepositorySimple<AutofillAndCopyValueConfiguration>(_folder.Path);

            // Only the two configurations are counted, so whatever Persist wrote is not listed
            // among them.
            Assert.Equal(2, files.Configurations.Count());
            // Both lookups resolve the stored name "B" to the matching configuration: one returns
            // the wrapped entry and the other the bare item.
            Assert.Equal("B", files.GetDefaultConfig().Item.ConfigurationName);
            Assert.Equal("B", files.GetDefaultConfigItem().ConfigurationName);

            files.DefaultConfigInfo.ConfigurationName = "missing";
            // A default name that matches no file still yields a configuration rather than null,
            // but which one is not checked.
            Assert.NotNull(files.GetDefaultConfig());
        }

        [Fact]
        public void XmlPartialReader_ReadsAndRewritesOneElementOfALargerFile()
        {
            var path = _folder.File("settings.xml");
            File.WriteAllText(path,
                "<?xml version=\"1.0\"?><Settings><Other>keep</Other>" +
                "<CurrentRepository><ConfigurationName>Old</ConfigurationName><GUID>1</GUID></CurrentRepository>" +
                "<CurrentRepository><ConfigurationName>Old</ConfigurationName></CurrentRepository></Settings>");
            // The reader works on elements named CurrentRepository inside a larger document
            // instead of on the whole file.
            var reader = new XmlPartialReader<CurrentRepository>(path, "CurrentRepository");

            // Reading gives "Old", the name that both matching elements carry.
            Assert.Equal("Old", reader.DeserializeItem().ConfigurationName);

            // Writing replaces the matching elements, so afterwards no "Old" remains while the
            // unrelated Other element survives.
            Assert.True(reader.SerializeItem(new CurrentRepository { ConfigurationName = "New", GUID = "2" }));

            var text = File.ReadAllText(path);
            Assert.Contains("<Other>keep</Other>", text);
            Assert.DoesNotContain("Old", text);
            Assert.Equal("New", reader.DeserializeItem().ConfigurationName);

            // U+0001 cannot appear in an XML 1.0 document, so serialization fails and
            // SerializeItem returns false instead of throwing.
            Assert.False(reader.SerializeItem(new CurrentRepository { ConfigurationName = "\u0001" }));
            // A truncated file cannot be parsed, and the failed write must leave its text exactly
            // as it was, which the next assertions check.
            File.WriteAllText(path, "<Settings><CurrentRepository>");
            Assert.False(reader.SerializeItem(new CurrentRepository { ConfigurationName = "New" }));
            Assert.Equal("<Settings><CurrentRepository>", File.ReadAllText(path));
            // A missing file reads as null.
            Assert.Null(new XmlPartialReader<CurrentRepository>(_folder.File("none.xml"), "CurrentRepository").DeserializeItem());
        }

        [Fact]
        public void XmlFullReaderAdditionalReaders_FallsBackAndCopiesTheResult()
        {
            var oldPath = _folder.File("old.xml");
            Serializer.SerializeXml(Config("Old"), oldPath);
            // The fallback list holds one reader for the old file, and the new path does not exist
            // yet.
            var fallback = new List<IXmlReader<AutofillAndCopyValueConfiguration>> { new XmlFullReader<AutofillAndCopyValueConfiguration>(oldPath) };
            var newPath = _folder.File("new.xml");

            // With both flags true, the value found through the fallback reader is returned and
            // also written to the new path. The next assertion checks this by reading new.xml
            // directly.
            var reader = new XmlFullReaderAdditionalReaders<AutofillAndCopyValueConfiguration>(newPath, fallback, true, true);

            Assert.Equal("Old", reader.DeserializeItem().ConfigurationName);
            Assert.Equal("Old", new XmlFullReader<AutofillAndCopyValueConfiguration>(newPath).DeserializeItem().ConfigurationName);
        }

        [Fact]
        public void ConfigurationPathConfig_GetPath_TakesTheFirstEnabledExistingFolder()
        {
            var shared = Directory.CreateDirectory(_folder.File("shared")).FullName;
            // Candidates are tried in the order personal, shared, second shared and third shared,
            // and one is taken only when its flag is on and its folder exists. Here Personal
            // points to a missing folder, Shared is on but missing, Shared2 exists but is off, and
            // Shared3 is on and exists, so GetPath gives the test folder.
            var config = new ConfigurationPathConfig
            {
                PersonalPath = _folder.File("missing"),
                SharedPath = _folder.File("also-missing"),
                Shared = true,
                SharedPath2 = shared,
                SharedPath3 = _folder.Path,
                Shared3 = true,
            };

            Assert.Equal(_folder.Path, config.GetPath());
            config.Shared2 = true;
            // Turning Shared2 on makes the shared folder win, because it is tried before Shared3.
            Assert.Equal(shared, config.GetPath());
            config.PersonalPath = _folder.Path;
            // An existing PersonalPath wins over Shared2, which shows that Personal is on by
            // default and is tried first.
            Assert.Equal(_folder.Path, config.GetPath());
            config.Personal = config.Shared2 = config.Shared3 = false;
            // Now only Shared is on and its folder is missing, so nothing qualifies and GetPath
            // gives null.
            Assert.Null(config.GetPath());
        }

        [Fact]
        public void Serializer_RoundTrip_AndUnreadableFileGivesNull()
        {
            var path = _folder.File("config.xml");
            Serializer.SerializeXml(Config("Round"), path);

            var loaded = (AutofillAndCopyValueConfiguration)Serializer.DeserializeXml(typeof(AutofillAndCopyValueConfiguration), path);
            Assert.Equal("Round property", loaded.Items.Single().PropertyName);
            // The clone is made through XML, so it keeps the serialized fields such as the name.
            Assert.Equal("Round", Serializer.CloneObjectByXmlSerialization(loaded).ConfigurationName);

            File.WriteAllText(path, "<broken");
            // Both a malformed file and a missing file give null rather than an exception.
            Assert.Null(Serializer.DeserializeXml(typeof(AutofillAndCopyValueConfiguration), path));
            Assert.Null(Serializer.DeserializeXml(typeof(AutofillAndCopyValueConfiguration), _folder.File("none.xml")));
        }
    }
}
