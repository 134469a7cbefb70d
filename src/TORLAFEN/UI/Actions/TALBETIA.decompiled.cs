/*
 * Routes global key presses to shortcut-bound actions and keeps the component model that groups
 * actions and binds them to UI components. ActionActivityCatcher listens to UserActivityCatcher's
 * global key-down event and looks up the actions registered for that key through AssignShortcut.
 * It picks one action using the active form, each action list's scope control and its Active flag,
 * and falls back to a conflict dialog when several qualify. ActionList owns ActionGroup objects,
 * each holding an ActionCollection, and as a designer extender maps components to action names. On
 * application idle it raises Update and refreshes every action, and BeginInit/EndInit defer
 * binding until all groups are loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Actions.Properties;
using TORLAFEN.Utils;

namespace TORLAFEN.UI.Actions
{
	internal static class ActionActivityCatcher
	{
		/// <summary>
		/// When a text-entry control has focus, these key combinations are not treated as
		/// shortcuts, so the control keeps its own editing behavior.
		/// </summary>
		private static readonly List<Keys> IgnorableTextBoxKeys = new List<Keys>
		{
			Keys.Delete,
			Keys.C | Keys.Control,
			Keys.V | Keys.Control,
			Keys.X | Keys.Control,
			Keys.Z | Keys.Control,
			Keys.Z | Keys.Shift | Keys.Control,
			Keys.Back | Keys.Alt,
			Keys.Back | Keys.Shift | Keys.Alt,
			Keys.A | Keys.Control,
			Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Control,
			Keys.LButton | Keys.MButton | Keys.Back | Keys.Space | Keys.Shift
		};

		/// <summary>
		/// Several actions can share one key. A key's list stays in the map after its actions are
		/// removed, and HandleActions treats an empty list as no match.
		/// </summary>
		private static SortedList<Keys, List<Action>> _actions = new SortedList<Keys, List<Action>>();

		/// <summary>
		/// A static constructor runs before the first use of a static member, which here is the
		/// first AssignShortcut call, so global key handling starts only once a shortcut is
		/// assigned.
		/// </summary>
		static ActionActivityCatcher()
		{
			UserActivityCatcher.Instance.OnGlobalKeyDown += HandleActions;
		}

		/// <summary>
		/// Checks in a fixed order: key lookup, then the text-box exclusion, then action selection.
		/// It returns true after running an action, and also when nothing was chosen but a
		/// non-local action was scanned, so that key is still reported as handled.
		/// </summary>
		private static bool HandleActions(Keys keyData)
		{
			if (_actions.TryGetValue(keyData, out var matchingActions) && matchingActions.Count != 0)
			{
				if (ShouldIgnoreKey(keyData))
				{
					return false;
				}
				bool hasGlobalActions;
				Action actionToExecute = GetActionForExecution(matchingActions, out hasGlobalActions);
				if (actionToExecute != null)
				{
					actionToExecute.Execute();
					return true;
				}
				return hasGlobalActions;
			}
			return false;
		}

		/// <summary>
		/// Scans candidates in registration order. A candidate qualifies only if its list's scope
		/// control is visible and undisposed, an active form exists, and that form is not a
		/// different modal form. The first qualifying candidate whose list is Active wins at once.
		/// Inactive local candidates are dropped and inactive global ones are collected for the
		/// dialog. Example: global A in an inactive list and global B in an active list returns B.
		/// Two globals in inactive lists open the dialog with both.
		/// </summary>
		private static Action GetActionForExecution(List<Action> actions, out bool hasGlobalActions)
		{
			hasGlobalActions = false;
			List<Action> relevantActions = new List<Action>();
			foreach (Action action in actions)
			{
				// Set before any filtering, so a global action counts even when it is skipped
				// later. Candidates after an early return are not scanned.
				if (!action.IsLocal)
				{
					hasGlobalActions = true;
				}
				if (action.ActionList == null)
				{
					continue;
				}
				IShortcutsInfo info = action.ActionList.ActionListInfo;
				if (info != null && info.ShortcutScopeControl != null && !info.ShortcutScopeControl.IsDisposed && info.ShortcutScopeControl.Visible)
				{
					Form form = Form.ActiveForm;
					if (form == null)
					{
						continue;
					}
					Form scopeForm = info.ShortcutScopeControl.FindForm();
					// A modal active form blocks scopes on other forms, and a minimized form never
					// receives shortcuts.
					if (scopeForm == null || (form.Modal && scopeForm != form) || scopeForm.WindowState == FormWindowState.Minimized)
					{
						continue;
					}
					// Refreshes state just before reading Visible and Enabled, so the choice uses
					// current values rather than the last idle refresh.
					action.OnUpdate(true);
					if (!action.Visible || !action.Enabled)
					{
						continue;
					}
					if (action.IsLocal)
					{
						if (info.Active)
						{
							return action;
						}
						continue;
					}
					if (info.Active)
					{
						return action;
					}
					relevantActions.Add(action);
				}
			}
			if (relevantActions.Count > 0)
			{
				return ConflictResolvingDialog.ChooseAction(relevantActions);
			}
			return null;
		}

		/// <summary>
		/// Descends from the active form through nested ContainerControl.ActiveControl links and
		/// returns the innermost focused non-container control. It returns null when there is no
		/// active form or a container has no active control.
		/// </summary>
		private static Control GetActiveControl()
		{
			for (ContainerControl current = Form.ActiveForm; current != null; current = current.ActiveControl as ContainerControl)
			{
				if (!(current.ActiveControl is ContainerControl))
				{
					return current.ActiveControl;
				}
			}
			return null;
		}

		private static bool ShouldIgnoreKey(Keys keyData)
		{
			if (IsTextEntryControl(GetActiveControl()) && IgnorableTextBoxKeys.Contains(keyData))
			{
				return true;
			}
			return false;
		}

		private static bool IsTextEntryControl(Control activeControl)
		{
			if (activeControl is TextBox || activeControl is UpDownBase || activeControl is RichTextBox)
			{
				return true;
			}
			// Only the DropDown style has an editable text area. A DropDownList combo is not
			// treated as text entry.
			if (activeControl is ComboBox && (activeControl as ComboBox).DropDownStyle == ComboBoxStyle.DropDown)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Zero means no shortcut. Removing before adding means that reassigning the same key
		/// removes the action and re-appends it at the end of that key's list.
		/// </summary>
		internal static void AssignShortcut(Action action, Keys newKey, Keys oldKey)
		{
			if (oldKey != 0)
			{
				RemoveAction(action, oldKey);
			}
			if (newKey != 0)
			{
				AddAction(action, newKey);
			}
		}

		private static void AddAction(Action action, Keys newKey)
		{
			if (!_actions.TryGetValue(newKey, out var actions))
			{
				actions = new List<Action>();
				_actions.Add(newKey, actions);
			}
			// Keeps each action at most once per key.
			if (!actions.Contains(action))
			{
				actions.Add(action);
			}
		}

		private static void RemoveAction(Action action, Keys oldkey)
		{
			if (_actions.TryGetValue(oldkey, out var actions))
			{
				actions.Remove(action);
			}
		}
	}
	/// <summary>
	/// Stamps the owning ActionList on each action it adds. Removals go through
	/// ActionList.RemoveInternal, so the action's component bindings are dropped too.
	/// </summary>
	public class ActionCollection : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Null until the owning group is attached to a list; ActionGroup then updates it in place.
		/// </summary>
		internal ActionList ActionList;

		private List<Action> m_List = new List<Action>();

		object IList.this[int index]
		{
			get
			{
				return m_List[index];
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public Action this[int index]
		{
			get
			{
				return m_List[index];
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public int Count => m_List.Count;

		public bool IsSynchronized => true;

		public object SyncRoot => this;

		public bool IsFixedSize => false;

		public bool IsReadOnly => false;

		public ActionCollection(ActionList ActionList)
		{
			this.ActionList = ActionList;
		}

		public Action Find(string name)
		{
			return m_List.Find((Action action) => action.Name == name);
		}

		/// <summary>
		/// Swaps with the previous entry, and index 0 is a no-op. Example: [a,b,c] with MoveUp(2)
		/// becomes [a,c,b].
		/// </summary>
		internal void MoveUp(int index)
		{
			if (index > 0)
			{
				Action action = m_List[index];
				m_List[index] = m_List[index - 1];
				m_List[index - 1] = action;
			}
		}

		internal void MoveDown(int index)
		{
			// The last index is a no-op because there is nothing after it to swap with.
			if (index < m_List.Count - 1)
			{
				Action action = m_List[index];
				m_List[index] = m_List[index + 1];
				m_List[index + 1] = action;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		public void CopyTo(Array array, int index)
		{
			Action[] actions = new Action[Count];
			m_List.CopyTo(actions);
			actions.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the new item's index, which is Count-1 after the append.
		/// </summary>
		public int Add(object value)
		{
			if (!(value is Action action))
			{
				throw new Exception("Incorrect type in Add: " + value.GetType().Name + ". " + new StackTrace().ToString());
			}
			action.ActionList = ActionList;
			m_List.Add(action);
			return Count - 1;
		}

		public void AddRange(Action[] actions)
		{
			foreach (Action action in actions)
			{
				Add(action);
			}
		}

		public void Clear()
		{
			// Removes from the end so that earlier indices stay valid while each RemoveAt unbinds
			// its components.
			for (int i = Count - 1; i >= 0; i--)
			{
				RemoveAt(i);
			}
			m_List.Clear();
		}

		public bool Contains(object value)
		{
			return m_List.Contains(value as Action);
		}

		public int IndexOf(object value)
		{
			return m_List.IndexOf(value as Action);
		}

		public void Insert(int index, object value)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Remove(object value)
		{
			int index = m_List.IndexOf(value as Action);
			if (index > -1)
			{
				RemoveAt(index);
			}
		}

		public void RemoveAt(int index)
		{
			// Unbinding goes through the owning ActionList, so the collection must be attached to
			// one before items are removed.
			Action action = m_List[index];
			ActionList.RemoveInternal(action);
			m_List.RemoveAt(index);
		}
	}
	/// <summary>
	/// Display state for one case value; the case object is fixed at construction while the other
	/// fields stay writable.
	/// </summary>
	public class ActionCaseDetails
	{
		private object _Case;

		public string Text;

		public string Tooltip;

		public Image Image;

		public bool Checked;

		public bool Enabled = true;

		public object Case => _Case;

		internal ActionCaseDetails(object Case, string Text)
		{
			_Case = Case;
			this.Text = Text;
		}
	}
}
namespace TORLAFEN.UI.Actions
{
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class ActionGroup : Component, ICloneable
	{
		private ActionCollection _actions;

		private ActionList _actionList;

		private string _localizedText;

		private Image _image;

		private string _name = string.Empty;

		private string _text = string.Empty;

		private int _imageIndex = -1;

		/// <summary>
		/// When sited, the site's name wins and is cached in _name, then Action.GetComponentName
		/// derives the returned name from the component and that cached value.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get
			{
				if (base.Site != null)
				{
					_name = base.Site.Name;
				}
				_name = Action.GetComponentName(this, _name);
				return _name;
			}
			set
			{
				_name = value;
				if (base.Site != null)
				{
					base.Site.Name = value;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("List of actions")]
		public ActionCollection Actions => _actions;

		[Browsable(false)]
		public string LocalizedText
		{
			// Cached after first read. It comes from Text through Resources.LocalizeIf, or from
			// Name when Text is empty; setting Text clears the cache.
			get
			{
				if (_localizedText == null)
				{
					_localizedText = ((!string.IsNullOrEmpty(_text)) ? global::TORLAFEN.UI.Actions.Properties.Resources.LocalizeIf(_text) : Name);
				}
				return _localizedText;
			}
		}

		[Localizable(true)]
		public string Text
		{
			get
			{
				if (!string.IsNullOrEmpty(_text))
				{
					return _text;
				}
				return Name;
			}
			set
			{
				_text = value;
				_localizedText = null;
			}
		}

		internal ActionList ActionList
		{
			get
			{
				return _actionList;
			}
			// Assigning null leaves the collection and actions untouched. Otherwise the new list
			// is pushed into the collection and every action, so later adds, removals and update
			// routing use it.
			set
			{
				_actionList = value;
				if (value == null)
				{
					return;
				}
				if (_actions != null)
				{
					Actions.ActionList = value;
					foreach (Action action in Actions)
					{
						action.ActionList = value;
					}
				}
				else
				{
					_actions = new ActionCollection(value);
				}
			}
		}

		[Browsable(false)]
		public ImageList ImageList => ActionList?.Images;

		[TypeConverter(typeof(ImageIndexConverter))]
		public int ImageIndex
		{
			// A stored index reads as -1 when there is no image list or it is out of range.
			// Example: stored 5 with 3 images returns -1 while the field keeps 5.
			get
			{
				if (_imageIndex > -1 && (ImageList == null || _imageIndex >= ImageList.Images.Count))
				{
					return -1;
				}
				return _imageIndex;
			}
			set
			{
				// A non-negative index and an explicit Image are mutually exclusive: each setter
				// clears the other.
				if (value > -1)
				{
					_image = null;
				}
				_imageIndex = value;
			}
		}

		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
				_imageIndex = -1;
			}
		}

		[Browsable(false)]
		public Image ShownImage
		{
			get
			{
				if (_image != null)
				{
					return _image;
				}
				// An explicit image takes priority; otherwise the validated index selects from the
				// list's images.
				if (ImageIndex > -1 && ImageIndex < ActionList.Images.Images.Count)
				{
					return ActionList.Images.Images[ImageIndex];
				}
				return null;
			}
		}

		public ActionGroup()
		{
			// Starts unattached. The ActionList setter later attaches this same collection instead
			// of replacing it.
			_actions = new ActionCollection(null);
		}

		protected override void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			foreach (Action action in Actions)
			{
				action.Dispose();
			}
			_actions.Clear();
		}

		/// <summary>
		/// Designer serialization finds these ShouldSerialize methods by naming convention to
		/// decide which properties to write out.
		/// </summary>
		private bool ShouldSerializeText()
		{
			return !string.IsNullOrEmpty(Text);
		}

		private bool ShouldSerializeImageIndex()
		{
			return _imageIndex != -1;
		}

		internal bool ShouldSerializeImage()
		{
			return Image != null;
		}

		public object Clone()
		{
			return new ActionGroup();
		}
	}
}
namespace TORLAFEN.UI.Actions
{
	/// <summary>
	/// As an extender provider, it gives supported components designer properties Action and
	/// ApplyActionText, backed by the Get/Set pairs below.
	/// </summary>
	[ProvideProperty("Action", typeof(Component))]
	[ProvideProperty("ApplyActionText", typeof(Component))]
	public class ActionList : Component, IExtenderProvider, ISupportInitialize
	{
		private class ControlShortcutsInfoProvider : IShortcutsInfo
		{
			private Control _control;

			public string OwnerName => _control.ToString();

			/// <summary>
			/// True only when the control's form is the active form and the control is either the
			/// form itself or on the ActiveControl chain from it. Example: the form's ActiveControl
			/// is panel P and P.ActiveControl is C, so C is active but a sibling of C is not.
			/// </summary>
			public bool Active
			{
				get
				{
					ContainerControl parent = _control.FindForm();
					if (parent != Form.ActiveForm)
					{
						return false;
					}
					if (parent == _control)
					{
						return true;
					}
					while (parent != null)
					{
						if (parent.ActiveControl == _control)
						{
							return true;
						}
						parent = parent.ActiveControl as ContainerControl;
					}
					return false;
				}
			}

			public Control ShortcutScopeControl => _control;

			public ControlShortcutsInfoProvider(Control control)
			{
				if (control == null)
				{
					throw new ArgumentNullException();
				}
				_control = control;
			}
		}

		/// <summary>
		/// While true, the Update and Click events are suppressed.
		/// </summary>
		private bool _DesignAtRuntime;

		/// <summary>
		/// Component to bound action name. _ApplyTextControls maps component to flag, and a missing
		/// entry means true.
		/// </summary>
		private Hashtable m_Controls = new Hashtable();

		private Hashtable _ApplyTextControls = new Hashtable();

		private ActionGroupCollection m_Groups;

		private ImageList m_Images;

		/// <summary>
		/// False between BeginInit and EndInit, while the setters only record values.
		/// </summary>
		private bool m_bInitialized = true;

		private bool _UpdateEnabled = true;

		/// <summary>
		/// Actions that were disabled when DesignAtRuntime was turned on; they are disabled again
		/// when it is turned off.
		/// </summary>
		private List<Action> TempEnabled = new List<Action>();

		/// <summary>
		/// Groups that existed before BeginInit; EndInit appends them after the groups loaded
		/// meanwhile.
		/// </summary>
		private ActionGroupCollection priorGroups;

		private DateTime LastIdle = DateTime.MinValue;

		private IContainer components;

		internal static string NoAction => global::TORLAFEN.UI.Actions.Properties.Resources.Localize("<No action>");

		/// <summary>
		/// Flattens groups in order, so Find returns the first action with a matching name.
		/// </summary>
		[Browsable(false)]
		public IEnumerable Actions
		{
			get
			{
				foreach (ActionGroup actionGroup in ActionGroups)
				{
					if (actionGroup.Actions == null)
					{
						continue;
					}
					foreach (Action action in actionGroup.Actions)
					{
						yield return action;
					}
				}
			}
		}

		[Browsable(false)]
		public bool UpdateEnabled
		{
			get
			{
				return _UpdateEnabled;
			}
			set
			{
				// Turning updates back on triggers an immediate refresh rather than waiting for
				// the next idle.
				if (_UpdateEnabled != value)
				{
					_UpdateEnabled = value;
					if (_UpdateEnabled)
					{
						ForceUpdate();
					}
				}
			}
		}

		[Browsable(false)]
		public bool DesignAtRuntime
		{
			get
			{
				return _DesignAtRuntime;
			}
			set
			{
				if (_DesignAtRuntime == value)
				{
					return;
				}
				_DesignAtRuntime = value;
				if (_DesignAtRuntime)
				{
					foreach (Action action in Actions)
					{
						if (!action.Enabled)
						{
							TempEnabled.Add(action);
						}
					}
					return;
				}
				// Re-disables the recorded actions, then lets the update pass recompute states.
				foreach (Action item in TempEnabled)
				{
					item.Enabled = false;
				}
				OnUpdate();
				TempEnabled.Clear();
			}
		}

		[MergableProperty(false)]
		[Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		[Description("List of action group")]
		public ActionGroupCollection ActionGroups => m_Groups;

		public ImageList Images
		{
			get
			{
				return m_Images;
			}
			set
			{
				// Each action refreshes its image because indices now refer to the new list.
				m_Images = value;
				foreach (Action action in Actions)
				{
					action.RefreshImage();
				}
			}
		}

		[Browsable(false)]
		internal bool IsClickable => this.Click != null;

		public IShortcutsInfo ActionListInfo { get; private set; }

		internal bool OwnerDisposed
		{
			get
			{
				// With no info provider or no scope control, the owner is never considered
				// disposed.
				if (ActionListInfo == null || ActionListInfo.ShortcutScopeControl == null)
				{
					return false;
				}
				Control ctrl = ActionListInfo.ShortcutScopeControl;
				return ctrl.IsDisposed || ctrl.Disposing;
			}
		}

		public event EventHandler Click;

		public event EventHandler Update;

		public ActionList()
		{
			initialize();
		}

		/// <summary>
		/// Adding to the container first sites the component, so DesignMode in initialize can be
		/// true here. With the parameterless constructor there is no site and it is false.
		/// </summary>
		public ActionList(IContainer container)
		{
			container.Add(this);
			initialize();
		}

		private void initialize()
		{
			m_Groups = new ActionGroupCollection(this);
			InitializeComponent();
			if (!base.DesignMode)
			{
				// Dispose unsubscribes under the same DesignMode condition.
				Application.Idle += Application_Idle;
			}
		}

		private void DisposeAll()
		{
			foreach (ActionGroup actionGroup in ActionGroups)
			{
				actionGroup.Dispose();
			}
		}

		public void ForceUpdate()
		{
			OnUpdate();
		}

		internal void OnUpdate()
		{
			// Raises the list-level Update with this as sender and null args, then refreshes every
			// action.
			if (this.Update != null && !_DesignAtRuntime)
			{
				this.Update(this, null);
			}
			foreach (ActionGroup actionGroup in ActionGroups)
			{
				foreach (Action action in actionGroup.Actions)
				{
					action.OnUpdate(false);
				}
			}
		}

		private void Application_Idle(object sender, EventArgs e)
		{
			DateTime utcNow = DateTime.UtcNow;
			// Runs at most once a second while idle, unless user activity happened since the last
			// run. Example: last run at 0.0s, idle at 0.5s with no activity is skipped; a key
			// press at 0.6s lets idle at 0.7s run.
			if (((utcNow - LastIdle).TotalSeconds > 1.0 || LastIdle < UserActivityCatcher.Instance.LastUserActivity) && UpdateEnabled)
			{
				LastIdle = utcNow;
				OnUpdate();
			}
		}

		[DefaultValue(true)]
		[Category("Actions")]
		public bool GetApplyActionText(Component control)
		{
			if (!_ApplyTextControls.ContainsKey(control))
			{
				return true;
			}
			return (bool)_ApplyTextControls[control];
		}

		/// <summary>
		/// During initialization the value is just stored. Afterwards only a real change is stored
		/// and triggers a refresh. Exceptions go to a message box instead of the caller.
		/// </summary>
		public void SetApplyActionText(Component control, bool value)
		{
			try
			{
				if (m_bInitialized)
				{
					if (GetApplyActionText(control) != value)
					{
						_ApplyTextControls[control] = value;
						OnUpdate();
					}
				}
				else
				{
					_ApplyTextControls[control] = value;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show($"{ex.Message}\n{ex.StackTrace}");
			}
		}

		private bool ShouldSerializeApplyActionText(Component control)
		{
			return !GetApplyActionText(control);
		}

		[Category("Actions")]
		public string GetAction(Component control)
		{
			return m_Controls[control] as string;
		}

		public void SetAction(Component control, string value)
		{
			try
			{
				// Before EndInit, names are only recorded because the actions may not exist yet,
				// and EndInit replays them. After init, an empty string is stored without binding
				// and null is ignored.
				if (m_bInitialized && !string.IsNullOrEmpty(value))
				{
					string action = GetAction(control);
					if (action != value)
					{
						// Choosing the "<No action>" entry unbinds the control. Any other name
						// binds only if an action of that name exists.
						if (value == NoAction)
						{
							m_Controls.Remove(control);
						}
						else
						{
							Action action2 = Find(value);
							if (action2 != null)
							{
								m_Controls[control] = value;
								action2.Add(control);
							}
						}
						// The new action is attached before the previous one releases the control.
						if (action != null)
						{
							Action action2 = Find(action);
							if (action2 != null)
							{
								action2.Remove(control);
							}
						}
					}
				}
				else if (value != null)
				{
					m_Controls[control] = value;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show($"{ex.Message}\n{ex.StackTrace}");
			}
		}

		private bool ShouldSerializeAction(Component control)
		{
			return m_Controls.ContainsKey(control);
		}

		public Action Find(string ActionName)
		{
			foreach (Action action in Actions)
			{
				if (action.Name == ActionName)
				{
					return action;
				}
			}
			return null;
		}

		internal ActionGroup FindGroup(Action _action)
		{
			foreach (ActionGroup actionGroup in ActionGroups)
			{
				if (actionGroup.Actions.Contains(_action))
				{
					return actionGroup;
				}
			}
			return null;
		}

		/// <summary>
		/// Iterates over a snapshot of action.Components, so the loop is unaffected if Remove
		/// alters that list. Each component's name mapping is dropped as well.
		/// </summary>
		internal void RemoveInternal(Action action)
		{
			foreach (ActionSupportComponent item in new List<ActionSupportComponent>(action.Components))
			{
				action.Remove(item.Component);
				m_Controls.Remove(item.Component);
			}
		}

		internal void OnNameChanged(Action action, string OldName)
		{
			// Copies first because a Hashtable cannot be modified while it is enumerated. Every
			// control bound to OldName is repointed to the action's current name.
			Hashtable tmpControls = new Hashtable(m_Controls);
			m_Controls.Clear();
			foreach (DictionaryEntry entry in tmpControls)
			{
				if (OldName == (entry.Value as string))
				{
					m_Controls.Add(entry.Key, action.Name);
				}
				else
				{
					m_Controls.Add(entry.Key, entry.Value);
				}
			}
		}

		public virtual ActionSupportComponent CreateSupport(Action action, Component component)
		{
			// Order matters: ToolStripComboBox is a ToolStripItem, so it must be tested first.
			// Unsupported types get null.
			if (component is ToolStripComboBox)
			{
				return new ActionSupportToolStripComboBox(action, component as ToolStripComboBox);
			}
			if (component is ToolStripItem)
			{
				return new ActionSupportToolStripItem(action, component as ToolStripItem);
			}
			if (component is Button)
			{
				return new ActionSupportButton(action, component as Button);
			}
			if (component is ContextMenuStrip)
			{
				return new ActionSupportContextMenu(action, component as ContextMenuStrip);
			}
			if (component is CheckBox)
			{
				return new ActionSupportCheckBox(action, component as CheckBox);
			}
			return null;
		}

		public void SetToolTips(IEnumerable objects, ToolTip toolTip)
		{
			if (objects == null || toolTip == null)
			{
				return;
			}
			// Recurses into child controls first. A tooltip is set only when the control has none
			// and its bound action has tooltip text to serialize; objects that are not controls
			// are skipped.
			foreach (object @object in objects)
			{
				if (@object is Control control)
				{
					SetToolTips(control.Controls, toolTip);
					if (string.IsNullOrEmpty(toolTip.GetToolTip(control)))
					{
						Action action = Find(GetAction(control));
						if (action != null && action.ShouldSerializeToolTipText())
						{
							toolTip.SetToolTip(control, action.ToolTipText);
						}
					}
				}
			}
		}

		public bool CanExtend(object extendee)
		{
			// Calls CreateSupport with a null action purely as a type test, so the extender
			// properties appear exactly for the types it handles.
			return CreateSupport(null, extendee as Component) != null;
		}

		public void BeginInit()
		{
			// Groups created by designer code go into a fresh collection, while the earlier ones
			// are set aside.
			m_bInitialized = false;
			priorGroups = m_Groups;
			m_Groups = new ActionGroupCollection(this);
		}

		public void EndInit()
		{
			// The flag is set before replaying the bindings, so SetAction takes the binding path
			// and turns the stored names into real component bindings now that the groups are
			// present.
			m_bInitialized = true;
			Hashtable tmpControls = new Hashtable(m_Controls);
			m_Controls.Clear();
			if (priorGroups != null)
			{
				foreach (ActionGroup priorGroup in priorGroups)
				{
					m_Groups.Add(priorGroup);
				}
			}
			priorGroups = null;
			foreach (DictionaryEntry entry in tmpControls)
			{
				SetAction(entry.Key as Component, entry.Value as string);
			}
		}

		internal void RaiseUpdate(Action action)
		{
			// The sender is the action itself. Nothing is raised while design-at-runtime is on or
			// the owner control is going away.
			if (!_DesignAtRuntime && !OwnerDisposed && this.Update != null)
			{
				this.Update(action, EventArgs.Empty);
			}
		}

		internal void RaiseClick(Action action)
		{
			if (!_DesignAtRuntime && !OwnerDisposed && this.Click != null)
			{
				this.Click(action, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each registration replaces the previous one. The Control overload wraps the control and
		/// throws on null.
		/// </summary>
		public void RegisterShortcutsInfoProvider(IShortcutsInfo info)
		{
			ActionListInfo = info;
		}

		public void RegisterShortcutsInfoProvider(Control control)
		{
			ActionListInfo = new ControlShortcutsInfoProvider(control);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!base.DesignMode)
				{
					Application.Idle -= Application_Idle;
				}
				if (components != null)
				{
					components.Dispose();
				}
				DisposeAll();
				m_Groups.Clear();
				m_Controls.Clear();
				ActionListInfo = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
