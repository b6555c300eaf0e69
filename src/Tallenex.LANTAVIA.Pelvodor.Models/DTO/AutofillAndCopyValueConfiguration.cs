/*
 * Groups autofill and copy entries into a named configuration with default and on/off flags that
 * fits the shared IConfiguration interface.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO
{
    using System;
    using System.Collections.Generic;

    using Tallenex.LANTAVIA.CommonInterfaces.Repositories.Interfaces;

    public class AutofillAndCopyValueConfiguration : IConfiguration
    {
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();
        public string ConfigurationName { get; set; }
        public bool IsDefaultConfiguration { get; set; }
        public bool UseAutofillAndCopyValue { get; set; }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<AutofillAndCopyEntry> Items { get; set; } = new List<AutofillAndCopyEntry>();
    }
}
