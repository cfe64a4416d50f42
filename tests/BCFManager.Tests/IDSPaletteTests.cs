/*
 * Tests the IDS palette's model, controller, query and HTML generator without their view. The
 * constructor starts a BCF server on a free local port with two projects, each with the same
 * leader, and loads specification sets into it; Dispose discards the data model and stops the
 * server. ActiveProject makes the project manager, connects it to that server, selects the first
 * project and binds the model to a callback. The callback records the name of each property
 * change, so tests can assert on the order of notices. Facet, Specification and Set build IDS data
 * in memory for the tests that work without the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BCF_DOTNET;
using BCF_Manager;
using BCFMCore;
using PRIVIVEX.Controllers.Mapping;
using Xunit;

namespace BCFManager.Tests
{
    // The IDS palette without its WPF view: the model and controller fed from the active project,
    // whose sets come from the BCF server stand-in, the filter of the palette (IFC classes of the
    // model selection, search text) and the page of a set.
    [Collection("Globals")]
    public class IDSPaletteTests : IDisposable
    {
        private readonly BcfServer.Server server;
        private readonly string space;

        public IDSPaletteTests()
        {
            // A free port is taken for each instance, so the server never competes for a fixed
            // port.
            int port = OnlineTests.FreePort();
            space = "127.0.0.1:" + port;
            server = new BcfServer.Server(port, "1.0");
            foreach (string title in new[] { "Tower", "Annex" })
                server.AddMember(server.AddProject(title), "lead@example.com", "Lea Lead", "project_leader");
            server.AddIDSSpecificationSets(OnlineTests.IDSSets);
            server.Start();
        }

        public void Dispose()
        {
            Globals.mDataModel.Discard();
            server.Stop();
        }

        private static LocalizationMap Templates()
        {
            var map = new LocalizationMap();
            // Only the TEMPLATE_IDS_ lines of en.txt in the output folder are used. Each is split
            // at its first '=' into key and text, so the text itself may contain '='.
            foreach (var line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "en.txt")))
                if (line.StartsWith("TEMPLATE_IDS_")) map.Add(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
            return map;
        }

        private static BC_IDSFacet Facet(BC_IDSFacetType type, string name, string qualifier = "", params string[] values)
        {
            var facet = new BC_IDSFacet { m_type = type, m_name = name, m_qualifier = qualifier };
            // Values are appended to the facet's list. The qualifier defaults to empty.
            facet.m_values.AddRange(values);
            return facet;
        }

        private static BC_IDSSpecification Specification(string name, params BC_IDSFacet[] applicability)
        {
            var specification = new BC_IDSSpecification { m_name = name };
            specification.m_applicability.AddRange(applicability);
            return specification;
        }

        private static BC_IDSSpecificationSet Set(long id, string title, params BC_IDSSpecification[] specifications)
        {
            var set = new BC_IDSSpecificationSet { m_id = id, m_title = title };
            set.m_specifications.AddRange(specifications);
            return set;
        }

        // The active project of the data model, connected to the server's project with two
        // specification sets, and a palette model whose notices are recorded as the view model
        // receives them.
        private BC_Project ActiveProject(IDSPaletteModel model, List<string> notices)
        {
            Globals.mDataModel = BC_ProjectManager.GetInstance("", "1.0", "test");
            Globals.mDataModel.SetActiveUser("lead@example.com", "");
            Globals.mDataModel.Connect(space, "", false);
            Globals.mDataModel.SelectProjectByIndex(0);
            // Bound after the project is selected, so only the notices caused by the controller's
            // calls are recorded.
            model.Bind(new DNETPropertyChangedCallback(args => notices.Add(args.PropertyChanged)));
            return Globals.mDataModel.GetActiveProject();
        }

        [Fact]
        public void ConnectingLoadsTheSetsAndSelectingOneMakesItsPage()
        {
            var model = new IDSPaletteModel(Templates());
            var controller = new IDSPaletteController(model, "Connect to a project");
            var notices = new List<string>();
            ActiveProject(model, notices);

            // Connecting loads the project's sets. Entry 1 is then read into a fresh object, and
            // its id is selected.
            controller.ConnectedToProject(true);
            var entry = new IDSSpecificationSet();
            model.GetSpecificationSetAt(1, entry);
            model.SetSelectedIDSSpecificationSetId(entry.Id);
            controller.IDSSpecificationSetSelected();

            // Exactly three notices in this order: connection, selection, then page.
            Assert.Equal(new[] { "IsConnected", "SelectedIDSSpecificationSetId", "GeneratedHTML" }, notices);
            Assert.Equal(2u, model.GetSpecificationSetCount());
            Assert.Equal("Structure", entry.ToString());
            Assert.Contains("<h3>Beams</h3>", model.GeneratedHTML());
            Assert.Contains("class=\"ids-spec ids-spec-1-0\"", model.GeneratedHTML());

            // Disconnected, or connected to a project without sets: its page at once.
            controller.ConnectedToProject(false);

            // Without a connection the set list is empty, and the page shows the text given to the
            // controller's constructor.
            Assert.Equal(0u, model.GetSpecificationSetCount());
            Assert.Contains("<p>Connect to a project</p>", model.GeneratedHTML());

            // Project 1 is the one without sets here, so its page has an empty body.
            Globals.mDataModel.SelectProjectByIndex(1);
            controller.ConnectedToProject(true);

            Assert.EndsWith("<body></body></html>", model.GeneratedHTML());
        }

        [Fact]
        public void SynchronizeKeepsTheSelectionUnlessTheSetsChanged()
        {
            var model = new IDSPaletteModel(Templates());
            var controller = new IDSPaletteController(model, "");
            var notices = new List<string>();
            var project = ActiveProject(model, notices);
            controller.ConnectedToProject(true);
            // Selects set id 7, then clears the notices, so only what Synchronize sends is
            // checked.
            model.SetSelectedIDSSpecificationSetId(7);
            notices.Clear();

            project.Refresh();
            controller.Synchronize();

            // With the same sets after the refresh, only the page is sent again and the selection
            // stays.
            Assert.Equal(new[] { "GeneratedHTML" }, notices);
            Assert.Contains("<h3>Walls</h3>", model.GeneratedHTML());

            // A third set added on the server makes Synchronize end with an IsConnected notice and
            // report three sets.
            server.AddIDSSpecificationSets("{ Tower: [ { id: 11, title: 'MEP' } ] }");
            project.Refresh();
            controller.Synchronize();

            Assert.Equal("IsConnected", notices.Last());
            Assert.Equal(3u, model.GetSpecificationSetCount());
        }

        // The model selection gives IFC classes as the host names them; a specification with no
        // entity applies to every element and stays shown.
        [Fact]
        public void FilterHidesSpecificationsOfOtherClassesAndWithoutTheText()
        {
            var model = new IDSPaletteModel(Templates());
            model.m_specificationSets.Add(Set(1, "Set",
                Specification("Walls", Facet(BC_IDSFacetType.facetEntity, "IFCWALL")),
                Specification("Doors", Facet(BC_IDSFacetType.facetEntity, "IFCDOOR")),
                Specification("Fire rating", Facet(BC_IDSFacetType.facetProperty, "FireRating", "Pset_Common"))));
            // The query works on the model directly, with no connected project.
            var query = new IDSPaletteController(model, "").GetQuerySystem();
            var parameter = new IDSQueryParameter { SetIdx = 0 };
            // The class is given in mixed case as IfcWall while the facet says IFCWALL, yet the
            // Walls specification stays shown.
            parameter.IfcClassNames.Add("IfcWall");

            var hidden = query.NotMatches(model, parameter);

            Assert.Equal(3u, query.GetSpecificationCountOf(model, 0));
            // Hidden items print as ids_set_specification. Only Doors, specification 1 of set 0,
            // is hidden; Fire rating has no entity facet, so it stays.
            Assert.Equal("ids_0_1", hidden.Single().ToString());

            // With the search text added, Walls and Doors (indexes 0 and 1) are hidden, leaving
            // the specification whose name contains Fire.
            parameter.SearchText = "fire";

            Assert.Equal(new[] { 0, 1 }, query.NotMatches(model, parameter).Select(i => i.SpecificationIdx));
        }

        [Fact]
        public void PageDescribesTheSpecificationFromTheTemplates()
        {
            var specification = Specification("Walls <external>",
                Facet(BC_IDSFacetType.facetEntity, "IFCWALL", "SOLIDWALL"),
                Facet(BC_IDSFacetType.facetPartOf, "IFCBUILDING", "IFCRELVOIDSELEMENT"));
            specification.m_requirements.Add(Facet(BC_IDSFacetType.facetProperty, "IsExternal", "Pset_WallCommon", "TRUE"));
            specification.m_requirements.Add(Facet(BC_IDSFacetType.facetMaterial, "", "", "concrete", "brick"));
            var generator = new IDSToHTMLGenerator(Templates());

            // The first argument, 2, is the set index, which appears in the element's id and class
            // as ids_2_0 and ids-spec-2-0.
            string html = generator.Generate(2, Set(1, "Set", specification));

            Assert.Contains("<div id=\"ids_2_0\" class=\"ids-spec ids-spec-2-0\">", html);
            // The specification name is HTML-escaped in the heading.
            Assert.Contains("<h3>Walls &lt;external&gt;</h3>", html);
            Assert.Contains("All elements of entity IFCWALL of predefined type SOLIDWALL</p>", html);
            Assert.Contains("must have a property set Pset_WallCommon with a property IsExternal with value TRUE and a material one of concrete, brick</p>", html);
            // Of the four facets, only the part-of one is missing from the sentences above, and
            // the page notes an unsupported facet.
            Assert.Contains("<p>This specification contains an unsupported facet.</p>", html);
            // The page carries two empty style elements with fixed ids, one for the filter and one
            // for the selection.
            Assert.Contains("<style id=\"ids-filter-styles\"></style><style id=\"ids-selection-styles\"></style>", html);
        }
    }
}
