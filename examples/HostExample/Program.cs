/*
 * Builds an in-memory document in meters with one model, one layer and three walls, makes it the
 * active document and selects the first two walls. It then creates the plug-in's pane and runs it
 * inside a WinForms window until the window is closed. The document and the selection are in place
 * before the pane is created, and the pane is destroyed only after the message loop returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Navisworks.Api;
using NORSATIA.LANTAVIA.Navisworks.Core;
using NORSATIA.LANTAVIA.Navisworks.InfiniClassifier;

namespace HostExample
{
    /// <summary>
    /// Does what the host does: opens a document with a few walls, selects two of them, loads the
    /// plug-in and shows its pane.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var document = new Document(Units.Meters);
            var model = new ModelItem("office.nwd", "File") { HasModel = true };
            var level = model.AddChild(new ModelItem("Level 1", "Layer") { IsLayer = true });
            var walls = new List<ModelItem>();
            for (int i = 0; i < 3; i++)
            {
                // Wall i spans x from i*5 to i*5+4, 0.3 deep in y and 3 high in z; for i = 1 that
                // is (5, 0, 0) to (9, 0.3, 3), leaving a 1 m gap between walls.
                var box = new BoundingBox3D(new Point3D(i * 5, 0, 0), new Point3D(i * 5 + 4, 0.3, 3));
                var wall = level.AddChild(new ModelItem("Wall " + (i + 1), "Wall", box));
                new NavisworksPropertyAPI().SetPropertiesByValueObject(wall, new List<PropertyDto>
                {
                    new PropertyDto("Element", "Material", i == 2 ? "Timber" : "Concrete"),
                    new PropertyDto("Element", "Thickness", 0.3),
                });
                walls.Add(wall);
            }
            document.Models.Add(model);
            Autodesk.Navisworks.Api.Application.ActiveDocument = document;
            // GetRange(0, 2) picks Wall 1 and Wall 2, both Concrete, leaving the Timber wall
            // unselected.
            document.CurrentSelection.CopyFrom(walls.GetRange(0, 2));

            var plugin = new InfiniClassifierPlugin { Visible = true };
            var pane = plugin.CreateControlPane();
            pane.Dock = DockStyle.Fill;
            using (var window = new Form { Text = "LANTAVIA", Width = 420, Height = 860 })
            {
                window.Controls.Add(pane);
                System.Windows.Forms.Application.Run(window);
            }
            plugin.DestroyControlPane(pane);
        }
    }
}
