using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYBEVIO.Tests
{
	/// <summary>
	/// Gives each test a fresh working folder and an emptied registry in a folder of this run's own.
	/// </summary>
	static class Sandbox
	{
		static readonly string root = Path.Combine(Path.GetTempPath(), "cybevio-tests-" + Guid.NewGuid().ToString("N"));
		static int count;

		static Sandbox()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
		}

		public static string Fresh()
		{
			foreach (string name in Registry.LocalMachine.GetSubKeyNames())
				Registry.LocalMachine.DeleteSubKeyTree(name);
			string folder = Path.Combine(root, (++count).ToString());
			Directory.CreateDirectory(folder);
			Directory.SetCurrentDirectory(folder);
			return folder;
		}
	}

	/// <summary>
	/// Runs the tests' windows as a program does: all on one thread of their own (under Mono,
	/// Application.Exit ends the loops of the thread that made the first window only).
	/// </summary>
	static class Ui
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

		static Ui()
		{
			Thread thread = new Thread(delegate() { foreach (Action action in work.GetConsumingEnumerable()) action(); });
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
		}

		public static void Run(Action test)
		{
			Exception error = null;
			ManualResetEvent done = new ManualResetEvent(false);
			work.Add(delegate
			{
				// Each test starts in the culture that the console takes by default.
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
				try { test(); }
				catch (Exception e) { error = e; }
				done.Set();
			});
			done.WaitOne();
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		/// <summary>
		/// Runs a window's message loop while a timer carries out the steps one by one; a step that
		/// returns false is tried again on the next tick. After 30 seconds every window is closed.
		/// </summary>
		public static void Drive(Action show, params Func<bool>[] steps)
		{
			int next = 0;
			DateTime deadline = DateTime.Now.AddSeconds(30);
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				if (next < steps.Length && steps[next]())
					next++;
				else if (DateTime.Now > deadline)
					foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
						form.Close();
			};
			timer.Start();
			show();
			timer.Stop();
			timer.Dispose();
			// Under Mono a quit posted before a loop ends it with its window still open, and
			// Application.Exit posts a quit beside the closing main window's: none may reach the
			// next test's loop.
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				form.Dispose();
			for (int i = 0; i < 3; i++)
				Application.DoEvents();
			Assert.Equal(steps.Length, next);
		}

		// The last opened window of the type.
		public static T Find<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().LastOrDefault();
		}

		// Takes the open message box's text into the list and closes it.
		public static Func<bool> Message(List<string> messages)
		{
			return delegate
			{
				Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
				if (box == null)
					return false;
				messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
				box.Close();
				return true;
			};
		}

		// Runs the action from the message loop, so that a dialog it opens doesn't hold up the timer.
		public static Func<bool> Post(Action action)
		{
			return delegate
			{
				Application.OpenForms.Cast<Form>().Last(f => f.IsHandleCreated).BeginInvoke(action);
				return true;
			};
		}
	}
}
