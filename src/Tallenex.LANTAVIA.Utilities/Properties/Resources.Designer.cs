namespace Tallenex.LANTAVIA.Utilities.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Tallenex.LANTAVIA.Utilities.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Product folder under the user's application data.
        /// </summary>
        internal static string ApplicationData_Product
        {
            get { return ResourceManager.GetString("ApplicationData_Product", Culture); }
        }

        /// <summary>
        /// Sub-product folder under the product folder.
        /// </summary>
        internal static string ApplicationData_SubProduct
        {
            get { return ResourceManager.GetString("ApplicationData_SubProduct", Culture); }
        }
    }
}
