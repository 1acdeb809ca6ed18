/*
 * Builds a small WPF 3D preview with Helix Toolkit and rotates the loaded model inside it.
 * ImportImage must run first, because it creates the viewport holding a directional light and the
 * imported model, and sets the model's Transform to a Transform3DGroup. The two rotate methods
 * find the model by its Model3DGroup content and the light by its DirectionalLight content. They
 * then append to or replace the model's transform, and swap the old light for an identical new one
 * while resetting the camera.
 */
using HelixToolkit.Wpf;
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers
{
    public static class Image3DHelper
    {
        /// <summary>
        ///  IMport 3D image from location
        /// </summary>
        /// <returns></returns>
        public static HelixViewport3D ImportImage()
        {
            HelixViewport3D helixViewPort = new HelixViewport3D
            {
                Width = 150,
                Height = 150,
                ShowCoordinateSystem = false,
                ZoomExtentsWhenLoaded = true,
            };
            helixViewPort.ZoomExtents(0);
            helixViewPort.Margin = new System.Windows.Thickness(0, 10, 0, 0);
            // A MouseGesture with MouseAction.None turns off mouse rotation, so the model turns
            // only through the rotate methods below.
            helixViewPort.RotateGesture = new System.Windows.Input.MouseGesture(System.Windows.Input.MouseAction.None);
            helixViewPort.ShowViewCube = false;
            //Import 3D file and add to view port
            ModelVisual3D rectangularModel = new ModelVisual3D();
            rectangularModel.SetName("TARSObject");
            ModelImporter importer = new ModelImporter();
            rectangularModel.Content = importer.Load(Constants.ObjectPath3d);
            RotateTransform3D xRotation = new RotateTransform3D();
            // The initial pose is 140 degrees about X, then -10 degrees about Y, applied in the
            // order they are added to the group.
            xRotation.Rotation = new AxisAngleRotation3D { Angle = 140, Axis = new Vector3D(1, 0, 0) };

            RotateTransform3D yRotation = new RotateTransform3D();
            yRotation.Rotation = new AxisAngleRotation3D { Angle = -10, Axis = new Vector3D(0, 1, 0) };

            // The transform must stay a Transform3DGroup, because Rotate3DImage casts it back and
            // appends further rotations to it.
            Transform3DGroup xyRotation = new Transform3DGroup();
            xyRotation.Children.Add(xRotation);
            xyRotation.Children.Add(yRotation);
            rectangularModel.Transform = xyRotation;
            ModelVisual3D light = new ModelVisual3D();
            var directionalLight1 = new DirectionalLight();
            directionalLight1.Color = Color.FromRgb(255, 255, 255);
            directionalLight1.Direction = new Vector3D(0, 0, -1);
            light.Content = directionalLight1;
            helixViewPort.Children.Clear();
            helixViewPort.Children.Add(light);
            helixViewPort.Camera = new PerspectiveCamera { Position = new Point3D(0, 0, 10) };
            helixViewPort.Children.Add(rectangularModel);

            return helixViewPort;
        }

        /// <summary>
        /// Rotate 3D image
        /// </summary>
        /// <param name="helixViewPort"></param>
        /// <param name="axis"></param>
        /// <param name="angle"></param>
        public static void Rotate3DImage(HelixViewport3D helixViewPort, Vector3D axis, double angle)
        {
            // Each call appends another rotation, so rotations add up: two calls of 10 degrees
            // about (0,1,0) turn the model 20 degrees past its initial pose.
            RotateTransform3D rotation = new RotateTransform3D();
            rotation.Rotation = new AxisAngleRotation3D { Angle = angle, Axis = axis };
            int index = 0;
            // Every child is cast to ModelVisual3D and its Content is read, so any other kind of
            // child, or a null Content, would throw here.
            foreach (var visual in helixViewPort.Children)
            {
                if (((ModelVisual3D)visual).Content.GetType() == typeof(Model3DGroup))
                {

                    var group = (Transform3DGroup)((ModelVisual3D)visual).Transform;
                    group.Children.Add(rotation);
                    ((ModelVisual3D)visual).Transform = group;
                }
                if (((ModelVisual3D)visual).Content.GetType() == typeof(DirectionalLight))
                {
                    index = helixViewPort.Children.IndexOf(visual);
                }
            }
            // The light's index is only recorded inside the loop and the light is removed here, so
            // the collection is not changed while being enumerated; the fresh light is appended
            // after the model.
            helixViewPort.Children.RemoveAt(index);

            ModelVisual3D light = new ModelVisual3D();
            var directionalLight1 = new DirectionalLight();
            directionalLight1.Color = Color.FromRgb(255, 255, 255);
            directionalLight1.Direction = new Vector3D(0, 0, -1);
            light.Content = directionalLight1;
            helixViewPort.Camera = new PerspectiveCamera { Position = new Point3D(0, 0, 10) };
            helixViewPort.Children.Add(light);

        }

        /// <summary>
        /// ROTATE 3D IMAGE
        /// </summary>
        /// <param name="helixViewPort"></param>
        /// <param name="group"></param>
        public static void Rotate3DImageByGroup(HelixViewport3D helixViewPort, Transform3DGroup group)
        {
            // Unlike Rotate3DImage, this replaces the model's whole transform with the given
            // group, so the initial 140/-10 degree pose is lost unless the group contains it.
            int index = 0;
            foreach (var visual in helixViewPort.Children)
            {
                if (((ModelVisual3D)visual).Content.GetType() == typeof(Model3DGroup))
                {
                    ((ModelVisual3D)visual).Transform = group;
                }
                if (((ModelVisual3D)visual).Content.GetType() == typeof(DirectionalLight))
                {
                    index = helixViewPort.Children.IndexOf(visual);
                }
            }
            // This is the same light swap as in Rotate3DImage: the old light is removed, a white
            // light along -Z is appended, and the camera is reset to (0,0,10).
            helixViewPort.Children.RemoveAt(index);

            ModelVisual3D light = new ModelVisual3D();
            var directionalLight1 = new DirectionalLight();
            directionalLight1.Color = Color.FromRgb(255, 255, 255);
            directionalLight1.Direction = new Vector3D(0, 0, -1);
            light.Content = directionalLight1;
            helixViewPort.Camera = new PerspectiveCamera { Position = new Point3D(0, 0, 10) };
            helixViewPort.Children.Add(light);
        }
    }
}
