using System;
using System.Windows.Forms;
using TORLAFEN.UI;
using Xunit;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// An exception thrown on the UI thread of a program started by the Starter reaches the error
	/// dialog the Starter was given; Abort closes the program.
	/// </summary>
	public class StarterTests
	{
		public class ThrowingForm : Form
		{
			private readonly Timer _timer = new Timer { Interval = 100 };

			protected override void OnShown(EventArgs e)
			{
				base.OnShown(e);
				_timer.Tick += (s, a) => { _timer.Stop(); throw new InvalidOperationException("UI thread failure"); };
				_timer.Start();
			}
		}

		public class RecordingErrorDialog : IErrorAlertDialog
		{
			public static Exception Shown;

			public DialogResult ShowError(Exception e)
			{
				Shown = e;
				return DialogResult.Abort;
			}
		}

		[Fact]
		public void UiThreadExceptionReachesErrorDialog()
		{
			UIGlobal.Labeling = new LabelingConfig { AppTitle = "Starter test" };

			Starter<ThrowingForm, RecordingErrorDialog>.Run(null);

			Assert.IsType<InvalidOperationException>(RecordingErrorDialog.Shown);
			Assert.Equal("UI thread failure", RecordingErrorDialog.Shown.Message);
		}

		/// <summary>
		/// Two processes of one program: the second sees the first running, and not once the first
		/// was killed. The processes are Mono's C# shell, running the limiter the Starter runs.
		/// </summary>
		[Fact]
		public void ASecondStartSeesTheFirstUntilItIsKilled()
		{
			string library = typeof(InstanceLimiter).Assembly.Location;
			Func<bool, System.Diagnostics.Process> start = hold => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("csharp",
				"-r:\"" + library + "\" -e \"using (var l = new TORLAFEN.UI.InstanceLimiter(null, 1)) { System.Console.WriteLine(l.AlreadyRunning); " + (hold ? "System.Console.ReadLine(); " : "") + "}\"")
			{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			Func<System.Diagnostics.Process, string> running = process => process.StandardOutput.ReadLine();
			using (var first = start(true))
			{
				Assert.Equal("False", running(first));
				using (var second = start(false))
					Assert.Equal("True", running(second));
				first.Kill();
				first.WaitForExit();
			}
			using (var next = start(false))
				Assert.Equal("False", running(next));
		}
	}
}
