/*
 * Checks four controls by showing them through the Ui helper, reading painted pixels with Ui.Pixel
 * and calling their protected On... methods by name with Ui.Raise. BorderPanel is checked for its
 * two one-pixel rings, and ComboBoxEx for a hint that stands in for empty text.
 * DateTimePickerControl is checked for how it merges the calendar's date with the time and
 * forwards its child controls' events, and ImageButton for its highlight and timed fade-out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BelvoDor.Tests
{
    public class BorderPanelTests
    {
        [Fact]
        public void PaintsADarkOuterAndALightInnerBorder()
        {
            // On a 40 by 30 panel the outermost pixels, corners (0,0) and (39,29), must be the
            // dark color and the ring one pixel in, (1,1) and (38,28), the light one; the centre
            // must not be light.
            var panel = new BorderPanel { Size = new Size(40, 30), BorderDarkColor = Color.Navy, BorderLightColor = Color.Yellow };
            using (Ui.Show(panel))
            {
                Assert.Equal(Color.Navy.ToArgb(), Ui.Pixel(panel, 0, 0).ToArgb());
                Assert.Equal(Color.Navy.ToArgb(), Ui.Pixel(panel, 39, 29).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), Ui.Pixel(panel, 1, 1).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), Ui.Pixel(panel, 38, 28).ToArgb());
                Assert.NotEqual(Color.Yellow.ToArgb(), Ui.Pixel(panel, 20, 15).ToArgb());
            }
        }
    }

    public class ComboBoxExTests
    {
        [Fact]
        public void ShowsTheHintOnlyWhileEmptyAndUnfocused()
        {
            var combo = new ComboBoxEx { Hint = "Search" };
            // A second control placed below the combo lets the test move focus away, so that the
            // hint can come back.
            var other = new TextBox { Top = 50 };
            using (Ui.Show(combo, other))
            {
                other.Focus();
                Assert.Equal("Search", combo.Text);
                Assert.Equal(Color.Gray, combo.ForeColor);
                // While the hint shows, Text holds the hint, but ActualText and ActualLength
                // report the real, empty content.
                Assert.Equal("", combo.ActualText);
                Assert.Equal(0, combo.ActualLength);

                combo.Focus();
                Assert.Equal("", combo.Text);
                combo.Text = "abc";
                Assert.Equal("abc", combo.ActualText);
                Assert.Equal(3, combo.ActualLength);

                combo.Text = "";
                other.Focus();
                Assert.Equal("Search", combo.Text);
                Assert.Equal("", combo.ActualText);
            }
        }

        [Fact]
        public void SettingActualTextReplacesTheHint()
        {
            // This is set before the control is ever shown or focused. Real text replaces the hint
            // at once and is drawn in black, and changing Hint later leaves that text alone until
            // ActualText is emptied.
            var combo = new ComboBoxEx { Hint = "Search", ActualText = "typed" };
            Assert.Equal("typed", combo.Text);
            Assert.Equal(Color.Black, combo.ForeColor);
            combo.Hint = "Other";
            Assert.Equal("typed", combo.ActualText);

            combo.ActualText = "";
            Assert.Equal("Other", combo.Text);
            Assert.Equal(0, combo.ActualLength);
        }
    }

    public class DateTimePickerControlTests
    {
        [Fact]
        public void CombinesTheCalendarsDateWithThePickersTime()
        {
            var picker = new DateTimePickerControl(new DateTime(2020, 5, 17, 13, 45, 10));
            var changes = new List<DateTime>();
            picker.DateChanged += (s, e) => changes.Add(e.Start);
            using (Ui.Show(picker))
            {
                Assert.Equal(new DateTime(2020, 5, 17, 13, 45, 10), picker.Time);
                Assert.Equal("May 17, 2020", picker.ToString());

                // Trace: the value starts at 17 May 2020 13:45:10. SetDateOnly takes only 2 Jan
                // 2021 and keeps 13:45:10, then SetTimeOnly takes only 06:30:00 and keeps the
                // date, and DateChanged fires once for each step with the combined value.
                picker.SetDateOnly(new DateTime(2021, 1, 2, 8, 0, 0));
                picker.SetTimeOnly(new DateTime(1999, 9, 9, 6, 30, 0));

                Assert.Equal(new DateTime(2021, 1, 2, 6, 30, 0), picker.Time);
                Assert.Equal(new[] { new DateTime(2021, 1, 2, 13, 45, 10), new DateTime(2021, 1, 2, 6, 30, 0) }, changes);
            }
        }

        [Fact]
        public void PassesTheCalendarsAndCloseButtonsEventsThrough()
        {
            var picker = new DateTimePickerControl();
            var raised = new List<string>();
            picker.DateSelected += (s, e) => raised.Add("selected " + e.Start.Day);
            picker.CloseButtonClick += (s, e) => raised.Add("close");
            using (Ui.Show(picker))
            {
                var day = new DateTime(2022, 3, 9);
                // Controls.Find searches all children by name, so this reaches the inner calendar
                // and close button and calls their protected handlers; the picker must re-raise
                // both as its own events, in order.
                Ui.Raise(picker.Controls.Find("monthCalendar", true)[0], "OnDateSelected", new DateRangeEventArgs(day, day));
                Ui.Raise(picker.Controls.Find("closeButton", true)[0], "OnClick", EventArgs.Empty);
                Assert.Equal(new[] { "selected 9", "close" }, raised);
            }
        }

        [Fact]
        public void HidesTheTimeRowAndTheCloseButtonAndKeepsToTheDateRange()
        {
            var picker = new DateTimePickerControl();
            using (Ui.Show(picker))
            {
                Control closeButton = picker.Controls.Find("closeButton", true)[0];
                int height = picker.Height;

                picker.ShowCloseButton = false;
                Assert.False(closeButton.Visible);
                picker.ShowTime = false;
                // Hiding the time row shrinks the control by 20 pixels, and showing it again
                // restores the height.
                Assert.Equal(height - 20, picker.Height);
                picker.ShowTime = true;
                Assert.Equal(height, picker.Height);

                picker.MinDate = new DateTime(2000, 1, 1);
                picker.MaxDate = new DateTime(2000, 12, 31);
                // Once MinDate and MaxDate are set, a Time outside them throws rather than being
                // clamped.
                Assert.Throws<ArgumentException>(() => picker.Time = new DateTime(2005, 6, 1));
                picker.Time = new DateTime(2000, 6, 1);
                Assert.Equal(new DateTime(2000, 6, 1), picker.Time.Date);
            }
        }
    }

    public class ImageButtonTests
    {
        [Fact]
        public void HighlightsUnderTheMouseAndFadesOutAfter()
        {
            var button = new ImageButton { Size = new Size(30, 30), ButtonColor = Color.Red };
            using (Ui.Show(button))
            {
                Color plain = Ui.Pixel(button, 15, 15);

                Ui.Raise(button, "OnMouseEnter", EventArgs.Empty);
                // Under the mouse the edge pixel takes ButtonColor and the centre changes colour.
                // Pressing paints the plain centre, and releasing restores the highlight.
                Assert.Equal(Color.Red.ToArgb(), Ui.Pixel(button, 0, 0).ToArgb());
                Color highlighted = Ui.Pixel(button, 15, 15);
                Assert.True(highlighted.R > plain.R || highlighted.G < plain.G);

                Ui.Raise(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(plain, Ui.Pixel(button, 15, 15));
                Ui.Raise(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(highlighted, Ui.Pixel(button, 15, 15));

                Ui.Raise(button, "OnMouseLeave", EventArgs.Empty);
                // After the mouse leaves, the highlight fades over time. At 150 ms the centre is
                // between highlighted and plain, and after a further second it is plain again.
                Ui.Wait(150);
                Color fading = Ui.Pixel(button, 15, 15);
                Assert.NotEqual(highlighted, fading);
                Assert.NotEqual(plain, fading);
                Ui.Wait(1000);
                Assert.Equal(plain, Ui.Pixel(button, 15, 15));
            }
        }
    }
}
