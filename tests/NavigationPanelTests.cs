/*
 * Checks that NavigationPanel splits into a previous half and a next half. Clicks raise Previous
 * or Next only on an enabled half, and each half paints white, ActiveCaption under the mouse, or
 * grey when disabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BelvoDor.Tests
{
    public class NavigationPanelTests
    {
        /// <summary>
        /// xUnit makes a fresh instance for each test, so each test starts with a new panel and an
        /// empty event list.
        /// </summary>
        readonly NavigationPanel panel = new NavigationPanel();
        readonly List<string> raised = new List<string>();

        public NavigationPanelTests()
        {
            panel.Previous += (s, e) => raised.Add("previous");
            panel.Next += (s, e) => raised.Add("next");
        }

        [Fact]
        public void ClicksOnTheHalvesRaisePreviousAndNext()
        {
            using (Ui.Show(panel))
            {
                // x = 5 falls in the left half of the default-sized panel and x = 35 in the right
                // half.
                Ui.Click(panel, 5, 10);
                Ui.Click(panel, 35, 10);
                Assert.Equal(new[] { "previous", "next" }, raised);
            }
        }

        [Fact]
        public void ADisabledHalfRaisesNothing()
        {
            using (Ui.Show(panel))
            {
                panel.PreviousEnabled = false;
                Ui.Click(panel, 5, 10);
                Ui.Click(panel, 35, 10);
                panel.PreviousEnabled = true;
                panel.NextEnabled = false;
                Ui.Click(panel, 35, 10);
                Ui.Click(panel, 5, 10);
                // Only the enabled half of each pair of clicks is recorded, in the order it was
                // clicked.
                Assert.Equal(new[] { "next", "previous" }, raised);
            }
        }

        [Fact]
        public void EachHalfPaintsNormalHighlightedOrDisabled()
        {
            using (Ui.Show(panel))
            {
                // Pixels 19 and 21 on the top row lie on either side of the split, one in each
                // half.
                Assert.Equal(Color.White.ToArgb(), Ui.Pixel(panel, 19, 1).ToArgb());
                // The arrow icons come from the library's resources.
                Assert.Equal(Color.FromArgb(0x2b, 0x57, 0x97), Ui.Pixel(panel, 10, 10));
                Assert.Equal(Color.FromArgb(0x2b, 0x57, 0x97), Ui.Pixel(panel, 28, 10));

                Ui.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                Assert.Equal(SystemColors.ActiveCaption.ToArgb(), Ui.Pixel(panel, 19, 1).ToArgb());
                Assert.Equal(Color.White.ToArgb(), Ui.Pixel(panel, 21, 1).ToArgb());

                Ui.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 30, 5, 0));
                Assert.Equal(Color.White.ToArgb(), Ui.Pixel(panel, 19, 1).ToArgb());
                Assert.Equal(SystemColors.ActiveCaption.ToArgb(), Ui.Pixel(panel, 21, 1).ToArgb());

                Ui.Raise(panel, "OnMouseLeave", EventArgs.Empty);
                panel.NextEnabled = false;
                Assert.Equal(Color.White.ToArgb(), Ui.Pixel(panel, 19, 1).ToArgb());
                // With the mouse gone and Next disabled, the left half goes back to white and the
                // right half paints the disabled grey.
                Assert.Equal(Color.FromArgb(206, 206, 206).ToArgb(), Ui.Pixel(panel, 21, 1).ToArgb());
            }
        }
    }
}
