/*
 * Builds a 3D bar chart inside a WPF Viewport3D from grid lines on three walls, flat text labels
 * and one box per nonzero data cell, all added as children of the shared ModelGroup. Every model
 * reuses the "Box" or "Plane" mesh resource found on the viewport content and is placed by a
 * Transform3DGroup whose children apply in order, so the order of scale, rotate and translate
 * decides where it ends up. Positions span -1 to 1 on each axis, with the floor at y = -1 and the
 * back walls at z = -1 and x = -1. The Create methods only append, so a caller who redraws calls
 * RemoveGraph first or the new models pile onto the old ones.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace MorePower
{
    public partial class Dist3DChart : UserControl
    {
        public Dist3DChart()
        {
            InitializeComponent();
        }

        // Coordinate order is x, z, y
        public double RotationAngleX
        {
            set { RotationX.Angle = value; }
            get { return RotationX.Angle; }
        }
        public double RotationAngleY
        {
            set { RotationY.Angle = value; }
            get { return RotationY.Angle; }
        }
        public double CameraZ
        {
            // Replaces the whole position, so any x or y offset the camera had is reset to 0;
            // CameraZ = 5 puts the camera at (0, 0, 5).
            set { Camera.Position = new Point3D(0, 0, value); }
            get { return Camera.Position.Z; }
        }
        public void RemoveGraph()
        {
            // Every Create method adds to ModelGroup, so this removes grid, labels and bars
            // together.
            ModelGroup.Children.Clear();
        }
        /// <summary>
        /// Draws lines on the floor (y = -1), the back wall (z = -1) and the side wall (x = -1);
        /// each count is how many evenly spaced lines cross its axis, both ends included.
        /// </summary>
        public void CreateAxisGrid(int numX, int numZ, int numY)
        {
            MeshGeometry3D Box;
            GeometryModel3D Model;
            DiffuseMaterial Material;
            Transform3DGroup TransformGroup;
            // Scale for the two thin axes of each line; the long axis gets scale 1.
            double halfThickness = 0.005;
            Color c = Color.FromRgb(255, 255, 255);

            // The geometry and the single white material below are shared by every line rather
            // than made per line.
            Box = (MeshGeometry3D)((Viewport3D)Content).FindResource("Box");

            Material = new DiffuseMaterial();
            Material.Brush = new SolidColorBrush(c);

            // Position j/(numY-1)*2-1 spreads levels evenly: numY = 5 gives -1, -0.5, 0, 0.5, 1.
            // Each level gets a line running along z on the x = -1 wall and one running along x on
            // the z = -1 wall.
            for (int j = 0; j < numY; j++)
            {
                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(halfThickness, halfThickness, 1));
                TransformGroup.Children.Add(new TranslateTransform3D(-1, (double)j / (numY-1) * 2 - 1, 0));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);

                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(1, halfThickness, halfThickness));
                TransformGroup.Children.Add(new TranslateTransform3D(0, (double)j / (numY-1) * 2 - 1, -1));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);
            }

            // Each x position gets a line along z on the floor and a vertical line on the back
            // wall.
            for (int i = 0; i < numX; i++)
            {
                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(halfThickness, halfThickness, 1));
                TransformGroup.Children.Add(new TranslateTransform3D((double)i / (numX-1) * 2 - 1, -1, 0));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);

                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(halfThickness, 1, halfThickness));
                TransformGroup.Children.Add(new TranslateTransform3D((double)i / (numX - 1) * 2 - 1, 0, -1));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);
            }

            // Each z position gets a line along x on the floor and a vertical line on the x = -1
            // wall.
            for (int k = 0; k < numZ; k++)
            {
                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(1, halfThickness, halfThickness));
                TransformGroup.Children.Add(new TranslateTransform3D(0, -1, (double)k / (numZ-1) * 2 - 1));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);

                Model = new GeometryModel3D();
                Model.Geometry = Box;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(halfThickness, 1, halfThickness));
                TransformGroup.Children.Add(new TranslateTransform3D(-1, 0, (double)k / (numZ - 1) * 2 - 1));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);
            }
        }
        /// <summary>
        /// A null title or array is skipped, as is a null entry inside an array; each label's Width
        /// and Height are halved into the Plane scale and also set its offset from the chart edge.
        /// </summary>
        public void CreateLabel(Dist3DChartLabel xLabel, Dist3DChartLabel zLabel, Dist3DChartLabel[] xScaleLabels, Dist3DChartLabel[] zScaleLabels)
        {
            MeshGeometry3D Plane;
            VisualBrush br;
            SolidColorBrush white = new SolidColorBrush(Color.FromRgb(255,255,255));
            SolidColorBrush black = new SolidColorBrush(Color.FromRgb(0,0,0));
            FontFamily fontArial = new FontFamily("Arial");
            GeometryModel3D Model;
            DiffuseMaterial Material;
            Transform3DGroup TransformGroup;
            // Gap between the chart edge and the near side of each scale label.
            double buffer = 0.01;

            Plane = (MeshGeometry3D)((Viewport3D)Content).FindResource("Plane");

            if (xLabel != null)
            {
                // Axis titles are white text with no background; scale labels below also get a
                // black background.
                br = new VisualBrush(new TextBlock(new Run(xLabel.Text)) { Foreground = white, FontFamily = fontArial });

                Material = new DiffuseMaterial();
                Material.Brush = br;
                Model = new GeometryModel3D();
                Model.Geometry = Plane;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(xLabel.Width / 2, xLabel.Height / 2, 1));
                // Turned a quarter turn about x, then moved to floor level y = -1 and pushed
                // Height past the z = 1 edge.
                TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), -90)));
                TransformGroup.Children.Add(new TranslateTransform3D(0, -1, 1 + xLabel.Height));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);
            }

            if (zLabel != null)
            {
                br = new VisualBrush(new TextBlock(new Run(zLabel.Text)) { Foreground = white, FontFamily = fontArial });
                
                Material = new DiffuseMaterial();
                Material.Brush = br;
                Model = new GeometryModel3D();
                Model.Geometry = Plane;
                Model.Material = Material;
                TransformGroup = new Transform3DGroup();
                TransformGroup.Children.Add(new ScaleTransform3D(zLabel.Width / 2, zLabel.Height / 2, 1));
                // This translation precedes the two rotations, so the offset is rotated too: the
                // center (0, -(1 + Height), -1) becomes (1 + Height, 0, -1) after the first
                // rotation and (1 + Height, -1, 0) after the second, putting the title on the
                // floor past the x = 1 edge, centered in z.
                TransformGroup.Children.Add(new TranslateTransform3D(0, -(1 + zLabel.Height), -1));
                TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, -1), -90)));
                TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(-1, 0, 0), 90)));
                Model.Transform = TransformGroup;
                ModelGroup.Children.Add(Model);
            }

            if (xScaleLabels != null)
            {
                for (int j = 0; j < xScaleLabels.Length; j++)
                {
                    if (xScaleLabels[j] != null)
                    {
                        // Spacing uses the full array length, so a null entry still holds its
                        // slot; with 5 entries y1 runs -1, -0.5, 0, 0.5, 1.
                        double y1 = -1 + 2.0 * j / (xScaleLabels.Length - 1);
                        br = new VisualBrush(new TextBlock(new Run(xScaleLabels[j].Text)) { Foreground = white, Background = black, FontFamily = fontArial });
                        Material = new DiffuseMaterial();
                        Material.Brush = br;
                        Model = new GeometryModel3D();
                        Model.Geometry = Plane;
                        Model.Material = Material;
                        TransformGroup = new Transform3DGroup();
                        TransformGroup.Children.Add(new ScaleTransform3D(xScaleLabels[j].Width / 2, xScaleLabels[j].Height / 2, 1));
                        // The rotations that follow turn this center (-(1 + Width/2 + buffer),
                        // -y1, -1) into (y1, -1, 1 + Width/2 + buffer), so y1 becomes the x
                        // position and the label lies on the floor just past the z = 1 edge.
                        TransformGroup.Children.Add(new TranslateTransform3D(-(1 + xScaleLabels[j].Width / 2 + buffer), -y1, -1));
                        TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 0, -1), -90)));
                        TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(-1, 0, 0), 90)));
                        Model.Transform = TransformGroup;
                        ModelGroup.Children.Add(Model);
                    }
                }
            }

            if (zScaleLabels != null)
            {
                for (int j = 0; j < zScaleLabels.Length; j++)
                {
                    if (zScaleLabels[j] != null)
                    {
                        // z1 is negated below, so entry 0 lands at z = 1 and the last at z = -1,
                        // the same order CreateBar uses when it flips z.
                        double z1 = -1 + 2.0 * j / (zScaleLabels.Length - 1);
                        br = new VisualBrush(new TextBlock(new Run(zScaleLabels[j].Text)) { Foreground = white, Background = black, FontFamily = fontArial });
                        Material = new DiffuseMaterial();
                        Material.Brush = br;
                        Model = new GeometryModel3D();
                        Model.Geometry = Plane;
                        Model.Material = Material;
                        TransformGroup = new Transform3DGroup();
                        TransformGroup.Children.Add(new ScaleTransform3D(zScaleLabels[j].Width / 2,zScaleLabels[j].Height / 2, 1));
                        TransformGroup.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1, 0, 0), -90)));
                        // Here the rotation comes first, so the translation applies as written:
                        // the label lies on the floor, its near side buffer past x = 1.
                        TransformGroup.Children.Add(new TranslateTransform3D(1 + zScaleLabels[j].Width / 2 + buffer, -1, -z1));
                        Model.Transform = TransformGroup;
                        ModelGroup.Children.Add(Model);
                    }
                }
            }
        }
        /// <summary>
        /// colorAxis 0 colors bars by x index and any other value by z index, so colors needs at
        /// least numX or numZ entries to match; data is read only for indices below numX and numZ.
        /// </summary>
        public void CreateBar(int[,] data, int numX, int numZ, Color[] colors, int colorAxis)
        {
            double w, d, x, y, z;
            // Heights are scaled against the largest value; if every cell is zero no bar is built.
            int maxValue = 0;
            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numZ; j++)
                {
                    if (data[i, j] > maxValue)
                    {
                        maxValue = data[i, j];
                    }
                }
            }

            // Half of the cell pitches 2/numX and 2/numZ, used as each box's x and z scale.
            w = (double)1 / numX;
            d = (double)1 / numZ;

            MeshGeometry3D Box = (MeshGeometry3D)((Viewport3D)Content).FindResource("Box");
            GeometryModel3D Model;
            Transform3DGroup TransformGroup;
            DiffuseMaterial[] Material;

            // One material per color, shared by every bar in the same x row or z column.
            if (colorAxis == 0)
            {
                Material = new DiffuseMaterial[numX];
                for (int i = 0; i < numX; i++)
                {
                    Material[i] = new DiffuseMaterial();
                    Material[i].Brush = new SolidColorBrush(colors[i]);
                }
            }
            else
            {
                Material = new DiffuseMaterial[numZ];
                for (int i = 0; i < numZ; i++)
                {
                    Material[i] = new DiffuseMaterial();
                    Material[i].Brush = new SolidColorBrush(colors[i]);
                }
            }

            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numZ; j++)
                {
                    if (data[i, j] != 0)
                    {
                        // Fraction of the largest value: 30 with maxValue 60 gives 0.5.
                        y = (double)data[i, j] / maxValue;

                        // Center of cell i among numX equal cells across -1..1: with numX = 4, i =
                        // 0 gives 0 + 0.25 - 1 = -0.75 and i = 3 gives 1.5 + 0.25 - 1 = 0.75.
                        x = (double)i / numX;
                        x *= 2;
                        x += (double)1 / numX;
                        x -= 1;

                        z = (double)j / numZ;
                        z *= 2;
                        z += (double)1 / numZ;
                        z -= 1;
                        // Flipped so that j = 0 sits on the positive-z side, the same order as the
                        // z scale labels.
                        z = -z;
                        
                        Model = new GeometryModel3D();
                        Model.Geometry = Box;
                        if(colorAxis == 0)
                        {
                            Model.Material = Material[i];
                        }
                        else
                        {
                            Model.Material = Material[j];
                        }
                        TransformGroup = new Transform3DGroup();
                        TransformGroup.Children.Add(new ScaleTransform3D(w, y, d));
                        // The center sinks by 1 - y as the scale shrinks: the largest bar has
                        // scale 1 and center 0, a 0.5 bar has scale 0.5 and center -0.5, so center
                        // minus scale stays -1 for every bar.
                        TransformGroup.Children.Add(new TranslateTransform3D(x, -(1 - y), z));
                        Model.Transform = TransformGroup;
                        ModelGroup.Children.Add(Model);
                    }
                }
            }            
        }
    }
    /// <summary>
    /// One label's text plus the Width and Height CreateLabel uses for its size and edge offsets;
    /// defaults are empty text and 1 by 1.
    /// </summary>
    public class Dist3DChartLabel
    {
        public Dist3DChartLabel()
        {
            Text = "";
            Width = 1;
            Height = 1;
        }

        public string Text { set; get; }
        public double Height { set; get; }
        public double Width { set; get; }
    }
}
