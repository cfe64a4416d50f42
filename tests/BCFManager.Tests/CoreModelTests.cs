/*
 * Tests the BCF core model against file projects, using temporary folders and zip archives built
 * by hand. BuildFile writes a BCF archive in the 2.1 or 2.0 layout with one topic, a comment and
 * its viewpoint. The round-trip theory loads that archive, adds an issue, saves, inspects the
 * written XML through Xml and loads the result into a fresh project. Other tests build issues in
 * memory to check each kind of issue filter, the operations a file project allows, and how a
 * non-zip file and a cut-off markup are reported. Every test gets its own folder, created in the
 * constructor and deleted in Dispose.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BCF_DOTNET;
using Xunit;

namespace BCFManager.Tests
{
    // The core model on file projects: BCF files read, changed, written and read again, the
    // issue filter, the rights of a file project and the error paths.
    [Collection("Globals")]
    public class CoreModelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own random
        /// folder under the temp path. Dispose removes that folder again, together with every
        /// archive the test created.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly BC_ProjectManager manager = BC_ProjectManager.GetInstance("", "1.0", "test");

        public CoreModelTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// The active user is set before the project is created, so the created-by filter can find
        /// that address on every issue made here. The index is handed out as well because
        /// IssueFilterController takes the project by index.
        /// </summary>
        private BC_Project NewProject(out int index)
        {
            manager.SetActiveUser("me@example.com", "Me");
            index = (int)manager.CreateFileProject();
            return manager.GetProjectByIndex((uint)index);
        }

        /// <summary>
        /// The writer is disposed before the next entry is created, since a zip archive in create
        /// mode allows only one open entry. UTF8Encoding(false) leaves out the byte order mark, so
        /// each entry starts with its XML.
        /// </summary>
        private static void Entry(ZipArchive zip, string name, string text)
        {
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) writer.Write(text);
        }

        // A file as another BCF tool writes it: one topic, a comment on its viewpoint, components
        // (Door 1 selected, Wall 1 hidden, as the example's model has them) in the layout of the
        // version (2.1: selection/visibility/colouring lists; 2.0: attributes).
        internal static string BuildFile(string dir, bool v21)
        {
            // The 2.1 archive is named .bcf and the 2.0 archive .bcfzip, so loading covers both
            // extensions.
            string path = Path.Combine(dir, v21 ? "in.bcf" : "in.bcfzip");
            // One viewpoint Guid ties three places together: the comment's Viewpoint reference,
            // the topic's Viewpoints entry and the VisualizationInfo. That is how the loaded
            // comment finds its viewpoint.
            const string vp = "3ad5e1c4-0000-4000-8000-0000000000aa";
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Entry(zip, "bcf.version", "<Version VersionId=\"" + (v21 ? "2.1" : "2.0") + "\"><DetailedVersion>x</DetailedVersion></Version>");
                Entry(zip, "project.bcfp", "<ProjectExtension><Project ProjectId=\"p1\"><Name>Tower</Name></Project></ProjectExtension>");
                // Only the 2.1 archive declares Clash and Design in an extension schema. After the
                // round trip the Design milestone is expected back for 2.1 and an empty label for
                // 2.0, which writes no Stage element.
                if (v21)
                    Entry(zip, "extensions.xsd", "<schema xmlns=\"http://www.w3.org/2001/XMLSchema\"><redefine schemaLocation=\"markup.xsd\">" +
                        "<simpleType name=\"TopicType\"><restriction base=\"TopicType\"><enumeration value=\"Clash\"/></restriction></simpleType>" +
                        "<simpleType name=\"Stage\"><restriction base=\"Stage\"><enumeration value=\"Design\"/></restriction></simpleType></redefine></schema>");
                // The topic's entries sit in a folder named by the topic Guid. DueDate and Stage
                // are written only for 2.1, while Index 7, Priority High and the description are
                // checked again after the save.
                Entry(zip, topic + "/markup.bcf", "<Markup><Topic Guid=\"" + topic + "\" TopicType=\"Clash\" TopicStatus=\"Resolved\"><Title>Duct hits beam</Title>" +
                    "<Priority>High</Priority><Index>7</Index><Labels>MEP</Labels><CreationDate>2020-03-04T05:06:07Z</CreationDate><CreationAuthor>a@example.com</CreationAuthor>" +
                    (v21 ? "<DueDate>2020-04-01T00:00:00Z</DueDate>" : "") + "<AssignedTo>b@example.com</AssignedTo>" + (v21 ? "<Stage>Design</Stage>" : "") +
                    "<Description>Level 2</Description></Topic><Comment Guid=\"c1\"><Date>2020-03-05T00:00:00Z</Date><Author>b@example.com</Author><Comment>Moved</Comment>" +
                    "<Viewpoint Guid=\"" + vp + "\"/></Comment><Viewpoints Guid=\"" + vp + "\"><Viewpoint>viewpoint.bcfv</Viewpoint><Snapshot>snapshot.png</Snapshot></Viewpoints></Markup>");
                // Both layouts describe the same two components, which the load counts as two in
                // the source.
                Entry(zip, topic + "/viewpoint.bcfv", "<VisualizationInfo Guid=\"" + vp + "\"><Components>" + (v21
                    ? "<Selection><Component IfcGuid=\"0u4wgLe6n0ABVaiXyikbkA\"/></Selection><Visibility DefaultVisibility=\"true\"><Exceptions><Component IfcGuid=\"2O2Fr$t4X7Zf8NOew3FLOH\"/></Exceptions></Visibility>"
                    : "<Component IfcGuid=\"0u4wgLe6n0ABVaiXyikbkA\" Selected=\"true\"/><Component IfcGuid=\"2O2Fr$t4X7Zf8NOew3FLOH\" Visible=\"false\"/>") +
                    "</Components><PerspectiveCamera><CameraViewPoint><X>1</X><Y>2</Y><Z>3</Z></CameraViewPoint><CameraDirection><X>0</X><Y>1</Y><Z>0</Z></CameraDirection>" +
                    "<CameraUpVector><X>0</X><Y>0</Y><Z>1</Z></CameraUpVector><FieldOfView>60</FieldOfView></PerspectiveCamera></VisualizationInfo>");
                // The snapshot is the seven ASCII bytes of PNGDATA, not a real image, and the
                // reload expects exactly those bytes back.
                Entry(zip, topic + "/snapshot.png", "PNGDATA");
            }
            return path;
        }

        /// <summary>
        /// Serves as both the folder name of the topic's entries and its Guid attribute. A const
        /// may be declared after the methods that use it.
        /// </summary>
        private const string topic = "3ad5e1c4-0000-4000-8000-000000000001";

        /// <summary>
        /// Gives null when the archive has no such entry, which lets the BCF 1.0 case assert that
        /// bcf.version is not written.
        /// </summary>
        private static XElement Xml(string path, string entry)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path)) return zip.GetEntry(entry) == null ? null : XElement.Load(zip.GetEntry(entry).Open());
        }

        /// <summary>
        /// Runs once with the 2.1 layout and once with 2.0, both for the archive read and for the
        /// version the project is saved in.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BcfFile_LoadChangeSaveLoad_KeepsIssuesCommentsViewpoints(bool v21)
        {
            BC_Project project = NewProject(out _);
            project.Load(BuildFile(dir, v21));
            Assert.Equal("Tower", project.GetTitle());
            BC_Issue read = project.GetIssueByIndex(0);
            Assert.False(read.HasActiveError());
            // Status is compared as the enum's uint value. Issue type, priority, projection and
            // milestone come back as indexes into the project's label lists and are turned into
            // text for the checks.
            Assert.Equal((uint)BC_IssueStatus.IssueStatusResolved, read.GetStatus());
            Assert.Equal("Clash", project.GetIssueTypeLabelByIndex(read.GetIssueType()));
            // The owner read here is the AssignedTo address, not the CreationAuthor.
            Assert.Equal("b@example.com", read.GetOwner().GetEmail());
            BC_ViewPoint readView = read.GetCommentByIndex(0).GetViewPoint();
            Assert.Equal("Perspective", project.GetProjectionTypeLabelByIndex(readView.GetProjectionType()));
            Assert.Equal(2u, readView.GetNumberOfComponentsInSource());

            // An issue with a comment and a viewpoint: orthogonal camera, three components, a clipping plane.
            BC_Issue added = project.CreateIssue();
            added.SetTitle("Missing door");
            BC_Comment comment = added.CreateComment();
            comment.SetText("See view");
            // Components are added between this call and FinalizeComponentAddition. The two flags
            // of CreateComponent are read back below as selected and visible, and A3 also carries
            // a colour string.
            BC_ViewPoint view = comment.CreateViewPointWithSortedComponents();
            view.SetProjectionType(project.GetProjectionTypeIndex("Orthogonal"));
            view.SetOrthogonalCameraViewPoint(new BC_3DPoint(10, 20, 30.5));
            view.SetOrthogonalCameraDirection(new BC_3DPoint(0, 0, -1));
            view.SetOrthogonalCameraUpVector(new BC_3DPoint(0, 1, 0));
            view.SetOrthogonalCameraViewToWorldScale(12.5);
            view.CreateComponent("A1", "", true, true);
            view.CreateComponent("A2", "", false, false);
            view.CreateComponent("A3", "FF00FF00", false, true);
            view.FinalizeComponentAddition();
            // Direction comes first and location second: the reload finds Z 1 in the direction and
            // Y 2 in the location.
            view.CreateClippingPlane(new BC_3DPoint(0, 0, 1), new BC_3DPoint(1, 2, 3));
            // The image is passed together with its length, 3.
            view.GetSnapShot().SetImage(new byte[] { 1, 2, 3 }, 3);
            Assert.True(project.HasChanges());

            string saved = Path.Combine(dir, "out");
            // The archive is saved to a path with no extension, in the version of the theory case.
            // HasChanges is true just before this call and false after it.
            project.Save(saved, v21 ? BC_BcfVersion.bcfVersion_2_1 : BC_BcfVersion.bcfVersion_2_0);
            Assert.False(project.HasChanges());
            if (!v21)
            {
                // The BCF 2.0 layout: the extension schema named, a Header with a File, comments with
                // their Status and Topic in the schema's order, viewpoints without a Guid.
                Assert.Equal("extensions.xsd", (string)Xml(saved, "project.bcfp").Element("ExtensionSchema"));
                XElement markup = Xml(saved, topic + "/markup.bcf");
                Assert.NotNull(markup.Element("Header").Element("File"));
                Assert.Equal(new[] { "Status", "Date", "Author", "Comment", "Topic", "Viewpoint" }, markup.Element("Comment").Elements().Select(e => e.Name.LocalName));
                Assert.Null(Xml(saved, topic + "/viewpoint.bcfv").Attribute("Guid"));

                // BCF 1.0 has no Viewpoints list: the topic's one viewpoint.bcfv is its comments' viewpoint.
                string old = Path.Combine(dir, "old");
                project.Save(old, BC_BcfVersion.bcfVersion_1_0);
                Assert.Null(Xml(old, "bcf.version"));
                Assert.Empty(Xml(old, topic + "/markup.bcf").Elements("Viewpoints"));
                BC_Project oldProject = NewProject(out _);
                oldProject.Load(old);
                // The order of issues after a load is not relied on, so the added issue is picked
                // by its title, here and in the swap below.
                BC_Issue oldIssue = oldProject.GetIssueByIndex(0).GetTitle() == "Missing door" ? oldProject.GetIssueByIndex(0) : oldProject.GetIssueByIndex(1);
                // The comment's viewpoint still holds the three components of the added issue,
                // found through the topic's single viewpoint.bcfv.
                Assert.Equal(3u, oldIssue.GetCommentByIndex(0).GetViewPoint().GetNumberOfComponentsInSource());
            }

            BC_Project again = NewProject(out _);
            again.Load(saved);
            // Two issues: the one read from BuildFile's archive and the one added in code.
            Assert.Equal(2u, again.GetNumberOfIssues());
            BC_Issue first = again.GetIssueByIndex(0), second = again.GetIssueByIndex(1);
            if (first.GetTitle() != "Duct hits beam") { var t = first; first = second; second = t; }
            // Index, description, status and priority survive the round trip in both versions.
            Assert.Equal(7, first.GetIndex());
            Assert.Equal("Level 2", first.GetDescription());
            Assert.Equal((uint)BC_IssueStatus.IssueStatusResolved, first.GetStatus());
            Assert.Equal("High", again.GetIssuePriorityLabelByIndex(first.GetPriority()));
            Assert.Equal("Moved", first.GetCommentByIndex(0).GetText());
            Assert.Equal(new byte[] { 0x50, 0x4E, 0x47, 0x44, 0x41, 0x54, 0x41 }, Image(first.GetDefaultViewPoint().GetSnapShot()));
            Assert.Equal(v21 ? "Design" : "", again.GetMilestoneLabelByIndex(first.GetMilestone()));

            Assert.Equal("Missing door", second.GetTitle());
            BC_Comment readComment = second.GetCommentByIndex(0);
            Assert.Equal("See view", readComment.GetText());
            // The added comment carries a creator after the reload, though none was set on it
            // explicitly.
            Assert.NotNull(readComment.GetCreator());
            BC_ViewPoint v = readComment.GetViewPoint();
            Assert.Equal("Orthogonal", again.GetProjectionTypeLabelByIndex(v.GetProjectionType()));
            // 30.5 checks that a fractional coordinate is kept, and 12.5 checks the view-to-world
            // scale.
            Assert.Equal(30.5, v.GetOrthogonalCameraViewPoint().GetZ());
            Assert.Equal(12.5, v.GetOrthogonalCameraViewToWorldScale());
            Assert.Equal(3u, v.GetNumberOfComponentsInSource());
            // c is taken once and read after each move of the iterator, so it shows whichever
            // component the iterator stands on.
            BC_Component c = v.GetComponent();
            Assert.True(v.MoveComponentIteratorToIfcGuid("A1"));
            // 2.1 keeps the selection and colouring apart from the visibility: a visible default
            // lists only the hidden components, and the selected and coloured ones are not hidden.
            Assert.True(c.IsSelected());
            Assert.Equal(!v21, c.IsVisible());
            Assert.True(v.MoveComponentIteratorToIfcGuid("A2"));
            // A2 was added neither selected nor visible and reads that way in both versions.
            Assert.False(c.IsSelected() || c.IsVisible());
            Assert.True(v.MoveComponentIteratorToIfcGuid("A3"));
            Assert.Equal("FF00FF00", c.GetColor());
            Assert.Equal(!v21, c.IsVisible());
            Assert.Equal(1u, v.GetNumberOfClippingPlanes());
            Assert.Equal(2, v.GetClippingPlaneByIndex(0).GetLocation().GetY());
            Assert.Equal(1, v.GetClippingPlaneByIndex(0).GetDirection().GetZ());
            // These are the three bytes set on the added viewpoint's snapshot.
            Assert.Equal(new byte[] { 1, 2, 3 }, Image(v.GetSnapShot()));
        }

        /// <summary>
        /// Sizes the buffer by GetImageSize and lets GetImage fill it.
        /// </summary>
        private static byte[] Image(BC_SnapShot snapShot)
        {
            var image = new byte[snapShot.GetImageSize()];
            snapShot.GetImage(image, (uint)image.Length);
            return image;
        }

        [Fact]
        public void FilterIssues_AppliesEachFilterKind()
        {
            // a, b and c get indexes 0, 1 and 2, and each run gives its matches as those indexes
            // joined with commas. a keeps every default; b is closed, has type 2 and a comment; c
            // is resolved and has priority 3, a deadline and the Facade label.
            BC_Project project = NewProject(out int index);
            BC_Issue a = project.CreateIssue(), b = project.CreateIssue(), c = project.CreateIssue();
            a.SetTitle("Wall crack");
            b.SetTitle("Door");
            b.SetStatus((uint)BC_IssueStatus.IssueStatusClosed);
            b.SetIssueType(2);
            b.CreateComment().SetText("crack in the frame");
            c.SetTitle("Window");
            c.SetStatus((uint)BC_IssueStatus.IssueStatusResolved);
            // Priority, deadline and labels are set through the fields directly.
            c.m_priority = 3;
            c.m_deadline = new DateTime(2030, 1, 10, 0, 0, 0, DateTimeKind.Utc);
            c.m_labels.Add(BC_Project.IndexOf(project.m_labels, "Facade"));

            // Each run starts from a fresh IssueFilterValues, so a case sets only what it tests.
            Func<Action<IssueFilterValues>, string> run = set =>
            {
                var filter = new IssueFilterValues();
                set(filter);
                var result = new IssueIndexVector();
                IssueFilterController.FilterIssues(index, filter, result);
                return string.Join(",", result);
            };
            // With no filter set, all three issues are kept.
            Assert.Equal("0,1,2", run(f => { }));
            // Showing active and resolved issues: a counts as active with its unchanged status, c
            // as resolved, and b, being closed, is left out.
            Assert.Equal("0,2", run(f => { f.SetShowActive(true); f.SetShowResolved(true); }));
            Assert.Equal("1", run(f => f.SetTypeIndex(2)));
            Assert.Equal("2", run(f => f.SetLabelIndex(0)));
            // With priority index 2, c with 3 passes >=, while a and b, with their unchanged
            // priority, pass only <=.
            Assert.Equal("2", run(f => { f.SetPriorityIndex(2); f.SetPriorityOperator(OperatorType.GreaterThanOrEquals); }));
            Assert.Equal("0,1", run(f => { f.SetPriorityIndex(2); f.SetPriorityOperator(OperatorType.LessThanOrEquals); }));
            // This is the count of days from the Unix epoch to 1 January 2030. c's deadline on the
            // 10th is later, so >= keeps only c, and the two issues without a deadline drop out.
            uint day = (uint)(new DateTime(2030, 1, 1) - new DateTime(1970, 1, 1)).TotalDays;
            Assert.Equal("2", run(f => { f.SetDeadline(day); f.SetDeadlineOperator(OperatorType.GreaterThanOrEquals); }));
            // NewProject's active user created all three issues, nobody is assigned to any, and
            // none is in the red favourites set.
            Assert.Equal("0,1,2", run(f => f.SetCreatedByEmail("me@example.com")));
            Assert.Equal("", run(f => f.SetAssignedToEmail("me@example.com")));
            Assert.Equal("", run(f => f.SetFavoriteSet((uint)BC_FavoriteSet.FavoritesSetRed)));
            // The search ignores case: CRACK finds a's title. With comments searched as well, b's
            // comment text adds b.
            Assert.Equal("0", run(f => f.SetSearchText("CRACK")));
            Assert.Equal("0,1", run(f => { f.SetSearchText("crack"); f.SetSearchComments(true); }));
        }

        [Fact]
        public void FileProject_AllowsIssueCommentAndViewpointWork_NotServerFeatures()
        {
            BC_Project project = NewProject(out _);
            BC_Issue issue = project.CreateIssue();
            // Issue, comment and status work is allowed on a file project; visibility, approval
            // and favourites sets are not.
            Assert.True(project.IsOperationAllowed(BC_Operation.operationProjectCreateIssue));
            Assert.True(issue.IsOperationAllowed(BC_Operation.operationIssueCreateComment));
            Assert.True(issue.IsOperationAllowed(BC_Operation.operationIssueChangeStatus, (uint)BC_IssueStatus.IssueStatusClosed));
            Assert.True(issue.CreateComment().IsOperationAllowed(BC_Operation.operationCommentActionEdit));
            Assert.False(issue.IsOperationAllowed(BC_Operation.operationIssueChangeVisibility));
            Assert.False(issue.IsOperationAllowed(BC_Operation.operationIssueActionApprove));
            Assert.False(project.GetUserByIndex(0).IsOperationAllowed(BC_Operation.operationIssueCreateFavoritesSet));
        }

        [Fact]
        public void Load_BrokenFileOrTopic_ReportsLoadError()
        {
            string notZip = Path.Combine(dir, "broken.bcf");
            File.WriteAllText(notZip, "not a zip");
            // Bytes that are not a zip make Load throw, and only the prefix of the message is
            // checked.
            var ex = Assert.ThrowsAny<Exception>(() => NewProject(out _).Load(notZip));
            Assert.StartsWith("BC_Exception: 3 ", ex.Message);

            string badTopic = Path.Combine(dir, "topic.bcf");
            // The archive's only markup is cut off inside the Topic tag. Load does not throw for
            // it; the issue still exists and carries a load-failed error.
            using (var zip = ZipFile.Open(badTopic, ZipArchiveMode.Create)) Entry(zip, "t1/markup.bcf", "<Markup><Topic");
            BC_Project project = NewProject(out _);
            project.Load(badTopic);
            Assert.Equal(BC_MessageCode.messageCodeLoadFailed, project.GetIssueByIndex(0).GetActiveError().GetCode());
        }
    }
}
