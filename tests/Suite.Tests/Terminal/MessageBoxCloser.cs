using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Suite.Tests.Terminal
{
    /// <summary>
    /// Closes the message boxes that the terminal shows while a test runs (under Mono a message
    /// box is a modal form whose loop runs this timer) and keeps their count.
    /// </summary>
    internal sealed class MessageBoxCloser : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };

        public MessageBoxCloser()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Shown.Add(form.Text);
                    form.Close();
                }
            };
            timer.Start();
        }

        public List<string> Shown { get; } = new List<string>();

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
