// Stand-in for HelixToolkit.Wpf, which the package registry here does not serve. It holds only the
// members that the configurator calls: a viewport that hosts a plain WPF Viewport3D, a Wavefront
// .obj importer and the attached Name property.
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// A control that shows 3D visuals through the Viewport3D it hosts.
    /// </summary>
    public class HelixViewport3D : ContentControl
    {
        private readonly Viewport3D viewport = new Viewport3D();

        public HelixViewport3D()
        {
            this.Content = this.viewport;
            this.Loaded += (sender, e) =>
            {
                if (this.ZoomExtentsWhenLoaded)
                {
                    this.ZoomExtents(0);
                }
            };
        }

        public Visual3DCollection Children
        {
            get { return this.viewport.Children; }
        }

        public Camera Camera
        {
            get { return this.viewport.Camera; }
            set { this.viewport.Camera = value; }
        }

        public bool ShowCoordinateSystem { get; set; }

        public bool ZoomExtentsWhenLoaded { get; set; }

        public bool ShowViewCube { get; set; }

        public MouseGesture RotateGesture { get; set; }

        /// <summary>
        /// Moves a perspective camera back along its look direction until the bounds of every
        /// visual fit its field of view. The stand-in does not animate, so the time is not used.
        /// </summary>
        public void ZoomExtents(double animationTime)
        {
            PerspectiveCamera camera = this.Camera as PerspectiveCamera;
            Rect3D bounds = Rect3D.Empty;
            foreach (Visual3D visual in this.Children)
            {
                ModelVisual3D model = visual as ModelVisual3D;
                if (model != null && model.Content != null && !model.Content.Bounds.IsEmpty)
                {
                    bounds.Union(model.Transform.TransformBounds(model.Content.Bounds));
                }
            }

            if (camera == null || bounds.IsEmpty)
            {
                return;
            }

            Point3D center = new Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
            double radius = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length / 2;
            double distance = radius / Math.Sin(camera.FieldOfView * Math.PI / 360);
            Vector3D direction = camera.LookDirection;
            direction.Normalize();
            camera.Position = center - direction * distance;
            camera.LookDirection = direction * distance;
        }
    }

    /// <summary>
    /// Reads the vertices ("v") and faces ("f") of a Wavefront .obj file into one mesh.
    /// </summary>
    public class ModelImporter
    {
        public Model3DGroup Load(string path)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            Point3DCollection vertices = new Point3DCollection();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 4 && parts[0] == "v")
                {
                    vertices.Add(new Point3D(Parse(parts[1]), Parse(parts[2]), Parse(parts[3])));
                }
                else if (parts.Length >= 4 && parts[0] == "f")
                {
                    // A face is a fan of triangles around its first corner. A corner reads
                    // "v", "v/vt" or "v/vt/vn", with 1-based or negative (from the end) indices.
                    int first = mesh.Positions.Count;
                    for (int i = 1; i < parts.Length; i++)
                    {
                        int index = int.Parse(parts[i].Split('/')[0], CultureInfo.InvariantCulture);
                        mesh.Positions.Add(vertices[index > 0 ? index - 1 : vertices.Count + index]);
                    }

                    for (int i = first + 1; i < mesh.Positions.Count - 1; i++)
                    {
                        mesh.TriangleIndices.Add(first);
                        mesh.TriangleIndices.Add(i);
                        mesh.TriangleIndices.Add(i + 1);
                    }
                }
            }

            Model3DGroup group = new Model3DGroup();
            group.Children.Add(new GeometryModel3D(mesh, new DiffuseMaterial(Brushes.Gray)));
            return group;
        }

        private static double Parse(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    public static class AttachedProperties
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(AttachedProperties));

        public static string GetName(this DependencyObject element)
        {
            return (string)element.GetValue(NameProperty);
        }

        public static void SetName(this DependencyObject element, string value)
        {
            element.SetValue(NameProperty, value);
        }
    }
}
