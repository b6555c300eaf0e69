// Stand-in for the Navisworks host (see README): the bridge from the .NET API to the COM API,
// with managed objects behind the COM interfaces. A property node shows an item's categories as
// tabs; user-defined tabs are addressed by their 1-based position among the user-defined ones, and
// position 0 means a new tab after the existing ones.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Navisworks.Api.Interop.ComApi;

namespace Autodesk.Navisworks.Api.ComApi
{
    public static class ComApiBridge
    {
        public static InwOpState10 State { get; } = new OpState();

        public static InwOaPath ToInwOaPath(ModelItem item) => new OaPath(item);

        private class OaPath : InwOaPath
        {
            public OaPath(ModelItem item)
            {
                Item = item;
            }

            public ModelItem Item { get; }
        }

        private class OpState : InwOpState10
        {
            public object ObjectFactory(nwEObjectType eType, object ovReserved1, object ovReserved2)
            {
                if (eType == nwEObjectType.eObjectType_nwOaPropertyVec)
                    return new OaPropertyVec();
                return new OaProperty();
            }

            /// <summary>
            /// The b_show_internal flag is ignored here, so every category of the item comes back
            /// as an attribute; Navisworks uses the flag to choose whether internal attributes are
            /// included.
            /// </summary>
            public InwGUIPropertyNode GetGUIPropertyNode(InwOaPath p_path, bool b_show_internal) => new GUIPropertyNode(((OaPath)p_path).Item);
        }

        private class GUIPropertyNode : InwGUIPropertyNode2
        {
            private readonly ModelItem _item;

            public GUIPropertyNode(ModelItem item)
            {
                _item = item;
            }

            public InwGUIAttributesColl GUIAttributes() => new GUIAttributesColl(_item.Categories.Select(x => new GUIAttribute(x)));

            /// <summary>
            /// Index in the item's category list of the user-defined tab at 1-based position ndx; -1
            /// when there is none (always for 0).
            /// </summary>
            private int IndexOfUserDefined(int ndx)
            {
                var userDefined = _item.Categories.Where(x => x.UserDefined).ToList();
                return ndx >= 1 && ndx <= userDefined.Count ? _item.Categories.IndexOf(userDefined[ndx - 1]) : -1;
            }

            public void RemoveUserDefined(int ndx)
            {
                var index = IndexOfUserDefined(ndx);
                if (index >= 0)
                    _item.Categories.RemoveAt(index);
            }

            public void SetUserDefined(int ndx, string user_name, string internal_name, InwOaPropertyVec props)
            {
                var category = new PropertyCategory(internal_name, user_name) { UserDefined = true };
                foreach (InwOaProperty property in props.Properties())
                {
                    category.Properties.Add(new DataProperty(property.name, property.UserName, VariantData.FromObject(property.value)));
                }
                var index = IndexOfUserDefined(ndx);
                // When ndx names an existing user-defined tab, the new tab is inserted before it
                // and the old one stays, so the item then has both; Navisworks overwrites that tab
                // instead. Position 0 appends a new tab, as in Navisworks.
                _item.Categories.Insert(index >= 0 ? index : _item.Categories.Count, category);
            }
        }

        private class GUIAttributesColl : InwGUIAttributesColl
        {
            private readonly List<GUIAttribute> _attributes;

            public GUIAttributesColl(IEnumerable<GUIAttribute> attributes)
            {
                _attributes = attributes.ToList();
            }

            public IEnumerator GetEnumerator() => _attributes.GetEnumerator();
        }

        private class GUIAttribute : InwGUIAttribute2
        {
            private readonly PropertyCategory _category;

            public GUIAttribute(PropertyCategory category)
            {
                _category = category;
            }

            public string ClassUserName => _category.DisplayName;

            public bool UserDefined => _category.UserDefined;

            public InwOaPropertyColl Properties()
            {
                var properties = new OaPropertyColl();
                foreach (var property in _category.Properties)
                {
                    properties.Add(new OaProperty { name = property.Name, UserName = property.DisplayName, value = property.Value.ToObject() });
                }
                return properties;
            }
        }

        private class OaPropertyColl : InwOaPropertyColl
        {
            private readonly List<object> _properties = new List<object>();

            public void Add(object p_newVal) => _properties.Add(p_newVal);

            public IEnumerator GetEnumerator() => _properties.GetEnumerator();
        }

        private class OaPropertyVec : InwOaPropertyVec
        {
            private readonly OaPropertyColl _properties = new OaPropertyColl();

            public InwOaPropertyColl Properties() => _properties;
        }

        private class OaProperty : InwOaProperty
        {
            public object value { get; set; }

            public string name { get; set; }

            public string UserName { get; set; }
        }
    }
}
