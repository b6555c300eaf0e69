namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO.MetafieldsPersistanceClasses
{
    using System.Collections.Generic;

    using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;

    public class MetafieldsValueConfiguration : IConfiguration
    {
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();
        public string ConfigurationName { get; set; }
        public bool IsDefaultConfiguration { get; set; }

        private List<MetafieldEntryConfiguration> _items = new List<MetafieldEntryConfiguration>();
        /// <summary>
        /// The getter swaps null for an empty list, so readers never see null even after null was
        /// assigned through the setter.
        /// </summary>
        public List<MetafieldEntryConfiguration> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<MetafieldEntryConfiguration>();
                }

                return _items;
            }

            set
            {
                _items = value;
            }
        }

        public bool WriteMetafields { get; set; }
    }

    public class MetafieldEntryConfiguration
    {
        public string MetafielGUID { get; set; }

        /// <summary>
        /// New entries are written by default. Only an explicit false turns one off.
        /// </summary>
        public bool WriteMetafield { get; set; } = true;

        /// <summary>
        /// Property we want to write to meta field.
        /// </summary>
        public string PropertyId { get; set; }

        public string PropertyName { get; set; }

        /// <summary>
        /// This is extra data - in case we need to get some mapping information, so it will be written to metafield in a desired manner.
        /// </summary>
        public string PropertyAdditionalId { get; set; }

        public string PropertyAdditionalName { get; set; }

        public string SelectedMapRelationGuid { get; set; }
    }
}
