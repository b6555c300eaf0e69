/*
 * Reads and writes user-defined property tabs on Navisworks model items through the COM bridge.
 * Each write finds the target tab on an item's GUI property node with findTab. It then builds a
 * fresh property vector with UpdateProperty, which copies the tab's current properties and
 * replaces or appends the named one. UpsertTab then rewrites the tab in place from that vector.
 * The public overloads differ in where items come from (current selection, one item, an item
 * subtree) and how values are made, including format patterns filled with an auto-number that
 * advances per item. The read methods gather distinct property names from the COM tabs or from a
 * Search over the document, and bulk loops report to the shared Progress bar when it is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.ComApi;
using Autodesk.Navisworks.Api.Interop.ComApi;
using System.Windows.Documents;
using System.Reflection;
using Autodesk.Navisworks.Api.DocumentParts;
using Autodesk.Navisworks.Api.Plugins;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows.Media;
using System.Collections;
using Tallenex.LANTAVIA.ProgressBar;


namespace NORSATIA.LANTAVIA.Navisworks.Core
{
    /// <summary>
    /// Holds no state of its own; each method reads ComApiBridge.State and the active document at
    /// call time.
    /// </summary>
    public class NavisworksPropertyAPI
    {
        /// <summary>
        /// Adds/Upsert new property to the selected ModelItems.
        /// </summary>
        /// <param name="TabName">TabName of the Property</param>
        /// <param name="param">Name of the Property</param>
        /// <param name="value">Value of the Property</param>
        /// <returns>Nothing</returns>
        public void UpsertParameter(string TabName, string param, string value)
        {
            // Every selected item is written, hidden or not, and the COM state is used without a
            // null check, so this needs an open document.
            DocumentCurrentSelection currentSelection = Autodesk.Navisworks.Api.Application.ActiveDocument.CurrentSelection;
            InwOpState10 oState = ComApiBridge.State;

            foreach (ModelItem mi in currentSelection.SelectedItems)
            {
                InwOaProperty prop = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, System.Type.Missing, System.Type.Missing) as InwOaProperty;
                prop.UserName = param;
                prop.value = value;

                InwOaPath path = ComApiBridge.ToInwOaPath(mi);
                InwGUIPropertyNode2 guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;

                // findTab matches only user-defined tabs by ClassUserName and returns their
                // 1-based position, or -1 with a null tab when none matches.
                Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), TabName, true);
                if (t.Item1 < 0)
                {
                    // No tab yet: the vector holds just the new property, and index 0 is passed to
                    // UpsertTab.
                    var newPropPos = UpdateProperty(param, value);
                    UpsertTab(guiPropNode, TabName, newPropPos, 0);
                }
                else
                {
                    // Existing tab: its current properties are copied with the named one replaced
                    // or appended, then the tab at that 1-based position is rewritten.
                    InwOaPropertyVec newProp = UpdateProperty(param, value, t.Item2);
                    UpsertTab(guiPropNode, TabName, newProp, t.Item1);
                }
            }
        }

        /// <summary>
        /// Upserts new Property to this Item in the Model.
        /// </summary>
        /// <param name="item">ModelItem</param>
        /// <param name="TabName">TabName of the Property</param>
        /// <param name="param">Name of the Property</param>
        /// <param name="value">Value of the Property</param>
        /// <returns>Nothing</returns>
        public void UpsertParameter(ModelItem item, string TabName, string param, string value)
        {
            // Same flow as the selection overload but for one item, which must be non-null while
            // the COM state is present.
            InwOpState10 oState = ComApiBridge.State;

            var prop = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, System.Type.Missing, System.Type.Missing) as InwOaProperty;
            prop.UserName = param;
            prop.value = value;

            InwOaPath path = ComApiBridge.ToInwOaPath(item);
            var guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;

            Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), TabName, true);
            if (t.Item1 < 0)
            {
                InwOaPropertyVec newProp = UpdateProperty(param, value, null);
                UpsertTab(guiPropNode, TabName, newProp);
            }
            else
            {
                InwOaPropertyVec newProp = UpdateProperty(param, value, t.Item2);
                UpsertTab(guiPropNode, TabName, newProp, t.Item1);
            }
        }

        /// <summary>
        ///  Upserts new Properties to the selected Items in the Model. This is the Version to upsert multiple Parameters at once!
        /// </summary>
        /// <param name="tabName">Name of the Tab</param>
        /// <param name="properties">Properties to set</param>
        /// <returns>Nothing</returns>
        public void UpsertParameter(string tabName, List<PropertyDto> properties)
        {
            // Without the COM bridge state nothing is written and the call returns silently.
            if (ComApiBridge.State != null)
            {
                // maxList stays -1 when the progress bar is hidden or counting fails, which turns
                // off the per-item progress updates below.
                int maxList = -1;
                if (Progress.IsShown)
                {
                    try
                    {
                        maxList = ModelItemUtils.GetSelectedElements().Count();
                        Progress.ProgressInit(maxList);
                    }
                    catch { }
                }
                int procNr = 1;
                // The selection is enumerated a second time here. The same properties list goes to
                // every item, so each PropertyDto's AutoNumberStar keeps rising from one item to
                // the next.
                foreach (ModelItem item in ModelItemUtils.GetSelectedElements())
                {
                    SetProperties(item, properties);
                    if (maxList != -1)
                    {
                        // Shows the position as text, e.g. "3/10" for the third of ten items.
                        Progress.SetComment(string.Format("{0}/{1}", procNr, maxList));
                        Progress.ProgressNext();
                        procNr++;
                    }
                }
                if (Progress.IsShown)
                {
                    // Clears the counter text and returns the bar to marquee mode once all items
                    // are done.
                    Progress.SetComment("");
                    Progress.ProgressMarquee();
                }
            }
        }

        /// <summary>
        /// Writes each PropertyDto into its tab on one visible item. Null or hidden items are
        /// skipped and consume no auto-numbers. Any exception ends the loop for this item and is
        /// swallowed, so the remaining properties of that item are not written.
        /// </summary>
        public void SetProperties(ModelItem item, List<PropertyDto> properties)
        {
            try
            {
                if (item != null && !item.IsHidden)
                {
                    foreach (PropertyDto prop in properties)
                    {
                        InwOaProperty prop_nw = ComApiBridge.State.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, System.Type.Missing, System.Type.Missing) as InwOaProperty;
                        prop_nw.UserName = prop.PropertyName;
                        prop_nw.value = prop.Value;

                        // Path and node are fetched again for every property, so the tab found
                        // below reflects the write made for the previous property.
                        InwOaPath path = ComApiBridge.ToInwOaPath(item);
                        InwGUIPropertyNode2 guiPropNode = ComApiBridge.State.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;

                        Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), prop.PropertyTabName, true);
                        if (t.Item1 < 0)
                        {
                            // ValuePattern is a composite format: {0} is Value, {1} Title, {2}
                            // AutoNumberStar and {3} the current time. For example, the pattern
                            // "{1}-{2:000}" with Title "W" and AutoNumberStar 7 yields "W-007".
                            InwOaPropertyVec newProp = UpdateProperty(prop.PropertyName, string.Format(prop.ValuePattern, prop.Value, prop.Title, prop.AutoNumberStar, DateTime.Now), null);
                            UpsertTab(guiPropNode, prop.PropertyTabName, newProp, 0);
                        }
                        else
                        {
                            InwOaPropertyVec newProp = UpdateProperty(prop.PropertyName, string.Format(prop.ValuePattern, prop.Value, prop.Title, prop.AutoNumberStar, DateTime.Now), t.Item2);
                            UpsertTab(guiPropNode, prop.PropertyTabName, newProp, t.Item1);
                        }
                        // Advances this property's own counter on the caller's DTO, so the next
                        // item receives the following number.
                        prop.AutoNumberStar++;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Upserts new Properties by their value objects to the Model Item and its children.
        /// </summary>
        /// <param name="item">ModelItem</param>
        /// <param name="properties">Properties to set</param>
        /// <returns>Nothing</returns>
        public void SetPropertiesByValueObject(ModelItem item, List<PropertyDto> properties)
        {
            // Exceptions are swallowed. Each recursive call has its own try block, so a failure
            // inside one child's subtree does not stop its siblings. A failure in this item's
            // property loop, however, skips this item's children.
            try
            {
                if (item != null)
                {
                    if (!item.IsHidden)
                    {
                        foreach (PropertyDto prop in properties)
                        {
                            InwOaProperty prop_nw = ComApiBridge.State.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, System.Type.Missing, System.Type.Missing) as InwOaProperty;
                            prop_nw.UserName = prop.PropertyName;
                            prop_nw.value = prop.ValueObject;

                            InwOaPath path = ComApiBridge.ToInwOaPath(item);
                            InwGUIPropertyNode2 guiPropNode = ComApiBridge.State.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;

                            Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), prop.PropertyTabName, true);
                            if (t.Item1 < 0)
                            {
                                // ValueObject is stored as it is, with no ValuePattern formatting.
                                // The dynamic result binds to UpsertTab at run time.
                                dynamic newProp = UpdatePropertyByValueObject(prop.PropertyName, prop.ValueObject);
                                UpsertTab(guiPropNode, prop.PropertyTabName, newProp);
                            }
                            else
                            {
                                dynamic newProp = UpdatePropertyByValueObject(prop.PropertyName, prop.ValueObject, t.Item2);
                                UpsertTab(guiPropNode, prop.PropertyTabName, newProp, t.Item1);
                            }
                            // The count is kept on the shared DTO, and the same list is passed to
                            // every child, so it accumulates over the whole subtree.
                            prop.AutoNumberStar++;
                        }
                    }
                    // Children are visited even when the item itself is hidden. They get the same
                    // value objects through this method, which descends to their children in turn.
                    if (item.Children != null)
                    {
                        foreach (ModelItem child in item.Children)
                        {
                            SetPropertiesByValueObject(child, properties);
                        }
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Upserts new Property to the Model Item. This is the AutoNumber Version to upsert one Parameter!
        /// </summary>
        /// <param name="TabName">TabName of the Property</param>
        /// <param name="param">Name of the Property</param>
        /// <param name="value">Value of the Property</param>
        /// <returns>Nothing</returns>
        public void UpsertParameter(string TabName, string param, string title, string value, string format, int startInc = 1)
        {
            // Does nothing when the COM state is missing.
            InwOpState10 oState = ComApiBridge.State;
            if (oState != null)
            {
                // One counter covers the whole run: with startInc 1 and three items, they receive
                // 1, 2 and 3, whether or not each item already had the tab.
                int autoNumberStart = startInc;
                foreach (ModelItem mi in ModelItemUtils.GetChildren(Autodesk.Navisworks.Api.Application.ActiveDocument.CurrentSelection.SelectedItems))
                {
                    InwOaProperty prop = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty, System.Type.Missing, System.Type.Missing) as InwOaProperty;
                    prop.UserName = param;
                    prop.value = value;
                    InwOaPath path = ComApiBridge.ToInwOaPath(mi);
                    var guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;
                    Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), TabName, true);

                    if (t.Item1 < 0)
                    {
                        // format is filled with {0} value, {1} title, {2} the counter and {3} the
                        // current time; e.g. "{0}_{2}" with value "P" and counter 3 gives "P_3".
                        InwOaPropertyVec newProp = UpdateProperty(param, string.Format(format, value, title, autoNumberStart, DateTime.Now));
                        UpsertTab(guiPropNode, TabName, newProp);
                    }
                    else
                    {
                        InwOaPropertyVec newProp = UpdateProperty(param, string.Format(format, value, title, autoNumberStart, DateTime.Now), t.Item2);
                        UpsertTab(guiPropNode, TabName, newProp, t.Item1);
                    }
                    // Advances once per item, after both the new-tab and existing-tab paths.
                    autoNumberStart++;
                }
            }
        }

        /// <summary>
        /// Finds Tab Index of a given TabName in a Navisworks GUIAttributesColl
        /// </summary>
        /// <param name="coll">InwGUIAttributesColl</param>
        /// <param name="TabName">Name of the Tab</param>
        /// <param name="onlyUserDefined">onlyUserDefined Flag</param>
        /// <returns>Index of the Tab</returns>
        private int findTabIndex(InwGUIAttributesColl coll, string TabName, bool onlyUserDefined)
        {
            // Counts only tabs that pass the user-defined filter, so the result is a 0-based
            // position among those, whereas findTab starts at 1.
            int indexHelper = 0;
            foreach (InwGUIAttribute2 attribute in coll)
            {
                if (!onlyUserDefined || attribute.UserDefined)
                {
                    if (attribute.ClassUserName == TabName)
                    {
                        return indexHelper;
                    }
                    else
                    {
                        indexHelper++;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Is Property Tab Category User Defined
        /// </summary>
        /// <param name="item">ModelItem</param>
        /// <param name="Category">Category of the Model Item</param>
        /// <returns>bool</returns>
        public bool IsCategoryUserDefined(ModelItem item, string Category)
        {
            // Checks the first tab whose ClassUserName matches, built-in or user-defined, and
            // returns false when none matches. Needs a non-null COM state.
            InwOpState10 oState = ComApiBridge.State;
            InwOaPath path = ComApiBridge.ToInwOaPath(item);
            InwGUIPropertyNode2 guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;
            foreach (InwGUIAttribute2 attribute in guiPropNode.GUIAttributes())
            {
                if (attribute.ClassUserName == Category)
                {
                    return attribute.UserDefined;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the unique property names of the given user defined Tab in the Selected ModelItems
        /// </summary>
        /// <param name="tabName">Name of the Tab</param>
        /// <returns>Property Names</returns>
        public IEnumerable<string> GetInfiniBimParamsFromSelection(string tabName)
        {
            // As an iterator, nothing here runs until the result is enumerated, and the selection
            // and COM state are read at that moment. tempList makes each name come out once, in
            // order of first appearance.
            List<string> tempList = new List<string>();
            InwOpState10 oState = ComApiBridge.State;
            if (oState != null)
            {
                foreach (ModelItem mi in ModelItemUtils.GetChildren(Autodesk.Navisworks.Api.Application.ActiveDocument.CurrentSelection.SelectedItems))
                {
                    InwOaPath path = ComApiBridge.ToInwOaPath(mi);
                    InwGUIPropertyNode2 guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;
                    Tuple<int, InwGUIAttribute2> t = findTab(guiPropNode.GUIAttributes(), tabName, true);
                    if (t.Item2 != null)
                    {
                        // Only user-defined tabs are read, because findTab was called with
                        // onlyUserDefined true.
                        foreach (InwOaProperty property in t.Item2.Properties())
                        {
                            if (!tempList.Any(x => x == property.UserName))
                            {
                                tempList.Add(property.UserName);
                                yield return property.UserName;
                            }
                        }
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// UpsertProperty of the Selected Element
        /// </summary>
        /// <param name="key">Name of the Property</param>
        /// <param name="value">Value of the Property</param>
        /// <param name="tab">InwGUIAttribute of the Tab</param>
        /// <returns>InwOaPropertyVec</returns>
        private InwOaPropertyVec UpdateProperty(string key, string value, InwGUIAttribute tab = null)
        {
            // Builds a complete replacement for the tab rather than a change set, because
            // UpsertTab removes the tab and sets it anew from this vector.
            InwOpState10 oState = ComApiBridge.State;
            InwOaPropertyVec schemaVec = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec) as InwOaPropertyVec;
            // Only the sign of index is used: a non-negative value means the key already exists in
            // tab and is replaced during the copy below.
            int index = findPropertyIndex(key, tab);

            if (tab != null)
            {
                foreach (InwOaProperty o in tab.Properties())
                {
                    InwOaProperty oPro = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty) as InwOaProperty;
                    // Copied entries keep their internal name where one is set and otherwise their
                    // display name.
                    oPro.UserName = string.IsNullOrEmpty(o.name) ? o.UserName : o.name;
                    // The key is matched against the display name; every other property keeps its
                    // current value.
                    oPro.value = (o.UserName == key) ?  value : o.value;
                    schemaVec.Properties().Add(oPro);
                }
            }

            // With a null tab or no match, the key is appended after any copied properties, so a
            // brand-new tab holds only this one entry.
            if (index < 0)
            {
                // if its a new Parameter
                InwOaProperty prop = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty) as InwOaProperty;
                prop.UserName = key;
                prop.value = value;
                schemaVec.Properties().Add(prop);
            }

            return schemaVec;
        }

        /// <summary>
        /// UpsertProperty of the Selected Element
        /// </summary>
        /// <param name="key">Name of the Property</param>
        /// <param name="value">Value of the Property</param>
        /// <param name="tab">InwGUIAttribute of the Tab</param>
        /// <returns>InwOaPropertyVec</returns>
        private InwOaPropertyVec UpdatePropertyByValueObject(string key, object value, InwGUIAttribute tab = null)
        {
            // Same steps as UpdateProperty, but the value is an arbitrary object, so whatever
            // object is passed in is what gets assigned to the property.
            InwOpState10 oState = ComApiBridge.State;
            InwOaPropertyVec schemaVec = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec) as InwOaPropertyVec;
            int index = findPropertyIndex(key, tab);

            if (tab != null)
            {
                foreach (InwOaProperty o in tab.Properties())
                {
                    InwOaProperty oPro = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty) as InwOaProperty;

                    oPro.UserName = string.IsNullOrEmpty(o.name) ? o.UserName : o.name;
                    oPro.value = (o.UserName == key) ? value : o.value;
                    schemaVec.Properties().Add(oPro);
                }
            }

            if (index < 0)
            {
                // if its a new Parameter
                InwOaProperty prop = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaProperty) as InwOaProperty;
                prop.UserName = key;
                prop.value = value;
                schemaVec.Properties().Add(prop);
            }

            return schemaVec;
        }

        /// <summary>
        /// FindTab of the Selected Element
        /// </summary>
        /// <param name="name">Name of the Property</param>
        /// <param name="coll">InwGUIAttribute of the Tab</param>
        /// <returns>index in the InwGUIAttribute</returns>
        private int findPropertyIndex(string name, InwGUIAttribute coll)
        {
            int indexHelper = 0;
            // A null tab yields -1. On a match the returned value is indexHelper, and callers only
            // test it for being negative.
            if (coll == null) return -1;
            foreach (InwOaProperty attribute in coll.Properties())
            {
                if (attribute.UserName == name)
                {
                    return indexHelper;
                }
            }   
            return -1;
        }

        /// <summary>
        /// Upserts new Property Tab to this Item in the Model.
        /// </summary>
        /// <param name="node">InwGUIPropertyNode2</param>
        /// <param name="tabName">Name of the Tab</param>
        /// <param name="properties">Inw Property Vec of the Tab</param>
        /// <returns>Nothing</returns>
        public void UpsertTab(InwGUIPropertyNode2 node, string tabName, InwOaPropertyVec properties = null, int index = 0)
        {
            // index is the tab position as returned by findTab, or 0 when no tab matched.
            InwOpState10 oState = ComApiBridge.State;
            // With null properties an empty vector is set at index, and nothing is removed first.
            if (properties == null)
            {
                var schemaVec = oState.ObjectFactory(nwEObjectType.eObjectType_nwOaPropertyVec) as InwOaPropertyVec;
                node.SetUserDefined(index, tabName, tabName, schemaVec);
                return;
            }

            // Removing and then setting at the same index replaces the whole tab with the given
            // vector, so properties missing from the vector are dropped.
            node.RemoveUserDefined(index);
            node.SetUserDefined(index, tabName, tabName, properties);
        }

        /// <summary>
        /// Gets List of properties of the given TabName
        /// </summary>
        /// <param name="tabName">Name of the Tab</param>
        /// <returns>List of Property Names</returns>
        public List<string> GetAlreadyAssignedLANTAVIAParams(string tabName)
        {
            List<string> tempList = new List<string>();
            try
            {
                // Queries the whole document rather than the selection, and reads properties
                // through the .NET API by display name instead of through the COM tabs.
                if (ComApiBridge.State != null && Application.ActiveDocument != null)
                {
                    Autodesk.Navisworks.Api.Search search = new Autodesk.Navisworks.Api.Search();
                    // The conditions combine, so an item matches only if it has an Item category,
                    // Hidden set to false, a Layer property and a category displayed as tabName.
                    search.SearchConditions.Add(SearchCondition.HasCategoryByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Item));
                    search.SearchConditions.Add(SearchCondition.HasPropertyByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Item, DataPropertyNames.ItemHidden).EqualValue(VariantData.FromBoolean(false)));
                    search.SearchConditions.Add(SearchCondition.HasPropertyByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Item, DataPropertyNames.ItemLayer));
                    search.SearchConditions.Add(SearchCondition.HasCategoryByDisplayName(tabName));
                    search.Locations = SearchLocations.DescendantsAndSelf;
                    // SelectAll together with DescendantsAndSelf makes the search cover every item
                    // in the document.
                    search.Selection.SelectAll();
 
                    int maxList = -1;
                    if (Progress.IsShown)
                    {
                        // When the bar is shown, FindAll runs once here for the count and again
                        // for the loop below.
                        maxList = search.FindAll(Application.ActiveDocument, false).Count;
                        Progress.ProgressInit(maxList);
                    }
                    int procNr = 1;

                    foreach (ModelItem mi in search.FindAll(Application.ActiveDocument, false))
                    {
                        // Items that fail IsValidModelItemForAnalysis contribute no names but
                        // still advance the progress counter.
                        if (ModelItemUtils.IsValidModelItemForAnalysis(mi))
                        {
                            var tabAuto = mi.PropertyCategories.FindCategoryByDisplayName(tabName);
                            if(tabAuto != null)
                            {
                                foreach (DataProperty p in tabAuto.Properties)
                                {
                                    // Deduplicates by display name, keeping the order in which
                                    // names are first met.
                                    if (!tempList.Any(x => x == p.DisplayName))
                                    {
                                        tempList.Add(p.DisplayName);
                                    }
                                }
                            }
                            
                        }

                        if (maxList != -1)
                        {
                            Progress.SetComment(string.Format("{0}/{1}", procNr, maxList));
                            Progress.ProgressNext();
                            procNr++;
                        }
                    }

                    if (Progress.IsShown)
                    {
                        Progress.SetComment("");
                        Progress.ProgressMarquee();
                    }
                }
            }
            catch (Exception) { };
            // After any exception, the names collected so far are returned.
            return tempList;
        }

        /// <summary>
        /// Gets List of Parameters from the Selected Element in the Document
        /// </summary>
        /// <returns>List of PropertyDto</returns>
        public List<PropertyDto> GetSelectedElementsParameters()
        {
            // Collects every tab of each selected element, built-in or user-defined, keeping one
            // PropertyDto per tab-and-property-name pair. An exception returns whatever was
            // gathered so far.
            List<PropertyDto> tempList = new List<PropertyDto>();
            try
            {
                InwOpState10 oState = ComApiBridge.State;
                if (oState != null && Application.ActiveDocument != null)
                {
                    foreach (ModelItem mi in ModelItemUtils.GetSelectedElements())
                    {
                        InwOaPath path = ComApiBridge.ToInwOaPath(mi);
                        var guiPropNode = oState.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;
                        foreach (InwGUIAttribute2 attribute in guiPropNode.GUIAttributes())
                        {
                            foreach (InwOaProperty property in attribute.Properties())
                            {
                                if (!tempList.Any(p => p.PropertyTabName == attribute.ClassUserName && p.PropertyName == property.UserName))
                                {
                                    tempList.Add(new PropertyDto(attribute.ClassUserName, property.UserName));
                                }
                            }
                        }
                    }
                }
            }
            catch { };
            return tempList;
        }

        /// <summary>
        /// FindTab on basis of an InwGUIAttributesColl
        /// </summary>
        /// <param name="coll">InwGUIAttributesColl</param>
        /// <param name="TabName">The Tabname</param>
        /// <param name="onlyUserDefined">the onlyUserDefined bool</param>
        /// <returns>InwGUIAttribute2 Tab</returns>
        private Tuple<int,InwGUIAttribute2> findTab(InwGUIAttributesColl coll, string TabName, bool onlyUserDefined)
        {
            // Counting starts at 1 and advances only over tabs that pass the filter. For example,
            // with tabs Item (built-in), A and B (user-defined), looking up B with onlyUserDefined
            // returns (2, B).
            int indexHelper = 1;
            foreach (InwGUIAttribute2 attribute in coll)
            {
                if (!onlyUserDefined || attribute.UserDefined)
                {
                    if (attribute.ClassUserName == TabName)
                    {
                        return new Tuple<int,InwGUIAttribute2>(indexHelper, attribute);
                    }
                    else
                    {
                        indexHelper++;
                    }
                }
            }

            return new Tuple<int, InwGUIAttribute2>(-1, null);
        }

        /// <summary>
        /// Collects the unique properties of the given tab for a given model item
        /// </summary>
        /// <param name="state">InwOpState State</param>
        /// <param name="tabName">Name of the Tab</param>
        /// <param name="item">ModelItem</param>
        /// <param name="propertyNames">List of Property names to add to</param>
        private void CollectModelItemProperties(InwOpState10 state, string tabName, ModelItem item, ref List<string> propertyNames)
        {
            try
            {
                // Adds names from one item's user-defined tab to the caller's list without
                // duplicates. Errors are swallowed, leaving the list as it was when the failure
                // occurred.
                InwOaPath path = ComApiBridge.ToInwOaPath(item);
                InwGUIPropertyNode2 guiPropNode = state.GetGUIPropertyNode(path, true) as InwGUIPropertyNode2;
                Tuple<int, InwGUIAttribute2> tab = findTab(guiPropNode.GUIAttributes(), tabName, true);
                if (tab.Item2 != null)
                {
                    foreach (InwOaProperty property in tab.Item2.Properties())
                    {
                        if (!propertyNames.Any(x => x == property.UserName))
                        {
                            propertyNames.Add(property.UserName);
                        }
                    }
                }
            }
            catch { }

        }
        
        /// <summary>
        /// Times four ways of collecting visible items that have geometry across all loaded models,
        /// then shows the timings and counts in a message box.
        /// </summary>
        private void TryVariousMethods()
        {
            StringBuilder sb = new StringBuilder(1000);
            sb.Append("Searching for Visible ModelItems which contain geometry, returning a ModelItemCollection\n");
            sb.Append("Time format is (mm:ss.fff)\n");

            DateTime start = DateTime.Now;
            ModelItemCollection coll = new ModelItemCollection();
            // Walks every descendant of every root item and tests each one in managed code.
            foreach (ModelItem item in Application.ActiveDocument.Models.CreateCollectionFromRootItems().DescendantsAndSelf)
            {
                if (item.HasGeometry && !item.IsHidden)
                    coll.Add(item);
            }
            DateTime end = DateTime.Now;
            // The tick difference is turned into a DateTime so it can be formatted. Because
            // mm:ss.fff drops hours, 75.5 seconds shows as 01:15.500.
            DateTime duration = new DateTime(end.Ticks - start.Ticks);
            sb.Append("Iterative method\t");
            sb.Append(duration.ToString("mm:ss.fff"));
            sb.Append(" to find ");
            sb.Append(coll.Count);
            sb.Append(" ModelItems\n");

            start = DateTime.Now;
            ModelItemCollection coll1 = new ModelItemCollection();
            coll1.CopyFrom(Application.ActiveDocument.Models.RootItemDescendantsAndSelf.Where(x => x.HasGeometry && !x.IsHidden));
            end = DateTime.Now;
            duration = new DateTime(end.Ticks - start.Ticks);
            sb.Append("LINQ query\t");
            sb.Append(duration.ToString("mm:ss.fff"));
            sb.Append(" to find ");
            sb.Append(coll1.Count);
            sb.Append(" ModelItems\n");

            start = DateTime.Now;
            Autodesk.Navisworks.Api.Search geomsearch1 = new Autodesk.Navisworks.Api.Search();
            geomsearch1.SearchConditions.Add(SearchCondition.HasCategoryByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Geometry));
            // Here both the geometry category and Hidden being false are search conditions, so all
            // filtering happens inside Search.
            geomsearch1.SearchConditions.Add(SearchCondition.HasPropertyByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Item,
                DataPropertyNames.ItemHidden).EqualValue(VariantData.FromBoolean(false)));
            geomsearch1.Selection.SelectAll();
            geomsearch1.Locations = Autodesk.Navisworks.Api.SearchLocations.DescendantsAndSelf;
            
            ModelItemCollection coll2 = geomsearch1.FindAll(Application.ActiveDocument, false);
            end = DateTime.Now;
            duration = new DateTime(end.Ticks - start.Ticks);
            sb.Append("Search query\t");
            sb.Append(duration.ToString("mm:ss.fff"));
            sb.Append(" to find ");
            sb.Append(coll2.Count);
            sb.Append(" ModelItems\n");

            start = DateTime.Now;
            Autodesk.Navisworks.Api.Search geomsearch = new Autodesk.Navisworks.Api.Search();
            //first condition: find if geometry category exists
            geomsearch.SearchConditions.Add(SearchCondition.HasCategoryByName(Autodesk.Navisworks.Api.PropertyCategoryNames.Geometry));
            geomsearch.Selection.SelectAll();
            geomsearch.Locations = Autodesk.Navisworks.Api.SearchLocations.DescendantsAndSelf;
            ModelItemCollection coll3 = new ModelItemCollection();
            // Only the geometry test is a search condition; hidden items are filtered afterwards
            // with LINQ over the incremental results.
            coll3.CopyFrom(geomsearch.FindIncremental(Application.ActiveDocument, false).Where(x => !x.IsHidden));
            end = DateTime.Now;
            duration = new DateTime(end.Ticks - start.Ticks);
            sb.Append("Mixed query\t");
            sb.Append(duration.ToString("mm:ss.fff"));
            sb.Append(" to find ");
            sb.Append(coll3.Count);
            sb.Append(" ModelItems\n");

            System.Windows.MessageBox.Show(sb.ToString());
        }
    }
}
