/*
 * Shows the global message template folders and templates as a tree and edits that model in place.
 * Populate rebuilds the tree from Global.GlobalConfig.MessageTemplates and stores each folder or
 * template object in its node's Tag, so every handler reaches the model through the selected node.
 * Add, modify and delete change the model, patch only the affected tree node instead of
 * repopulating, and raise MessageTemplatesFolders' FireChanged. Import replaces the whole folder
 * list and repopulates, while export writes the whole collection to XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using TORLAFEN.UI;

using TORLAFEN.API.UI;

namespace TORLAFEN.API.UI.Dialogs
{
	public class MessageTemplatesManager : DialogBase
	{
		public MessageTemplatesManager(  )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Populate must run after InitializeComponent, because it fills treeView. Opening the
			// dialog can itself add a default root folder to the global config.
			Populate(  );
		}

		/// <summary>
		/// Throws when no node is selected, so callers depend on Populate having selected a node.
		/// </summary>
		object SelectedObject
		{
			get
			{
				return treeView.SelectedNode.Tag;
			}
		}

		bool IsFolderSelected
		{
			get
			{
				// A node with a null Tag is neither a folder nor a template, because "is" is false
				// for null.
				return SelectedObject is MessageTemplateFolder;
			}
		}

		bool IsTemplateSelected
		{
			get
			{
				return SelectedObject is MessageTemplate;
			}
		}

		void Populate(  )
		{
			// Clearing first keeps a repopulate, such as the one after import, from duplicating
			// nodes.
			treeView.Nodes.Clear(  );

			// This keeps at least one root folder, so Nodes[0] exists for UpdateButtonState and a
			// folder is selected after every Populate.
			if ( Global.GlobalConfig.MessageTemplates.Folders.Count == 0 )
			{
				MessageTemplateFolder folder = new MessageTemplateFolder(  );
				folder.Caption = Resources.Localize( "My message templates" );
				folder.Folders = new List<MessageTemplateFolder>(  );
				folder.Templates = new List<MessageTemplate>(  );

				Global.GlobalConfig.MessageTemplates.Folders.Add( folder );
			}

			PopulateTreeFolders( treeView.Nodes, Global.GlobalConfig.MessageTemplates.Folders );

			// Setting SelectedNode raises AfterSelect, which runs UpdateButtonState for the
			// initial selection.
			if ( treeView.Nodes.Count > 0 )
				treeView.SelectedNode = treeView.Nodes[0];

			// Expanding everything shows nested folders and their templates without extra clicks.
			treeView.ExpandAll(  );
		}

		void UpdateButtonState(  )
		{
			// Example: selecting a template enables Modify and Delete but disables both Add
			// buttons, while selecting a folder enables all four.
			btnModify.Enabled = btnDelete.Enabled = ( treeView.SelectedNode != null );
			btnAddTemplate.Enabled = ( treeView.SelectedNode != null && IsFolderSelected );
			btnAddFolder.Enabled = ( treeView.SelectedNode == null || !IsTemplateSelected );
			// Only the first root folder is protected from deletion. Other root folders can be
			// removed.
			if ( treeView.SelectedNode == treeView.Nodes[0] )
				btnDelete.Enabled = false;
		}

		void PopulateTreeFolders( TreeNodeCollection nodes, List<MessageTemplateFolder> folders )
		{
			// Lists may be null, for example in imported XML, and are then skipped.
			if ( folders == null || folders.Count == 0 )
				return;

			// Each folder node gets its subfolders first, recursively, and then its templates, so
			// subfolders are listed above templates.
			foreach ( MessageTemplateFolder folder in folders )
			{
				TreeNode folderNode = CreateFolderNode( folder );
				nodes.Add( folderNode );

				PopulateTreeFolders( folderNode.Nodes, folder.Folders );

				if ( folder.Templates != null )
				{
					foreach ( MessageTemplate template in folder.Templates )
						folderNode.Nodes.Add( CreateTemplateNode( template ) );
				}
			}
		}

		TreeNode CreateFolderNode( MessageTemplateFolder folder )
		{
			TreeNode node = new TreeNode( folder.Caption );
			node.Tag = folder;
			// Image index 0 is the folder icon and 1 is the document icon, matching the imageList
			// keys.
			node.ImageIndex = node.SelectedImageIndex = 0;
			return node;
		}

		/// <summary>
		/// A hotkey is shown after the title, e.g. "Reply [Ctrl+R]" for Keys.Control | Keys.R.
		/// </summary>
		TreeNode CreateTemplateNode( MessageTemplate template )
		{
			TreeNode node = new TreeNode( template.Title );
			if ( template.Hotkey != Keys.None )
			{
				string key = TypeDescriptor.GetConverter( typeof( Keys ) ).ConvertToString( template.Hotkey );
				node.Text += " [" + key + "]";
			}
			node.Tag = template;
			node.ImageIndex = node.SelectedImageIndex = 1;
			return node;
		}

		private void btnDelete_Click( object sender, EventArgs e )
		{
			Delete(  );
		}

		void Delete(  )
		{
			if ( SelectedObject == null )
				return;

			// The caption is only used for the confirmation text.
			string caption = IsFolderSelected ? ( (MessageTemplateFolder)SelectedObject ).Caption : ( (MessageTemplate)SelectedObject ).Title;

			if ( !MessageDialog.Confirm( FindForm( ), Resources.Localize( "Are your sure you want to delete {0} ?", caption ), Resources.Localize( "Warning" ), true ) )
			{
				return;
			}

			// A null parent means a root-level folder, which RemoveFolder takes from the global
			// list. Templates only ever appear under folder nodes, so a template always has a
			// parent.
			MessageTemplateFolder parent = treeView.SelectedNode.Parent != null ? treeView.SelectedNode.Parent.Tag as MessageTemplateFolder : null;
			if ( IsTemplateSelected )
				RemoveTemplate( parent );
			else
				RemoveFolder( parent );

			// The node is removed only after the model, because SelectedObject and the parent
			// lookup both read the selected node.
			treeView.SelectedNode.Remove(  );

			// Buttons are re-evaluated against whichever node the tree selects after the removal.
			UpdateButtonState(  );

			MessageTemplateFolders.FireChanged();
		}

		void RemoveTemplate( MessageTemplateFolder parentFolder )
		{
			MessageTemplate template = SelectedObject as MessageTemplate;
			parentFolder.Templates.Remove( template );
		}

		void RemoveFolder( MessageTemplateFolder parentFolder )
		{
			MessageTemplateFolder folder = SelectedObject as MessageTemplateFolder;
			if ( parentFolder == null )
			{
				// Root folders live directly in the global list rather than under a parent folder
				// object.
				Global.GlobalConfig.MessageTemplates.Folders.Remove( folder );
				return;
			}

			parentFolder.Folders.Remove( folder );
		}

		/// <summary>
		/// Any selection that is not a folder is treated as a template.
		/// </summary>
		private void Modify(  )
		{
			if ( IsFolderSelected )
				ModifyFolder(  );
			else
				ModifyTemplate(  );

			// Listeners are notified even when the edit dialog was cancelled or left the caption
			// unchanged.
			MessageTemplateFolders.FireChanged();
		}

		void ModifyTemplate(  )
		{
			MessageTemplateEdit frm = new MessageTemplateEdit(  );
			// The dialog edits this object in place, so on OK only the node text needs refreshing.
			// The node text is rebuilt in the same format as CreateTemplateNode.
			frm.Template = SelectedObject as MessageTemplate;
			// Any result other than Cancel counts as accepted.
			if ( frm.ShowDialog(  ) != DialogResult.Cancel )
			{
				MessageTemplate template = frm.Template;
				treeView.SelectedNode.Text = template.Title;
				if ( template.Hotkey != Keys.None )
				{
					string key = TypeDescriptor.GetConverter( typeof( Keys ) ).ConvertToString( template.Hotkey );
					treeView.SelectedNode.Text += " [" + key + "]";
				}
			}
		}

		void ModifyFolder(  )
		{
			MessageTemplateFolder folder = SelectedObject as MessageTemplateFolder;
			// A null or empty result leaves the caption unchanged.
			string caption = InputBox.ExecuteLocalized( "Edit folder", "New folder name", folder.Caption );
			if ( !string.IsNullOrEmpty( caption ) )
			{
				folder.Caption = caption;
				treeView.SelectedNode.Text = caption;
			}
		}

		/// <summary>
		/// Relies on btnAddTemplate being enabled only while a folder is selected.
		/// </summary>
		void AddTemplate(  )
		{
			MessageTemplateEdit frm = new MessageTemplateEdit(  );
			// FireChanged below runs whether or not the dialog was accepted.
			if ( frm.ShowDialog(  ) != DialogResult.Cancel )
			{
				MessageTemplate template = frm.Template;
				( SelectedObject as MessageTemplateFolder ).AddChild( template );

				// The new node goes under the selected folder node, matching the model parent used
				// by AddChild.
				TreeNode node = CreateTemplateNode( template );
				treeView.SelectedNode.Nodes.Add( node );
				treeView.SelectedNode.Expand(  );
			}
			MessageTemplateFolders.FireChanged();
		}

		private void btnModify_Click( object sender, EventArgs e )
		{
			Modify(  );
		}

		private void btnAddTemplate_Click( object sender, EventArgs e )
		{
			AddTemplate(  );
		}

		private void btnAddFolder_Click( object sender, EventArgs e )
		{
			AddFolder(  );
		}

		void AddFolder(  )
		{
			// The input starts empty, and an empty or null result cancels the add.
			string caption = InputBox.ExecuteLocalized( "Add a new folder", "Folder name", string.Empty );
			if ( string.IsNullOrEmpty( caption ) )
			{
				return;
			}

			// Unlike the default root folder in Populate, Folders and Templates are not assigned
			// here. PopulateTreeFolders skips null lists when the tree is rebuilt later.
			MessageTemplateFolder folder = new MessageTemplateFolder(  );
			folder.Caption = caption;
			( SelectedObject as MessageTemplateFolder ).AddChild( folder );

			TreeNode node = CreateFolderNode( folder );
			treeView.SelectedNode.Nodes.Add( node );
			treeView.SelectedNode.Expand(  );
			MessageTemplateFolders.FireChanged();        
		}

		private void treeView_AfterSelect( object sender, TreeViewEventArgs e )
		{
			UpdateButtonState(  );
		}

		private void btnExport_Click( object sender, EventArgs e )
		{
			Export(  );
		}

		void Export(  )
		{
			// The dialog is owned by this form, and anything other than OK does nothing.
			if ( sfdExportXML.ShowDialog( this ) == DialogResult.OK )
			{
				try
				{
					SaveMessageTemplates( sfdExportXML.FileName );
				}
				catch ( Exception ex )
				{
					// Exceptions from opening or serializing the file are shown to the user
					// instead of propagating.
					MessageDialog.AlertLocalized( FindForm( ), "Cannot save  file: {0}", new object[] { ex.Message } );
				}
			}
		}

		void SaveMessageTemplates( string name )
		{
			XmlSerializer ser = new XmlSerializer( typeof( MessageTemplateFolders ) );
			// FileMode.Create overwrites an existing file. The whole collection is written,
			// including every root folder.
			using ( FileStream aFile = new FileStream( name, FileMode.Create, FileAccess.Write ) )
			{
				ser.Serialize( aFile, TORLAFEN.API.UI.Global.GlobalConfig.MessageTemplates );
			}

		}

		private void btnImport_Click( object sender, EventArgs e )
		{
			Import(  );
		}

		void Import(  )
		{
			if ( ofdImportXml.ShowDialog( this ) == DialogResult.OK )
			{
				try
				{
					LoadMessageTemplates( ofdImportXml.FileName );
				}
				catch ( Exception ex )
				{
					MessageDialog.AlertLocalized( FindForm( ), "Cannot open file: {0}", new object[] { ex.Message } );
				}
			}
		}
		void LoadMessageTemplates( string name )
		{
			// The serializer type matches the one used in SaveMessageTemplates, so exported files
			// can be read back.
			XmlSerializer ser = new XmlSerializer( typeof( MessageTemplateFolders ) );
			XmlReaderSettings settings = new XmlReaderSettings(  );
			// DTDs are rejected, and no external resources are fetched while reading the file.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using ( FileStream aFile = new FileStream( name, FileMode.Open, FileAccess.Read ) )
			{
				// The reader is built from the settings above, so those restrictions apply during
				// deserialization.
				MessageTemplateFolders folders = ser.Deserialize( XmlReader.Create( aFile, settings ) ) as MessageTemplateFolders;
				// An import replaces the whole folder collection rather than merging with it. If
				// the file has no folders, Populate recreates the default root folder.
				Global.GlobalConfig.MessageTemplates.Folders = folders.Folders;
				// Repopulating rebuilds the tree from the replaced list and selects the first root
				// folder again.
				Populate(  );           
				MessageTemplateFolders.FireChanged();
			}
		}

		/// <summary>
		/// Disposing components also releases imageList, which was created with that container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose(  );
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The AfterSelect wiring here is what keeps the buttons in step with the selection. Image
		/// positions 0 and 1 are the indices that the node factory methods assign. btnCancel closes
		/// the dialog with DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent(  )
		{
			this.components = new Container(  );
			ComponentResourceManager resourceManager = new ComponentResourceManager( typeof( MessageTemplatesManager ) );
			this.treeView = new TreeView(  );
			this.imageList = new ImageList( this.components );
			this.btnCancel = new Button(  );
			this.btnAddFolder = new Button(  );
			this.btnAddTemplate = new Button(  );
			this.btnModify = new Button(  );
			this.btnDelete = new Button(  );
			this.btnImport = new Button(  );
			this.btnExport = new Button(  );
			this.sfdExportXML = new SaveFileDialog(  );
			this.ofdImportXml = new OpenFileDialog(  );
			this.SuspendLayout(  );
			// 
			// treeView
			// 
			resourceManager.ApplyResources( this.treeView, "treeView" );
			this.treeView.FullRowSelect = true;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList;
			this.treeView.Name = "treeView";
			this.treeView.AfterSelect += new TreeViewEventHandler( this.treeView_AfterSelect );
			// 
			// imageList
			// 
			this.imageList.ImageStream = ( (ImageListStreamer)( resourceManager.GetObject( "imageList.ImageStream" ) ) );
			this.imageList.TransparentColor = Color.Transparent;
			this.imageList.Images.SetKeyName( 0, "Folder.png" );
			this.imageList.Images.SetKeyName( 1, "Document.png" );
			// 
			// btnCancel
			// 
			resourceManager.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnAddFolder
			// 
			resourceManager.ApplyResources( this.btnAddFolder, "btnAddFolder" );
			this.btnAddFolder.Name = "btnAddFolder";
			this.btnAddFolder.UseVisualStyleBackColor = true;
			this.btnAddFolder.Click += new EventHandler( this.btnAddFolder_Click );
			// 
			// btnAddTemplate
			// 
			resourceManager.ApplyResources( this.btnAddTemplate, "btnAddTemplate" );
			this.btnAddTemplate.Name = "btnAddTemplate";
			this.btnAddTemplate.UseVisualStyleBackColor = true;
			this.btnAddTemplate.Click += new EventHandler( this.btnAddTemplate_Click );
			// 
			// btnModify
			// 
			resourceManager.ApplyResources( this.btnModify, "btnModify" );
			this.btnModify.Name = "btnModify";
			this.btnModify.UseVisualStyleBackColor = true;
			this.btnModify.Click += new EventHandler( this.btnModify_Click );
			// 
			// btnDelete
			// 
			resourceManager.ApplyResources( this.btnDelete, "btnDelete" );
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new EventHandler( this.btnDelete_Click );
			// 
			// btnImport
			// 
			resourceManager.ApplyResources( this.btnImport, "btnImport" );
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler( this.btnImport_Click );
			// 
			// btnExport
			// 
			resourceManager.ApplyResources( this.btnExport, "btnExport" );
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new EventHandler( this.btnExport_Click );
			// 
			// sfdExportXML
			// 
			this.sfdExportXML.DefaultExt = "XML";
			resourceManager.ApplyResources( this.sfdExportXML, "sfdExportXML" );
			// 
			// ofdImportXml
			// 
			this.ofdImportXml.DefaultExt = "XML";
			resourceManager.ApplyResources( this.ofdImportXml, "ofdImportXml" );
			// 
			// MessageTemplatesManager
			// 
			resourceManager.ApplyResources( this, "$this" );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add( this.btnExport );
			this.Controls.Add( this.btnImport );
			this.Controls.Add( this.btnDelete );
			this.Controls.Add( this.btnModify );
			this.Controls.Add( this.btnAddTemplate );
			this.Controls.Add( this.btnAddFolder );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.treeView );
			this.Name = "MessageTemplatesManager";
			this.ResumeLayout( false );
		}

		#endregion

		/// <summary>
		/// This container owns components such as imageList, so Dispose can release them together.
		/// </summary>
		private IContainer components = null;
		private TreeView treeView;
		private Button btnCancel;
		private Button btnAddFolder;
		private Button btnAddTemplate;
		private Button btnModify;
		private Button btnDelete;
		private ImageList imageList;
		private Button btnImport;
		private Button btnExport;
		/// <summary>
		/// Both file dialogs default to the XML extension, and their remaining settings come from
		/// the form resources.
		/// </summary>
		private SaveFileDialog sfdExportXML;
		private OpenFileDialog ofdImportXml;
	}
}
