/*
 * Loads a BCF zip into a BC_Project and writes a project back out as a zip for a chosen BCF
 * version. Load indexes the zip entries by slash-normalised path, ignoring case. It reads
 * project.bcfp and extensions.xsd first, so the value lists and users exist before topics look
 * them up. It then turns each top-level folder into one BC_Issue through ReadTopic and
 * ReadViewPoint. Save writes bcf.version, project.bcfp and extensions.xsd only for 2.0 and later,
 * then the markup, viewpoints and snapshots of each issue that is not deleted, through WriteTopic
 * and VisualizationInfo. The overloaded Date, Num and Point pairs parse and format with the
 * invariant culture, so files read the same in every locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace BCF_DOTNET
{
    /// <summary>
    /// Reads and writes BCF files (buildingSMART BCF-XML): a zip holding bcf.version (2.0, 2.1),
    /// project.bcfp, extensions.xsd (the value lists) and one folder per topic (named by
    /// its guid) with markup.bcf, the viewpoints (.bcfv) and their snapshots (.png). BCF 1.0 has
    /// no bcf.version and one viewpoint a topic. The drawing viewport of 2D views has no BCF
    /// element and is written as an extra DrawingViewport element at the end of the viewpoint.
    /// </summary>
    internal static class BcfFile
    {
        /// <summary>
        /// Used only on save, for the xsi prefix declaration and the noNamespaceSchemaLocation
        /// attribute of bcf.version.
        /// </summary>
        private static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Namespace of every element in the generated extensions.xsd.
        /// </summary>
        private static readonly XNamespace Xs = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// An issue status number is its position here: StatusOf maps a name to its index, and
        /// WriteTopic maps the number back with the index clamped to 2. The array is also written
        /// as the TopicStatus value list.
        /// </summary>
        private static readonly string[] s_status = { "Active", "Resolved", "Closed" };

        // ---------------------------------------------------------------- load
        public static void Load(BC_Project project, string path)
        {
            // The archive is opened outside the using block so that an open failure can be
            // rethrown as a BC_Exception that names the path and keeps the inner exception.
            ZipArchive zip;
            try
            {
                zip = ZipFile.OpenRead(path);
            }
            catch (Exception ex)
            {
                throw new BC_Exception(BC_MessageCode.messageCodeLoadFailed, "cannot open " + path + ": " + ex.Message, ex);
            }
            using (zip)
            {
                // Keys are full entry paths with backslashes turned into slashes, compared
                // ignoring case, so "A1\Markup.bcf" and "a1/markup.bcf" are one key. Entries with
                // an empty Name, such as directory entries, are skipped, and a later duplicate
                // path replaces an earlier one.
                var files = new Dictionary<string, ZipArchiveEntry>(StringComparer.OrdinalIgnoreCase);
                foreach (var entry in zip.Entries)
                    if (entry.Name.Length > 0) files[entry.FullName.Replace('\\', '/')] = entry;
                try
                {
                    // These reads come before any topic, so the type, priority, label and
                    // milestone lists and the users they add are in place when ReadTopic looks
                    // values up.
                    if (files.ContainsKey("project.bcfp")) ReadProject(project, ReadXml(files["project.bcfp"]));
                    if (files.ContainsKey("extensions.xsd")) ReadExtensions(project, ReadXml(files["extensions.xsd"]));
                }
                catch (Exception ex) when (!(ex is BC_Exception))
                {
                    // A failure in the project or extension data aborts the whole load, whereas
                    // failures inside a topic are caught per topic by ReadTopic.
                    throw new BC_Exception(BC_MessageCode.messageCodeLoadFailed, "invalid project data in " + path + ": " + ex.Message, ex);
                }
                // A topic folder is the part of a key before its first slash. Root files such as
                // bcf.version have no slash and are skipped. For example, the keys "a1/markup.bcf"
                // and "a1/snapshot.png" give the single folder "a1".
                var folders = files.Keys.Where(k => k.IndexOf('/') > 0).Select(k => k.Substring(0, k.IndexOf('/'))).Distinct(StringComparer.OrdinalIgnoreCase);
                // ReadTopic always returns an issue, so every folder adds exactly one issue, even
                // a folder that fails to read.
                foreach (string folder in folders.ToList())
                    project.m_issues.Add(ReadTopic(project, folder, files));
            }
        }

        /// <summary>
        /// The whole document is loaded into memory, so the entry stream can be closed before the
        /// method returns.
        /// </summary>
        private static XDocument ReadXml(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open()) return XDocument.Load(stream);
        }

        /// <summary>
        /// Copies the whole entry into a byte array; Load uses this for snapshot images.
        /// </summary>
        private static byte[] ReadBytes(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        // Elements are matched by local name, so files with or without a namespace read alike.
        private static XElement El(XElement parent, string name) => parent?.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        /// <summary>
        /// Returns an empty sequence for a null parent, so chains such as Els(El(x, "A"), "B") need
        /// no null checks when A is absent.
        /// </summary>
        private static IEnumerable<XElement> Els(XElement parent, string name) => parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == name);
        /// <summary>
        /// Never returns null: a missing element gives an empty string, and a present one gives its
        /// trimmed text.
        /// </summary>
        private static string Text(XElement parent, string name) => El(parent, name)?.Value.Trim() ?? string.Empty;

        /// <summary>
        /// A missing or blank element gives null. A value without a zone is taken as UTC, and any
        /// value is converted to UTC. Text that is not a date throws a FormatException, which the
        /// callers' catch blocks turn into load errors.
        /// </summary>
        private static DateTime? Date(XElement parent, string name)
        {
            string text = Text(parent, name);
            if (text.Length == 0) return null;
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        /// <summary>
        /// A missing element yields an empty string, which double.Parse rejects. A point or camera
        /// that lacks a coordinate therefore throws and fails the topic being read.
        /// </summary>
        private static double Num(XElement parent, string name) => double.Parse(Text(parent, name), CultureInfo.InvariantCulture);

        /// <summary>
        /// Needs X, Y and Z children. A null element also throws, through Num, because El and Text
        /// turn it into an empty string.
        /// </summary>
        private static BC_3DPoint Point(XElement element) => new BC_3DPoint(Num(element, "X"), Num(element, "Y"), Num(element, "Z"));

        /// <summary>
        /// Takes ProjectId only when it is non-empty, and Name only if the project has no title
        /// yet, so a title set before loading is kept.
        /// </summary>
        private static void ReadProject(BC_Project project, XDocument doc)
        {
            var p = El(doc.Root, "Project");
            if (p == null) return;
            string id = (string)p.Attribute("ProjectId");
            if (!string.IsNullOrEmpty(id)) project.m_id = id;
            if (project.m_title.Length == 0) project.m_title = Text(p, "Name");
        }

        /// <summary>
        /// Scans every simpleType at any depth. Each enumeration value of TopicType, Priority,
        /// TopicLabel or Stage is passed to BC_Project.IndexOf with the matching list, and the
        /// result is unused. Each UserIdType value goes to AddUser as both arguments. Other type
        /// names, such as TopicStatus, are ignored.
        /// </summary>
        private static void ReadExtensions(BC_Project project, XDocument doc)
        {
            foreach (var type in doc.Descendants().Where(e => e.Name.LocalName == "simpleType"))
            {
                // The type name is looked up for each value, so a simpleType without a name
                // attribute matches no case and contributes nothing.
                var values = type.Descendants().Where(e => e.Name.LocalName == "enumeration").Select(e => (string)e.Attribute("value"));
                foreach (string value in values)
                {
                    switch ((string)type.Attribute("name"))
                    {
                        case "TopicType": BC_Project.IndexOf(project.m_types, value); break;
                        case "Priority": BC_Project.IndexOf(project.m_priorities, value); break;
                        case "TopicLabel": BC_Project.IndexOf(project.m_labels, value); break;
                        case "Stage": BC_Project.IndexOf(project.m_milestones, value); break;
                        case "UserIdType": project.AddUser(value, value); break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks the name up in s_status, ignoring case. A missing or unknown name gives 0. For
        /// example, "resolved" gives 1 and "Open" gives 0.
        /// </summary>
        private static uint StatusOf(string text)
        {
            int i = Array.FindIndex(s_status, s => string.Equals(s, text, StringComparison.OrdinalIgnoreCase));
            return i < 0 ? 0 : (uint)i;
        }

        /// <summary>One topic folder; a folder that cannot be read gives an issue with a load error.</summary>
        private static BC_Issue ReadTopic(BC_Project project, string folder, Dictionary<string, ZipArchiveEntry> files)
        {
            // The issue starts out identified by its folder name; the Topic's Guid attribute
            // replaces it below when present.
            var issue = new BC_Issue(project, folder);
            try
            {
                ZipArchiveEntry markupEntry;
                // A folder without markup.bcf, such as one that holds only images, still becomes
                // an issue, one that carries a load error.
                if (!files.TryGetValue(folder + "/markup.bcf", out markupEntry))
                    throw new InvalidDataException("no markup.bcf");
                var markup = ReadXml(markupEntry).Root;
                var topic = El(markup, "Topic");
                if (topic == null) throw new InvalidDataException("no Topic");
                issue.m_guid = (string)topic.Attribute("Guid") ?? folder;
                // The Header is kept as a raw element, and WriteTopic writes it back unchanged.
                issue.m_header = El(markup, "Header");
                issue.m_type = BC_Project.IndexOf(project.m_types, (string)topic.Attribute("TopicType"));
                issue.m_status = StatusOf((string)topic.Attribute("TopicStatus"));
                // Children of Topic are dispatched by local name. Each Labels element adds one
                // label, ReferenceLink elements are kept raw, and unknown children are collected
                // in m_extraTopic, which WriteTopic writes back for 2.0 and later.
                foreach (var element in topic.Elements())
                {
                    string value = element.Value.Trim();
                    switch (element.Name.LocalName)
                    {
                        case "ReferenceLink": issue.m_referenceLinks.Add(element); break;
                        case "Title": issue.m_title = value; break;
                        case "Priority": issue.m_priority = BC_Project.IndexOf(project.m_priorities, value); break;
                        // An Index that is not an integer throws and fails the whole topic.
                        case "Index": issue.m_index = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "Labels": issue.m_labels.Add(BC_Project.IndexOf(project.m_labels, value)); break;
                        // The date is read by name from the first CreationDate child of the topic,
                        // not from this element. A blank value gives null, so .Value throws and
                        // the catch below records the error.
                        case "CreationDate": issue.m_createdOn = Date(topic, "CreationDate").Value; break;
                        case "CreationAuthor": issue.m_creator = value; project.AddUser(value, value); break;
                        case "ModifiedDate": issue.m_modifiedOn = Date(topic, "ModifiedDate"); break;
                        case "ModifiedAuthor": issue.m_modifier = value; project.AddUser(value, value); break;
                        case "DueDate": issue.m_deadline = Date(topic, "DueDate"); break;
                        case "AssignedTo": issue.m_owner = value; project.AddUser(value, value); break;
                        case "Stage": issue.m_milestone = BC_Project.IndexOf(project.m_milestones, value); break;
                        // Unlike the other fields, the description keeps its untrimmed text.
                        case "Description": issue.m_description = element.Value; break;
                        default: issue.m_extraTopic.Add(element); break;
                    }
                }
                // For each Comment: a missing Guid gets a new one, a missing Date falls back to
                // the topic's creation date, and the text comes from the nested Comment element.
                // ReplyToComment is kept raw. Status and VerbalStatus stay null when absent, and
                // WriteTopic handles null for 1.0 and 2.0 output.
                foreach (var c in Els(markup, "Comment"))
                {
                    var comment = new BC_Comment(issue, (string)c.Attribute("Guid") ?? Guid.NewGuid().ToString())
                    {
                        m_date = Date(c, "Date") ?? issue.m_createdOn,
                        m_author = Text(c, "Author"),
                        m_text = El(c, "Comment")?.Value ?? string.Empty,
                        m_viewPointGuid = (string)El(c, "Viewpoint")?.Attribute("Guid") ?? string.Empty,
                        m_modifiedOn = Date(c, "ModifiedDate"),
                        m_modifier = Text(c, "ModifiedAuthor"),
                        m_replyTo = El(c, "ReplyToComment"),
                        m_status = El(c, "Status")?.Value,
                        m_verbalStatus = El(c, "VerbalStatus")?.Value,
                    };
                    project.AddUser(comment.m_author, comment.m_author);
                    issue.m_comments.Add(comment);
                }
                // Each Viewpoints entry names a .bcfv file and a snapshot, both relative to the
                // topic folder.
                var viewPoints = Els(markup, "Viewpoints").ToList();
                // A topic with no Viewpoints list but with a viewpoint.bcfv file (the 1.0 layout)
                // gets a built entry that names viewpoint.bcfv and snapshot.png, so the loop below
                // reads both layouts the same way.
                if (viewPoints.Count == 0 && files.ContainsKey(folder + "/viewpoint.bcfv"))
                    viewPoints.Add(new XElement("Viewpoints", new XElement("Viewpoint", "viewpoint.bcfv"), new XElement("Snapshot", "snapshot.png")));
                foreach (var v in viewPoints)
                {
                    ZipArchiveEntry entry;
                    // When the named .bcfv file is absent, doc is null, and the viewpoint is still
                    // added with no components or camera.
                    XDocument doc = files.TryGetValue(folder + "/" + Text(v, "Viewpoint"), out entry) ? ReadXml(entry) : null;
                    // The guid comes from the Viewpoints entry, then from the VisualizationInfo
                    // root, and otherwise is a new one.
                    string guid = (string)v.Attribute("Guid") ?? (string)doc?.Root.Attribute("Guid") ?? Guid.NewGuid().ToString();
                    var viewPoint = new BC_ViewPoint(issue, guid);
                    if (doc != null) ReadViewPoint(viewPoint, doc.Root);
                    // A missing snapshot entry leaves the snapshot image untouched.
                    if (files.TryGetValue(folder + "/" + Text(v, "Snapshot"), out entry)) viewPoint.m_snapShot.m_image = ReadBytes(entry);
                    issue.m_viewPoints.Add(viewPoint);
                }
                // BCF 1.0 topics have one viewpoint, which their comments do not name.
                if (issue.m_viewPoints.Count == 1 && !files.ContainsKey("bcf.version"))
                    foreach (var comment in issue.m_comments)
                        if (comment.m_viewPointGuid.Length == 0) comment.m_viewPointGuid = issue.m_viewPoints[0].m_guid;
            }
            catch (Exception ex)
            {
                // The issue keeps whatever was read before the failure, plus an error whose
                // message starts with "topic" and the folder name.
                issue.m_error = new BC_Error(BC_MessageCode.messageCodeLoadFailed, "topic " + folder + ": " + ex.Message);
            }
            return issue;
        }

        /// <summary>
        /// Fills a viewpoint from a VisualizationInfo root. Components become a flat list of
        /// ComponentData with Selected, Visible and Color per IfcGuid, and the camera sets
        /// m_projectionType.
        /// </summary>
        private static void ReadViewPoint(BC_ViewPoint viewPoint, XElement root)
        {
            var components = El(root, "Components");
            var visibility = El(components, "Visibility");
            // Any of Selection, Visibility or Coloring under Components selects the 2.1 layout;
            // otherwise the older per-component attributes are read.
            if (El(components, "Selection") != null || visibility != null || El(components, "Coloring") != null)
            {
                // BCF 2.1: selection, visibility (a default with exceptions) and colouring lists, read
                // apart: Visible marks only the shown exceptions of a hidden default, as a view lists
                // its visible components; selected and coloured components are shown anyway.
                bool defaultVisible = (bool?)visibility?.Attribute("DefaultVisibility") ?? true;
                // Keeps one ComponentData per IfcGuid, so a component listed in the selection, the
                // exceptions and a colour gets one entry with all three set. Entries start hidden
                // and are added in first-seen order. A missing IfcGuid becomes the empty key, so
                // all such components merge into one entry.
                var byGuid = new Dictionary<string, BC_ViewPoint.ComponentData>();
                Func<XElement, BC_ViewPoint.ComponentData> get = e =>
                {
                    string guid = (string)e.Attribute("IfcGuid") ?? string.Empty;
                    BC_ViewPoint.ComponentData data;
                    if (!byGuid.TryGetValue(guid, out data))
                    {
                        data = new BC_ViewPoint.ComponentData { IfcGuid = guid, Visible = false, OriginatingSystem = El(e, "OriginatingSystem")?.Value, AuthoringToolId = El(e, "AuthoringToolId")?.Value };
                        byGuid.Add(guid, data);
                        viewPoint.m_components.Add(data);
                    }
                    return data;
                };
                foreach (var e in Els(El(components, "Selection"), "Component")) get(e).Selected = true;
                // With DefaultVisibility false, each exception becomes Visible. With true, which
                // is also the default when the attribute is absent, exceptions stay hidden. For
                // example, with a visible default, exception X and selected Y, both are stored
                // with Visible false and only Y is selected.
                foreach (var e in Els(El(visibility, "Exceptions"), "Component")) get(e).Visible = !defaultVisible;
                // Each Color group's attribute is applied to its components, and a later group
                // overrides an earlier one for the same guid.
                foreach (var color in Els(El(components, "Coloring"), "Color"))
                    foreach (var e in Els(color, "Component")) get(e).Color = (string)color.Attribute("Color") ?? string.Empty;
            }
            else
            {
                // In the older layout each Component carries its own attributes. The defaults are
                // not selected, visible and no colour.
                foreach (var e in Els(components, "Component"))
                    viewPoint.m_components.Add(new BC_ViewPoint.ComponentData
                    {
                        IfcGuid = (string)e.Attribute("IfcGuid") ?? string.Empty,
                        Selected = (bool?)e.Attribute("Selected") ?? false,
                        Visible = (bool?)e.Attribute("Visible") ?? true,
                        Color = (string)e.Attribute("Color") ?? string.Empty,
                        OriginatingSystem = El(e, "OriginatingSystem")?.Value,
                        AuthoringToolId = El(e, "AuthoringToolId")?.Value,
                    });
            }
            // The drawing viewport and the two cameras each set m_projectionType in turn, and
            // later assignments win. If several are present, the orthogonal camera beats the
            // perspective one, which beats the drawing viewport.
            var drawing = El(root, "DrawingViewport");
            if (drawing != null)
            {
                viewPoint.m_projectionType = 3;
                viewPoint.m_dvClient = (string)drawing.Attribute("Client") ?? string.Empty;
                viewPoint.m_dvViewName = (string)drawing.Attribute("ViewName") ?? string.Empty;
                // Missing attributes fall back to 0, or to the empty string for Client and
                // ViewName.
                viewPoint.m_dvViewType = (uint?)drawing.Attribute("ViewType") ?? 0;
                viewPoint.m_dvViewStory = (int?)drawing.Attribute("ViewStory") ?? 0;
                viewPoint.m_dvViewId1 = (uint?)drawing.Attribute("ViewID1") ?? 0;
                viewPoint.m_dvViewId2 = (uint?)drawing.Attribute("ViewID2") ?? 0;
                var lt = El(drawing, "LeftTop");
                var rb = El(drawing, "RightBottom");
                // Each corner is set only when its element is present; a present corner needs both
                // X and Y.
                if (lt != null) viewPoint.m_dvLeftTop = new BC_2DPoint(Num(lt, "X"), Num(lt, "Y"));
                if (rb != null) viewPoint.m_dvRightBottom = new BC_2DPoint(Num(rb, "X"), Num(rb, "Y"));
            }
            var persp = El(root, "PerspectiveCamera");
            if (persp != null)
            {
                viewPoint.m_projectionType = 2;
                viewPoint.m_perspViewPoint = Point(El(persp, "CameraViewPoint"));
                viewPoint.m_perspDirection = Point(El(persp, "CameraDirection"));
                viewPoint.m_perspUp = Point(El(persp, "CameraUpVector"));
                viewPoint.m_perspFieldOfView = Num(persp, "FieldOfView");
            }
            var ortho = El(root, "OrthogonalCamera");
            if (ortho != null)
            {
                viewPoint.m_projectionType = 1;
                viewPoint.m_orthoViewPoint = Point(El(ortho, "CameraViewPoint"));
                viewPoint.m_orthoDirection = Point(El(ortho, "CameraDirection"));
                viewPoint.m_orthoUp = Point(El(ortho, "CameraUpVector"));
                viewPoint.m_orthoScale = Num(ortho, "ViewToWorldScale");
            }
            // Lines is kept as a raw element (null when absent), and VisualizationInfo writes it
            // back as is.
            viewPoint.m_lines = El(root, "Lines");
            // Every clipping plane needs Location and Direction, each with X, Y and Z, or the
            // topic fails.
            foreach (var plane in Els(El(root, "ClippingPlanes"), "ClippingPlane"))
                viewPoint.m_clippingPlanes.Add(new BC_ClippingPlane(Point(El(plane, "Location")), Point(El(plane, "Direction"))));
        }

        // ---------------------------------------------------------------- save
        public static void Save(BC_Project project, string path, BC_BcfVersion version)
        {
            // v2 holds for 2.0 and 2.1 through the enum's ordering, while v21 holds only for 2.1.
            bool v21 = version == BC_BcfVersion.bcfVersion_2_1, v2 = version >= BC_BcfVersion.bcfVersion_2_0;
            // The check runs before File.Create, so an existing file at path is left as it was.
            if (version == BC_BcfVersion.bcfVersion_no_bcf)
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "no BCF version given");
            try
            {
                // File.Create replaces any existing file. The zip's central directory is written
                // when the archive is disposed.
                using (var stream = File.Create(path))
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    // 1.0 output gets no bcf.version, project.bcfp or extensions.xsd. The lack of
                    // bcf.version is what Load uses to apply the 1.0 comment-viewpoint rule.
                    if (v2)
                    {
                        string id = v21 ? "2.1" : "2.0";
                        Write(zip, "bcf.version", new XElement("Version", new XAttribute("VersionId", id),
                            new XAttribute(XNamespace.Xmlns + "xsi", Xsi), new XAttribute(Xsi + "noNamespaceSchemaLocation", "version.xsd"),
                            new XElement("DetailedVersion", id)));
                        Write(zip, "project.bcfp", new XElement("ProjectExtension",
                            new XElement("Project", new XAttribute("ProjectId", project.m_id), new XElement("Name", project.m_title)),
                            new XElement("ExtensionSchema", "extensions.xsd")));
                        Write(zip, "extensions.xsd", Extensions(project, v21));
                    }
                    // Deleted issues are skipped, so they disappear from the saved file.
                    foreach (var issue in project.m_issues)
                        if (!issue.IsDeleted()) WriteTopic(zip, issue, version);
                }
            }
            catch (Exception ex) when (!(ex is BC_Exception))
            {
                throw new BC_Exception(BC_MessageCode.messageCodeGeneralError, "cannot save " + path + ": " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Each XML entry is written with a UTF-8 declaration.
        /// </summary>
        private static void Write(ZipArchive zip, string name, XElement root)
        {
            using (var stream = zip.CreateEntry(name).Open())
                new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(stream);
        }

        /// <summary>
        /// Converts to UTC and writes whole seconds with a trailing Z, dropping fractions of a
        /// second. By the usual DateTime rules, Unspecified kind is treated as local time here.
        /// </summary>
        private static string Date(DateTime time) => time.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);

        /// <summary>
        /// The "R" format round-trips, so Num(string) parses the same double back.
        /// </summary>
        private static string Num(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static XElement Point(string name, BC_3DPoint p) =>
            new XElement(name, new XElement("X", Num(p.GetX())), new XElement("Y", Num(p.GetY())), new XElement("Z", Num(p.GetZ())));

        /// <summary>
        /// Builds an xs:redefine of markup.xsd with one simpleType per value list. Each
        /// restriction's base is the type's own name. Empty and null values are dropped, Stage is
        /// written only for 2.1, and users are listed by e-mail.
        /// </summary>
        private static XElement Extensions(BC_Project project, bool v21)
        {
            Func<string, IEnumerable<string>, XElement> type = (name, values) =>
                new XElement(Xs + "simpleType", new XAttribute("name", name),
                    new XElement(Xs + "restriction", new XAttribute("base", name),
                        values.Where(v => !string.IsNullOrEmpty(v)).Select(v => new XElement(Xs + "enumeration", new XAttribute("value", v)))));
            return new XElement(Xs + "schema",
                new XElement(Xs + "redefine", new XAttribute("schemaLocation", "markup.xsd"),
                    type("TopicType", project.m_types.Select(e => e.GetLabel())),
                    type("TopicStatus", s_status),
                    type("Priority", project.m_priorities.Select(e => e.GetLabel())),
                    type("TopicLabel", project.m_labels.Select(e => e.GetLabel())),
                    v21 ? type("Stage", project.m_milestones.Select(e => e.GetLabel())) : null,
                    type("UserIdType", project.m_users.Select(u => u.GetEmail()))));
        }

        /// <summary>
        /// An index outside the list, including uint.MaxValue, gives an empty string, which
        /// Optional and the TopicType check then omit.
        /// </summary>
        private static string Label(List<BC_Enumeration> list, uint index) => index < list.Count ? list[(int)index].GetLabel() : string.Empty;

        /// <summary>
        /// Returns null for an empty value, and XElement.Add skips null content, so the element is
        /// simply left out.
        /// </summary>
        private static XElement Optional(string name, string value) => string.IsNullOrEmpty(value) ? null : new XElement(name, value);

        /// <summary>
        /// Writes the topic's .bcfv files and snapshots, then markup.bcf. The markup is written
        /// last because the viewpoint loop adds its Viewpoints entries.
        /// </summary>
        private static void WriteTopic(ZipArchive zip, BC_Issue issue, BC_BcfVersion version)
        {
            bool v21 = version == BC_BcfVersion.bcfVersion_2_1, v2 = version >= BC_BcfVersion.bcfVersion_2_0;
            BC_Project project = issue.m_project;
            // The folder is named by the issue guid, so a topic loaded from a differently named
            // folder is saved under its Guid.
            string folder = issue.m_guid + "/";
            var topic = new XElement("Topic", new XAttribute("Guid", issue.m_guid));
            if (v2)
            {
                // Null items passed to Add are skipped. The TopicType attribute is left out when
                // its label is empty. The status index is clamped, so a status of 5 writes
                // "Closed".
                topic.Add(string.IsNullOrEmpty(Label(project.m_types, issue.m_type)) ? null : new XAttribute("TopicType", Label(project.m_types, issue.m_type)),
                    new XAttribute("TopicStatus", s_status[Math.Min(issue.m_status, 2u)]),
                    issue.m_referenceLinks,
                    new XElement("Title", issue.m_title),
                    Optional("Priority", Label(project.m_priorities, issue.m_priority)),
                    issue.m_index == int.MaxValue ? null : new XElement("Index", issue.m_index),
                    issue.m_labels.Select(l => new XElement("Labels", Label(project.m_labels, l))),
                    new XElement("CreationDate", Date(issue.m_createdOn)),
                    new XElement("CreationAuthor", issue.m_creator),
                    issue.m_modifiedOn.HasValue ? new XElement("ModifiedDate", Date(issue.m_modifiedOn.Value)) : null,
                    issue.m_modifiedOn.HasValue ? Optional("ModifiedAuthor", issue.m_modifier) : null,
                    v21 && issue.m_deadline.HasValue ? new XElement("DueDate", Date(issue.m_deadline.Value)) : null,
                    Optional("AssignedTo", issue.m_owner),
                    v21 ? Optional("Stage", Label(project.m_milestones, issue.m_milestone)) : null,
                    Optional("Description", issue.m_description),
                    issue.m_extraTopic);
            }
            else
            {
                // A 1.0 topic carries only the reference links and the title.
                topic.Add(issue.m_referenceLinks, new XElement("Title", issue.m_title));
            }
            // Before 2.1 the Header with at least one File is required.
            var markup = new XElement("Markup", issue.m_header ?? (v21 ? null : new XElement("Header", new XElement("File"))), topic);
            foreach (var c in issue.m_comments)
            {
                // 1.0 and 2.0 comments hold Status and the Topic; 2.0 adds the viewpoint, the reply and the change.
                var comment = new XElement("Comment", new XAttribute("Guid", c.m_guid));
                // Before 2.1 a missing status is written as "Unknown".
                if (!v21)
                    comment.Add(Optional("VerbalStatus", c.m_verbalStatus), new XElement("Status", c.m_status ?? "Unknown"));
                // The Topic back-reference inside a comment is written only before 2.1.
                comment.Add(new XElement("Date", Date(c.m_date)), new XElement("Author", c.m_author), new XElement("Comment", c.m_text),
                    v21 ? null : new XElement("Topic", new XAttribute("Guid", issue.m_guid)));
                // The reply element is written only for 2.0, and ModifiedAuthor only together with
                // ModifiedDate.
                if (v2)
                    comment.Add(c.HasViewPoint() ? new XElement("Viewpoint", new XAttribute("Guid", c.m_viewPointGuid)) : null,
                        v21 ? null : c.m_replyTo,
                        c.m_modifiedOn.HasValue ? new XElement("ModifiedDate", Date(c.m_modifiedOn.Value)) : null,
                        c.m_modifiedOn.HasValue ? Optional("ModifiedAuthor", c.m_modifier) : null);
                markup.Add(comment);
            }
            // BCF 1.0 has no Viewpoints list: one viewpoint.bcfv and snapshot.png, the default viewpoint's.
            for (int i = 0; i < (v2 ? issue.m_viewPoints.Count : Math.Min(1, issue.m_viewPoints.Count)); i++)
            {
                var viewPoint = issue.m_viewPoints[i];
                // The first viewpoint is always named viewpoint.bcfv, and the others are named by
                // their guids. With three viewpoints the files are viewpoint.bcfv, g2.bcfv and
                // g3.bcfv, so a 1.0 reader finds the first one.
                string name = i == 0 ? "viewpoint" : viewPoint.m_guid;
                // A snapshot is written only when the viewpoint has one, and it is named the same
                // way as the .bcfv file.
                string snapshot = viewPoint.HasSnapShot() ? (i == 0 ? "snapshot" : viewPoint.m_guid) + ".png" : null;
                // Index is the viewpoint's position in the list and is written only for 2.1.
                if (v2) markup.Add(new XElement("Viewpoints", new XAttribute("Guid", viewPoint.m_guid),
                    new XElement("Viewpoint", name + ".bcfv"), Optional("Snapshot", snapshot),
                    v21 ? new XElement("Index", i) : null));
                Write(zip, folder + name + ".bcfv", VisualizationInfo(viewPoint, version));
                if (snapshot != null)
                    using (var stream = zip.CreateEntry(folder + snapshot).Open())
                        stream.Write(viewPoint.m_snapShot.m_image, 0, viewPoint.m_snapShot.m_image.Length);
            }
            // markup.bcf is written after the loop, once every comment and Viewpoints entry has
            // been added.
            Write(zip, folder + "markup.bcf", markup);
        }

        /// <summary>
        /// Writes IfcGuid, then any extra attributes, then the optional OriginatingSystem and
        /// AuthoringToolId children.
        /// </summary>
        private static XElement Component(BC_ViewPoint.ComponentData c, params object[] attributes) =>
            new XElement("Component", new XAttribute("IfcGuid", c.IfcGuid), attributes,
                Optional("OriginatingSystem", c.OriginatingSystem), Optional("AuthoringToolId", c.AuthoringToolId));

        /// <summary>
        /// The Guid attribute on the root is written only for 2.1.
        /// </summary>
        private static XElement VisualizationInfo(BC_ViewPoint viewPoint, BC_BcfVersion version)
        {
            var root = new XElement("VisualizationInfo", version == BC_BcfVersion.bcfVersion_2_1 ? new XAttribute("Guid", viewPoint.m_guid) : null);
            var components = viewPoint.m_components;
            if (components.Count > 0)
            {
                if (version == BC_BcfVersion.bcfVersion_2_1)
                {
                    // Hidden components become the exceptions of a visible default (the selected and
                    // coloured ones are shown anyway); with none hidden, the visible ones are the
                    // exceptions of a hidden default.
                    bool defaultVisible = components.Exists(c => !c.Visible);
                    // Example: A is visible, B is hidden, and C is hidden and selected. The
                    // default is visible, and the hidden B and C differ from it. B passes because
                    // it has no selection and no colour, while C is excluded, so the only
                    // exception is B. C is written only under Selection.
                    var exceptions = components.Where(c => c.Visible != defaultVisible && (c.Visible || !c.Selected && c.Color.Length == 0)).Select(c => Component(c)).ToList();
                    // Visibility is always written. Selection and Coloring appear only when they
                    // have members. Coloring groups components by colour string, in the order each
                    // colour is first seen.
                    root.Add(new XElement("Components",
                        components.Exists(c => c.Selected) ? new XElement("Selection", components.Where(c => c.Selected).Select(c => Component(c))) : null,
                        new XElement("Visibility", new XAttribute("DefaultVisibility", defaultVisible),
                            exceptions.Count > 0 ? new XElement("Exceptions", exceptions) : null),
                        components.Exists(c => c.Color.Length > 0)
                            ? new XElement("Coloring", components.Where(c => c.Color.Length > 0).GroupBy(c => c.Color)
                                .Select(g => new XElement("Color", new XAttribute("Color", g.Key), g.Select(c => Component(c)))))
                            : null));
                }
                else
                {
                    // Before 2.1, each component carries Selected and Visible attributes, and a
                    // Color attribute only when one is set.
                    root.Add(new XElement("Components", components.Select(c => Component(c,
                        new XAttribute("Selected", c.Selected), new XAttribute("Visible", c.Visible),
                        c.Color.Length > 0 ? new XAttribute("Color", c.Color) : null))));
                }
            }
            // At most one camera is written, chosen by m_projectionType. A value of 3 writes a
            // DrawingViewport at the end instead, and other values write no camera.
            if (viewPoint.m_projectionType == 1)
                root.Add(new XElement("OrthogonalCamera", Point("CameraViewPoint", viewPoint.m_orthoViewPoint), Point("CameraDirection", viewPoint.m_orthoDirection),
                    Point("CameraUpVector", viewPoint.m_orthoUp), new XElement("ViewToWorldScale", Num(viewPoint.m_orthoScale))));
            if (viewPoint.m_projectionType == 2)
                root.Add(new XElement("PerspectiveCamera", Point("CameraViewPoint", viewPoint.m_perspViewPoint), Point("CameraDirection", viewPoint.m_perspDirection),
                    Point("CameraUpVector", viewPoint.m_perspUp), new XElement("FieldOfView", Num(viewPoint.m_perspFieldOfView))));
            // A null Lines element adds nothing.
            root.Add(viewPoint.m_lines);
            if (viewPoint.m_clippingPlanes.Count > 0)
                root.Add(new XElement("ClippingPlanes", viewPoint.m_clippingPlanes.Select(p =>
                    new XElement("ClippingPlane", Point("Location", p.GetLocation()), Point("Direction", p.GetDirection())))));
            // DrawingViewport is added last, after Lines and ClippingPlanes.
            if (viewPoint.m_projectionType == 3)
                root.Add(new XElement("DrawingViewport", new XAttribute("Client", viewPoint.m_dvClient), new XAttribute("ViewName", viewPoint.m_dvViewName),
                    new XAttribute("ViewType", viewPoint.m_dvViewType), new XAttribute("ViewStory", viewPoint.m_dvViewStory),
                    new XAttribute("ViewID1", viewPoint.m_dvViewId1), new XAttribute("ViewID2", viewPoint.m_dvViewId2),
                    new XElement("LeftTop", new XElement("X", Num(viewPoint.m_dvLeftTop.GetX())), new XElement("Y", Num(viewPoint.m_dvLeftTop.GetY()))),
                    new XElement("RightBottom", new XElement("X", Num(viewPoint.m_dvRightBottom.GetX())), new XElement("Y", Num(viewPoint.m_dvRightBottom.GetY())))));
            return root;
        }
    }
}
