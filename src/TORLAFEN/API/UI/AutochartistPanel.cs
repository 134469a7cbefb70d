/*
 * Shows chart-pattern and trade-idea lists from a remote pattern service in three tabs, with the
 * selected entry's scores, forecast prices and pattern image beside them. Tab changes, the update
 * action, Enter in the hit-count box, login and OnShow all call SendRequest, which either answers
 * from a static cache or starts an asynchronous service call tagged with the request type.
 * ProcessResponse moves parsing onto a thread-pool worker (LoadFromXml), and every list or
 * progress-bar change goes back to the UI thread through UpdateList. _UpdateOperations holds the
 * request types in flight so duplicate requests are dropped, and _Attempts caps automatic retries.
 * Selecting a list row sets SelectedChartPatterns, which drives UpdateSymbol to refresh the detail
 * area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using TORLAFEN;
using TORLAFEN.API;
using TORLAFEN.API.UI.AutochartistService;
using TORLAFEN.API.UI.Controls;
using TORLAFEN.API.UI.Views;
using TORLAFEN.UI;
using TORLAFEN.UI.Actions;
using TORLAFEN.UI.Controls;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using SplitContainer = System.Windows.Forms.SplitContainer;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// The NewViewRequest string matches the static CreateNewView factory defined below.
	/// </summary>
	[BusinessPanel("AutoChartist", NewViewRequest = "CreateNewView", MultipleMode = MultipleMode.Freeform)]
	public class AutochartistPanel : BasePanel, IColumnSetupListViewContainer
	{
		/// <summary>
		/// Passed to the shared cache as its timeout value; it is not used as a timer anywhere in
		/// this class.
		/// </summary>
		private const int _ServerUpdateInterval = 5000;
		/// <summary>
		/// SendRequest increments _Attempts before comparing, so a reset request gets attempt 1 and
		/// one automatic retry gets attempt 2; a further retry makes it 3 &gt; 2 and stops with
		/// UpdateList.
		/// </summary>
		private const int _MaxAttempts = 2;
		/// <summary>
		/// Also the floor OnShow applies to the spin box, while the constructors default to 10.
		/// </summary>
		private const int _DefaultMaxHits = 30;
		private int _Attempts;
		/// <summary>
		/// Read-only because it is captured once in the constructor, before the link text is
		/// appended, so MouseMove can tell link characters from the text before them.
		/// </summary>
		private readonly int _DisclosureIndex;
		private ChartPatternResult _SelectedChartPatterns;
		private AutochartistService.AutochartistService _Service;
		private PatternsParameters _Parameters;
		/// <summary>
		/// Static, so every panel instance shares it, and keyed only by request type; this is why
		/// the MaxHits setter clears it, since a cached answer reflects the old hit count.
		/// </summary>
		private readonly static TimeoutCache<AutochartistRequestType,AutochartistResponse> _Cache = new TimeoutCache<AutochartistRequestType, AutochartistResponse>(_ServerUpdateInterval);
		internal delegate void ServiceRequestAction(AutochartistRequestType requestType, AutochartistService.AutochartistService service);
		private int _MaxHits = _DefaultMaxHits;
		/// <summary>
		/// Request types whose answer is pending; UpdateList shows the load progress bar while it
		/// is non-empty.
		/// </summary>
		private readonly SafeList<AutochartistRequestType> _UpdateOperations = new SafeList<AutochartistRequestType>();

		private IContainer components;
		private SplitContainer splitContainer;
		private TabControl TabControl;
		private TabPage tpCompleted;
		private TabPage tpEmerging;
		private TabPage tpTradeIdeas;
		private TableLayoutPanel tableLayoutPanel;
		private Label lblTrendChange;
		private Label lblQuality;
		private Label lblInitialTrend;
		private Label lbUniformity;
		private Label lblClarity;
		private Label lblBreakout;
		private Label lblForecastFrom;
		private Label lblForecastTo;
		private Label lblTrendChangeValue;
		private Label lblForecastFromValue;
		private Label lblForecastToValue;
		private Panel pnlSymbol;
		private Button btnNewOrder;
		private Label lblSymbol;
		private ScrollableRichTextBox lblDisclosure;
		private ChartPatternsListView lvCompletedChartPatterns;
		private ChartPatternsListView lvEmergingChartPatterns;
		private TradeIdeasListView lvTradeIdeas;
		private ProgressBar pbImageLoadProgress;
		private BlockProgressBar pbQuality;
		private BlockProgressBar pbInitialTrend;
		private BlockProgressBar pbClarity;
		private BlockProgressBar pbBreakout;
		private BlockProgressBar pbUniformity;
		private ToolTip toolTip;
		private GroupBox gbTopLine;
		private GroupBox gbBottomLine;
		private ProgressBar pbPatternsLoadProgress;
		private ActionGroup groupGeneral;
		private TORLAFEN.UI.Actions.Action actColumnSetup;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem columnSetupToolStripMenuItem;
		private Label lblMaxHits;
		private NumericUpDown nudMaxHits;
		private TORLAFEN.UI.Actions.Action actUpdate;
		private Button btnUpdate;
		private TORLAFEN.UI.Actions.Action actNewOrder;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem updateToolStripMenuItem;
		private ToolStripMenuItem newOrderToolStripMenuItem;
		private ZoomPictureBox zpbPatternImage;

		public static bool IsProPlusUser
		{
			// True when either of two named channels exists or the global property equals "1";
			// without it SendRequest never contacts the service.
			get { return TORLAFENClient.Global.Channels["Pro Plus"] != null || TORLAFENClient.Global.Channels["Premier"] != null || TORLAFENClient.Global.Properties["Autochartist"] == "1"; }
		}

		[XmlSerializable]
		[DefaultValue(AutochartistRequestType.CompletedPatterns)]
		public AutochartistRequestType SelectedPatternsType
		{
			get
			{
				// Reads the type of whichever list sits on the selected tab, so the value follows
				// the visible tab.
				return ((IPatternsTypeDependent)ListView).PatternsType;
			}
			set
			{
				// Any value not matched below falls back to the completed-patterns tab.
				var tab = tpCompleted;
				switch (value)
				{
					case AutochartistRequestType.CompletedPatterns:
						break;
					case AutochartistRequestType.EmergingPatterns:
						tab = tpEmerging;
						break;
					case AutochartistRequestType.TradeIdeas:
						tab = tpTradeIdeas;
						break;
				}
				TabControl.SelectTab(tab);
				// When SelectTab actually changes the tab, TabControl_SelectedIndexChanged also
				// calls SendRequest; the second call is dropped if the first is still in flight.
				SendRequest(resetAttempts: true);
			}
		}

		[XmlSerializable]
		[DefaultValue(_DefaultMaxHits)]
		public int MaxHits
		{
			get { return _MaxHits; }
			set
			{
				if (_MaxHits != value)
				{
					// Clamped to the spin box range 10..1000, so 5 becomes 10 and 5000 becomes
					// 1000; the spin box itself is not updated here.
					_MaxHits = (int)Math.Min(Math.Max(nudMaxHits.Minimum, value), nudMaxHits.Maximum);
					_Cache.Clear();
				}
			}
		}

		[XmlSerializable]
		public int SplitterDistance
		{
			// Persisted with the panel state so the list/detail split is restored.
			get { return splitContainer.SplitterDistance; }
			set { splitContainer.SplitterDistance = value; }
		}

		[XmlIgnore]
		public ChartPatternResult SelectedChartPatterns
		{
			get
			{
				return _SelectedChartPatterns;
			}
			set
			{
				// Equal results by PartialCompareTo skip UpdateSymbol, which avoids restarting the
				// image download for the same pattern.
				if (_SelectedChartPatterns == null || _SelectedChartPatterns.PartialCompareTo(value) != 0)
				{
					_SelectedChartPatterns = value;
					UpdateSymbol();
				}
			}
		}

		[XmlIgnore]
		public IColumnSetupSupport ListView
		{
			get
			{
				// The completed tab also holds the load progress bar, so the loop skips controls
				// that do not support column setup.
				foreach (var c in TabControl.SelectedTab.Controls)
				{
					var support = c as IColumnSetupSupport;
					if (support != null)
						return support;
				}
				// Used when the selected tab holds no such control.
				return lvCompletedChartPatterns;
			}
		}

		public AutochartistPanel()
			: this(AutochartistRequestType.CompletedPatterns)
		{
		}

		public AutochartistPanel(AutochartistRequestType patternsType, int maxHits = 10)
		{
			// Must run first: the MaxHits and SelectedPatternsType setters below touch the spin
			// box and tab control it creates.
			InitializeComponent();
			MaxHits = maxHits;
			// This setter already sends a request; without a connection SendRequest only calls
			// UpdateList.
			SelectedPatternsType = patternsType;
			lblDisclosure.DetectUrls = true;
			_DisclosureIndex = lblDisclosure.TextLength;
			lblDisclosure.AppendTextAsLink("Full Disclosure");
			// Block counts come from the attribute maxima on ChartPatternResult fields;
			// pbUniformity keeps the 10 blocks set in InitializeComponent.
			pbQuality.BlocksCount = GetMaximumConstraint("Quality");
			pbInitialTrend.BlocksCount = GetMaximumConstraint("InitialTrend");
			pbClarity.BlocksCount = GetMaximumConstraint("Clarity");
			pbBreakout.BlocksCount = GetMaximumConstraint("Breakout");
			UpdateSymbol();

			lblMaxHits.Visible = nudMaxHits.Visible = btnUpdate.Visible = true;
		}

		/// <summary>
		/// Returns the first existing panel of this type if there is one, so a new view reuses it
		/// instead of opening a second panel.
		/// </summary>
		public static BasePanel CreateNewView(BasePanel original)
		{
			foreach (var panel in ViewManager.Manager.GetPanels<AutochartistPanel>())
				return panel;
			
			return new AutochartistPanel();
		}
		
		/// <summary>
		/// Returns null when an existing panel of the same type is activated or the new panel is
		/// already on screen; only an off-screen new panel yields a popup form.
		/// </summary>
		public static DockForm CreatePopup(AutochartistRequestType patternsType = AutochartistRequestType.CompletedPatterns, int maxHits = 10)
		{
			foreach (var p in ViewManager.Manager.GetPanels<AutochartistPanel>())
				if (patternsType == p.SelectedPatternsType)
				{
					ViewManager.Manager.Activate(p, false);
					return null;
				}

			var panel = new AutochartistPanel(patternsType, maxHits);
			if (!ViewManager.IsOnScreen(panel))
				return ViewManager.Manager.CreateContainer(panel).Popup(true);
			ViewManager.Manager.Activate(panel, false);
			return null;
		}

		/// <summary>
		/// requestType null means the type of the visible tab; user actions pass resetAttempts
		/// true, while the automatic retry passes false so the attempt cap applies.
		/// </summary>
		private void SendRequest(AutochartistRequestType? requestType = null, bool resetAttempts = true)
		{
			if (resetAttempts)
				_Attempts = 0;
			// Any failed precondition still calls UpdateList so the progress bar reflects the
			// remaining in-flight requests.
			if (!TORLAFENClient.Global.CompleteConnected || ++_Attempts > _MaxAttempts || !IsProPlusUser)
			{
				UpdateList();
				return;
			}
			var type = requestType != null ? requestType.Value : SelectedPatternsType;
			if (_UpdateOperations.Contains(type))
				return;
			_UpdateOperations.Add(type);
			// A cache hit is sent through ProcessResponse with synthetic event args carrying the
			// type as user state, so it takes the same removal and parsing path as a live answer.
			var cached = _Cache.Get(type);
			if (cached != null)
			{
				ProcessResponse(null, new GetAutochartistResponseCompletedEventArgs(new object[] { cached }, null, false, type));
				return;
			}
			// The progress bar is moved onto the visible list only when that list's type is
			// pending.
			var patternsType = ((IPatternsTypeDependent)ListView).PatternsType;
			if (_UpdateOperations.Contains(patternsType))
				pbPatternsLoadProgress.Parent = ListView as ListView;
			pbPatternsLoadProgress.Visible = true;

			// Created lazily on first use; the completion handler is attached only here, so it is
			// subscribed once per panel.
			if (_Service == null)
			{
				_Parameters = new PatternsParameters();
				_Service = new AutochartistService.AutochartistService();
				_Service.GetAutochartistResponseCompleted += ProcessResponse;
			}
			// An empty configured URL keeps the service proxy's own default address.
			if (!string.IsNullOrEmpty(UIGlobal.AutochartistServiceUrl))
				_Service.Url = UIGlobal.AutochartistServiceUrl;

			_Parameters.MaxHits = MaxHits;
			_Parameters.MaxHitsSpecified = true;
			// The type passed as user state comes back in ProcessResponse to identify which
			// request finished.
			_Service.GetAutochartistResponseAsync(
				new AutochartistRequest
					{
						UserName = Global.LoggedUserName,
						Password = Global.LoggedUserPassword,
						RequestType = type,
						Parameters = _Parameters
					}, type);
		}

		/// <summary>
		/// Ignored after disposal; the pending type is removed before parsing so a retry is not
		/// blocked as a duplicate.
		/// </summary>
		private void ProcessResponse(object sender, GetAutochartistResponseCompletedEventArgs e)
		{
			if (!IsDisposed)
			{
				var data = e.UserState as AutochartistRequestType?;
				if (data != null)
					_UpdateOperations.Remove(data.Value);
				if (!e.Cancelled)
				{
					// Parsing runs on the thread pool; an error passes a null response,
					// LoadFromXml returns false, and the retry is queued on the UI thread with
					// resetAttempts false so _MaxAttempts limits it.
					ThreadPool.QueueUserWorkItem(response =>
					{
						if (!LoadFromXml(data, (AutochartistService.AutochartistResponse)response))
							BeginInvoke(new MethodInvoker(() => SendRequest(data, false)));
					}, e.Error == null ? e.Result : null);
				}
				else
					UpdateList();
			}
		}

		/// <summary>
		/// Returns true only when a non-empty pattern or trade-idea list was parsed and queued for
		/// display; false triggers a retry in ProcessResponse.
		/// </summary>
		private bool LoadFromXml(AutochartistRequestType? requestType, AutochartistResponse response)
		{
			if (response != null && response.Status == AutochartistRequestStatus.Done)
			{
				try
				{
					string xmlString = response.Response;
					var contentType = ResponseContentType.Unknown;
					// With no known request type, the content type is detected from the XML
					// itself.
					if (requestType != null)
						switch (requestType.Value)
						{
							case AutochartistRequestType.CompletedPatterns:
							case AutochartistRequestType.EmergingPatterns:
								contentType = ResponseContentType.ChartPatternResult;
								break;
							case AutochartistRequestType.TradeIdeas:
								contentType = ResponseContentType.TradeIdeasResult;
								break;
						}
					else
						contentType = Autochartist.GetContentType(xmlString);
					if (contentType == ResponseContentType.ChartPatternResult)
					{
						var cp = Autochartist<ChartPatterns>.GetResult(xmlString);
						if (cp != null && cp.Count > 0)
						{
							// The Completed flag of the first item chooses the target list, not
							// the request type.
							var cplv = cp[0].Completed == 1 ? lvCompletedChartPatterns : lvEmergingChartPatterns;
							UpdateList(() => cplv.LoadItems(cp));
							return true;
						}
					}
					else if (contentType == ResponseContentType.TradeIdeasResult)
					{
						var ti = Autochartist<TradeIdeas>.GetResult(xmlString);
						if (ti != null && ti.Count > 0)
						{
							UpdateList(() => lvTradeIdeas.LoadItems(ti));
							return true;
						}
					}
					// Cleared so the finally block does not cache an empty or unrecognised answer;
					// successful returns and exceptions thrown earlier still reach the cache step
					// with the type set.
					requestType = null;
				}
				catch (OperationCanceledException e)
				{
				}
				catch (Exception e)
				{
					Debug.Print(e.ToString());
				}
				finally
				{
					if(requestType != null && !string.IsNullOrEmpty(response.Response) && !_Cache.Contains(requestType.Value))
						_Cache.Put(requestType.Value, response);
				}
			}
			// Reached for non-Done status, null response or any unparsed result.
			UpdateList();
			return false;
		}

		/// <summary>
		/// Looks up a public field of ChartPatternResult by name and returns its
		/// ValueConstraintsAttribute MaxValue; a missing field or attribute yields 1.
		/// </summary>
		internal static int GetMaximumConstraint(string valueName)
		{
			var field = typeof(ChartPatternResult).GetField(valueName);
			if(field != null)
			{
				var constraint = System.Attribute.GetCustomAttribute(field, typeof(ValueConstraintsAttribute)) as ValueConstraintsAttribute;
				if(constraint != null)
					return constraint.MaxValue;
			}
			return 1;
		}

		protected internal override void OnShow()
		{
			base.OnShow();
			// Raises the spin box to at least 30; the resulting ValueChanged routes through the
			// MaxHits setter, which clamps and clears the cache if the value differs.
			nudMaxHits.Value = Math.Max(_DefaultMaxHits, MaxHits);
			// These subscriptions are paired with the removals in OnHide, so a hidden panel
			// neither refreshes actions nor reacts to logins.
			actionList.Update += actionList_Update;
			TORLAFENClient.Global.OnLoginComplete += LoginComplete;
			UpdateHeader();
			SendRequest(resetAttempts: true);
		}

		protected internal override void OnHide()
		{
			actionList.Update -= actionList_Update;
			TORLAFENClient.Global.OnLoginComplete -= LoginComplete;
			base.OnHide();
		}

		private void LoginComplete()
		{
			SendRequest(resetAttempts: true);
		}

		private void UpdateHeader()
		{
			if (SelectedChartPatterns == null)
			{
				HeaderText = TORLAFEN.UI.Resources.Localize("AutoChartist");
				lblSymbol.Text = string.Empty;
			}
			else
			{
				// Symbol "ABC" with Interval 15 gives "ABC - 15 Min", which becomes the symbol
				// label and the header suffix.
				var text = string.Format("{0} - {1} Min", SelectedChartPatterns.Symbol, SelectedChartPatterns.Interval);
				HeaderText = string.Format("AutoChartist - {0}", text);
				lblSymbol.Text = text;
			}
		}

		private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Adopts the new tab's current selection before requesting that tab's data.
			SelectedChartPatterns = GetChartPatternResult(((IAutochartistListView)ListView).SelectedObject);
			SendRequest(resetAttempts: true);
		}

		private void lv_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectedChartPatterns = GetChartPatternResult(((IAutochartistListView)sender).SelectedObject);
		}

		/// <summary>
		/// Trade ideas are shown through their embedded pattern details; anything else, or null,
		/// gives null.
		/// </summary>
		internal static ChartPatternResult GetChartPatternResult(object obj)
		{
			if (obj != null)
			{
				var result = obj as ChartPatternResult;
				if (result != null)
					return result;
				var idea = obj as TradeIdeasResult;
				if (idea != null)
					return idea.ChartPatternResultDetails;
			}
			return null;
		}

		private void UpdateList(MethodInvoker updateListView = null)
		{
			if (InvokeRequired)
			{
				// Reschedules itself on the UI thread, since the worker in ProcessResponse calls
				// this off-thread.
				BeginInvoke(new MethodInvoker(() => UpdateList(updateListView)));
				return;
			}
			if (updateListView != null)
			{
				updateListView();
				// Refreshes details after a list reload because the loaded items may replace the
				// selected row.
				UpdateSymbol();
			}
			// A null Tag is one of the conditions actionList_Update needs to enable the update
			// controls.
			TabControl.Tag = null;
			pbPatternsLoadProgress.Visible = _UpdateOperations.Count > 0;
		}

		private void UpdateSymbol()
		{
			if (SelectedChartPatterns == null)
			{
				// Cancels any pending image download so a late image is not shown for a cleared
				// selection.
				zpbPatternImage.CancelAsync();
				pbImageLoadProgress.Visible = false;
				lblSymbol.Text = string.Empty;
				lblTrendChangeValue.Text = string.Empty;
				lblForecastFromValue.Text = 0d.ToString(CultureInfo.CurrentCulture);
				lblForecastToValue.Text = 0d.ToString(CultureInfo.CurrentCulture);
				pbUniformity.Value = 0;
				pbQuality.Value = 0;
				pbInitialTrend.Value = 0;
				pbClarity.Value = 0;
				pbBreakout.Value = 0;
				zpbPatternImage.Image = null;
			}
			else
			{
				// Without an image URL the previous picture is left in place.
				if (!string.IsNullOrEmpty(SelectedChartPatterns.PatternImageUrl))
				{
					pbImageLoadProgress.Visible = true;
					pbImageLoadProgress.Style = ProgressBarStyle.Marquee;
					zpbPatternImage.LoadAsync(SelectedChartPatterns.PatternImageUrl);
				}
				UpdateHeader();
				lblTrendChangeValue.Text = SelectedChartPatterns.Trend;
				lblForecastFromValue.Text = SelectedChartPatterns.PredictionPriceFrom.ToString(CultureInfo.CurrentCulture);
				lblForecastToValue.Text = SelectedChartPatterns.PredictionPriceTo.ToString(CultureInfo.CurrentCulture);
				pbUniformity.Value = SelectedChartPatterns.Uniformity;
				pbQuality.Value = SelectedChartPatterns.Quality;
				pbInitialTrend.Value = SelectedChartPatterns.InitialTrend;
				pbClarity.Value = SelectedChartPatterns.Clarity;
				pbBreakout.Value = SelectedChartPatterns.Breakout;
			}
		}

		private void zpbPatternImage_LoadProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Switches from the marquee style set in UpdateSymbol to real percentages and hides at
			// 100.
			pbImageLoadProgress.Visible = e.ProgressPercentage < 100;
			pbImageLoadProgress.Style = ProgressBarStyle.Continuous;
			pbImageLoadProgress.Value = e.ProgressPercentage;
		}

		private void zpbPatternImage_LoadCompleted(object sender, AsyncCompletedEventArgs e)
		{
			pbImageLoadProgress.Visible = false;
			// Clears an image that finished loading after the selection was cleared.
			if (SelectedChartPatterns == null)
				zpbPatternImage.Image = null;
		}

		private void lblDisclosure_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			MessageDialog.Alert(FindForm(), TORLAFEN.UI.Resources.Localize(Properties.Resources.FullDisclosure), Text);
		}

		private void lblDisclosure_MouseMove(object sender, MouseEventArgs e)
		{
			var pos = lblDisclosure.GetCharIndexFromPosition(e.Location);
			// The strict comparison excludes the character at the captured index; outside the link
			// range every tooltip is removed.
			if (pos > _DisclosureIndex && pos < lblDisclosure.TextLength)
			{
				if (string.IsNullOrEmpty(toolTip.GetToolTip(lblDisclosure)))
					toolTip.SetToolTip(lblDisclosure, TORLAFEN.UI.Resources.Localize(Properties.Resources.FullDisclosure));
			}
			else
				toolTip.RemoveAll();
		}

		private void nudMaxHits_ValueChanged(object sender, EventArgs e)
		{
			// Only stores the value; fetching waits for Enter or the update action.
			MaxHits = (int)nudMaxHits.Value;
		}
		private void nudMaxHits_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Marks the key handled and suppresses it so the spin box does not also process
				// Enter.
				e.Handled = e.SuppressKeyPress = true;
				MaxHits = (int)nudMaxHits.Value;
				SendRequest(resetAttempts: true);
			}
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// Controls are enabled only when connected and the TabControl Tag is null.
			bool enabled = TabControl.Tag == null && TORLAFENClient.Global.CompleteConnected;
			btnUpdate.Enabled = nudMaxHits.Enabled = actUpdate.Enabled = enabled;
			actNewOrder.Enabled = enabled && SelectedChartPatterns != null;
			// The new-order action is shown only when the FX asset class is among the entitled
			// ones.
			actNewOrder.Visible = (AssetClassConditions.EntitledAssetClasses & AssetClass.FX) == AssetClass.FX;
		}

		private void actColumnSetup_Click(object sender, EventArgs e)
		{
			QuickViewPanel<ChartPatternsListView>.ColumnSetup(this);
		}

		private void actUpdate_Click(object sender, EventArgs e)
		{
			SendRequest(resetAttempts: true);
		}

		private void actNewOrder_Click(object sender, EventArgs e)
		{
			// The symbol is resolved asynchronously; the callback opens order entry for a found
			// contract or shows an alert.
			if (SelectedChartPatterns != null)
				Hub.Instance.ResolveContract(SelectedChartPatterns.Symbol, (string)null, delegate(Contract contract)
				{
					if (contract != null)
						OrderEntry.PopulateOrder(contract);
					else
						MessageDialog.AlertLocalized(FindForm(), "Contract not found.");
				});
		}

		public override void ReadState(XmlElement state)
		{
			base.ReadState(state);
			// Column states of all three lists are read and written, not just the visible one.
			lvCompletedChartPatterns.ReadColumnStates(state);
			lvEmergingChartPatterns.ReadColumnStates(state);
			lvTradeIdeas.ReadColumnStates(state);
		}

		public override void WriteState(XmlWriter state)
		{
			base.WriteState(state);
			lvCompletedChartPatterns.WriteColumnState(state);
			lvEmergingChartPatterns.WriteColumnState(state);
			lvTradeIdeas.WriteColumnState(state);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and wires every control; the event handlers above are attached here, so renaming
		/// one requires changing its subscription in this method.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(AutochartistPanel));
			splitContainer = new SplitContainer();
			btnUpdate = new Button();
			lblMaxHits = new Label();
			nudMaxHits = new NumericUpDown();
			TabControl = new TabControl();
			tpCompleted = new TabPage();
			pbPatternsLoadProgress = new ProgressBar();
			lvCompletedChartPatterns = new ChartPatternsListView();
			contextMenu = new ContextMenuStrip(components);
			newOrderToolStripMenuItem = new ToolStripMenuItem();
			updateToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			columnSetupToolStripMenuItem = new ToolStripMenuItem();
			tpEmerging = new TabPage();
			lvEmergingChartPatterns = new ChartPatternsListView();
			tpTradeIdeas = new TabPage();
			lvTradeIdeas = new TradeIdeasListView();
			pbImageLoadProgress = new ProgressBar();
			zpbPatternImage = new ZoomPictureBox();
			tableLayoutPanel = new TableLayoutPanel();
			gbBottomLine = new GroupBox();
			lblTrendChange = new Label();
			lblQuality = new Label();
			gbTopLine = new GroupBox();
			lblInitialTrend = new Label();
			lbUniformity = new Label();
			lblClarity = new Label();
			lblBreakout = new Label();
			lblForecastFrom = new Label();
			lblForecastTo = new Label();
			lblTrendChangeValue = new Label();
			lblForecastFromValue = new Label();
			lblForecastToValue = new Label();
			pbQuality = new BlockProgressBar();
			pbInitialTrend = new BlockProgressBar();
			pbClarity = new BlockProgressBar();
			pbBreakout = new BlockProgressBar();
			pbUniformity = new BlockProgressBar();
			pnlSymbol = new Panel();
			btnNewOrder = new Button();
			lblSymbol = new Label();
			lblDisclosure = new ScrollableRichTextBox();
			toolTip = new ToolTip(components);
			groupGeneral = new ActionGroup();
			actColumnSetup = new TORLAFEN.UI.Actions.Action();
			actUpdate = new TORLAFEN.UI.Actions.Action();
			actNewOrder = new TORLAFEN.UI.Actions.Action();
			((ISupportInitialize)actionList).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			((ISupportInitialize)nudMaxHits).BeginInit();
			TabControl.SuspendLayout();
			tpCompleted.SuspendLayout();
			contextMenu.SuspendLayout();
			tpEmerging.SuspendLayout();
			tpTradeIdeas.SuspendLayout();
			tableLayoutPanel.SuspendLayout();
			pnlSymbol.SuspendLayout();
			SuspendLayout();
			//
			// actionList
			//
			actionList.ActionGroups.Add(groupGeneral);
			//
			// splitContainer
			//
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			splitContainer.Panel1.Controls.Add(btnUpdate);
			splitContainer.Panel1.Controls.Add(lblMaxHits);
			splitContainer.Panel1.Controls.Add(nudMaxHits);
			splitContainer.Panel1.Controls.Add(TabControl);
			resources.ApplyResources(splitContainer.Panel1, "splitContainer.Panel1");
			splitContainer.Panel2.BackColor = Color.White;
			splitContainer.Panel2.Controls.Add(pbImageLoadProgress);
			splitContainer.Panel2.Controls.Add(zpbPatternImage);
			splitContainer.Panel2.Controls.Add(tableLayoutPanel);
			splitContainer.Panel2.Controls.Add(pnlSymbol);
			splitContainer.Panel2.Controls.Add(lblDisclosure);
			//
			// btnUpdate
			//
			resources.ApplyResources(btnUpdate, "btnUpdate");
			btnUpdate.Image = Properties.Resources.Refresh;
			btnUpdate.Name = "btnUpdate";
			btnUpdate.UseVisualStyleBackColor = true;
			btnUpdate.Click += actUpdate_Click;
			//
			// lblMaxHits
			//
			resources.ApplyResources(lblMaxHits, "lblMaxHits");
			lblMaxHits.Name = "lblMaxHits";
			//
			// nudMaxHits
			//
			resources.ApplyResources(nudMaxHits, "nudMaxHits");
			nudMaxHits.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			nudMaxHits.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			nudMaxHits.Name = "nudMaxHits";
			nudMaxHits.Value = new decimal(new int[] { 10, 0, 0, 0 });
			nudMaxHits.ValueChanged += nudMaxHits_ValueChanged;
			nudMaxHits.KeyDown += nudMaxHits_KeyDown;
			//
			// TabControl
			//
			TabControl.Controls.Add(tpCompleted);
			TabControl.Controls.Add(tpEmerging);
			TabControl.Controls.Add(tpTradeIdeas);
			resources.ApplyResources(TabControl, "TabControl");
			TabControl.Multiline = true;
			TabControl.Name = "TabControl";
			TabControl.SelectedIndex = 0;
			TabControl.SelectedIndexChanged += TabControl_SelectedIndexChanged;
			//
			// tpCompleted
			//
			tpCompleted.Controls.Add(pbPatternsLoadProgress);
			tpCompleted.Controls.Add(lvCompletedChartPatterns);
			resources.ApplyResources(tpCompleted, "tpCompleted");
			tpCompleted.Name = "tpCompleted";
			tpCompleted.UseVisualStyleBackColor = true;
			//
			// pbPatternsLoadProgress
			//
			resources.ApplyResources(pbPatternsLoadProgress, "pbPatternsLoadProgress");
			pbPatternsLoadProgress.MarqueeAnimationSpeed = 25;
			pbPatternsLoadProgress.Name = "pbPatternsLoadProgress";
			pbPatternsLoadProgress.Step = 1;
			pbPatternsLoadProgress.Style = ProgressBarStyle.Marquee;
			//
			// lvCompletedChartPatterns
			//
			lvCompletedChartPatterns.AllowColumnReorder = true;
			lvCompletedChartPatterns.ContextMenuStrip = contextMenu;
			lvCompletedChartPatterns.CustomColor = CustomColor.Default;
			resources.ApplyResources(lvCompletedChartPatterns, "lvCompletedChartPatterns");
			lvCompletedChartPatterns.FullRowSelect = true;
			lvCompletedChartPatterns.HideSelection = false;
			lvCompletedChartPatterns.Name = "lvCompletedChartPatterns";
			lvCompletedChartPatterns.OwnerDraw = true;
			lvCompletedChartPatterns.PatternsType = AutochartistRequestType.CompletedPatterns;
			lvCompletedChartPatterns.SelectedObject = null;
			lvCompletedChartPatterns.ShowItemToolTips = true;
			lvCompletedChartPatterns.SortColumn = "ChartPatternResult";
			lvCompletedChartPatterns.SortReverse = true;
			lvCompletedChartPatterns.UseCompatibleStateImageBehavior = false;
			lvCompletedChartPatterns.View = View.Details;
			lvCompletedChartPatterns.VirtualMode = true;
			lvCompletedChartPatterns.SelectedIndexChanged += lv_SelectedIndexChanged;
			//
			// contextMenu
			//
			contextMenu.Items.AddRange(new ToolStripItem[] { newOrderToolStripMenuItem, updateToolStripMenuItem, toolStripSeparator1, columnSetupToolStripMenuItem });
			contextMenu.Name = "contextMenu";
			resources.ApplyResources(contextMenu, "contextMenu");
			//
			// newOrderToolStripMenuItem
			//
			actionList.SetAction(newOrderToolStripMenuItem, "actNewOrder");
			newOrderToolStripMenuItem.Name = "newOrderToolStripMenuItem";
			resources.ApplyResources(newOrderToolStripMenuItem, "newOrderToolStripMenuItem");
			//
			// updateToolStripMenuItem
			//
			actionList.SetAction(updateToolStripMenuItem, "actUpdate");
			resources.ApplyResources(updateToolStripMenuItem, "updateToolStripMenuItem");
			updateToolStripMenuItem.Name = "updateToolStripMenuItem";
			//
			// toolStripSeparator1
			//
			toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
			//
			// columnSetupToolStripMenuItem
			//
			actionList.SetAction(columnSetupToolStripMenuItem, "actColumnSetup");
			columnSetupToolStripMenuItem.Name = "columnSetupToolStripMenuItem";
			resources.ApplyResources(columnSetupToolStripMenuItem, "columnSetupToolStripMenuItem");
			//
			// tpEmerging
			//
			tpEmerging.Controls.Add(lvEmergingChartPatterns);
			resources.ApplyResources(tpEmerging, "tpEmerging");
			tpEmerging.Name = "tpEmerging";
			tpEmerging.UseVisualStyleBackColor = true;
			//
			// lvEmergingChartPatterns
			//
			lvEmergingChartPatterns.AllowColumnReorder = true;
			lvEmergingChartPatterns.ContextMenuStrip = contextMenu;
			lvEmergingChartPatterns.CustomColor = CustomColor.Default;
			resources.ApplyResources(lvEmergingChartPatterns, "lvEmergingChartPatterns");
			lvEmergingChartPatterns.FullRowSelect = true;
			lvEmergingChartPatterns.HideSelection = false;
			lvEmergingChartPatterns.Name = "lvEmergingChartPatterns";
			lvEmergingChartPatterns.OwnerDraw = true;
			lvEmergingChartPatterns.PatternsType = AutochartistRequestType.EmergingPatterns;
			lvEmergingChartPatterns.SelectedObject = null;
			lvEmergingChartPatterns.ShowItemToolTips = true;
			lvEmergingChartPatterns.SortColumn = "ChartPatternResult";
			lvEmergingChartPatterns.SortReverse = true;
			lvEmergingChartPatterns.UseCompatibleStateImageBehavior = false;
			lvEmergingChartPatterns.View = View.Details;
			lvEmergingChartPatterns.VirtualMode = true;
			lvEmergingChartPatterns.SelectedIndexChanged += lv_SelectedIndexChanged;
			//
			// tpTradeIdeas
			//
			tpTradeIdeas.Controls.Add(lvTradeIdeas);
			resources.ApplyResources(tpTradeIdeas, "tpTradeIdeas");
			tpTradeIdeas.Name = "tpTradeIdeas";
			tpTradeIdeas.UseVisualStyleBackColor = true;
			//
			// lvTradeIdeas
			//
			lvTradeIdeas.AllowColumnReorder = true;
			lvTradeIdeas.ContextMenuStrip = contextMenu;
			lvTradeIdeas.CustomColor = CustomColor.Default;
			resources.ApplyResources(lvTradeIdeas, "lvTradeIdeas");
			lvTradeIdeas.FullRowSelect = true;
			lvTradeIdeas.HideSelection = false;
			lvTradeIdeas.Name = "lvTradeIdeas";
			lvTradeIdeas.OwnerDraw = true;
			lvTradeIdeas.PatternsType = AutochartistRequestType.TradeIdeas;
			lvTradeIdeas.SelectedObject = null;
			lvTradeIdeas.ShowItemToolTips = true;
			lvTradeIdeas.SortColumn = "TradeIdeasResult";
			lvTradeIdeas.SortReverse = true;
			lvTradeIdeas.UseCompatibleStateImageBehavior = false;
			lvTradeIdeas.View = View.Details;
			lvTradeIdeas.VirtualMode = true;
			lvTradeIdeas.SelectedIndexChanged += lv_SelectedIndexChanged;
			//
			// pbImageLoadProgress
			//
			resources.ApplyResources(pbImageLoadProgress, "pbImageLoadProgress");
			pbImageLoadProgress.MarqueeAnimationSpeed = 25;
			pbImageLoadProgress.Name = "pbImageLoadProgress";
			pbImageLoadProgress.Step = 1;
			pbImageLoadProgress.Style = ProgressBarStyle.Continuous;
			//
			// zpbPatternImage
			//
			zpbPatternImage.BackColor = Color.Transparent;
			resources.ApplyResources(zpbPatternImage, "zpbPatternImage");
			zpbPatternImage.Image = null;
			zpbPatternImage.Name = "zpbPatternImage";
			zpbPatternImage.RedrawOnResize = false;
			zpbPatternImage.LoadCompleted += zpbPatternImage_LoadCompleted;
			zpbPatternImage.LoadProgressChanged += zpbPatternImage_LoadProgressChanged;
			//
			// tableLayoutPanel
			//
			resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
			tableLayoutPanel.Controls.Add(gbBottomLine, 0, 5);
			tableLayoutPanel.Controls.Add(lblTrendChange, 0, 1);
			tableLayoutPanel.Controls.Add(lblQuality, 1, 1);
			tableLayoutPanel.Controls.Add(gbTopLine, 0, 0);
			tableLayoutPanel.Controls.Add(lblInitialTrend, 2, 1);
			tableLayoutPanel.Controls.Add(lbUniformity, 3, 1);
			tableLayoutPanel.Controls.Add(lblClarity, 0, 3);
			tableLayoutPanel.Controls.Add(lblBreakout, 1, 3);
			tableLayoutPanel.Controls.Add(lblForecastFrom, 2, 3);
			tableLayoutPanel.Controls.Add(lblForecastTo, 3, 3);
			tableLayoutPanel.Controls.Add(lblTrendChangeValue, 0, 2);
			tableLayoutPanel.Controls.Add(lblForecastFromValue, 2, 4);
			tableLayoutPanel.Controls.Add(lblForecastToValue, 3, 4);
			tableLayoutPanel.Controls.Add(pbQuality, 1, 2);
			tableLayoutPanel.Controls.Add(pbInitialTrend, 2, 2);
			tableLayoutPanel.Controls.Add(pbClarity, 0, 4);
			tableLayoutPanel.Controls.Add(pbBreakout, 1, 4);
			tableLayoutPanel.Controls.Add(pbUniformity, 3, 2);
			tableLayoutPanel.Name = "tableLayoutPanel";
			//
			// gbBottomLine
			//
			tableLayoutPanel.SetColumnSpan(gbBottomLine, 4);
			resources.ApplyResources(gbBottomLine, "gbBottomLine");
			gbBottomLine.Name = "gbBottomLine";
			gbBottomLine.TabStop = false;
			//
			// lblTrendChange
			//
			resources.ApplyResources(lblTrendChange, "lblTrendChange");
			lblTrendChange.BackColor = SystemColors.Control;
			lblTrendChange.Name = "lblTrendChange";
			//
			// lblQuality
			//
			resources.ApplyResources(lblQuality, "lblQuality");
			lblQuality.BackColor = SystemColors.Control;
			lblQuality.Name = "lblQuality";
			//
			// gbTopLine
			//
			tableLayoutPanel.SetColumnSpan(gbTopLine, 4);
			resources.ApplyResources(gbTopLine, "gbTopLine");
			gbTopLine.Name = "gbTopLine";
			gbTopLine.TabStop = false;
			//
			// lblInitialTrend
			//
			resources.ApplyResources(lblInitialTrend, "lblInitialTrend");
			lblInitialTrend.BackColor = SystemColors.Control;
			lblInitialTrend.Name = "lblInitialTrend";
			//
			// lbUniformity
			//
			resources.ApplyResources(lbUniformity, "lbUniformity");
			lbUniformity.BackColor = SystemColors.Control;
			lbUniformity.Name = "lbUniformity";
			//
			// lblClarity
			//
			resources.ApplyResources(lblClarity, "lblClarity");
			lblClarity.BackColor = SystemColors.Control;
			lblClarity.Name = "lblClarity";
			//
			// lblBreakout
			//
			resources.ApplyResources(lblBreakout, "lblBreakout");
			lblBreakout.BackColor = SystemColors.Control;
			lblBreakout.Name = "lblBreakout";
			//
			// lblForecastFrom
			//
			resources.ApplyResources(lblForecastFrom, "lblForecastFrom");
			lblForecastFrom.BackColor = SystemColors.Control;
			lblForecastFrom.Name = "lblForecastFrom";
			//
			// lblForecastTo
			//
			resources.ApplyResources(lblForecastTo, "lblForecastTo");
			lblForecastTo.BackColor = SystemColors.Control;
			lblForecastTo.Name = "lblForecastTo";
			//
			// lblTrendChangeValue
			//
			resources.ApplyResources(lblTrendChangeValue, "lblTrendChangeValue");
			lblTrendChangeValue.Name = "lblTrendChangeValue";
			//
			// lblForecastFromValue
			//
			resources.ApplyResources(lblForecastFromValue, "lblForecastFromValue");
			lblForecastFromValue.Name = "lblForecastFromValue";
			//
			// lblForecastToValue
			//
			resources.ApplyResources(lblForecastToValue, "lblForecastToValue");
			lblForecastToValue.Name = "lblForecastToValue";
			//
			// pbQuality
			//
			pbQuality.BlocksCount = 10;
			resources.ApplyResources(pbQuality, "pbQuality");
			pbQuality.Name = "pbQuality";
			pbQuality.RedrawOnResize = true;
			pbQuality.Value = 0;
			//
			// pbInitialTrend
			//
			pbInitialTrend.BlocksCount = 10;
			resources.ApplyResources(pbInitialTrend, "pbInitialTrend");
			pbInitialTrend.Name = "pbInitialTrend";
			pbInitialTrend.RedrawOnResize = true;
			pbInitialTrend.Value = 0;
			//
			// pbClarity
			//
			pbClarity.BlocksCount = 10;
			resources.ApplyResources(pbClarity, "pbClarity");
			pbClarity.Name = "pbClarity";
			pbClarity.RedrawOnResize = true;
			pbClarity.Value = 0;
			//
			// pbBreakout
			//
			pbBreakout.BlocksCount = 10;
			resources.ApplyResources(pbBreakout, "pbBreakout");
			pbBreakout.Name = "pbBreakout";
			pbBreakout.RedrawOnResize = true;
			pbBreakout.Value = 0;
			//
			// pbUniformity
			//
			pbUniformity.BlocksCount = 10;
			resources.ApplyResources(pbUniformity, "pbUniformity");
			pbUniformity.Name = "pbUniformity";
			pbUniformity.RedrawOnResize = true;
			pbUniformity.Value = 0;
			//
			// pnlSymbol
			//
			pnlSymbol.Controls.Add(btnNewOrder);
			pnlSymbol.Controls.Add(lblSymbol);
			resources.ApplyResources(pnlSymbol, "pnlSymbol");
			pnlSymbol.Name = "pnlSymbol";
			//
			// btnNewOrder
			//
			actionList.SetAction(btnNewOrder, "actNewOrder");
			resources.ApplyResources(btnNewOrder, "btnNewOrder");
			btnNewOrder.Name = "btnNewOrder";
			btnNewOrder.UseVisualStyleBackColor = true;
			//
			// lblSymbol
			//
			resources.ApplyResources(lblSymbol, "lblSymbol");
			lblSymbol.Name = "lblSymbol";
			//
			// lblDisclosure
			//
			lblDisclosure.BackColor = Color.White;
			lblDisclosure.BorderStyle = BorderStyle.None;
			resources.ApplyResources(lblDisclosure, "lblDisclosure");
			lblDisclosure.Name = "lblDisclosure";
			lblDisclosure.ReadOnly = true;
			lblDisclosure.TabStop = false;
			lblDisclosure.LinkClicked += lblDisclosure_LinkClicked;
			lblDisclosure.MouseMove += lblDisclosure_MouseMove;
			//
			// toolTip
			//
			toolTip.AutomaticDelay = 1000;
			toolTip.AutoPopDelay = 60000;
			toolTip.InitialDelay = 1000;
			toolTip.ReshowDelay = 200;
			//
			// groupGeneral
			//
			groupGeneral.Actions.AddRange(new TORLAFEN.UI.Actions.Action[] { actColumnSetup, actUpdate, actNewOrder });
			groupGeneral.Name = "groupGeneral";
			resources.ApplyResources(groupGeneral, "groupGeneral");
			//
			// actColumnSetup
			//
			actColumnSetup.IntroductionDate = new DateTime(2013, 8, 23, 12, 45, 23, 618);
			actColumnSetup.Name = "actColumnSetup";
			resources.ApplyResources(actColumnSetup, "actColumnSetup");
			actColumnSetup.Click += actColumnSetup_Click;
			//
			// actUpdate
			//
			actUpdate.Image = Properties.Resources.Refresh;
			actUpdate.IntroductionDate = new DateTime(2013, 8, 26, 13, 55, 51, 372);
			actUpdate.Name = "actUpdate";
			actUpdate.Shortcut = Keys.F5;
			resources.ApplyResources(actUpdate, "actUpdate");
			actUpdate.Click += actUpdate_Click;
			//
			// actNewOrder
			//
			actNewOrder.IntroductionDate = new DateTime(2013, 8, 26, 21, 51, 17, 996);
			actNewOrder.Name = "actNewOrder";
			resources.ApplyResources(actNewOrder, "actNewOrder");
			actNewOrder.Click += actNewOrder_Click;
			//
			// AutochartistPanel
			//
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(splitContainer);
			HeaderText = "AutoChartist";
			Name = "AutochartistPanel";
			TabHeader = "AutoChartist";
			((ISupportInitialize)actionList).EndInit();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel1.PerformLayout();
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.Panel2.PerformLayout();
			splitContainer.ResumeLayout(false);
			((ISupportInitialize)nudMaxHits).EndInit();
			TabControl.ResumeLayout(false);
			tpCompleted.ResumeLayout(false);
			contextMenu.ResumeLayout(false);
			tpEmerging.ResumeLayout(false);
			tpTradeIdeas.ResumeLayout(false);
			tableLayoutPanel.ResumeLayout(false);
			tableLayoutPanel.PerformLayout();
			pnlSymbol.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
