using System.Collections.Generic;

namespace Tallenex.Products
{
    /// <summary>
    /// A product component and its named parameters, such as "AppGuid".
    /// </summary>
    public class Component
    {
        public List<ComponentParameter> Parameters { get; } = new List<ComponentParameter>();
    }

    public class ComponentParameter
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
