/*
 * Runs a Windows Forms grid test on a shared X display: xUnit builds one Display before GridTests
 * runs and disposes it afterwards, so DISPLAY is set before any control is created. The test
 * builds a form with a DataGridViewEx. It adds a column, removes it, and then adds a
 * ProgressColumn. It pumps messages for a while and then checks that the grid's Frame reached at
 * least 2 and that every Invalidated event was raised on the test's own thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DTSMonitor;
using Xunit;

namespace Monitor.Tests
{
    /// <summary>
    /// The X display that Windows Forms needs under Mono: the one in DISPLAY, else an Xvfb started
    /// here (before the first control opens the display) and stopped afterwards.
    /// </summary>
    public class Display : IDisposable
    {
        private readonly Process xvfb;

        public Display()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            // With -displayfd 1, Xvfb picks a free display number and writes it to its standard
            // output, so output is redirected, which requires UseShellExecute to be false.
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until Xvfb prints its number; a line "99" becomes DISPLAY ":99".
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            // Only an Xvfb started by this fixture is killed; a display taken from the environment
            // is left running.
            if (xvfb != null) xvfb.Kill();
        }
    }

    public class GridTests : IClassFixture<Display>
    {
        [Fact]
        public void ProgressColumnAnimatesOnTheGridsThreadAfterAnotherColumnIsRemoved()
        {
            using (Form form = new Form())
            {
                DataGridViewEx grid = new DataGridViewEx { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                form.Controls.Add(grid);
                grid.Columns.Add("title", "Title");
                grid.Columns.RemoveAt(0);
                grid.Columns.Add(new ProgressColumn());
                List<int> threads = new List<int>();
                grid.Invalidated += delegate { lock (threads) threads.Add(Thread.CurrentThread.ManagedThreadId); };
                form.Show();
                // Calls DoEvents every 10 ms for 1.5 seconds, so queued messages, including the
                // grid's own, are handled on this thread.
                for (DateTime end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();

                Assert.True(grid.Frame >= 2);
                lock (threads) Assert.All(threads, id => Assert.Equal(Thread.CurrentThread.ManagedThreadId, id));
            }
        }
    }
}
