using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.Layout;
using Xunit;

namespace TORLAFEN.Tests
{
	/// <summary>
	/// A panel category registered with the ViewManager, its view opened in the main form's
	/// workspace, and the workspace written out and read back.
	/// </summary>
	public class LayoutTests
	{
		[BusinessPanel("Layout test")]
		public class LayoutTestPanel : BasePanel
		{
		}

		// The category's prototype: a container with one bar, so no default configuration is read.
		private const string Prototype =
			"<Layout><Workspace /><Hidden><DockContainer TopHeader=\"True\"><ToolStrips><ToolStrip Panel=\"Top\" Left=\"0\" Top=\"0\"><ToolSeparator /></ToolStrip></ToolStrips>" +
			"<LayoutTestPanel /></DockContainer></Hidden></Layout>";

		[Fact]
		public void RegisteredCategoryOpensInWorkspaceAndReadsBack()
		{
			using (var form = new Form())
			{
				var workspace = new WorkspaceContainer { Dock = DockStyle.Fill };
				form.Controls.Add(workspace);
				var manager = ViewManager.Manager;
				manager.Register(workspace, null);
				manager.RegisterCategory(typeof(LayoutTestPanel));
				manager.Layout = Prototype;

				var panel = manager.CreateNewView(typeof(LayoutTestPanel), false);

				Assert.IsType<LayoutTestPanel>(panel);
				Assert.Same(panel.DockContainer, workspace.Controls[0]);

				string saved = manager.Layout;
				manager.Layout = saved;

				var container = Assert.IsType<DockContainer>(workspace.Controls.Cast<Control>().Single());
				Assert.IsType<LayoutTestPanel>(container.BasePanel);
				Assert.Single(manager.GetPanels<LayoutTestPanel>());
			}
		}
	}
}
