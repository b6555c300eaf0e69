/*
 * Describes one autofill or copy rule: the target property, how it is assigned and where its value
 * comes from.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models.DTO
{
    using Tallenex.LANTAVIA.Pelvodor.Models.Enums;

    public class AutofillAndCopyEntry
    {
        /// <summary>
        /// Each new instance gets a fresh random GUID string.
        /// </summary>
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();
        /// <summary>
        /// Left unset, this is AutoFillValue, the enum's zero member.
        /// </summary>
        public Tallenex.LANTAVIA.Pelvodor.Models.Enums.PropertyAssignmentType AssignmentType { get; set; }
        public Tallenex.LANTAVIA.Pelvodor.Models.Enums.PropertySourceType PropertySource { get; set; } = PropertySourceType.CustomProvider;
        public string PropertyId { get; set; }
        public string PropertyName { get; set; }
        public string CopyFromPropertyId { get; set; }
        public string CopyFromPropertyValue { get; set; }
    }
}
