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
	}
}
