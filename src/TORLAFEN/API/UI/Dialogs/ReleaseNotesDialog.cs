/*
 * Fetches release notes for each update job that carries UpdateInfo and shows them as HTML. OnLoad
 * counts those jobs, then starts one asynchronous GetReleaseNotes web-service call per job. Each
 * completion appends the returned notes or records an error. Once completions equal the call
 * count, the collected list is serialized to XML, transformed by the embedded XSLT into HTML, put
 * in the browser, and any errors are shown. With no such jobs, the page is rendered at once from
 * the empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TORLAFEN.API.UI.UpdateManager;
using TORLAFEN.UI;

namespace TORLAFEN.API.UI.Dialogs
{
	public partial class ReleaseNotesDialog : TORLAFEN.UI.DialogBase
	{
		UpdateJobList UpdateJobs { get; set; }

		List<UpdateManager.UpdateInfo> UpdateInfoListForDisplay { get; set; }

		/// <summary>
		/// Started and finished request counts; equality triggers rendering. For example, with
		/// three jobs the page is built after the third completion, whether it succeeded or failed.
		/// </summary>
		int CallGetReleaseNotesCnt = 0;
		int CompleteGetReleaseNotesCnt = 0;

		List<string> Errors { get; set; }

		public override bool SmartTopMost => false;

		public ReleaseNotesDialog(UpdateJobList updateJobList)
		{
			this.UpdateJobs = updateJobList;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			UpdateInfoListForDisplay = new List<UpdateManager.UpdateInfo>();
			Errors = new List<string>();

			foreach (var job in UpdateJobs)
			{
				if (job.UpdateInfo.HasValue)
				{
					// The total is counted before any request starts, so the completion check
					// always compares against the full number of calls.
					CallGetReleaseNotesCnt++;
				}
			}

			if (CallGetReleaseNotesCnt > 0)
			{
				Tools.ForEach(
					Tools.Where(UpdateJobs, job => job.UpdateInfo.HasValue),
					job =>
					{
						// Each job gets its own service proxy, addressed relative to
						// LoginSettings._WebServerUrl.
						var um = new UpdateManager.UpdateManager() { Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx" };
						um.GetReleaseNotesCompleted += um_GetReleaseNotesCompleted;
						um.GetReleaseNotesAsync(job.UpdateInfo.Value.BrandID, job.UpdateInfo.Value.ClientTypeID, job.UpdateInfo.Value.BranchName, job.InstalledVersion, job.NewVersion);
					});
			}
			else
			{
				wb.DocumentText = GetHtml();
			}

		}

		void AddError(string message)
		{
			// Each message is kept only once, so several requests failing with the same text
			// produce one line.
			if (!Errors.Contains(message))
				Errors.Add(message);
		}

		void ShowErrors()
		{
			if (Errors.Count > 0)
			{
				System.Windows.Forms.MessageBox.Show(String.Join(Environment.NewLine, Errors.ToArray()), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		Stream LoadXLS()
		{
			Assembly _assembly = Assembly.GetExecutingAssembly();
			return _assembly.GetManifestResourceStream("TORLAFEN.API.UI.ReleaseNotes.xslt");
		}

		private void um_GetReleaseNotesCompleted(object sender, GetReleaseNotesCompletedEventArgs e)
		{
			if (e.Error == null)
			{
				if (e.Result.OK)
				{
					lock (UpdateInfoListForDisplay)
					{
						UpdateInfoListForDisplay.AddRange(e.Result.ReleaseNotesList);
					}
				}
				else
				{
					AddError(e.Result.ErrorText);
				}
			}
			else
			{
				AddError(e.Error.Message);
			}

			// Failures are counted too, so a failed request does not stop the page from rendering.
			CompleteGetReleaseNotesCnt++;

			if (CompleteGetReleaseNotesCnt == CallGetReleaseNotesCnt)
			{
				Cursor = Cursors.WaitCursor;
				try
				{
					wb.DocumentText = GetHtml();
				}
				finally
				{
					Cursor = Cursors.Default;
				}
				ShowErrors();
			}
		}

		private string GetHtml()
		{
			string html = "";

			XmlDocument doc = GetXml();

			XslTransform xslt = new XslTransform();
			// The stylesheet is read from the resource embedded in this assembly.
			XmlReader reader = XmlReader.Create(LoadXLS());
			xslt.Load(reader);

			using (StringWriter writer = new StringWriter())
			{
				// The transform runs with no XSLT arguments and writes the HTML into a string.
				xslt.Transform(doc, null, writer);
				html = writer.ToString();
			}

			return html;
		}

		XmlDocument GetXml()
		{
			XmlDocument doc = new XmlDocument();

			var serializer = new XmlSerializer(typeof(List<UpdateManager.UpdateInfo>));
			using (var stream = new MemoryStream())
			{
				serializer.Serialize(stream, this.UpdateInfoListForDisplay);
				stream.Flush();
				// The stream is rewound so that doc.Load reads the serialized list from its start.
				stream.Seek(0, SeekOrigin.Begin);
				doc.Load(stream);
			}

			return doc;
		}
	}
}
