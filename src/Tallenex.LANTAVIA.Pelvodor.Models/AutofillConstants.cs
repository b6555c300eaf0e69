/*
 * Holds fixed GUID strings used as identifiers for special properties: a dummy property, free
 * text, classification system and table IDs and titles, and the X, Y and Z middle insertion
 * points.
 */
namespace Tallenex.LANTAVIA.Pelvodor.Models
{
    public static class AutofillConstants
    {
        /// <summary>
        /// These are const, so each value is compiled into every assembly that uses it, and
        /// changing one means rebuilding those assemblies.
        /// </summary>
        public const string DummyPropertyGuid = "85CDD311-F8F0-4509-BCB9-EC349DA201C0";

        public const string FreeTextPropertyGuid = "91EA9034-CA8E-4C54-98B8-46C3037D5D93";

        public const string ClassificationSystemIDPropertyGuid = "AA0460CF-8A20-4653-A1D9-BCCEFE590A0B";

        public const string ClassificationSystemTitlePropertyGuid = "C9D48D5A-75AB-4331-AF42-283E0D4B9FF5";

        public const string ClassificationTableIDPropertyGuid = "290A376B-9467-443A-ADAE-B1310FCFADEC";

        public const string ClassificationTableTitlePropertyGuid = "9FFF6526-EB93-4BDC-A995-1346B22CB522";

        public const string XMiddleInsertionPointFromComponentPropertyGuid = "0CD1D854-FFD5-43DB-96D5-F3BD42ADF2B7";

        public const string YMiddleInsertionPointFromComponentPropertyGuid = "DEA37D84-2E46-43BE-AFE7-6FF865208B4A";

        public const string ZMiddleInsertionPointFromComponentPropertyGuid = "965F5D6A-4E50-4602-A91D-25B0B280EDAC";
    }
}
