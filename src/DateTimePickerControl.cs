/*
 * Combines a MonthCalendar for the date, an up-down time picker and an image close button into one
 * panel, with the picker and button sharing a bottom strip. Time joins the calendar's selected day
 * with the picker's time of day, and setting it pushes the same value into both. A change in
 * either child raises DateChanged carrying that combined value, while DateSelected and
 * CloseButtonClick hand their subscriptions straight to the child controls. ResizeControl pins the
 * panel to the calendar plus the strip and reruns whenever a child resizes or the strip is shown
 * or hidden.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace BelvoDor
{
    [DefaultProperty("DateChanged")]
    public class DateTimePickerControl : Panel
    {
        private readonly MonthCalendar monthCalendar;
        private readonly DateTimePicker timePicker;
        private readonly ImageButton closeButton;
        private readonly Panel bottomPanel;

        [Category("Action")]
        public event DateRangeEventHandler DateChanged;

        // You can use the DateChanged event for this, too, but this makes for
        // some cleaner code if you're just interested in when the date changes
        // but don't care about the time.
        [Category("Action")]
        public event DateRangeEventHandler DateSelected
        {
            add
            {
                // Handlers are attached to the calendar itself, so they receive the calendar as
                // sender and its own date range, not the combined date and time.
                this.monthCalendar.DateSelected += value;
            }
            remove
            {
                this.monthCalendar.DateSelected -= value;
            }
        }

        [Category("Action")]
        public event EventHandler CloseButtonClick
        {
            add
            {
                // Forwarded to the button's Click in the same way.
                this.closeButton.Click += value;
            }
            remove
            {
                this.closeButton.Click -= value;
            }
        }

        /// <summary>
        /// Starts at the current date and time.
        /// </summary>
        public DateTimePickerControl() : this(DateTime.Now) { }
        /// <summary>
        /// Field initializers run before any constructor body, so closeButton.Visible below already
        /// sees true.
        /// </summary>
        bool useTimePicker  = true;
        bool useCloseButton = true;

        public DateTimePickerControl(DateTime time)
        {
            // Create a time picker
            this.timePicker = new DateTimePicker();

            {
                this.timePicker.Format      = DateTimePickerFormat.Time;
                this.timePicker.Name        = "timePicker";
                this.timePicker.ShowUpDown  = true;
                this.timePicker.Dock        = DockStyle.Fill;
                this.timePicker.Height      = 20;
            }

            // Automatically update the DateChanged event when the user changes
            // the time
            this.timePicker.ValueChanged += this.OnTimeChanged;

            // Create a panel to hold the time picker and close button
            this.bottomPanel = new Panel();
            this.closeButton = new ImageButton();

            Image image;
            // The embedded Base64 string is decoded and loaded as the close button's image.
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(closeImage)))
            {
                image = Image.FromStream(stream);
            }

            {
                this.closeButton.Name    = "closeButton";
                this.closeButton.Dock    = DockStyle.Right;
                this.closeButton.Image   = image;
                this.closeButton.Visible = useCloseButton;
                this.closeButton.Height  = 20;
                this.closeButton.Width   = 20;
            }

            {
                this.bottomPanel.Name   = "bottomPanel";
                this.bottomPanel.Height = 20;

                this.bottomPanel.Controls.Add(this.timePicker);
                this.bottomPanel.Controls.Add(this.closeButton);

            }

            // Docking lays out the last-added control first, so the calendar is brought to the
            // front below: the bottom panel then claims its space before the calendar fills the
            // rest.
            this.Controls.Add(this.bottomPanel);

            // Make a month calendar
            this.monthCalendar = new MonthCalendar();

            {
                this.monthCalendar.MaxSelectionCount = 1;
                this.monthCalendar.Name              = "monthCalendar";

                this.Controls.Add(this.monthCalendar);
                this.monthCalendar.BringToFront();

                // Automatically update the DateChanged event when the user changes
                // the date
                this.monthCalendar.DateChanged += this.OnDateChanged;

                // Called before docking is assigned, while the calendar still has its own natural
                // size.
                this.ResizeControl();

                // Handle resizing
                this.monthCalendar.SizeChanged += this.OnResizeRequired;
                // Either child's size change reruns the layout, so the panel keeps matching them.
                this.timePicker.SizeChanged    += this.OnResizeRequired;

                // Docking
                this.monthCalendar.Dock = DockStyle.Fill;
                this.bottomPanel.Dock   = DockStyle.Bottom;
            }

            // Set last, once both children exist; DateChanged can have no subscribers yet at this
            // point.
            this.Time = time;
        }

        private void OnResizeRequired(object sender, EventArgs e)
        {
            this.ResizeControl();
        }

        private void ResizeControl()
        {
            // Counts the picker's height, not the bottom panel's, and counts nothing while
            // ShowTime is false.
            int timePickerHeight = useTimePicker ? this.timePicker.Height : 0;
            // Width is capped at 227 and height is calendar plus strip: a 240x162 calendar with a
            // 20-high picker gives 227x182, or 227x162 with ShowTime off.
            this.MinimumSize = new System.Drawing.Size(
                Math.Min(monthCalendar.Width, 227),
                this.monthCalendar.Height + timePickerHeight
            );
            // The size is set equal to the minimum, so the panel always sits at its smallest size.
            this.Size = this.MinimumSize;
        }

        [Category("Behavior")]
        public DateTime Time
        {
            get
            {
                // Year, month and day and the DateTimeKind come from the calendar; hour through
                // millisecond come from the picker.
                DateTime calDate  = this.monthCalendar.SelectionStart;
                DateTime timeDate = this.timePicker.Value;

                return new DateTime(calDate.Year, calDate.Month, calDate.Day,
                    timeDate.Hour, timeDate.Minute, timeDate.Second, timeDate.Millisecond,
                    calDate.Kind);
            }
            set
            {
                // Only needed to set the time, and let the control do everything else
                this.monthCalendar.SelectionStart = value;
                // The picker receives the whole value, but only its time of day is read back by
                // the getter.
                this.timePicker.Value = value;
            }
        }

        [Category("Behavior")]
        public DateTime MaxDate
        {
            // These bounds apply only to the calendar; the time picker is not limited here.
            get { return this.monthCalendar.MaxDate; }
            set { this.monthCalendar.MaxDate = value; }
        }

        [Category("Behavior")]
        public DateTime MinDate
        {
            get { return this.monthCalendar.MinDate; }
            set { this.monthCalendar.MinDate = value; }
        }

        // Allow callers to set the minimum and maximum dates

        [Category("Appearance")]
        public bool ShowTime
        {
            get { return this.useTimePicker; }
            set
            {
                if (value != this.useTimePicker)
                {
                    this.useTimePicker = value;
                    // Hiding the bottom panel also hides the close button, since the button lives
                    // inside it.
                    this.bottomPanel.Visible = value;
                    ResizeControl();
                }
            }
        }

        [Category("Appearance")]
        public bool ShowCloseButton
        {
            get { return this.useCloseButton; }
            set
            {
                if (value != this.useCloseButton)
                {
                    this.useCloseButton = value;
                    // When hidden, the right-docked button frees its width for the fill-docked
                    // time picker.
                    this.closeButton.Visible = value;
                }
            }
        }

        public void SetDateOnly(DateTime dt)
        {
            // Changes only the calendar, so Time then combines the new day with the existing time
            // of day.
            this.monthCalendar.SelectionStart = dt;
        }

        public void SetTimeOnly(DateTime dt)
        {
            // Changes only the picker; the calendar's selected day is kept.
            this.timePicker.Value = dt;
        }

        // Support the DateChanged event
        private void OnTimeChanged(object sender, EventArgs e)
        {
            // Start and end are both the combined Time, whichever child changed; sender is that
            // child.
            DateChanged?.Invoke(sender, new DateRangeEventArgs(Time, Time));
        }

        private void OnDateChanged(object sender, DateRangeEventArgs e)
        {
            DateChanged?.Invoke(sender, new DateRangeEventArgs(Time, Time));
        }

        public override string ToString()
        {
            // Month abbreviation from the current culture, unpadded day and four-digit year; the
            // time of day is left out.
            return this.Time.ToString("MMM d, yyyy");
        }

        private static readonly string closeImage = "" +
            "iVBORw0KGgoAAAANSUhEUgAAABQAAAAUCAYAAACNiR0NAAAABmJLR0QA/wD/AP+gvaeTAAAA+"+
            "0lEQVQ4jd3TPUoEQRCG4cdZBY9gooGJCGZuotcQTPwBM/EKnkJMXBAUf45gYqQ3MB8EYRVE1EAxk"+
            "V3WYGsWGWaGGUxkPyi6pqh+62O6m3+kCSzFOlIr1jmso41lLCJFrwTWwgk6mMFVvuEMg1xsVsDOc"+
            "71HmdPM7jzWkMT3Rwz5ysGSqG8UDOpgt8REqdrh6B6HkR/gMfKFpHxvoe6whVV0o5ZiBTtIJxsCe"+
            "7goqHdxChlwyvAKlDl+wnOdiRnwGNsVfd+YxUtd4CWm5S7pLz3gvYnD64g/q+kpjxFwH2+GP74qXr"+
            "EXewZVwH5NA318Rn5j+HJu67ofU/0AgQ06vKIR7E0AAAAASUVORK5CYII=";
    }
}
