/*
 * Reads and writes note records kept as Note elements under a DataRoot element in the notes XML
 * file, plus a separate file that lists which users each note is assigned to. Every method loads
 * the file afresh through the shared CommonDataFunctions helper, edits the document in memory and
 * saves it back, so nothing is cached between calls. GetNoteById is the one place that turns a
 * Note element into a NoteObject and fills defaults for missing parts; GetNotes and
 * GetNotesForMediumSmallView choose Ids and then call it for each note. SaveNote writes the
 * element and attribute names that GetNoteById reads, so the two must change together. Media files
 * sit in separate audio, video and image folders, and the XML stores only their bare file names.
 */
namespace BelreRio.DAL.Notes
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.XPath;
    using BelreRio.DAL.Common;
    using System.IO;
    using BelreRio.Classes;
    using BelreRio.Objects;
    using System.Windows;
    using System.Windows.Ink;
    using System.Globalization;

    /// <summary>
    /// Creates an instance of NoteInteraction for the mentioned parameters.
    /// </summary>
    /// <remarks>
    /// Provides access to methods related to Note in the using application.
    /// </remarks>
    internal class NoteInteraction
    {
        /// <summary>
        /// Holds instance to common functions to be used.
        /// </summary>
        /// <value>Expects value of type CommonDataFunctions informing about common functions.</value>

        private CommonDataFunctions common = CommonDataFunctions.Instance;

        /// <summary>
        /// The constructor is private, so the only instance is the one the static noteInteraction
        /// field at the end of the class creates; callers reach it through Instance.
        /// </summary>
        private NoteInteraction()
        {
        }

        /// <summary>
        /// Created a instance of NoteInteraction class
        /// </summary>
        /// <remarks>This property is typically used to access any member of the class.
        /// If there is no instance previously then this property creates one instance.</remarks>
        /// <value>Exposes itself to access any member of the class.</value>
        public static NoteInteraction Instance
        {
            // The getter creates nothing. It returns the object built once by the static field
            // initializer, so every caller shares the same instance and the same common helper.
            get
            {
                return noteInteraction;
            }
        }

        /// <summary>
        /// Get all the Notes.
        /// </summary>
        /// <param name="TrashStatus">TrashStatus.</param>
        /// <param name="Author">User Id.</param>
        /// <param name="NoteType">Type of the note.</param>
        /// <param name="OrderBy">To sort by.</param>
        /// <param name="Count">Count.</param>
        /// <param name="intNotesNotFound">Out Notes not found.</param>
        /// <returns>returns list of notes requested.</returns>
        public List<NoteObject> GetNotes(bool TrashStatus, int Author, NoteClass.NoteType NoteType, NoteClass.OrderBy OrderBy, int Count, out int intNotesNotFound)
        {
            // The out value starts at zero and becomes 1 only in the catch block. A caller can
            // therefore tell a failure (null list, value 1) from a query that matched nothing
            // (empty list, value 0).
            intNotesNotFound = 0;
            try
            {
                List<NoteObject> lstNoteRet = new List<NoteObject>();
                string strOrderBy = "";
                int iCountItems = 0;

                // Only UpdateDate and PublishDate map to a sort key; any other OrderBy value
                // passes the empty string on to GetSortedList unchanged.
                if (OrderBy == NoteClass.OrderBy.UpdateDate)
                {
                    strOrderBy = "@NoteUpdationDate";
                }
                else if (OrderBy == NoteClass.OrderBy.PublishDate)
                {
                    strOrderBy = "@NoteCreationDate";
                }

                // The nodes come back in ascending order and are compared as numbers, so the date
                // attribute text must read as a number for the order to be meaningful.
                XPathNodeIterator nodeIterator = this.common.GetSortedList(CommonDataFunctions.NotesFile, strOrderBy, System.Xml.XPath.XmlSortOrder.Ascending, System.Xml.XPath.XmlDataType.Number);
                if (nodeIterator != null)
                {
                    // Each visited node supplies only its Id. GetNoteById rebuilds the full record
                    // and loads and parses the notes file again for every note, so the cost grows
                    // with the note count times the file size.
                    while (nodeIterator.MoveNext())
                    {
                        NoteObject objRetNote = GetNoteById(Convert.ToInt32(nodeIterator.Current.GetAttribute("Id", "")));

                        bool bolValidate = false;

                        // GetNoteById returns null for a missing or unreadable note. Such notes
                        // are skipped, and the rest of the query goes on.
                        if (objRetNote != null)
                        {
                            // Comparing the lower-cased text of the two booleans amounts to
                            // comparing the booleans themselves. A note whose trash flag differs
                            // from TrashStatus keeps bolValidate false and is dropped.
                            if (TrashStatus.ToString().ToLower() == objRetNote.IsTrashed.ToString().ToLower())
                            {
                                // Media filter: Audio needs a voice file, Video needs a video
                                // file, AudioVideo needs both, and All admits every note. A
                                // NoteType value with no case here leaves bolValidate false, so no
                                // note passes.
                                switch (NoteType)
                                {
                                    case NoteClass.NoteType.Audio:
                                        // GetNoteById sets VoiceFileName and VideoFileName to
                                        // either a full path or string.Empty, never null, so Trim
                                        // is called here without a null check.
                                        if (objRetNote.VoiceFileName.Trim() != string.Empty)
                                        {
                                            bolValidate = true;
                                        }

                                        break;

                                    case NoteClass.NoteType.Video:
                                        if (objRetNote.VideoFileName.Trim() != string.Empty)
                                        {
                                            bolValidate = true;
                                        }

                                        break;

                                    case NoteClass.NoteType.AudioVideo:
                                        if (objRetNote.VoiceFileName.Trim() != string.Empty && objRetNote.VideoFileName.Trim() != string.Empty)
                                        {
                                            bolValidate = true;
                                        }

                                        break;

                                    case NoteClass.NoteType.All:
                                        bolValidate = true;
                                        break;
                                }
                            }

                            if (bolValidate == true)
                            {
                                // Convert.ToString of an int never gives an empty string. In
                                // effect, Author 0 admits notes from every creator, and any other
                                // value admits only notes whose NoteCreatedByUser equals it.
                                if ((Convert.ToString(Author) == string.Empty || Author == 0) ||
                                (Convert.ToString(Author) != string.Empty && Author != 0 && Author == objRetNote.NoteCreatedByUser))
                                {
                                    // Count -1 means no limit. Otherwise the limit is tested when
                                    // the next matching note arrives: with Count 2, the first two
                                    // matches are added and the third ends the loop, so later
                                    // nodes are never loaded. Count 0 returns an empty list, and
                                    // any other negative value never equals the counter, so it
                                    // also acts as no limit.
                                    if (Count != -1 && iCountItems == Count)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        lstNoteRet.Add(objRetNote);
                                        iCountItems++;
                                    }
                                }
                            }
                        }
                    }
                }

                // With no sorted nodes, or no note passing the filters, the result is an empty
                // list, not null.
                return lstNoteRet;
            }
            catch (Exception ex)
            {
                // Any exception, such as a non-numeric Id attribute failing Convert.ToInt32,
                // throws away the partial list. The error is logged and null is returned.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                intNotesNotFound++;
                return null;
            }
        }

        /// <summary>
        /// Get all the Notes for Medium and Small view.
        /// </summary>
        /// <param name="Count">Count.</param>
        /// <returns>returns list of medium and small note objects.</returns>
        public List<NoteObject> GetNotesForMediumSmallView(int Count)
        {
            // The list is created outside the try so the catch block can return whatever was
            // gathered before a failure instead of null.
            List<NoteObject> lstNoteRet = new List<NoteObject>();

            try
            {
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);

                int iCountItems = 0;
                if (doc != null)
                {
                    XmlElement objRootElem = doc.DocumentElement;
                    // The predicate compares the IsTrashed child text exactly. Only the
                    // capitalised "False" that bool.ToString writes in SaveNote counts as not
                    // trashed, and a note with no IsTrashed element is not selected.
                    XmlNodeList nodes = objRootElem.SelectNodes("/DataRoot/Note[IsTrashed=\"False\"]");

                    if (nodes != null && nodes.Count > 0)
                    {
                        // The loop walks from the last node back, so the notes SaveNote appended
                        // most recently come first in the result.
                        for (int i = nodes.Count - 1; i >= 0; i--)
                        {
                            XmlElement node = (XmlElement)nodes.Item(i);

                            // The record is read before the limit is tested; the test only decides
                            // whether it is kept.
                            NoteObject objRetNote = GetNoteById(Convert.ToInt32(node.GetAttribute("Id")));

                            // With Count 3 and five untrashed notes, the last three in the file
                            // are returned. Count 0 or less returns an empty list, and unreadable
                            // notes (null) do not use up the count.
                            if (iCountItems >= Count)
                            {
                                break;
                            }
                            else if (objRetNote != null)
                            {
                                lstNoteRet.Add(objRetNote);
                                iCountItems++;
                            }
                        }
                    }
                }

                return lstNoteRet;
            }
            catch
            {
                // Failures are swallowed without logging. The notes already gathered are returned,
                // which may be an empty list.
                return lstNoteRet;
            }
        }

        /// <summary>
        /// Save Note.
        /// </summary>
        /// <param name="objNote">Note object.</param>
        /// <returns>returns true/false.</returns>
        public bool SaveNote(NoteObject objNote)
        {
            try
            {
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                // If the file cannot be loaded or the note is null, the result is false and the
                // file is not touched.
                if (doc != null && objNote != null)
                {
                    XmlElement objRootElem = doc.DocumentElement;
                    // Notes are matched on the Id attribute. An existing element is updated in
                    // place, and the else branch builds a new one.
                    XmlElement node = (XmlElement)objRootElem.SelectSingleNode("/DataRoot/Note[@Id='" + Convert.ToInt32(objNote.NoteID) + "']");
                    if (node != null)
                    {
                        // XmlElementEx wraps the element so that CheckTagExists and
                        // GetFirstElementByTagName can find child elements by name. Each field
                        // below overwrites its child when present and appends a new child
                        // otherwise, so an older record that lacks a child gains it on its next
                        // save.
                        XmlElementEx objParentNote = new XmlElementEx(node);

                        // X and Y are written through ConvertPositionToString, and GetNoteById
                        // reads them back with ConvertStringToPosition.
                        node.SetAttribute("X", common.ConvertPositionToString(System.Convert.ToDouble(objNote.PositionX)));
                        node.SetAttribute("Y", common.ConvertPositionToString(System.Convert.ToDouble(objNote.PositionY)));
                        // This path records the note's own NoteUpdatedDate, so the caller sets
                        // that value before saving. NoteCreationDate is left as stored.
                        node.SetAttribute("NoteUpdationDate", this.common.ConvertDateToString(objNote.NoteUpdatedDate));
                        if (this.common.CheckTagExists("AuthorName", objParentNote))
                        {
                            // InnerText escapes markup characters itself, so author names need no
                            // escaping here.
                            objParentNote.GetFirstElementByTagName("AuthorName").InnerText = objNote.AuthorName;
                        }
                        else
                        {
                            XmlNode objAuthor = doc.CreateElement("AuthorName");
                            objAuthor.InnerText = objNote.AuthorName;
                            node.AppendChild(objAuthor);
                        }

                        if (this.common.CheckTagExists("NoteText", objParentNote))
                        {
                            // Unlike the fields set through InnerText, NoteText is assigned as
                            // InnerXml, so the string from ModifyString is parsed as XML content.
                            // Text that fails to parse throws, and the whole save returns false.
                            // GetNoteById reads the field back with InnerText.
                            objParentNote.GetFirstElementByTagName("NoteText").InnerXml = CommonDataFunctions.ModifyString(objNote.NoteText);
                        }
                        else
                        {
                            XmlNode objText = doc.CreateElement("NoteText");
                            objText.InnerXml = CommonDataFunctions.ModifyString(objNote.NoteText);
                            node.AppendChild(objText);
                        }

                        if (this.common.CheckTagExists("NoteTextColor", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("NoteTextColor").InnerText = objNote.NoteTextColor;
                        }
                        else
                        {
                            XmlNode objColor = doc.CreateElement("NoteTextColor");
                            objColor.InnerText = objNote.NoteTextColor;
                            node.AppendChild(objColor);
                        }

                        if (this.common.CheckTagExists("NoteFont", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("NoteFont").InnerText = objNote.NoteFont;
                        }
                        else
                        {
                            XmlNode objFont = doc.CreateElement("NoteFont");
                            objFont.InnerText = objNote.NoteFont;
                            node.AppendChild(objFont);
                        }

                        if (this.common.CheckTagExists("NoteBackgroundColor", objParentNote))
                        {
                            // A null background colour is stored as an empty element, which
                            // GetNoteById reads back as an empty string.
                            objParentNote.GetFirstElementByTagName("NoteBackgroundColor").InnerXml = objNote.NoteBGColor == null ? string.Empty : Convert.ToString(objNote.NoteBGColor);
                        }
                        else
                        {
                            XmlNode objBGColor = doc.CreateElement("NoteBackgroundColor");
                            objBGColor.InnerXml = objNote.NoteBGColor == null ? string.Empty : Convert.ToString(objNote.NoteBGColor);
                            node.AppendChild(objBGColor);
                        }

                        if (this.common.CheckTagExists("NoteCreatedByUser", objParentNote))
                        {
                            // The creator and last-editor ids are written as plain integer text,
                            // which GetNoteById parses with Convert.ToInt32. An empty element
                            // there falls back to GetFamilyID.
                            objParentNote.GetFirstElementByTagName("NoteCreatedByUser").InnerXml = objNote.NoteCreatedByUser.ToString();
                        }
                        else
                        {
                            XmlNode objUserCreated = doc.CreateElement("NoteCreatedByUser");
                            objUserCreated.InnerXml = objNote.NoteCreatedByUser.ToString();
                            node.AppendChild(objUserCreated);
                        }

                        if (this.common.CheckTagExists("NoteLastEditedBy", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("NoteLastEditedBy").InnerXml = objNote.NoteLastEditedByUser.ToString();
                        }
                        else
                        {
                            XmlNode objLastEdited = doc.CreateElement("NoteLastEditedBy");
                            objLastEdited.InnerXml = objNote.NoteLastEditedByUser.ToString();
                            node.AppendChild(objLastEdited);
                        }

                        if (this.common.CheckTagExists("IsTrashed", objParentNote))
                        {
                            // bool.ToString writes "True" or "False". The exact "False" matters to
                            // the XPath filters in GetNotesForMediumSmallView and
                            // GetNotesCountForLastDay, and DeleteAllTrashNotes compares the
                            // lower-cased text with "true".
                            objParentNote.GetFirstElementByTagName("IsTrashed").InnerXml = objNote.IsTrashed.ToString();
                        }
                        else
                        {
                            XmlNode objTrashedFlag = doc.CreateElement("IsTrashed");
                            objTrashedFlag.InnerXml = objNote.IsTrashed.ToString();
                            node.AppendChild(objTrashedFlag);
                        }

                        if (this.common.CheckTagExists("NoteState", objParentNote))
                        {
                            // The enum name written here is what the switch in GetNoteById
                            // matches: "Ink", "Audio", "Video" or "Snap". Any other name reads
                            // back as Ink.
                            objParentNote.GetFirstElementByTagName("NoteState").InnerXml = objNote.NoteState.ToString();
                        }
                        else
                        {
                            XmlNode objNoteState = doc.CreateElement("NoteState");
                            objNoteState.InnerXml = objNote.NoteState.ToString();
                            node.AppendChild(objNoteState);
                        }

                        // One converter turns both the ink strokes and the image strokes into
                        // strings. GetNoteById turns them back with ConvertFrom, so the element
                        // text must stay in the converter's own format.
                        StrokeCollectionConverter conv = new StrokeCollectionConverter();
                        string strStroke = conv.ConvertToString(objNote.StrokeCollections);

                        if (this.common.CheckTagExists("StrokeCollection", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("StrokeCollection").InnerXml = strStroke;
                        }
                        else
                        {
                            XmlNode objStroke = doc.CreateElement("StrokeCollection");
                            objStroke.InnerXml = strStroke;
                            node.AppendChild(objStroke);
                        }

                        strStroke = conv.ConvertToString(objNote.ImageStrokes);

                        if (this.common.CheckTagExists("ImageStrokes", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("ImageStrokes").InnerXml = strStroke;
                        }
                        else
                        {
                            XmlNode objStroke = doc.CreateElement("ImageStrokes");
                            objStroke.InnerXml = strStroke;
                            node.AppendChild(objStroke);
                        }

                        if (this.common.CheckTagExists("AudioInfo", objParentNote))
                        {
                            // Only the part after the last backslash is stored: for a path whose
                            // last segment is Voice_5.wav the element holds Voice_5.wav, and
                            // GetNoteById puts AudioPath back in front on read. A name with no
                            // backslash gives LastIndexOf -1, so Substring(0) keeps it whole.
                            objParentNote.GetFirstElementByTagName("AudioInfo").InnerXml = objNote.VoiceFileName == null ? string.Empty : Convert.ToString(objNote.VoiceFileName.Substring(objNote.VoiceFileName.LastIndexOf("\\") + 1));
                        }
                        else
                        {
                            XmlNode objAudio = doc.CreateElement("AudioInfo");
                            objAudio.InnerXml = objNote.VoiceFileName == null ? string.Empty : Convert.ToString(objNote.VoiceFileName.Substring(objNote.VoiceFileName.LastIndexOf("\\") + 1));
                            node.AppendChild(objAudio);
                        }

                        if (this.common.CheckTagExists("AudioDuration", objParentNote))
                        {
                            // A zero duration is written as an empty element, which GetNoteById
                            // reads as zero. Other text it parses with TimeSpan.Parse, so the
                            // stored text has to stay in that format.
                            objParentNote.GetFirstElementByTagName("AudioDuration").InnerXml = objNote.AudioDuration == TimeSpan.Zero ? string.Empty : Convert.ToString(objNote.AudioDuration);
                        }
                        else
                        {
                            XmlNode objAudioDuration = doc.CreateElement("AudioDuration");
                            objAudioDuration.InnerXml = objNote.AudioDuration == TimeSpan.Zero ? string.Empty : Convert.ToString(objNote.AudioDuration);
                            node.AppendChild(objAudioDuration);
                        }

                        if (this.common.CheckTagExists("VideoInfo", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("VideoInfo").InnerXml = objNote.VideoFileName == null ? string.Empty : Convert.ToString(objNote.VideoFileName.Substring(objNote.VideoFileName.LastIndexOf("\\") + 1));
                        }
                        else
                        {
                            XmlNode objVideo = doc.CreateElement("VideoInfo");
                            objVideo.InnerXml = objNote.VideoFileName == null ? string.Empty : Convert.ToString(objNote.VideoFileName.Substring(objNote.VideoFileName.LastIndexOf("\\") + 1));
                            node.AppendChild(objVideo);
                        }

                        if (this.common.CheckTagExists("VideoDuration", objParentNote))
                        {
                            // Video durations use the same encoding as audio durations, so
                            // GetNoteById can treat both elements alike.
                            objParentNote.GetFirstElementByTagName("VideoDuration").InnerXml = objNote.VideoDuration == TimeSpan.Zero ? string.Empty : Convert.ToString(objNote.VideoDuration);
                        }
                        else
                        {
                            XmlNode objVideoDuration = doc.CreateElement("VideoDuration");
                            objVideoDuration.InnerXml = objNote.VideoDuration == TimeSpan.Zero ? string.Empty : Convert.ToString(objNote.VideoDuration);
                            node.AppendChild(objVideoDuration);
                        }

                        if (this.common.CheckTagExists("ImageInfo", objParentNote))
                        {
                            // Only the file name is kept. On read, GetNoteById puts ImagesPath in
                            // front for Snap notes and VideosPath for all others, so the saved
                            // NoteState decides which folder the image is looked up in.
                            objParentNote.GetFirstElementByTagName("ImageInfo").InnerXml = objNote.ImageFileName == null ? string.Empty : Convert.ToString(objNote.ImageFileName.Substring(objNote.ImageFileName.LastIndexOf("\\") + 1));
                        }
                        else
                        {
                            XmlNode objImage = doc.CreateElement("ImageInfo");
                            objImage.InnerXml = objNote.ImageFileName == null ? string.Empty : Convert.ToString(objNote.ImageFileName.Substring(objNote.ImageFileName.LastIndexOf("\\") + 1));
                            node.AppendChild(objImage);
                        }

                        if (this.common.CheckTagExists("NoteScaleY", objParentNote))
                        {
                            // Scales are written with the en-US culture so the decimal separator
                            // is a dot, matching the en-US parse in GetNoteById. For example, 1.25
                            // is stored as 1.25 even where the user's culture would print 1,25.
                            objParentNote.GetFirstElementByTagName("NoteScaleY").InnerXml = objNote.ScaleY.ToString(new System.Globalization.CultureInfo("en-US"));
                        }
                        else
                        {
                            XmlNode objNoteScaleY = doc.CreateElement("NoteScaleY");
                            objNoteScaleY.InnerXml = objNote.ScaleY.ToString(new System.Globalization.CultureInfo("en-US"));
                            node.AppendChild(objNoteScaleY);
                        }

                        if (this.common.CheckTagExists("NoteScaleX", objParentNote))
                        {
                            objParentNote.GetFirstElementByTagName("NoteScaleX").InnerXml = objNote.ScaleX.ToString(new System.Globalization.CultureInfo("en-US"));
                        }
                        else
                        {
                            XmlNode objNoteScaleX = doc.CreateElement("NoteScaleX");
                            objNoteScaleX.InnerXml = objNote.ScaleX.ToString(new System.Globalization.CultureInfo("en-US"));
                            node.AppendChild(objNoteScaleX);
                        }

                        if (this.common.CheckTagExists("NoteStrokeImage", objParentNote))
                        {
                            // The image rendered from strokes is stored inline as the text
                            // ImageToString produces, and StringToImage turns it back on read.
                            objParentNote.GetFirstElementByTagName("NoteStrokeImage").InnerXml = CommonDataFunctions.ImageToString(objNote.ImageFromStroke);
                        }
                        else
                        {
                            XmlNode objStrokeImage = doc.CreateElement("NoteStrokeImage");
                            objStrokeImage.InnerXml = CommonDataFunctions.ImageToString(objNote.ImageFromStroke);
                            node.AppendChild(objStrokeImage);
                        }

                        // The file is saved once, after every field is written. If an exception
                        // comes partway through, the save never runs and the file on disk stays as
                        // it was.
                        doc.Save(CommonDataFunctions.NotesFile);

                        return true;
                    }
                    else
                    {
                        XmlElement root = doc.DocumentElement;

                        // New notes are appended as the last child of the root. GetNewNoteID and
                        // GetNotesForMediumSmallView both rely on that document order.
                        XmlElement Note = doc.CreateElement("Note");

                        XmlAttribute attId = doc.CreateAttribute("Id");
                        // The Id is taken from the NoteObject as given; the lookup above has
                        // already shown that no element carries it.
                        attId.Value = objNote.NoteID.ToString();
                        Note.SetAttributeNode(attId);

                        XmlAttribute attFullBox = doc.CreateAttribute("X");
                        attFullBox.Value = common.ConvertPositionToString(System.Convert.ToDouble(objNote.PositionX));
                        Note.SetAttributeNode(attFullBox);

                        XmlAttribute attMediumBox = doc.CreateAttribute("Y");
                        attMediumBox.Value = common.ConvertPositionToString(System.Convert.ToDouble(objNote.PositionY));
                        Note.SetAttributeNode(attMediumBox);

                        Note.SetAttribute("NoteCreationDate", this.common.ConvertDateToString(objNote.NoteCreatedDate));
                        // A new record takes the caller's creation date, but its update date is
                        // always the current time and NoteUpdatedDate is not used.
                        Note.SetAttribute("NoteUpdationDate", this.common.ConvertDateToString(System.DateTime.Now));

                        StrokeCollectionConverter conv = new StrokeCollectionConverter();
                        string strStroke = conv.ConvertToString(objNote.StrokeCollections);
                        string strImgStroke = conv.ConvertToString(objNote.ImageStrokes);

                        // Each media path is cut down to its file name, and both null and empty
                        // are stored as an empty element.
                        string strVoiceFile = objNote.VoiceFileName == null ? string.Empty : (objNote.VoiceFileName == string.Empty ? string.Empty : objNote.VoiceFileName.Substring(objNote.VoiceFileName.LastIndexOf("\\") + 1));
                        string strVideoFile = objNote.VideoFileName == null ? string.Empty : (objNote.VideoFileName == string.Empty ? string.Empty : objNote.VideoFileName.Substring(objNote.VideoFileName.LastIndexOf("\\") + 1));
                        string strImageFile = objNote.ImageFileName == null ? string.Empty : (objNote.ImageFileName == string.Empty ? string.Empty : objNote.ImageFileName.Substring(objNote.ImageFileName.LastIndexOf("\\") + 1));

                        // The children are built as one markup string. AuthorName, NoteTextColor
                        // and NoteFont are escaped with SecurityElement.Escape, NoteText goes
                        // through ModifyString, and the other values are inserted as they are. The
                        // child order differs from the update path, but every lookup is by tag
                        // name. Durations use ToString even when zero, giving 00:00:00, which
                        // TimeSpan.Parse reads back as zero.
                        Note.InnerXml = "<NoteScaleY>" + objNote.ScaleY.ToString(new System.Globalization.CultureInfo("en-US")) + "</NoteScaleY>" +
                                        "<NoteScaleX>" + objNote.ScaleX.ToString(new System.Globalization.CultureInfo("en-US")) + "</NoteScaleX>" +
                                        "<AuthorName>" + System.Security.SecurityElement.Escape(objNote.AuthorName) + "</AuthorName>" +
                                        "<NoteText>" + CommonDataFunctions.ModifyString(objNote.NoteText) + "</NoteText>" +
                                        "<NoteTextColor>" + System.Security.SecurityElement.Escape(objNote.NoteTextColor) + "</NoteTextColor>" +
                                        "<NoteFont>" + System.Security.SecurityElement.Escape(objNote.NoteFont) + "</NoteFont>" +
                                        "<NoteBackgroundColor>" + objNote.NoteBGColor + "</NoteBackgroundColor>" +
                                        "<NoteCreatedByUser>" + objNote.NoteCreatedByUser.ToString() + "</NoteCreatedByUser>" +
                                        "<NoteLastEditedBy>" + objNote.NoteLastEditedByUser.ToString() + "</NoteLastEditedBy>" +
                                        "<NoteState>" + objNote.NoteState.ToString() + "</NoteState>" +
                                        "<IsTrashed>" + objNote.IsTrashed.ToString() + "</IsTrashed>" +
                                        "<StrokeCollection>" + strStroke + "</StrokeCollection>" +
                                        "<ImageStrokes>" + strImgStroke + "</ImageStrokes>" +
                                        "<NoteStrokeImage>" + CommonDataFunctions.ImageToString(objNote.ImageFromStroke) + "</NoteStrokeImage>" +
                                        "<AudioDuration>" + objNote.AudioDuration.ToString() + "</AudioDuration>" +
                                        "<VideoDuration>" + objNote.VideoDuration.ToString() + "</VideoDuration>" +
                                        "<AudioInfo>" + strVoiceFile + "</AudioInfo>" +
                                        "<VideoInfo>" + strVideoFile + "</VideoInfo>" +
                                        "<ImageInfo>" + strImageFile + "</ImageInfo>";

                        // Nothing is written to disk until the new element is complete and
                        // attached.
                        root.AppendChild(Note);
                        doc.Save(CommonDataFunctions.NotesFile);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as false, and the file is not saved.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Delete the Note Object.
        /// </summary>
        /// <param name="NoteId">Note Id.</param>
        /// <returns>returns true/false.</returns>
        public bool DeleteNote(int NoteId)
        {
            // Media files are removed first, under the fixed names Voice_{id}.wav, Video_{id}.wmv,
            // Video_{id}.bmp and Image_{id}.bmp, and the XML record comes after. If the record is
            // then not found, the method returns false with the files already gone.
            try
            {
                /// Remmoves Voice File.
                if (System.IO.File.Exists(CommonDataFunctions.AudioPath + "\\Voice_" + NoteId.ToString() + ".wav"))
                {
                    FileInfo fileInformation = new FileInfo(CommonDataFunctions.AudioPath + "\\Voice_" + NoteId.ToString() + ".wav");
                    // Setting the attributes to Normal clears a read-only flag; deleting a
                    // read-only file through FileInfo.Delete would throw instead.
                    fileInformation.Attributes = System.IO.FileAttributes.Normal;
                    fileInformation.Delete();
                    fileInformation.Refresh();
                }

                /// Removed Video Files.
                if (System.IO.File.Exists(CommonDataFunctions.VideosPath + "\\Video_" + NoteId.ToString() + ".wmv"))
                {
                    System.IO.File.Delete(CommonDataFunctions.VideosPath + "\\Video_" + NoteId.ToString() + ".wmv");
                }

                if (System.IO.File.Exists(CommonDataFunctions.VideosPath + "\\Video_" + NoteId.ToString() + ".bmp"))
                {
                    System.IO.File.Delete(CommonDataFunctions.VideosPath + "\\Video_" + NoteId.ToString() + ".bmp");
                }

                /// Removed Image Files.
                if (System.IO.File.Exists(CommonDataFunctions.ImagesPath + "\\Image_" + NoteId.ToString() + ".bmp"))
                {
                    System.IO.File.Delete(CommonDataFunctions.ImagesPath + "\\Image_" + NoteId.ToString() + ".bmp");
                }

                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                if (doc != null)
                {
                    XmlElement root = doc.DocumentElement;
                    // The absolute path selects only Note elements directly under DataRoot, the
                    // document element, so RemoveChild on root can remove the one found.
                    XmlNode node = root.SelectSingleNode("/DataRoot/Note[@Id='" + NoteId + "']");
                    if (node != null)
                    {
                        root.RemoveChild(node);
                        doc.Save(CommonDataFunctions.NotesFile);
                        // True means the XML record was removed and saved. A missing record or an
                        // unloadable file gives false.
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
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Get the note details.
        /// </summary>
        /// <param name="NoteId">Note Id.</param>
        /// <returns>returns Note object.</returns>
        public NoteObject GetNoteById(int NoteId)
        {
            try
            {
                // Each call loads the file from disk again, so the result always reflects the last
                // save made by any method of this class.
                XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                if (doc != null)
                {
                    // Properties not set below keep the defaults NoteObject gives them. For
                    // example, AuthorName is not assigned when no AuthorName element exists.
                    NoteObject objNote = new NoteObject();

                    XmlElement root = doc.DocumentElement;
                    XmlElement node = (XmlElement)root.SelectSingleNode("/DataRoot/Note[@Id='" + NoteId + "']");
                    if (node != null)
                    {
                        XmlElementEx objParentNote = new XmlElementEx(node);

                        objNote.NoteID = System.Convert.ToInt32(node.GetAttribute("Id"));
                        // NoteName is derived, not stored: Id 12 gives Note12.
                        objNote.NoteName = "Note" + objNote.NoteID.ToString();
                        if (node.GetAttribute("X") != string.Empty)
                        {
                            objNote.PositionX = this.common.ConvertStringToPosition(node.GetAttribute("X").ToString());
                        }
                        else
                        {
                            // A missing X attribute gets a random value from 150 to 799, since
                            // Next excludes its upper bound; Y below uses 150 to 599. The values
                            // are not saved, so such a note can appear in a different place on
                            // each load until it is saved.
                            Random r1 = new Random();
                            double iPos1 = r1.Next(150, 800);
                            objNote.PositionX = iPos1;
                        }

                        if (node.GetAttribute("Y") != string.Empty)
                        {
                            objNote.PositionY = this.common.ConvertStringToPosition(node.GetAttribute("Y").ToString());
                        }
                        else
                        {
                            Random r1 = new Random();
                            double iPos1 = r1.Next(150, 600);
                            objNote.PositionY = iPos1;
                        }

                        // An empty AuthorName element falls back to Environment.UserName. With no
                        // element at all, AuthorName is left unset.
                        if (this.common.CheckTagExists("AuthorName", objParentNote))
                        {
                            if (objParentNote.GetFirstElementByTagName("AuthorName").InnerText != null && objParentNote.GetFirstElementByTagName("AuthorName").InnerText != string.Empty)
                            {
                                objNote.AuthorName = objParentNote.GetFirstElementByTagName("AuthorName").InnerText;
                            }
                            else
                            {
                                objNote.AuthorName = System.Environment.UserName;
                            }
                        }

                        // An empty scale element reads as 100, while a missing one leaves the
                        // NoteObject default. The text is parsed with en-US to match how SaveNote
                        // and SaveNotesLocationSize write it.
                        if (this.common.CheckTagExists("NoteScaleY", objParentNote))
                        {
                            if (objParentNote.GetFirstElementByTagName("NoteScaleY").InnerText != null && objParentNote.GetFirstElementByTagName("NoteScaleY").InnerText != string.Empty)
                            {
                                objNote.ScaleY = System.Convert.ToDouble(objParentNote.GetFirstElementByTagName("NoteScaleY").InnerText, new System.Globalization.CultureInfo("en-US"));
                            }
                            else
                            {
                                objNote.ScaleY = 100;
                            }
                        }

                        if (this.common.CheckTagExists("NoteScaleX", objParentNote))
                        {
                            if (objParentNote.GetFirstElementByTagName("NoteScaleX").InnerText != null && objParentNote.GetFirstElementByTagName("NoteScaleX").InnerText != string.Empty)
                            {
                                objNote.ScaleX = System.Convert.ToDouble(objParentNote.GetFirstElementByTagName("NoteScaleX").InnerText, new System.Globalization.CultureInfo("en-US"));
                            }
                            else
                            {
                                objNote.ScaleX = 100;
                            }
                        }

                        // Missing and empty creator and last-editor ids both fall back to
                        // GetFamilyID, so every loaded note has both set.
                        if (this.common.CheckTagExists("NoteCreatedByUser", objParentNote))
                        {
                            if (objParentNote.GetFirstElementByTagName("NoteCreatedByUser").InnerText != null && objParentNote.GetFirstElementByTagName("NoteCreatedByUser").InnerText != string.Empty)
                            {
                                objNote.NoteCreatedByUser = Convert.ToInt32(objParentNote.GetFirstElementByTagName("NoteCreatedByUser").InnerText);
                            }
                            else
                            {
                                objNote.NoteCreatedByUser = this.common.GetFamilyID();
                            }
                        }
                        else
                        {
                            objNote.NoteCreatedByUser = this.common.GetFamilyID();
                        }

                        if (this.common.CheckTagExists("NoteLastEditedBy", objParentNote))
                        {
                            if (objParentNote.GetFirstElementByTagName("NoteLastEditedBy").InnerText != null && objParentNote.GetFirstElementByTagName("NoteLastEditedBy").InnerText != string.Empty)
                            {
                                objNote.NoteLastEditedByUser = Convert.ToInt32(objParentNote.GetFirstElementByTagName("NoteLastEditedBy").InnerText);
                            }
                            else
                            {
                                objNote.NoteLastEditedByUser = this.common.GetFamilyID();
                            }
                        }
                        else
                        {
                            objNote.NoteLastEditedByUser = this.common.GetFamilyID();
                        }

                        if (this.common.CheckTagExists("NoteState", objParentNote))
                        {
                            // The text is matched by exact, case-sensitive name, so "ink" or an
                            // empty element also ends as Ink through the default branch.
                            if (objParentNote.GetFirstElementByTagName("NoteState").InnerText != null)
                            {
                                string strNoteState = objParentNote.GetFirstElementByTagName("NoteState").InnerText;

                                switch (strNoteState)
                                {
                                    case "Ink":
                                        objNote.NoteState = NoteObject.NoteType.Ink;
                                        break;
                                    case "Audio":
                                        objNote.NoteState = NoteObject.NoteType.Audio;
                                        break;
                                    case "Video":
                                        objNote.NoteState = NoteObject.NoteType.Video;
                                        break;
                                    case "Snap":
                                        objNote.NoteState = NoteObject.NoteType.Snap;
                                        break;
                                    default:
                                        objNote.NoteState = NoteObject.NoteType.Ink;
                                        break;
                                }
                            }
                            else
                            {
                                objNote.NoteState = NoteObject.NoteType.Ink;
                            }
                        }
                        else
                        {
                            objNote.NoteState = NoteObject.NoteType.Ink;
                        }

                        StrokeCollectionConverter conv = new StrokeCollectionConverter();

                        StrokeCollection strCollection = new StrokeCollection();
                        // When the element exists, its text goes to ConvertFrom, and anything that
                        // throws ends the load in the catch block. When the element is absent the
                        // collection is null rather than empty, so callers must handle null
                        // strokes.
                        if (this.common.CheckTagExists("StrokeCollection", objParentNote) && objParentNote.GetFirstElementByTagName("StrokeCollection").InnerText != null)
                        {
                            strCollection = (StrokeCollection)conv.ConvertFrom((objParentNote.GetFirstElementByTagName("StrokeCollection").InnerText));
                            objNote.StrokeCollections = strCollection;
                        }
                        else
                        {
                            objNote.StrokeCollections = null;
                        }

                        strCollection = new StrokeCollection();
                        if (this.common.CheckTagExists("ImageStrokes", objParentNote) && objParentNote.GetFirstElementByTagName("ImageStrokes").InnerText != null)
                        {
                            strCollection = (StrokeCollection)conv.ConvertFrom((objParentNote.GetFirstElementByTagName("ImageStrokes").InnerText));
                            objNote.ImageStrokes = strCollection;
                        }
                        else
                        {
                            objNote.ImageStrokes = null;
                        }

                        // A missing creation or update date becomes the time of loading. It can
                        // therefore differ between loads until the note is saved again.
                        if (node.GetAttribute("NoteCreationDate") != string.Empty)
                        {
                            objNote.NoteCreatedDate = this.common.ConvertStringToDate(node.GetAttribute("NoteCreationDate"));
                        }
                        else
                        {
                            objNote.NoteCreatedDate = System.DateTime.Now;
                        }

                        if (node.GetAttribute("NoteUpdationDate") != string.Empty)
                        {
                            objNote.NoteUpdatedDate = this.common.ConvertStringToDate(node.GetAttribute("NoteUpdationDate"));
                        }
                        else
                        {
                            objNote.NoteUpdatedDate = System.DateTime.Now;
                        }

                        // When the element is missing or empty, the duration is zero. Otherwise its
                        // text is handed straight to TimeSpan.Parse, and any exception ends in the
                        // catch block, which returns null for the whole note.
                        objNote.AudioDuration = this.common.CheckTagExists("AudioDuration", objParentNote) ? objParentNote.GetFirstElementByTagName("AudioDuration").InnerText != null && objParentNote.GetFirstElementByTagName("AudioDuration").InnerText != string.Empty ? TimeSpan.Parse(objParentNote.GetFirstElementByTagName("AudioDuration").InnerText) : TimeSpan.Zero : TimeSpan.Zero;
                        objNote.VideoDuration = this.common.CheckTagExists("VideoDuration", objParentNote) ? objParentNote.GetFirstElementByTagName("VideoDuration").InnerText != null && objParentNote.GetFirstElementByTagName("VideoDuration").InnerText != string.Empty ? TimeSpan.Parse(objParentNote.GetFirstElementByTagName("VideoDuration").InnerText) : TimeSpan.Zero : TimeSpan.Zero;

                        // When an element is missing, NoteFont falls back to
                        // UserClass._FontFamily, NoteText and NoteBGColor to an empty string,
                        // IsTrashed to false, and NoteTextColor to UserClass._PenColor. Only
                        // IsTrashed and NoteTextColor also fall back on an empty element; an empty
                        // font element yields an empty font name.
                        objNote.NoteFont = this.common.CheckTagExists("NoteFont", objParentNote) ? objParentNote.GetFirstElementByTagName("NoteFont").InnerText != null ? objParentNote.GetFirstElementByTagName("NoteFont").InnerText : UserClass._FontFamily : UserClass._FontFamily;
                        // NoteText is read with InnerText, so markup written through InnerXml in
                        // SaveNote comes back as its plain text content.
                        objNote.NoteText = this.common.CheckTagExists("NoteText", objParentNote) ? objParentNote.GetFirstElementByTagName("NoteText").InnerText != null ? objParentNote.GetFirstElementByTagName("NoteText").InnerText : string.Empty : string.Empty;
                        objNote.NoteBGColor = this.common.CheckTagExists("NoteBackgroundColor", objParentNote) ? objParentNote.GetFirstElementByTagName("NoteBackgroundColor").InnerText != null ? objParentNote.GetFirstElementByTagName("NoteBackgroundColor").InnerText : string.Empty : string.Empty;
                        // Convert.ToBoolean accepts "True" or "False" in any case. Other text
                        // throws, and the whole note loads as null.
                        objNote.IsTrashed = this.common.CheckTagExists("IsTrashed", objParentNote) ? objParentNote.GetFirstElementByTagName("IsTrashed").InnerText != null && objParentNote.GetFirstElementByTagName("IsTrashed").InnerText != string.Empty ? Convert.ToBoolean(objParentNote.GetFirstElementByTagName("IsTrashed").InnerText) : false : false;
                        objNote.NoteTextColor = this.common.CheckTagExists("NoteTextColor", objParentNote) ? objParentNote.GetFirstElementByTagName("NoteTextColor").InnerText != null && objParentNote.GetFirstElementByTagName("NoteTextColor").InnerText != string.Empty ? objParentNote.GetFirstElementByTagName("NoteTextColor").InnerText : UserClass._PenColor : UserClass._PenColor;

                        // A missing or empty stroke image leaves ImageFromStroke null.
                        objNote.ImageFromStroke = this.common.CheckTagExists("NoteStrokeImage", objParentNote) ? objParentNote.GetFirstElementByTagName("NoteStrokeImage").InnerText != null && objParentNote.GetFirstElementByTagName("NoteStrokeImage").InnerText != string.Empty ? CommonDataFunctions.StringToImage(objParentNote.GetFirstElementByTagName("NoteStrokeImage").InnerText) : null : null;

                        // Stored file names become full paths again by putting AudioPath or
                        // VideosPath in front. Without a file the name is string.Empty, never
                        // null, which GetNotes relies on when it calls Trim.
                        objNote.VoiceFileName = this.common.CheckTagExists("AudioInfo", objParentNote) ? objParentNote.GetFirstElementByTagName("AudioInfo").InnerText != null && objParentNote.GetFirstElementByTagName("AudioInfo").InnerText != string.Empty ? CommonDataFunctions.AudioPath + "\\" + objParentNote.GetFirstElementByTagName("AudioInfo").InnerText : string.Empty : string.Empty;
                        objNote.VideoFileName = this.common.CheckTagExists("VideoInfo", objParentNote) ? objParentNote.GetFirstElementByTagName("VideoInfo").InnerText != null && objParentNote.GetFirstElementByTagName("VideoInfo").InnerText != string.Empty ? CommonDataFunctions.VideosPath + "\\" + objParentNote.GetFirstElementByTagName("VideoInfo").InnerText : string.Empty : string.Empty;
                        objNote.ImageFileName = this.common.CheckTagExists("ImageInfo", objParentNote) ? objParentNote.GetFirstElementByTagName("ImageInfo").InnerText != null && objParentNote.GetFirstElementByTagName("ImageInfo").InnerText != string.Empty ? objParentNote.GetFirstElementByTagName("ImageInfo").InnerText : string.Empty : string.Empty;
                        if (objNote.ImageFileName.Trim() != string.Empty)
                        {
                            // Snap notes keep their image in ImagesPath, and any other state looks
                            // in VideosPath, the folder where DeleteNote also removes a
                            // Video_{id}.bmp. A Snap note with Image_4.bmp resolves to ImagesPath
                            // followed by \Image_4.bmp.
                            objNote.ImageFileName =  objNote.NoteState == NoteObject.NoteType.Snap ? CommonDataFunctions.ImagesPath + "\\" + objNote.ImageFileName : CommonDataFunctions.VideosPath + "\\" + objNote.ImageFileName;
                        }


                        return objNote;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // A failure in any field, such as a bad date, duration, id or boolean, is logged
                // and turns the whole note into null, which the list methods skip.
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Get the New Note Id used when new Note is created.
        /// </summary>
        /// <returns>returns int type of value.</returns>
        public int GetNewNoteID()
        {
            // There is no try block, so a Note without an Id attribute, or with a non-numeric one,
            // throws to the caller.
            System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
            int Ids = 1;
            // -1 means the file could not be loaded, and callers must not use it as an id.
            if (doc == null)
            {
                return -1;
            }
            else
            {
                XmlElement root = doc.DocumentElement;
                // The next id is one more than the Id of the last Note in document order, not the
                // largest Id. With notes 1, 2 and 4 in that order the result is 5, and an empty
                // DataRoot gives 1. Because SaveNote appends new notes at the end, ids handed out
                // here keep rising as long as notes are added only that way.
                XmlNodeList nodes = root.SelectNodes("/DataRoot/Note");
                if (nodes != null && nodes.Count > 0)
                {
                    XmlNode node = nodes[nodes.Count - 1];
                    Ids = Convert.ToInt32(node.Attributes["Id"].Value);
                    Ids++;
                }
            }

            return Ids;
        }

        /// <summary>
        /// Change the Trash State of the Note.
        /// </summary>
        /// <param name="Note">Reference to Note object.</param>
        /// <param name="TrashState">Trash State.</param>
        public void ChangeNoteTrashState(NoteObject Note, bool TrashState)
        {
            // There is no try block: a null Note or a failed save throws to the caller. A missing
            // record is ignored and nothing is saved.
            System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
            if (doc != null)
            {
                XmlElement root = doc.DocumentElement;
                XmlElement node = (XmlElement)root.SelectSingleNode("/DataRoot/Note[@Id='" + Note.NoteID + "']");
                if (node != null)
                {
                    XmlElementEx objParentNote = new XmlElementEx(node);

                    if (this.common.CheckTagExists("IsTrashed", objParentNote))
                    {
                        // Only the stored flag changes; the IsTrashed property of the NoteObject
                        // passed in is not updated here.
                        objParentNote.GetFirstElementByTagName("IsTrashed").InnerXml = TrashState.ToString();
                    }
                    else
                    {
                        XmlNode objTrashedFlag = doc.CreateElement("IsTrashed");
                        objTrashedFlag.InnerXml = TrashState.ToString();
                        node.AppendChild(objTrashedFlag);
                    }

                    // The update date comes from the NoteObject, so the caller sets
                    // NoteUpdatedDate before calling if the change should carry a new date.
                    node.SetAttribute("NoteUpdationDate", this.common.ConvertDateToString(Note.NoteUpdatedDate));

                    doc.Save(CommonDataFunctions.NotesFile);
                }
            }
        }

        /// <summary>
        /// Removes from the notes file every Note whose IsTrashed text, lower-cased, is "true".
        /// Unlike DeleteNote, it removes only the XML records and leaves the voice, video and image
        /// files in place. It returns true whenever the file loads, even if nothing was removed;
        /// any exception is logged and gives false.
        /// </summary>
        public bool DeleteAllTrashNotes()
        {
            try
            {
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                if (doc != null)
                {
                    XmlElement root = doc.DocumentElement;
                    XmlNodeList nodes = root.SelectNodes("/DataRoot/Note");

                    for (int iCount = 0; iCount < nodes.Count; iCount++)
                    {
                        if (nodes[iCount] != null)
                        {
                            XmlElementEx objParentNote = new XmlElementEx((XmlElement)nodes[iCount]);

                            // Notes without an IsTrashed element are kept.
                            if (this.common.CheckTagExists("IsTrashed", objParentNote) && objParentNote.GetFirstElementByTagName("IsTrashed").InnerXml.ToString().ToLower() == "true")
                            {
                                root.RemoveChild(nodes[iCount]);
                                // The file is saved after each removal, so a failure partway
                                // through leaves the notes removed so far deleted on disk.
                                doc.Save(CommonDataFunctions.NotesFile);
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Save the Location of the Note.
        /// </summary>
        /// <param name="note">Note Object.</param>
        /// <returns>returns true/false.</returns>
        public bool SaveNotesLocationSize(NoteObject note)
        {
            // Only X, Y, NoteUpdationDate and the two scale elements are updated; the rest of the
            // record stays as stored.
            try
            {
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                if (doc != null)
                {
                    XmlElement root = doc.DocumentElement;
                    // The node is not null-checked, so an Id missing from the file makes a
                    // following call throw, which the catch turns into a logged false.
                    XmlElement node = (XmlElement)root.SelectSingleNode("/DataRoot/Note[@Id='" + note.NoteID + "']");

                    XmlElementEx objParentNote = new XmlElementEx(node);

                    // Positions are written with en-US formatting, so the decimal separator is a
                    // dot in every culture.
                    node.SetAttribute("X", Convert.ToString(note.PositionX, new System.Globalization.CultureInfo("en-US")));
                    node.SetAttribute("Y", Convert.ToString(note.PositionY, new System.Globalization.CultureInfo("en-US")));
                    node.SetAttribute("NoteUpdationDate", this.common.ConvertDateToString(note.NoteUpdatedDate));
                    if (this.common.CheckTagExists("NoteScaleY", objParentNote))
                    {
                        objParentNote.GetFirstElementByTagName("NoteScaleY").InnerXml = note.ScaleY.ToString(new System.Globalization.CultureInfo("en-US"));
                    }
                    else
                    {
                        XmlNode objNoteScaleY = doc.CreateElement("NoteScaleY");
                        objNoteScaleY.InnerXml = note.ScaleY.ToString(new System.Globalization.CultureInfo("en-US"));
                        node.AppendChild(objNoteScaleY);
                    }

                    if (this.common.CheckTagExists("NoteScaleX", objParentNote))
                    {
                        objParentNote.GetFirstElementByTagName("NoteScaleX").InnerXml = note.ScaleX.ToString(new System.Globalization.CultureInfo("en-US"));
                    }
                    else
                    {
                        XmlNode objNoteScaleX = doc.CreateElement("NoteScaleX");
                        objNoteScaleX.InnerXml = note.ScaleX.ToString(new System.Globalization.CultureInfo("en-US"));
                        node.AppendChild(objNoteScaleX);
                    }

                    doc.Save(CommonDataFunctions.NotesFile);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LorvoVan.Common.ExceptionLogger.AppendToLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Saves the User details in the Note.
        /// </summary>
        /// <param name="note">Holds a reference to NoteObject.</param>
        /// <returns>Returns boolean value informing about the success/failure of the transaction.</returns>
        public bool AssignUserNotes(NoteObject note)
        {
            try
            {
                // Assignments live in their own file, not in the notes file. Each Note element
                // there holds one UserId child for each assigned user.
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesAssignedUserFile);
                if (doc != null)
                {
                    XmlElement root = doc.DocumentElement;
                    XmlElement node = (XmlElement)root.SelectSingleNode("/DataRoot/Note[@Id='" + note.NoteID + "']");

                    if (node != null)
                    {
                        // The path is absolute and is evaluated from the document root, but the Id
                        // predicate limits it to this note's UserId children. Existing assignments
                        // are removed before the new list is written, so a call replaces the
                        // assignments instead of merging them.
                        XmlNodeList IDNode = node.SelectNodes("/DataRoot/Note[@Id='" + note.NoteID + "']/UserId");
                        for (int iCount = 0; iCount < IDNode.Count; iCount++)
                        {
                            node.RemoveChild(IDNode[iCount]);
                        }
                    }
                    else
                    {
                        //// if note is not there create one node
                        root = doc.DocumentElement;

                        // A note with no entry yet gets an empty Note element carrying just the
                        // Id. The element is then selected again so that node refers to it.
                        XmlElement Ntnode = doc.CreateElement("Note");
                        Ntnode.SetAttribute("Id", note.NoteID.ToString());
                        doc.DocumentElement.AppendChild(Ntnode);

                        node = (XmlElement)root.SelectSingleNode("/DataRoot/Note[@Id='" + note.NoteID + "']");
                    }

                    // One UserId element is written for each entry in AssignTo, in list order. An
                    // empty list leaves the note with no assignments, and a null list throws,
                    // which gives false.
                    for (int iCount = 0; iCount < note.AssignTo.Count; iCount++)
                    {
                        XmlElement childNode = doc.CreateElement("UserId");
                        childNode.InnerText = note.AssignTo[iCount].Id.ToString();
                        node.AppendChild(childNode);
                    }

                    doc.Save(CommonDataFunctions.NotesAssignedUserFile);
                }

                // True is returned even when the file could not be loaded and nothing was saved.
                // Only an exception, which is not logged, gives false.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the count of the notes created in the last 24 hours.
        /// </summary>
        /// <returns>Returns a value informing about the number of notes created in the last 24 hours.</returns>
        public int GetNotesCountForLastDay()
        {
            try
            {
                System.Xml.XmlDocument doc = this.common.LoadXMLFile(CommonDataFunctions.NotesFile);
                int iCount = 0;
                if (doc != null)
                {
                    XmlElement objRootElem = doc.DocumentElement;
                    // The exact "False" filter is the same as in GetNotesForMediumSmallView, so
                    // only notes not in the trash are counted.
                    XmlNodeList nodes = objRootElem.SelectNodes("/DataRoot/Note[IsTrashed=\"False\"]");

                    if (nodes != null && nodes.Count > 0)
                    {
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            XmlElement node = (XmlElement)nodes.Item(i);

                            // A note counts when it was created at most 24 hours before now: 23.5
                            // hours ago counts and 25 hours ago does not. A creation date later
                            // than now gives a negative difference and is counted too.
                            DateTime dt = common.ConvertStringToDate(node.GetAttribute("NoteCreationDate"));
                            if (DateTime.Now.Subtract(dt).TotalHours <= 24)
                            {
                                iCount++;
                            }
                        }
                    }
                }

                return iCount;
            }
            catch
            {
                // Any failure, such as a date that cannot be parsed, gives 0 rather than a partial
                // count.
                return 0;
            }
        }
        #region Member Variables

        /// <summary>
        /// Holds reference to a NoteInteraction instance.
        /// </summary>
        /// <value>Value of type NoteInteraction.</value>
        private static NoteInteraction noteInteraction = new NoteInteraction();

        #endregion
    }
}
