using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using MorePower;
using Xunit;

namespace MorePower.Tests
{
    public class ResourcesTests
    {
        /// <summary>
        /// The images the forms ask for are embedded under the names the designer code uses, and load
        /// under Mono: every Properties.Resources bitmap, MainForm's icon and tool images, and
        /// CalendarForm's button images and the one-image ImageList stream.
        /// </summary>
        [Fact]
        public void FormImagesLoadUnderTheirDesignerNames()
        {
            Assembly asm = typeof(User).Assembly;

            PropertyInfo[] bitmaps = asm.GetType("MorePower.Properties.Resources")
                .GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(Bitmap)).ToArray();
            Assert.NotEmpty(bitmaps);
            foreach (PropertyInfo p in bitmaps) {
                Assert.NotNull(p.GetValue(null));
            }

            var main = new ResourceManager("MorePower.MainForm", asm);
            Assert.IsType<Icon>(main.GetObject("$this.Icon"));
            foreach (string name in new[] { "toolStripButtonImport.Image", "toolStripButtonData.Image", "toolStripButtonMMPC.Image", "toolStripButtonLap.Image" }) {
                Assert.IsType<Bitmap>(main.GetObject(name));
            }

            var calendar = new ResourceManager("MorePower.CalendarForm", asm);
            foreach (string name in new[] { "btnPrev.Image", "btnNext.Image", "btnMemo.Image" }) {
                Assert.IsType<Bitmap>(calendar.GetObject(name));
            }
            using (var imageList = new ImageList()) {
                imageList.ImageStream = (ImageListStreamer)calendar.GetObject("imageList.ImageStream");
                Assert.Single(imageList.Images);
            }
        }
    }
}
