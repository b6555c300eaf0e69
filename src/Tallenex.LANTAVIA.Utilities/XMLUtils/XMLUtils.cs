using System.Xml.Schema;

namespace Tallenex.LANTAVIA.Utilities.XMLUtils
{
    /// <summary>
    /// XML read operation's result types
    /// </summary>
    public enum ReadResult
    {
        /// <summary>
        /// operation succeeded
        /// </summary>
        Success,

        /// <summary>
        /// operation failed
        /// </summary>
        Failed
    };

    /// <summary>
    /// XML validation's result types
    /// </summary>
    public enum ValidationResult
    {
        /// <summary>
        /// validation succeeded
        /// </summary>
        Success,

        /// <summary>
        /// validation failed
        /// </summary>
        Failed
    }
}
