/*
 * Builds one fixed model tree in a document measured in meters, adds its root file to the
 * document's models, makes that document active and selects the layer, so each test starts from
 * the same active document and selection. Tests then change the selection through Select and read
 * results through the two static helpers.
 */
using System.Linq;
using Autodesk.Navisworks.Api;

namespace LANTAVIA.Tests.Navisworks
{
    /// <summary>
    /// A model in the host stand-in: a file with a layer of walls, a hidden wall, a group with a
    /// door and an item without geometry; the layer is selected and the document made active.
    /// </summary>
    public class SampleDocument
    {
        public Document Document { get; } = new Document(Units.Meters);
        public ModelItem File { get; }
        public ModelItem Layer { get; }
        public ModelItem WallA { get; }
        public ModelItem WallAPart { get; }
        public ModelItem WallB { get; }
        public ModelItem HiddenWall { get; }
        public ModelItem Group { get; }
        public ModelItem Door { get; }
        public ModelItem Empty { get; }

        /// <summary>
        /// Each box starts at the given corner and spans 2 by 4 by 6. For example, Box(10, 0, 0)
        /// runs from 10 to 12 in x, 0 to 4 in y and 0 to 6 in z, so the walls and the door at x 0,
        /// 10, 20 and 30 are kept apart.
        /// </summary>
        private static BoundingBox3D Box(double x, double y, double z) => new BoundingBox3D(new Point3D(x, y, z), new Point3D(x + 2, y + 4, z + 6));

        public SampleDocument()
        {
            File = new ModelItem("model.nwd", "File") { HasModel = true };
            Layer = File.AddChild(new ModelItem("Level 1", "Layer") { IsLayer = true });
            WallA = Layer.AddChild(new ModelItem("Wall A", "Wall", Box(0, 0, 0)));
            // The part's box runs from 1 to 3 in x, so it partly overlaps its parent Wall A, which
            // runs from 0 to 2.
            WallAPart = WallA.AddChild(new ModelItem("Wall A part", "Solid", Box(1, 0, 0)));
            WallB = Layer.AddChild(new ModelItem("Wall B", "Wall", Box(10, 0, 0)));
            HiddenWall = Layer.AddChild(new ModelItem("Hidden wall", "Wall", Box(20, 0, 0)) { IsHidden = true });
            Group = Layer.AddChild(new ModelItem("Group", "Group") { IsCollection = true });
            Door = Group.AddChild(new ModelItem("Door", "Door", Box(30, 0, 0)));
            Empty = Layer.AddChild(new ModelItem("Empty", "Item"));
            Document.Models.Add(File);
            Application.ActiveDocument = Document;
            Select(Layer);
        }

        /// <summary>
        /// Hands the given items to the current selection's CopyFrom.
        /// </summary>
        public void Select(params ModelItem[] items) => Document.CurrentSelection.CopyFrom(items);

        /// <summary>
        /// Returns null when either the tab or the property is not found, because of the
        /// null-conditional chain; otherwise it returns the value's display string.
        /// </summary>
        public static string Value(ModelItem item, string tab, string property) =>
            item.PropertyCategories.FindCategoryByDisplayName(tab)?.Properties.FindPropertyByDisplayName(property)?.Value.ToDisplayString();

        /// <summary>
        /// Counts categories whose display name equals the tab exactly, so tests can see a tab that
        /// is missing (0) or duplicated (more than 1).
        /// </summary>
        public static int TabCount(ModelItem item, string tab) => item.PropertyCategories.Count(x => x.DisplayName == tab);
    }
}
