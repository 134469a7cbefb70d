/*
 * Shows one filter condition as three clickable links (field, operation and readable expression)
 * and lets each part be edited in place. A click places a CaseBox or a condition designer over the
 * link and focuses it. Return or a selection change sends focus back to the link, which fires
 * Leave, and Leave commits the edit; Escape first sets a cancel flag so Leave discards it. All
 * handlers share the captured Condition variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORLAFEN.UI.View;
using TORLAFEN.UI.Properties;
using TORLAFEN.UI.FilterEditor;
using BRIRETO.Filtering.Conditions;

namespace TORLAFEN.UI.FilterEditor
{
  public class ConditionRowControl : Panel
  {
		#region Comtrols
		FilterLinkLabel llLeft;
		FilterLinkLabel llSign;
		FilterLinkLabel llRight;
    #endregion

    #region Constructor and initializer
    public ConditionRowControl()
		{
			llLeft = new FilterLinkLabel();
			llSign = new FilterLinkLabel();
			llRight = new FilterLinkLabel();
			llLeft.Dock = DockStyle.Left;
			llSign.Dock = DockStyle.Left;
			llRight.Dock = DockStyle.Fill;
			// Docking is laid out from the last-added control backwards, so llLeft takes the far
			// left, llSign sits right of it and llRight fills the rest.
			Controls.AddRange(new Control[] { llRight, llSign, llLeft });
			Dock = DockStyle.Fill;
			Height = llLeft.Height;
      llLeft.TabIndex = 0;
      llSign.TabIndex = 1;
      llRight.TabIndex = 2;
    }
		
		public void Initialize<T>(FilterDescription<T> FilterDescription, ICondition<T> Condition, T Prototype)
		{
			llLeft.Text = Condition.Field;
			llSign.Text = Condition.Operation.Text;
			llRight.Text = Condition.ReadableExpression;
			llLeft.LinkClicked += (object sender, LinkLabelLinkClickedEventArgs e) =>
				{
					// Candidates are the IColumn<T> items from GetOneTypeFieldHolders. With
					// exactly one there is nothing to switch to, so the click is ignored; an empty
					// list still opens an empty box.
					var Cases = new List<IColumn<T>>(Condition.GetOneTypeFieldHolders(true).OfType<IColumn<T>>());
					if (Cases.Count == 1)
						return;
					CaseBox cb = new CaseBox();
					cb.AddCases(Cases);
					var def = Cases.Find(col => col.FullTitle == Condition.Field);
					cb.SelectedItem = def;
					Controls.Add(cb);
					cb.Location = llLeft.Location;
					cb.BringToFront();
					cb.Select();
					bool cancel = false;
					cb.KeyDown += (s, kea) =>
						{
							if (kea.KeyCode == Keys.Return || kea.KeyCode == Keys.Escape)
							{
								cancel = kea.KeyCode == Keys.Escape;
								llLeft.Select();
							}
						};
					cb.Leave += (s, ee) =>
						{
							if (!cancel)
							{
								def = cb.SelectedItem as IColumn<T>;
								if (def != null && def.FullTitle != Condition.Field)
								{
									// A different field needs a new condition built by that
									// column. It takes the old condition's slot in
									// FilterDescription.Conditions and keeps its operation and
									// right expression. Reassigning Condition changes the variable
									// that every handler in this method captures, so later edits
									// act on the new condition.
									ICondition<T> aCondition = def.CreateCondition(FilterDescription);
									FilterDescription.Conditions[FilterDescription.Conditions.IndexOf(Condition)] = aCondition;
									aCondition.Operation = Condition.Operation;
									aCondition.RightExpression = Condition.RightExpression;
									Condition = aCondition;
									llLeft.Text = Condition.Field;
									llSign.Text = Condition.Operation.Text;
									llRight.Text = Condition.ReadableExpression;
								}
							}
							Controls.Remove(cb);
						};
					cb.SelectedIndexChanged += (s, ee) =>
					{
						llLeft.Select();
					};
				};
			
			llSign.LinkClicked += (object sender, LinkLabelLinkClickedEventArgs e) =>
				{
					CaseBox cb = new CaseBox();
					cb.AddCases(Condition.Operations);
					cb.SelectedItem = Condition.Operation;
					Controls.Add(cb);
					cb.Location = llSign.Location;
					cb.BringToFront();
					cb.Select();
					bool cancel = false;
					cb.KeyDown += (s, kea) =>
						{
							if (kea.KeyCode == Keys.Return || kea.KeyCode == Keys.Escape)
							{
								cancel = kea.KeyCode == Keys.Escape;
								llSign.Select();
							}
						};
					cb.Leave += (s, ee) =>
						{
							if (!cancel)
							{
								// An operation change is written straight into the current
								// condition; no new condition object is needed.
								Condition.Operation = cb.SelectedItem as BRIRETO.Filtering.Conditions.Operation;
								llSign.Text = Condition.Operation.Text;
							}
							Controls.Remove(cb);
						};
					cb.SelectedIndexChanged += (s, ee) =>
					{
						llSign.Select();
					};
				}; 
			
			llRight.LinkClicked += (object sender, LinkLabelLinkClickedEventArgs e) =>
			{
				IConditionDesigner designer = Condition.GetDesigner(Prototype);
				// A designer with buttons opens in a FloatingForm at the link's screen position.
				// Otherwise its control is embedded over the link and uses the same focus-based
				// commit as the boxes, but Return is accepted only when IsValid passes, and OK
				// runs only then.
				if(designer.ShowButtons)			
				{
					if(!FloatingForm.Show(designer,PointToScreen(llRight.Location)))
						llRight.Text = Condition.ReadableExpression;
				}
				else
				{
					bool cancel = false;
					Controls.Add(designer.Control);
					designer.Control.Location = llRight.Location;
					designer.Control.BringToFront();
					designer.Control.Select();
					designer.Control.KeyDown += (s, kea) =>
					{
						if (kea.KeyCode == Keys.Return && designer.IsValid() || kea.KeyCode == Keys.Escape)
						{
							cancel = kea.KeyCode == Keys.Escape;
							llRight.Select();
						}
					};
					designer.Control.Leave += (s, ee) =>
					{
						if (!cancel && designer.IsValid())
						{
							designer.OK();
							llRight.Text = Condition.ReadableExpression;
						}
						Controls.Remove(designer.Control);
					};
				}
				// Refreshes the link from the condition once the branch above returns.
				llRight.Text = Condition.ReadableExpression;
			};
		}
		#endregion

    #region Overridden events
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);
      // A click on the row's empty area requests focus for the row itself.
      Select();
    }
    #endregion
  }
}
