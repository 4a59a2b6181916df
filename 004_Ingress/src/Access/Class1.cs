/*
 * Converts minute counts into time-of-day text for data binding, and shows a scrolling message log
 * whose rows can each carry their own colour. The converter adds the minutes to midnight of the
 * current day and formats the result with a shared time format. The log control draws its rows
 * itself, in Tahoma 9. A row that is a MyListBoxItem is drawn with its own brush, and any other
 * object is drawn in black using its ToString text.
 */
using System;
using System.Windows.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using AppLib.lib;
using System.Runtime.CompilerServices;

namespace Ingress.Access
{
    public class IntToTimeSpanConverter : IValueConverter
    {
        /// <summary>
        /// Only a boxed double matches the pattern, so any other value, including a boxed int, is
        /// passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double i)
            {
                DateTime f = DateTime.Today;

                // For example, 90.0 minutes gives today at 01:30, which is then formatted with the
                // shared time format.
                f = f.Add(TimeSpan.FromMinutes(i));
                return f.ToString(clsFuncs.GetToStringTimeFormat());
            }
            else return value;
        }

        /// <summary>
        /// Returns the text unchanged, so a two-way binding gets back a string rather than a number
        /// of minutes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }

    public class Message : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// When this is true, the draw handler skips one draw call and clears the flag, so only a
        /// single draw is suppressed.
        /// </summary>
        bool AllowDraw = false;
        private int lastindex;
        private string MessageError = string.Empty;
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ListBox listBox1;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Message(string method)
        {
            AllowDraw = false;
            this.lastindex = -1;
            MessageError = string.Empty;

            this.InitializeComponent();

            listBox1.HorizontalScrollbar = true;
            // Owner drawing with variable row heights means each row is painted by the handler
            // below.
            listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            listBox1.DrawItem += (a, b) =>
            {

                if (AllowDraw)
                {
                    AllowDraw = false;
                    return;
                }

                // A negative index comes with an empty list and is not drawn.
                if (b.Index < 0)
                    return;
                object o = listBox1.Items[b.Index];

                if (o as MyListBoxItem != null)
                {
                    // The message text uses the item's own brush, so each log row can have its own
                    // colour.
                    b.Graphics.DrawString((o as MyListBoxItem).Message, new Font("Tahoma", 9), (o as MyListBoxItem).ItemColor, b.Bounds);
                }
                else
                {
                    b.Graphics.DrawString(listBox1.Items[b.Index].ToString(), new Font("Tahoma", 9), Brushes.Black, b.Bounds);
                }
                // Records the index of the last row that was actually drawn.
                this.lastindex = b.Index;
            };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteMessageLog(string message)
        {
            listBox1.RefresherCallback(() => listBox1.Items.Add(message));
            // The first message is selected, and after that the list scrolls toward the newest
            // message. Count is read here after the add has been requested.
            if (listBox1.Items.Count == 1)
                listBox1.RefresherCallback(() => listBox1.SelectedIndex = listBox1.Items.Count - 1);
            else
                listBox1.RefresherCallback(() => listBox1.TopIndex = listBox1.Items.Count - 1);
        }

        /// <summary>
        /// Same as the string overload, except that the row is drawn with the item's brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteMessageLog(MyListBoxItem message)
        {
            listBox1.RefresherCallback(() => listBox1.Items.Add(message));
            if (listBox1.Items.Count == 1)
                listBox1.RefresherCallback(() => listBox1.SelectedIndex = listBox1.Items.Count - 1);
            else
                listBox1.RefresherCallback(() => listBox1.TopIndex = listBox1.Items.Count - 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void openDrawItem()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void closedDrawItem()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The container is only disposed when disposing from code, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Size = new System.Drawing.Size(395, 285);
            this.listBox1.TabIndex = 0;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this.listBox1);
            this.Size = new System.Drawing.Size(395, 285);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds one log row, made of the text and the brush used to draw it.
    /// </summary>
    public class MyListBoxItem
    {
        private SolidBrush itemColor;
        private string message;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyListBoxItem(SolidBrush c, string m)
        {
            ItemColor = c;
            Message = m;
        }

        public SolidBrush ItemColor { [MethodImpl(MethodImplOptions.NoInlining)] get => itemColor; [MethodImpl(MethodImplOptions.NoInlining)] set => itemColor = value; }

        public string Message { [MethodImpl(MethodImplOptions.NoInlining)] get => message; [MethodImpl(MethodImplOptions.NoInlining)] set => message = value; }
    }
}
