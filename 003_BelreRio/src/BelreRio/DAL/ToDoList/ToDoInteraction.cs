using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Globalization;
using System.Xml.Xsl;

using BelreRio.DAL.Common;
using BelreRio.Classes;
using BelreRio.Objects;

namespace BelreRio.DAL.ToDoList
{
    public class ToDoInteraction
    {

        #region Private Members

        /// <summary>
        /// Shared singleton helper through which every method loads files, formats dates and
        /// positions, and tests for child tags; this class holds no other field.
        /// </summary>
        CommonDataFunctions common = CommonDataFunctions.Instance;

        #endregion

        #region Constructor

        public ToDoInteraction()
        {
        }

        #endregion

        #region Private Properties

        private bool AddItem(ToDoItemObject ToDoItem, int listId)
        {
            XmlDocument xmlListItemsDoc;

            XmlDocument xmlDoc;

            XmlElement xmlMainElem;
            XmlElement xmlItem;
            XmlElement xmlDocRoot;

            XmlAttribute xmlIdAttribute;

            try
            {
                // load the xml file from the user application folder
                xmlListItemsDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);
                xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                // If load operation fails, return false
                if (xmlListItemsDoc == null || xmlDoc == null)
                {
                    return false;
                }

                // the document root
                xmlMainElem = xmlDoc.DocumentElement;

                // create a new xml tag for holding the item info
                xmlDocRoot = xmlListItemsDoc.DocumentElement;
                // The element's Id comes from the caller's object, so ids must already be
                // assigned, for example by GetNewListItemID.
                xmlItem = xmlListItemsDoc.CreateElement("Item");

                xmlIdAttribute = xmlListItemsDoc.CreateAttribute("Id");
                xmlIdAttribute.Value = ToDoItem.Id.ToString();
                xmlItem.SetAttributeNode(xmlIdAttribute);
                xmlItem.SetAttribute("ItemCreationDate", common.ConvertDateToString(DateTime.Now));
                xmlItem.SetAttribute("ItemUpdationDate", common.ConvertDateToString(DateTime.Now));

                //Convert the strokes to xml string
                StrokeCollectionConverter converter = new StrokeCollectionConverter();
                // Turns the ink into a single string so it can sit as text inside
                // StrokeCollection; GetToDoItem reverses this with ConvertFrom.
                string result = converter.ConvertToString(ToDoItem.Strokes);

                // InnerXml parses this concatenation as markup, and only the title is passed
                // through ModifyString first. A bool status formats as "True" or "False", which
                // Convert.ToBoolean in GetToDoItem reads back.
                xmlItem.InnerXml = "<Title>" + CommonDataFunctions.ModifyString(ToDoItem.Title)+ "</Title>" +
                                    "<CompletionStatus>" + ToDoItem.ItemCompletionStatus + "</CompletionStatus>" +
                                    "<Author>" + Convert.ToString(ToDoItem.Author) + "</Author>" +
                                    "<StrokeCollection>" + result + "</StrokeCollection>" +
                                    "<FontType>" + ToDoItem.FontType + "</FontType>" +
                                    "<FontColor>" + ToDoItem.FontColor + "</FontColor>";

                xmlDocRoot.AppendChild(xmlItem);

                xmlListItemsDoc.Save(CommonDataFunctions.ListItemFile);

                // The list entry in List.xml references the item by its Id
                xmlMainElem = (XmlElement)xmlMainElem.SelectSingleNode("/DataRoot/List[@Id='" + listId + "']");
                XmlElement xmlListItemElem = xmlDoc.CreateElement("Item");
                XmlAttribute xmlListIdAttribute = xmlDoc.CreateAttribute("Id");
                xmlListIdAttribute.Value = ToDoItem.Id.ToString();
                xmlListItemElem.SetAttributeNode(xmlListIdAttribute);
                xmlMainElem.GetElementsByTagName("ToDoItems").Item(0).AppendChild(xmlListItemElem);

                xmlDoc.Save(CommonDataFunctions.ListFile);
                
                return true;
            }

            catch (Exception except)
            {
                // Any exception from loading, parsing or saving is logged and reported to the
                // caller as false.
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return false;
            }

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates the Item whose Id matches, or calls AddItem when no such Item exists. A stored
        /// item whose object is marked trashed is deleted instead of updated. Only Title,
        /// CompletionStatus, StrokeCollection, FontType and FontColor are rewritten; Author and the
        /// two date attributes keep their stored values. The trash check is reached only for items
        /// already in the file, so a trashed object with an unknown Id is passed to AddItem.
        /// </summary>
        public bool SaveItem(ToDoItemObject Item, int ListId)
        {
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);

                if (xmlDoc == null)
                {
                    return false;
                }

                XmlElement xmlDocRoot = xmlDoc.DocumentElement;

                // Get the Item with the given ID
                xmlDocRoot = (XmlElement)xmlDocRoot.SelectSingleNode("/DataRoot/Item[@Id='" + Item.Id + "']");

                if (xmlDocRoot != null)
                {
                    // XmlElementEx wraps the element to give GetFirstElementByTagName, which the
                    // tag checks below rely on.
                    XmlElementEx xmlItem = new XmlElementEx(xmlDocRoot);

                    if (Item.IsTrashed)
                    {
                        // DeleteItem loads and saves its own copies of both files, so the document
                        // loaded here is left unsaved. Its result is ignored, and this path
                        // returns true.
                        DeleteItem(Item, ListId);
                    }
                    else
                    {
                        // If the given tag already exists, set the new value, else create a new tag and attach
                        if (common.CheckTagExists("Title", xmlItem))
                        {
                            xmlItem.GetFirstElementByTagName("Title").InnerXml = CommonDataFunctions.ModifyString(Item.Title);
                        }
                        else
                        {
                            XmlNode xmlItemTitle = xmlDoc.CreateElement("Title");
                            xmlItemTitle.InnerXml = CommonDataFunctions.ModifyString(Item.Title);
                            xmlDocRoot.AppendChild(xmlItemTitle);
                        }

                        if (common.CheckTagExists("CompletionStatus", xmlItem))
                        {
                            xmlItem.GetFirstElementByTagName("CompletionStatus").InnerXml = Item.ItemCompletionStatus.ToString();
                        }
                        else
                        {
                            XmlNode xmlItemCompletionStatus = xmlDoc.CreateElement("CompletionStatus");
                            xmlItemCompletionStatus.InnerXml = Item.ItemCompletionStatus.ToString();
                            xmlDocRoot.AppendChild(xmlItemCompletionStatus);
                        }

                        // Stroke text is regenerated on every save, so an object whose strokes
                        // changed overwrites the stored ink in full.
                        StrokeCollectionConverter converter = new StrokeCollectionConverter();
                        string result = converter.ConvertToString(Item.Strokes);

                        if (common.CheckTagExists("StrokeCollection", xmlItem))
                        {
                            xmlItem.GetFirstElementByTagName("StrokeCollection").InnerXml = result;
                        }
                        else
                        {
                            XmlNode xmlItemStrokeCollection = xmlDoc.CreateElement("StrokeCollection");
                            xmlItemStrokeCollection.InnerXml = result;
                            xmlDocRoot.AppendChild(xmlItemStrokeCollection);
                        }

                        if (common.CheckTagExists("FontType", xmlItem))
                        {
                            xmlItem.GetFirstElementByTagName("FontType").InnerXml = Item.FontType;
                        }
                        else
                        {
                            XmlNode xmlItemFontType = xmlDoc.CreateElement("FontType");
                            xmlItemFontType.InnerXml = Item.FontType;
                            xmlDocRoot.AppendChild(xmlItemFontType);
                        }

                        if (common.CheckTagExists("FontColor", xmlItem))
                        {
                            xmlItem.GetFirstElementByTagName("FontColor").InnerXml = Item.FontColor;
                        }
                        else
                        {
                            XmlNode xmlItemFontColor = xmlDoc.CreateElement("FontColor");
                            xmlItemFontColor.InnerXml = Item.FontColor;
                            xmlDocRoot.AppendChild(xmlItemFontColor);
                        }

                        // A single save after all five fields are set, so either all of them reach
                        // disk or, on an exception, none of them do.
                        xmlDoc.Save(CommonDataFunctions.ListItemFile);
                    }

                    return true;
                }
                else
                {
                    return AddItem(Item, ListId);
                }

            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return false;
            }

        }

        public bool DeleteItem(ToDoItemObject Item, int listId)
        {
            try
            {
                XmlDocument xmlListItemsDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (xmlListItemsDoc == null || xmlDoc == null)
                {
                    return false;
                }

                XmlElement xmlOuterDocRoot = xmlDoc.DocumentElement;

                XmlElement xmlDocRoot = xmlListItemsDoc.DocumentElement;

                XmlNode NodeToBeDeleted = null;

                string ItemId = Item.Id.ToString();

                // An Id of 0 is reported as deleted without changing either file; SaveList
                // likewise never adds items whose Id is not positive.
                if (Item.Id == 0)
                {
                    return true;
                }

                NodeToBeDeleted = xmlListItemsDoc.SelectSingleNode("/DataRoot/Item[@Id='" + Item.Id + "']");

                if (NodeToBeDeleted != null)
                {
                    xmlDocRoot.RemoveChild(NodeToBeDeleted);

                    // Saved immediately, before the list file is touched, so the two files are
                    // written separately rather than together.
                    xmlListItemsDoc.Save(CommonDataFunctions.ListItemFile);

                    // deletes the corresponding item from the List.xml file also
                    XmlElement xmlMainElem = (XmlElement)xmlOuterDocRoot.SelectSingleNode("/DataRoot/List[@Id='" + listId + "']");

                    XmlElementEx xmlListItem = new XmlElementEx(xmlMainElem);

                    XmlNodeList xmlListItemsDocRoot = xmlListItem.GetFirstElementByTagName("ToDoItems").ChildNodes;

                    int j = 0;
                    int itemsCount = xmlListItemsDocRoot.Count;
                    string itemId;
                    XmlElement xmlRootNode;
                    // Compares the Id attribute text with the item's Id as strings, so Id 7
                    // matches "7" but not "07". The loop stops at the first match, so only one
                    // reference is removed even if the list holds duplicates.
                    for (j = 0; j < itemsCount; j++)
                    {
                        xmlRootNode = (XmlElement)xmlListItemsDocRoot.Item(j);
                        itemId = xmlRootNode.GetAttribute("Id");
                        if (itemId.CompareTo(ItemId) == 0)
                        {
                            XmlNode NodetBeDeleted = xmlListItem.GetFirstElementByTagName("ToDoItems").SelectSingleNode("Item[@Id='" + itemId + "']");

                            if (NodetBeDeleted == null)
                            {
                                break;
                            }

                            xmlListItem.GetFirstElementByTagName("ToDoItems").RemoveChild(NodetBeDeleted);

                            xmlDoc.Save(CommonDataFunctions.ListFile);
                            break;
                        }
                    }

                    return true;
                }

                else
                {
                    return false;
                }
            }
                
            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return false;
            }
        }

        /// <summary>
        /// Returns the items referenced by a list, resolving each Id against the item file. It
        /// returns null, rather than an empty list, when the list file fails to load, the list is
        /// missing, it has no references, or any exception occurs. An empty list comes back only
        /// when references exist but none resolve; for example, two references to Ids missing from
        /// the item file give a list of zero.
        /// </summary>
        public List<ToDoItemObject> GetToDoItems(int ListId)
        {
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (xmlDoc == null)
                {
                    return null;
                }

                XmlElement xmlDocRoot = xmlDoc.DocumentElement;

                xmlDocRoot = (XmlElement)xmlDocRoot.SelectSingleNode("/DataRoot/List[@Id='" + ListId + "']");

                if (xmlDocRoot != null)
                {

                    ToDoItemObject ToDoItem = new ToDoItemObject();
                    List<ToDoItemObject> ToDoItems = new List<ToDoItemObject>();
                    XmlElement xmlToDoItem;
                    XmlNodeList xmlToDoItemList = xmlDocRoot.GetElementsByTagName("ToDoItems").Item(0).ChildNodes;

                    if (xmlToDoItemList == null)
                    {
                        return null;
                    }
                    else
                    {
                        int count = xmlToDoItemList.Count;
                        if (count > 0)
                        {
                            int i = 0;
                            string itemId;
                            for (i = 0; i < count; i++)
                            {
                                xmlToDoItem = (XmlElement)xmlToDoItemList.Item(i);
                                itemId = xmlToDoItem.GetAttribute("Id");
                                // GetToDoItem reloads the item file on every call, so a list with
                                // n references loads that file n times. Unresolvable Ids are
                                // skipped silently.
                                ToDoItem = GetToDoItem(Convert.ToInt32(itemId));

                                if (ToDoItem != null)
                                {
                                    ToDoItems.Add(ToDoItem);
                                }
                            }

                            return ToDoItems;
                        }
                        else
                        {
                            return null;
                        }
                    }

                }


                else
                {
                    return null;
                }


            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return null;
            }
        }

        /// <summary>
        /// Sets one item's CompletionStatus to "True" or "False", adding the tag if it is absent.
        /// The file is saved even when no Item has that Id, leaving its contents unchanged. Errors
        /// are only logged, because the method returns nothing.
        /// </summary>
        public void UpdateCompletionStatus(int ItemID, Boolean CompletionStatus)
        {
            try
            {
                // load the xml file from the user application folder
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);

                if (xmlDoc != null)
                {
                    XmlElement root = xmlDoc.DocumentElement;

                    // document root
                    root = (XmlElement)root.SelectSingleNode("/DataRoot/Item[@Id='" + ItemID + "']");

                    if (root != null)
                    {
                        XmlElementEx xmlRoot = new XmlElementEx(root);

                        // If the given tag already exists, set the new value, else create a new tag and attach
                        if (common.CheckTagExists("CompletionStatus", xmlRoot))
                        {
                            xmlRoot.GetFirstElementByTagName("CompletionStatus").InnerXml = CompletionStatus.ToString();
                        }
                        else
                        {
                            XmlNode newStatus = xmlDoc.CreateElement("CompletionStatus");
                            newStatus.InnerXml = CompletionStatus.ToString();
                            root.AppendChild(newStatus);
                        }
                    }

                    xmlDoc.Save(CommonDataFunctions.ListItemFile);
                }
            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
            }
        }

        /// <summary>
        /// Builds an item object from the Item element with the given Id, using a default for each
        /// missing tag: an empty title, familyID for the author, false for the status, null
        /// strokes, and the UserClass font family and pen colour. An Author or CompletionStatus
        /// element with empty text makes Convert throw, so the catch logs it and returns null, and
        /// callers then leave that item out.
        /// </summary>
        private ToDoItemObject GetToDoItem(int itemId)
        {
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);

                if (xmlDoc == null)
                {
                    return null;
                }

                XmlElement xmlDocRoot = xmlDoc.DocumentElement;

                xmlDocRoot = (XmlElement)xmlDocRoot.SelectSingleNode("/DataRoot/Item[@Id='" + itemId + "']");

                if (xmlDocRoot != null)
                {

                    XmlElementEx xmlToDoItem = new XmlElementEx(xmlDocRoot);

                    ToDoItemObject item = new ToDoItemObject();

                    item.Id = xmlDocRoot.HasAttribute("Id") ? Convert.ToInt32(xmlDocRoot.GetAttribute("Id")) : 0;

                    item.Title = common.CheckTagExists("Title", xmlToDoItem) ? (xmlToDoItem.GetFirstElementByTagName("Title").InnerText != null ? xmlToDoItem.GetFirstElementByTagName("Title").InnerText : String.Empty) : String.Empty;

                    item.Author = common.CheckTagExists("Author", xmlToDoItem) ? (xmlToDoItem.GetFirstElementByTagName("Author").InnerText != null ? Convert.ToInt32(xmlToDoItem.GetFirstElementByTagName("Author").InnerText) : CommonDataFunctions.familyID) : CommonDataFunctions.familyID;

                    item.ItemCompletionStatus = common.CheckTagExists("CompletionStatus", xmlToDoItem) ? (xmlToDoItem.GetFirstElementByTagName("CompletionStatus").InnerText != null ? Convert.ToBoolean(xmlToDoItem.GetFirstElementByTagName("CompletionStatus").InnerText) : false) : false;

                    StrokeCollectionConverter converter = new StrokeCollectionConverter();

                    StrokeCollection Strokes = new StrokeCollection();

                    // Only a present StrokeCollection tag produces ink; otherwise Strokes is null
                    // rather than an empty collection, so callers must handle null.
                    if (common.CheckTagExists("StrokeCollection", xmlToDoItem) && xmlToDoItem.GetFirstElementByTagName("StrokeCollection").InnerText != null)
                    {
                        Strokes = (StrokeCollection)converter.ConvertFrom(xmlToDoItem.GetFirstElementByTagName("StrokeCollection").InnerText);
                        item.Strokes = Strokes;
                    }
                    else
                    {
                        item.Strokes = null;
                    }
                    item.FontType = common.CheckTagExists("FontType", xmlToDoItem) ? (xmlToDoItem.GetFirstElementByTagName("FontType").InnerText != null ? xmlToDoItem.GetFirstElementByTagName("FontType").InnerText : UserClass._FontFamily) : UserClass._FontFamily;

                    item.FontColor = common.CheckTagExists("FontColor", xmlToDoItem) ? (xmlToDoItem.GetFirstElementByTagName("FontColor").InnerText != null ? xmlToDoItem.GetFirstElementByTagName("FontColor").InnerText : UserClass._PenColor) : UserClass._PenColor;

                    return item;
                }

                else
                {
                    return null;
                }
            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return null;
            }
        }

        /// <summary>
        /// Returns one more than the Id of the last Item in document order, 1 when there are none,
        /// and -1 when the file fails to load. The result comes from the last element, not the
        /// largest Id: Ids 3, 9, 5 stored in that order give 6. There is no try/catch, so a missing
        /// or non-numeric Id attribute on that last Item throws to the caller.
        /// </summary>
        public int GetNewListItemID()
        {
            XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListItemFile);

            int itemId = 1;

            if (xmlDoc == null)
            {
                return -1;
            }

            XmlElement xmlMainElem = xmlDoc.DocumentElement;

            XmlNodeList xmlItemsRoot = xmlMainElem.SelectNodes("/DataRoot/Item");

            if (xmlItemsRoot != null && xmlItemsRoot.Count > 0)
            {
                XmlNode lastItem = xmlItemsRoot[xmlItemsRoot.Count - 1];
                itemId = Convert.ToInt32(lastItem.Attributes["Id"].Value);
                itemId++;
            }

            return itemId;

        }

        public bool SaveList(ToDoListObject ToDoList)
        {

            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (xmlDoc == null)
                {
                    return false;
                }


                // A null list object returns false only after the load above; the repeated xmlDoc
                // test is always true here.
                if (xmlDoc != null && ToDoList != null)
                {
                    // the jsut added node
                    XmlElement newNode;

                    // document root
                    XmlElement root = xmlDoc.DocumentElement;

                    // Get the List with the given ID
                    root = (XmlElement)root.SelectSingleNode("/DataRoot/List[@Id='" + ToDoList.Id + "']");

                    // check if node is already in the xml
                    if (root != null)
                    {
                        XmlElementEx xmlList = new XmlElementEx(root);

                        root.SetAttribute("X", common.ConvertPositionToString(ToDoList.PositionX));
                        root.SetAttribute("Y", common.ConvertPositionToString(ToDoList.PositionY));
                        root.SetAttribute("ListUpdationDate", common.ConvertDateToString(ToDoList.ListUpdatedDate));

                        // If the given tag already exists, set the new value, else create a new tag and attach
                        if (common.CheckTagExists("Title", xmlList))
                        {
                            // InnerText stores the title as text, so characters such as < are
                            // escaped by the DOM on save instead of being parsed as markup.
                            xmlList.GetFirstElementByTagName("Title").InnerText = (ToDoList.Title == null ? String.Empty : ToDoList.Title);
                        }
                        else
                        {
                            XmlNode newPosX = xmlDoc.CreateElement("Title");
                            newPosX.InnerText = (ToDoList.Title == null ? String.Empty : ToDoList.Title);
                            root.AppendChild(newPosX);
                        }

                        if (common.CheckTagExists("LastUpdatedBy", xmlList))
                        {
                            xmlList.GetFirstElementByTagName("LastUpdatedBy").InnerXml = ToDoList.ListLastEditedByUser.ToString();
                        }
                        else
                        {
                            XmlNode LastUpdatedBy = xmlDoc.CreateElement("LastUpdatedBy");
                            LastUpdatedBy.InnerXml = ToDoList.ListLastEditedByUser.ToString();
                            root.AppendChild(LastUpdatedBy);
                        }

                        if (common.CheckTagExists("ScaleX", xmlList))
                        {
                            // en-US formatting writes 0.5 as "0.5" under every user culture,
                            // matching the en-US parse in GetToDoList; a comma-decimal culture
                            // would otherwise write "0,5".
                            xmlList.GetFirstElementByTagName("ScaleX").InnerXml = ToDoList.ScaleX.ToString(new CultureInfo("en-US"));
                        }
                        else
                        {
                            XmlNode newScale = xmlDoc.CreateElement("ScaleX");
                            newScale.InnerXml = ToDoList.ScaleX.ToString(new CultureInfo("en-US"));
                            root.AppendChild(newScale);
                        }

                        if (common.CheckTagExists("ScaleY", xmlList))
                        {
                            xmlList.GetFirstElementByTagName("ScaleY").InnerXml = ToDoList.ScaleY.ToString(new CultureInfo("en-US"));
                        }
                        else
                        {
                            XmlNode newScale = xmlDoc.CreateElement("ScaleY");
                            newScale.InnerXml = ToDoList.ScaleY.ToString(new CultureInfo("en-US"));
                            root.AppendChild(newScale);
                        }

                        xmlDoc.Save(CommonDataFunctions.ListFile);


                        bool isListSaved = true;

                        // For each item in the ItemList of the list object, check if its new. If its new, add it to itemlist, else update the corresponding item
                        int listItemsCount = ToDoList.ItemList.Count;
                        if (listItemsCount > 0)
                        {
                            for (int i = 0; i < listItemsCount; i++)
                            {
                                // Passing the list Id lets SaveItem create a reference under this
                                // List for items not yet in the item file.
                                bool isItemSaved = SaveItem(ToDoList.ItemList[i], ToDoList.Id);

                                if (!isItemSaved)
                                {
                                    isListSaved = false;
                                }
                            }
                        }

                        if (isListSaved)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }

                    // if not in the xml, add as new node
                    else
                    {
                        XmlElement xmlMainRoot = xmlDoc.DocumentElement;

                        // create a new xml tag for holding the list info
                        newNode = xmlDoc.CreateElement("List");

                        XmlAttribute newNodeIdAttribute = xmlDoc.CreateAttribute("Id");
                        newNodeIdAttribute.Value = ToDoList.Id.ToString();
                        newNode.SetAttributeNode(newNodeIdAttribute);
                        // The new-list path formats positions with en-US directly, while the
                        // update path above uses ConvertPositionToString.
                        newNode.SetAttribute("X", ToDoList.PositionX.ToString(new CultureInfo("en-US")));
                        newNode.SetAttribute("Y", ToDoList.PositionY.ToString(new CultureInfo("en-US")));
                        newNode.SetAttribute("ListCreationDate", common.ConvertDateToString(ToDoList.ListCreatedDate));
                        newNode.SetAttribute("ListUpdationDate", common.ConvertDateToString(ToDoList.ListUpdatedDate));
                        // InnerXml parses this string as markup, so the title is escaped with
                        // SecurityElement.Escape first. IsTrashed is written here so that
                        // GetToDoList and the trash filter find it.
                        newNode.InnerXml = "<Title>" + System.Security.SecurityElement.Escape(ToDoList.Title) + "</Title>" +
                                        "<Author>" + ToDoList.Author + "</Author>" +
                                        "<LastUpdatedBy>" + ToDoList.ListLastEditedByUser + "</LastUpdatedBy>" +
                                        "<IsTrashed>" + ToDoList.IsTrashed + "</IsTrashed>" +
                                        "<ScaleX>" + ToDoList.ScaleX.ToString(new CultureInfo("en-US")) + "</ScaleX>" +
                                        "<ScaleY>" + ToDoList.ScaleY.ToString(new CultureInfo("en-US")) + "</ScaleY>";

                        XmlNode xmlNodeItems = xmlDoc.CreateElement("ToDoItems");

                        int listItemsCount = ToDoList.ItemList.Count;

                        newNode.AppendChild(xmlNodeItems);

                        xmlMainRoot.AppendChild(newNode);

                        xmlDoc.Save(CommonDataFunctions.ListFile);

                        bool isListSaved = true;

                        // For each item, check if its trashed. If not, then add it to List
                        if (listItemsCount > 0)
                        {
                            for (int i = 0; i < listItemsCount; i++)
                            {

                                // Trashed items and items with Id 0 or less are skipped; they do
                                // not affect the returned result.
                                if (!ToDoList.ItemList[i].IsTrashed && ToDoList.ItemList[i].Id > 0)
                                {
                                    bool isNewItemSaved = AddItem(ToDoList.ItemList[i], ToDoList.Id);

                                    if (!isNewItemSaved)
                                    {
                                        isListSaved = false;
                                    }
                                }
                                
                            }
                        }

                        if (isListSaved)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }


                    }
                }

                else
                    return false;
            }

            catch (Exception exc)
            {
                // Unlike most methods here, failures are rethrown rather than logged, as a new
                // Exception carrying only the original message.
                throw new Exception(exc.Message);
            }

        }

        /// <summary>
        /// Deletes every item in the object's ItemList through DeleteItem, and removes the List
        /// element only if each deletion succeeded. The items deleted are those in the object, not
        /// those referenced in the file. An item already missing from the item file makes
        /// DeleteItem return false, and then the list stays. The list file is loaded before those
        /// deletions, which save their own copies, so this copy overwrites their reference
        /// removals; the removed List element takes its references with it.
        /// </summary>
        public bool DeleteList(ToDoListObject List)
        {
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (xmlDoc == null)
                {
                    return false;
                }

                XmlNode NodeToBeDeleted = null;

                XmlElement xmlDocRoot = xmlDoc.DocumentElement;

                NodeToBeDeleted = xmlDoc.SelectSingleNode("/DataRoot/List[@Id='" + List.Id + "']");

                bool isListDeleted = true;

                if (NodeToBeDeleted != null)
                {
                    // Delete the items first

                    int listItemsCount = List.ItemList.Count;
                    if (listItemsCount > 0)
                    {
                        // Items to be deleted
                        for (int i = 0; i < listItemsCount; i++)
                        {
                            // Each call reloads and saves both files, so a list of n items means n
                            // separate rewrites before the final one.
                            bool isDeleted = DeleteItem(List.ItemList[i], List.Id);

                            if (!isDeleted)
                            {
                                isListDeleted = false;
                            }
                        }
                    }

                    if (isListDeleted)
                    {
                        xmlDocRoot.RemoveChild(NodeToBeDeleted);
                        xmlDoc.Save(CommonDataFunctions.ListFile);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                else
                {
                    return false;
                }
            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return false;
            }
        }

        /// <summary>
        /// Returns lists whose trash state equals TrashStatus, filtered by author, in ascending
        /// date order, up to Count entries. OrderBy picks the update or creation date attribute,
        /// compared as numbers. Author 0 means any author, and Count -1 means no limit. Count 0
        /// returns an empty list, because the limit test fires before the first add.
        /// intListsNotFound is set to zero and never changed.
        /// </summary>
        public List<ToDoListObject> GetAllToDoLists(bool TrashStatus, int Author, ToDoListClass.OrderBy OrderBy, int Count, out int intListsNotFound)
        {
            intListsNotFound = 0;

            try
            {
                List<ToDoListObject> lists = new List<ToDoListObject>();

                string orderby = "";

                int itemCount = 0;

                if (OrderBy == ToDoListClass.OrderBy.UpdateDate)
                {
                    orderby = "@ListUpdationDate";
                }
                else if (OrderBy == ToDoListClass.OrderBy.PublishDate)
                {
                    orderby = "@ListCreationDate";
                }

                // The sorted iterator supplies only Ids; each list is then reloaded in full
                // through GetToDoList, including every item.
                XPathNodeIterator notes = common.GetSortedList(CommonDataFunctions.ListFile, orderby, XmlSortOrder.Ascending, XmlDataType.Number);

                if (notes != null)
                {
                    while (notes.MoveNext() == true)
                    {
                        ToDoListObject list = GetToDoList(Convert.ToInt32(notes.Current.GetAttribute("Id", "")));

                        if (list != null)
                        {

                            if (TrashStatus.ToString().ToLower() == list.IsTrashed.ToString().ToLower())
                            {

                                // Convert.ToString of an int is never empty, so this test reduces
                                // to Author == 0 or Author equal to the list's author.
                                if (Convert.ToString(Author) == string.Empty || Author == 0 || (Convert.ToString(Author) != string.Empty && Author != 0 && Author == list.Author))
                                {
                                    // The limit is checked before adding, so the loop stops when
                                    // the next match is found after Count lists are already
                                    // collected.
                                    if (Count != -1 && itemCount == Count)
                                    {
                                        break;
                                    }

                                    lists.Add(list);
                                    itemCount++;
                                }
                            }
                        }
                    }
                }

                return lists;
            }

            catch (Exception exc)
            {
                // Failures are rethrown as a new Exception carrying only the message, so callers
                // must catch rather than test for null.
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Builds a list object from its List element and resolves each referenced item through
        /// GetToDoItem, dropping Ids the item file lacks. The defaults are 0.0 for position, 0.3
        /// for scale, the current time for missing dates and false for IsTrashed; Name is "List"
        /// followed by the Id. Positions and scales are parsed with en-US, matching how SaveList
        /// and SaveListLocationSize write them. Any exception is logged and returns null.
        /// </summary>
        public ToDoListObject GetToDoList(int ListId)
        {
            try
            {
                XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (xmlDoc == null)
                {
                    return null;
                }

                XmlElement xmlDocRoot = xmlDoc.DocumentElement;

                xmlDocRoot = (XmlElement)xmlDocRoot.SelectSingleNode("/DataRoot/List[@Id='" + ListId + "']");

                if (xmlDocRoot != null)
                {
                    XmlElementEx listElement = new XmlElementEx(xmlDocRoot);

                    ToDoListObject list = new ToDoListObject();
                    ToDoItemObject item = new ToDoItemObject();

                    List<ToDoItemObject> ListAssignedItems = new List<ToDoItemObject>();

                    XmlElement xmlItem;

                    list.Id = xmlDocRoot.HasAttribute("Id") ? Convert.ToInt32(xmlDocRoot.GetAttribute("Id")) : 0;
                    list.Name = "List" + list.Id.ToString();
                    list.Title = common.CheckTagExists("Title", listElement) ? (listElement.GetFirstElementByTagName("Title").InnerText != null ? listElement.GetFirstElementByTagName("Title").InnerText : String.Empty) : String.Empty;
                    list.Author = common.CheckTagExists("Author", listElement) ? (listElement.GetFirstElementByTagName("Author").InnerText != null ? Convert.ToInt32(listElement.GetFirstElementByTagName("Author").InnerText) : CommonDataFunctions.familyID) : CommonDataFunctions.familyID;
                    list.PositionX = xmlDocRoot.HasAttribute("X") ? Convert.ToDouble(xmlDocRoot.GetAttribute("X"), new CultureInfo("en-US")) : 0.0;
                    list.PositionY = xmlDocRoot.HasAttribute("Y") ? Convert.ToDouble(xmlDocRoot.GetAttribute("Y"), new CultureInfo("en-US")) : 0.0;
                    list.ScaleX = common.CheckTagExists("ScaleX", listElement) ? (listElement.GetFirstElementByTagName("ScaleX").InnerText != null ? Convert.ToDouble(listElement.GetFirstElementByTagName("ScaleX").InnerText, new CultureInfo("en-US")) : 0.3) : 0.3;
                    list.ScaleY = common.CheckTagExists("ScaleY", listElement) ? (listElement.GetFirstElementByTagName("ScaleY").InnerText != null ? Convert.ToDouble(listElement.GetFirstElementByTagName("ScaleY").InnerText, new CultureInfo("en-US")) : 0.3) : 0.3;
                    list.ListCreatedDate = xmlDocRoot.HasAttribute("ListCreationDate") ? common.ConvertStringToDate(xmlDocRoot.GetAttribute("ListCreationDate")) : DateTime.Now;
                    list.ListUpdatedDate = xmlDocRoot.HasAttribute("ListUpdationDate") ? common.ConvertStringToDate(xmlDocRoot.GetAttribute("ListUpdationDate")) : DateTime.Now;
                    // Unlike Author, an empty IsTrashed text is checked for explicitly and read as
                    // false instead of throwing.
                    list.IsTrashed = common.CheckTagExists("IsTrashed", listElement) ? ((listElement.GetFirstElementByTagName("IsTrashed").InnerText != null && listElement.GetFirstElementByTagName("IsTrashed").InnerText != String.Empty) ? Convert.ToBoolean(listElement.GetFirstElementByTagName("IsTrashed").InnerText) : false) : false;

                    // The references are read in document order, so items come back in the order
                    // AddItem appended them.
                    XmlNodeList NodeItemsLevel = listElement.GetFirstElementByTagName("ToDoItems").ChildNodes;

                    int i = 0;
                    int itemsCount = NodeItemsLevel.Count;
                    string itemId;
                    for (i = 0; i < itemsCount; i++)
                    {
                        xmlItem = (XmlElement)NodeItemsLevel.Item(i);
                        itemId = xmlItem.GetAttribute("Id");
                        item = GetToDoItem(Convert.ToInt32(itemId));
                        if (item != null)
                        {
                            ListAssignedItems.Add(item);
                        }
                    }

                    list.ItemList = ListAssignedItems;

                    return list;
                }
                else
                {
                    return null;
                }
            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return null;
            }
        }

        /// <summary>
        /// Computes the next list Id the same way GetNewListItemID does: the last List in document
        /// order plus one, 1 when there are none, -1 on a failed load. Exceptions reach the caller.
        /// </summary>
        public int GetNewListID()
        {
            XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

            int listId = 1;

            if (xmlDoc == null)
            {
                return -1;
            }

            XmlElement xmlDocRoot = xmlDoc.DocumentElement;

            XmlNodeList xmlNodeList = xmlDocRoot.SelectNodes("/DataRoot/List");

            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                XmlNode lastNode = xmlNodeList[xmlNodeList.Count - 1];
                listId = Convert.ToInt32(lastNode.Attributes["Id"].Value);
                listId++;
            }

            return listId;
        }

        /// <summary>
        /// Replaces the UserId children of the list's element in the assigned-user file with the
        /// Ids in list.AssignTo, creating the List element first if it is absent. It returns true
        /// when the file fails to load, because that branch is skipped without changing the result.
        /// Any exception returns false without being logged.
        /// </summary>
        public bool AssignUserList(ToDoListObject list)
        {
            XmlDocument belreRioDoc;
            XmlElement xmlRoot, xmlAssignedUser;

            try
            {
                belreRioDoc = common.LoadXMLFile(CommonDataFunctions.ListAssignedUserFile);

                if (belreRioDoc != null)
                {
                    xmlRoot = belreRioDoc.DocumentElement;
                    xmlRoot = (XmlElement)xmlRoot.SelectSingleNode("/DataRoot/List[@Id='" + list.Id + "']");

                    if (xmlRoot != null)
                    {
                        XmlNodeList nodelist = xmlRoot.SelectNodes("/DataRoot/List[@Id='" + list.Id + "']/UserId");

                        for (int i = 0; i < nodelist.Count; i++)
                        {
                            xmlRoot.RemoveChild(nodelist[i]);
                        }
                    }
                    else
                    {
                        xmlRoot = belreRioDoc.DocumentElement;
                        XmlElement newNode = belreRioDoc.CreateElement("List");
                        newNode.SetAttribute("Id", list.Id.ToString());
                        xmlRoot.AppendChild(newNode);

                        // The List element was just appended and none existed before, so this
                        // lookup finds the new element for the UserId children below.
                        xmlRoot = (XmlElement)xmlRoot.SelectSingleNode("/DataRoot/List[@Id='" + list.Id + "']");

                    }

                    for (int j = 0; j < list.AssignTo.Count; j++)
                    {
                        xmlAssignedUser = belreRioDoc.CreateElement("UserId");
                        xmlAssignedUser.InnerText = list.AssignTo[j].Id.ToString();
                        xmlRoot.AppendChild(xmlAssignedUser);
                    }

                    belreRioDoc.Save(CommonDataFunctions.ListAssignedUserFile);

                }

                return true;
            }

            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Changes the list status, either trash or untrash.
        /// </summary>
        /// <param name="List">The list whose state changes</param>
        /// <param name="TrashState">TrashState.True if the list is deleted/trashed, false if its not</param>
        public void ChangeListTrashState(ToDoListObject List, bool TrashState)
        {

            // Has no try/catch, so load and save errors reach the caller. When no List has the Id,
            // nothing is changed or saved. The update date comes from the object, not the clock,
            // and GetAllToDoLists uses it when sorting by update date.
            XmlDocument xmlDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

            if (xmlDoc != null)
            {
                XmlElement root = xmlDoc.DocumentElement;

                root = (XmlElement)root.SelectSingleNode("/DataRoot/List[@Id='" + List.Id + "']");

                if (root != null)
                {
                    XmlElementEx xmlRoot = new XmlElementEx(root);

                    // If the given tag already exists, set the new value, else create a new tag and attach
                    if (common.CheckTagExists("IsTrashed", xmlRoot))
                    {
                        xmlRoot.GetFirstElementByTagName("IsTrashed").InnerXml = TrashState.ToString();
                    }
                    else
                    {
                        XmlNode newStatus = xmlDoc.CreateElement("IsTrashed");
                        newStatus.InnerXml = TrashState.ToString();
                        root.AppendChild(newStatus);
                    }

                    root.SetAttribute("ListUpdationDate", common.ConvertDateToString(List.ListUpdatedDate));

                    xmlDoc.Save(CommonDataFunctions.ListFile);
                }
            }
        }

        /// <summary>
        /// Writes only position, update date and the two scale tags back to an existing List,
        /// leaving its title and items unchanged. It returns false when the file fails to load.
        /// When no List has the Id, the element is null, an exception follows by the time
        /// SetAttribute is called at the latest, and the catch logs it and returns false.
        /// </summary>
        public bool SaveListLocationSize(ToDoListObject list)
        {
            XmlDocument belreRioDoc;
            XmlElement xmlRoot;

            try
            {
                belreRioDoc = common.LoadXMLFile(CommonDataFunctions.ListFile);

                if (belreRioDoc != null)
                {
                    
                    xmlRoot = belreRioDoc.DocumentElement;
                    xmlRoot = (XmlElement)xmlRoot.SelectSingleNode("/DataRoot/List[@Id='" + list.Id + "']");

                    XmlElementEx xmlRootEx = new XmlElementEx(xmlRoot);

                    // Positions are written with en-US so GetToDoList's en-US parse reads them
                    // back, for example 120.5 as "120.5".
                    xmlRoot.SetAttribute("X", Convert.ToString(list.PositionX, new CultureInfo("en-US")));
                    xmlRoot.SetAttribute("Y", Convert.ToString(list.PositionY, new CultureInfo("en-US")));
                    xmlRoot.SetAttribute("ListUpdationDate", common.ConvertDateToString(list.ListUpdatedDate));

                    if (common.CheckTagExists("ScaleY", xmlRootEx))
                    {
                        xmlRootEx.GetFirstElementByTagName("ScaleY").InnerXml = list.ScaleY.ToString(new CultureInfo("en-US"));
                    }
                    else
                    {
                        XmlNode scaleYElement = belreRioDoc.CreateElement("ScaleY");
                        scaleYElement.InnerXml = list.ScaleY.ToString(new CultureInfo("en-US"));

                        xmlRoot.AppendChild(scaleYElement);
                    }

                    if (common.CheckTagExists("ScaleX", xmlRootEx))
                    {
                        xmlRootEx.GetFirstElementByTagName("ScaleX").InnerXml = list.ScaleX.ToString(new CultureInfo("en-US"));
                    }
                    else
                    {
                        XmlNode scaleXElement = belreRioDoc.CreateElement("ScaleX");
                        scaleXElement.InnerXml = list.ScaleX.ToString(new CultureInfo("en-US"));

                        xmlRoot.AppendChild(scaleXElement);
                    }

                    belreRioDoc.Save(CommonDataFunctions.ListFile);

                    return true;
                }

                return false;
            }

            catch (Exception except)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(except);
                return false;
            }
        }



        #endregion
    }
}
