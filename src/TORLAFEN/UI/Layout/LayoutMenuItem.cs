/*
 * Builds the "Layout" menu, whose drop-down lets the user pick, save, delete, import and export
 * window layouts kept by ViewManager.Manager. The drop-down is rebuilt from scratch in the
 * constructor and again on every opening, so the layout entries match the layout files present at
 * that moment. Each layout entry carries only its name as menu text, and Switch passes that text
 * back to the view manager. Save and Delete offer names from the cached layout files, and file
 * errors in Save, Delete and Export are shown as localized alerts instead of propagating.
 */
using System;
using System.Windows.Forms;
using TORLAFEN.UI.Properties;
using System.Collections.Generic;
using TORLAFEN.UI.Actions;
using System.Drawing.Design;
using TORLAFEN.UI.View;
using Microsoft.Win32;
using System.Drawing.Printing;

namespace TORLAFEN.UI.Layout
{
    /// <summary>
    /// Keeps only the two constructor values as its own state; everything else is read from
    /// ViewManager.Manager each time the drop-down is filled.
    /// </summary>
    sealed class LayoutMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Resource name handed to DefaultLayoutMenuItem; when null or empty, the default entry,
        /// "Clear layout" and their separator are all left out.
        /// </summary>
        readonly string _defaultXMLResource;
        /// <summary>
        /// When false, the download entry and its separator are left out.
        /// </summary>
        readonly bool _showDownloadLayoutItem;
        public LayoutMenuItem(string defaultXMLResource, bool showDownloadLayoutItem)
        {
            this.Text = Resources.Localize("Layout");
            _defaultXMLResource = defaultXMLResource;
            _showDownloadLayoutItem = showDownloadLayoutItem;

            // Filled once here so the drop-down has items before it is first opened;
            // OnDropDownOpened fills it again later.
            FillDropDowns();
        }

        void FillDropDowns()
        {
            // Clearing first keeps repeated fills from piling up copies of every entry.
            DropDownItems.Clear();
            if (!string.IsNullOrEmpty(_defaultXMLResource))
            {
                DropDownItems.Add(new DefaultLayoutMenuItem(_defaultXMLResource));

                DropDownItems.Add(Resources.Localize("Clear layout"),
                    null,
                    (s, e) =>
                    {
                        ViewManager.Manager.ClearAll();
                    });

                DropDownItems.Add(new ToolStripSeparator());
            }

            LayoutFileCollection layouts = ViewManager.Manager.LayoutFiles;
            // Layout entries and their closing separator appear only when at least one layout file
            // exists, so an empty collection adds no separator.
            if (layouts.Count > 0)
            {

                foreach (LayoutFile layout in layouts.List)
                {
                    // Every layout entry shares the Switch handler, which tells them apart only by
                    // Text, so the menu text must stay equal to layout.Name.
                    ToolStripMenuItem itmLayout = new ToolStripMenuItem(layout.Name, null, new EventHandler(Switch));
                    DropDownItems.Add(itmLayout);
                }
                DropDownItems.Add(new ToolStripSeparator());
            }

            if (_showDownloadLayoutItem)
            {
                DropDownItems.Add(Resources.Localize("Download Layouts..."),
                    null,
                    new EventHandler(DownloadLayouts));
                DropDownItems.Add(new ToolStripSeparator());
            }

            // The four file commands are added last in every case, whatever the constructor flags
            // were.
            DropDownItems.Add(Resources.Localize("Save..."),
                    null,
                    new EventHandler(Save));
            DropDownItems.Add(Resources.Localize("Delete..."),
                null,
                new EventHandler(Delete));
            DropDownItems.Add(Resources.Localize("Import..."),
                null,
                new EventHandler(Import));
            DropDownItems.Add(Resources.Localize("Export..."),
                null,
                new EventHandler(Export));
        }

        static void DownloadLayouts(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.DownloadFromTORLAFEN();
        }


        protected override void OnDropDownOpened(EventArgs e)
        {
            // Refilled on every opening, so layouts saved, deleted or imported since the last
            // opening appear in the list.
            FillDropDowns();
            base.OnDropDownOpened(e);
        }

        void Save(object sender, EventArgs e)
        {
            // Names of the cached layout files are offered as choices, with the last used layout
            // name as the starting text.
            List<string> layouts = new List<string>();
            foreach (LayoutFile layout in ViewManager.Manager.CachedLayoutFiles.List)
            {
                layouts.Add(layout.Name);
            }

            string name = InputBox.ExecuteLocalized("Save Layout",
                                            "Enter name of layout:",
                                            ViewManager.Manager.Layouts.LastUsed,
                                            layouts,
                                            false);
            // A null or empty name ends Save with nothing changed.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // Each character not allowed in a file name becomes an underscore, e.g. "a/b" becomes
            // "a_b".
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }

            // A layout with the same name is overwritten; otherwise a new layout is created and
            // added to the list.
            Layout l = ViewManager.Manager.Layouts.Find(name);
            if (l == null)
            {
                l = new Layout();
                l.Name = name;
                ViewManager.Manager.Layouts.List.Add(l);
            }

            // SaveCurrent runs before the file write, so the list already holds the updated layout
            // even when writing below fails.
            l.SaveCurrent();
            try
            {
                ViewManager.Manager.SaveLayoutToFile(l, null, true);
            }
            catch(System.UnauthorizedAccessException)
            {
                MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot save the layout, access to file is denied");
            }
            catch
            {
                MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot save the layout");
            }
        }

        void Delete(object sender, EventArgs e)
        {
            List<string> layouts = new List<string>();
            foreach (LayoutFile layout in ViewManager.Manager.CachedLayoutFiles.List)
            {
                layouts.Add(layout.Name);
            }

            // With no cached layout files there is nothing to choose, so the user is told and
            // nothing else happens.
            if (layouts.Count == 0)
            {
                MessageDialog.AlertLocalized(Parent?.FindForm(), "No saved layouts");
                return;
            }

            string name = InputBox.ExecuteLocalized("Delete Layout",
                                            "Select layout:",
                                            ViewManager.Manager.Layouts.LastUsed,
                                            layouts,
                                            true);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            LayoutFile cacheFile = ViewManager.Manager.CachedLayoutFiles.Find(name);

            // The file is deleted only when a cached layout file has that name; a failed delete
            // returns before the in-memory layout is touched, so that layout stays in the list
            // too.
            if (cacheFile != null)
            {
                try
                {
                    System.IO.File.Delete(cacheFile.FileName);
                }
                catch (System.UnauthorizedAccessException)
                {
                    MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot delete the layout, access to file is denied");
                    return;
                }
                catch
                {
                    MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot delete the layout");
                    return;
                }
            }

            // The in-memory layout with that name is removed as well, even when no file with that
            // name was found.
            Layout regLayout = ViewManager.Manager.Layouts.Find(name);
            if (regLayout != null)
            {
                ViewManager.Manager.Layouts.List.Remove(regLayout);
            }
        }

        void Import(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Filter is a list of label|pattern pairs: XML files first, then all files.
                dialog.Filter = Resources.Localize("XML files|*.xml|All files|*.*");
                dialog.Title = Resources.Localize("Import layout");
                // Only an OK result imports the chosen file.
                if (Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                {
                    ViewManager.Manager.ImportLayout(dialog.FileName);
                }
            }
        }

        void Export(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Resources.Localize("XML files|*.xml|All files|*.*");
                dialog.Title = Resources.Localize("Export layout");
                if (Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                {
                    try
                    {
                        ViewManager.Manager.ExportLayout(dialog.FileName, false);
                    }
                    catch (System.UnauthorizedAccessException)
                    {
                        MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot export the layout, access to file is denied");
                    }
                    catch
                    {
                        MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot export the layout");
                    }
                }
            }
        }

        void Switch(object sender, EventArgs e)
        {
            // sender is the clicked layout entry, whose Text is the layout name set in
            // FillDropDowns.
            ToolStripMenuItem itm = sender as ToolStripMenuItem;
            ViewManager.Manager.Switch(itm.Text);
        }
    }
}
