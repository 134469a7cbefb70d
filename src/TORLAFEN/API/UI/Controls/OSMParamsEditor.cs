/*
 * Hosts a WinForms editor for choosing an OSM algorithm and filling in its parameters in a
 * property grid. The parameters come from the algorithm's own list, not from fixed C# properties.
 * OsmParams keeps the current values in a dictionary keyed by parameter name.
 * OsmAlgoParamsDescriptionProvider hands the grid an OsmAlgoParamsTypeDescriptor, which builds one
 * AlgoPropertyDescriptor per algorithm parameter; each descriptor reads and writes that
 * dictionary. Raw parameter values are converted into grid-friendly types on the way in (TimeSpan
 * for second or millisecond counts, for example). CreateRootOrder converts them back to raw values
 * when the order data is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using TORLAFEN.API.OSM;
using TORLAFEN.API.OSM.Info;
using TORLAFEN.UI;
using AlgoParam = TORLAFEN.API.OSM.AlgoParam;
using OsmParamDataType = TORLAFEN.Data.OsmParamDataType;

namespace TORLAFEN.API.UI.Controls
{
	/// <summary>
	/// User control with controls for editing custom algo parameters;
	/// </summary>
	public class OSMParamsEditor : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox osmParamsGroup;
		private OSMAlgoListControl osmAlgoList;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Its SelectedObject is an OsmAlgoParams, or null when no algorithm is selected or
		/// building the parameters failed; CreateExtendedData reads it back from here.
		/// </summary>
		private TORLAFEN.UI.PropertyGrid osmParams;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem oSMHelpToolStripMenuItem;

		public delegate void OnAlgorithmChanged(IAlgo algo);
		/// <summary>
		/// Raised from the selection handler after the grid has been refilled, so subscribers see
		/// the new algorithm's parameters already loaded.
		/// </summary>
		public event OnAlgorithmChanged AlgorithmChanged;

		public OSMParamsEditor()
		{
			InitializeComponent();
			osmParams.HelpVisible = true;
		}

		public IAlgo SelectedAlgo { get { return osmAlgoList.SelectedValue; } }

		public void SetValues(OSM.RootOrder data)
		{
			clearPropertyGrid();
			IAlgo algo = osmAlgoList.FindAlgo(data.AlgoName);
			if (algo == null)
				return;
			// If this selection change raises SelectedIndexChanged, the handler fills the grid
			// with defaults; the setAlgo call below then replaces that object with one holding the
			// values from data. When the name is not found the method returns with the grid left
			// empty.
			osmAlgoList.SelectedValue = algo;
			setAlgo(algo, data);
		}

		public void SetModifyingOrder(Order rootOrder)
		{
			if (rootOrder == null || !rootOrder.IsOsmRoot)
				throw new ArgumentException("Modifying order is null or is not an OSM order");
			RootOrder data = (RootOrder)rootOrder.ExtData;
			IAlgo algo = osmAlgoList.FindAlgo(data.AlgoName);
			if (algo == null)
				throw new Exception(String.Format("Algorithm \"{0}\" not found", data.AlgoName));
			osmAlgoList.SelectedValue = algo;
			// The list is locked so the order being modified cannot be switched to another
			// algorithm; Reset or clearAlgoList enable it again.
			osmAlgoList.Enabled = false;
			// This path ends in OsmParams.SetAlgo(algo, Order), which sets m_Modifying, so
			// parameters not marked Modifiable are shown read-only.
			setAlgo(algo, rootOrder);
		}

		public void Reset()
		{
			clearPropertyGrid();
			osmAlgoList.SelectedValue = null;
			osmAlgoList.Enabled = true;
			// Selecting the first item through SelectedIndex lets the selection handler load that
			// algorithm's default values into the grid.
			if (osmAlgoList.Items.Count > 0)
				osmAlgoList.SelectedIndex = 0;
		}

		public void SetOsmAlgoList(IAlgoList algoList)
		{
			clearPropertyGrid();
			clearAlgoList();
			// A null list leaves both the combo box and the grid empty.
			if (algoList == null)
				return;
			osmAlgoList.LoadItems(algoList.Items, new OsmAlgoFormatter());
			if (osmAlgoList.Items.Count > 0)
				osmAlgoList.SelectedIndex = 0;
		}

		public void SetOsmAlgo(IAlgo algo)
		{
			clearPropertyGrid();
			clearAlgoList();
			if (algo == null)
				return;
			osmAlgoList.Load(new IAlgo[] { algo }, new OsmAlgoFormatter());
			osmAlgoList.SelectedIndex = 0;
			// With a single algorithm there is nothing to choose, so the list stays disabled until
			// clearAlgoList or Reset enables it.
			osmAlgoList.Enabled = false;
		}

		private void osmAlgoList_SelectedIndexChanged(object sender, EventArgs e)
		{
			IAlgo algo = osmAlgoList.SelectedValue;
			// A null selection (for example after clearAlgoList sets the index to -1) just leaves
			// the grid cleared.
			setAlgo(algo);
			if (AlgorithmChanged != null)
				AlgorithmChanged(algo);
			toolTip.SetToolTip(osmAlgoList, GetAlgoDescription(algo));
		}

		private string GetAlgoDescription(IAlgo algo)
		{
			if (algo == null)
				return String.Empty;

			XmlElement[] otherDetails = algo.OtherDetails;
			// The tooltip text is the expanded algorithm name, followed on a new line by the text
			// of the first Description element with non-empty text, if any.
			String result = Tools.ExpandCamelCasing(algo.AlgoName);
			if (otherDetails != null)
				foreach (XmlElement element in otherDetails)
				{
					if (element != null && element.Name == "Description" && !String.IsNullOrEmpty(element.InnerText))
					{
						result += "\n" + element.InnerText;
						break;
					}
				}
			return result;
		}

		protected void clearPropertyGrid()
		{
			osmParams.SelectedObject = null;
		}

		protected void clearAlgoList()
		{
			// The index is reset before the items are removed, so the grid is cleared through the
			// selection handler before the list empties.
			osmAlgoList.SelectedIndex = -1;
			osmAlgoList.Items.Clear();
			osmAlgoList.Enabled = true;
		}

		protected void setAlgo(IAlgo algo)
		{
			clearPropertyGrid();
			if (algo == null)
				return;
			// createOsmParams returns null when building the parameters throws, so a bad algorithm
			// definition shows as an empty grid rather than an error.
			osmParams.SelectedObject = createOsmParams(algo);
		}

		protected void setAlgo(IAlgo algo, Order rootOrder)
		{
			clearPropertyGrid();
			if (algo == null || rootOrder == null)
				return;
			osmParams.SelectedObject = createOsmParams(algo, rootOrder);
		}

		protected void setAlgo(IAlgo algo, RootOrder data)
		{
			clearPropertyGrid();
			if (algo == null || data == null)
				return;
			osmParams.SelectedObject = createOsmParams(algo, data);
		}

		/// <summary>
		/// Loads defaults first, then overwrites every parameter with the value stored in data. Any
		/// exception from that, such as a failed validation, is swallowed and null is returned.
		/// </summary>
		protected OsmParams createOsmParams(IAlgo algo, RootOrder data)
		{
			OsmParams osmAlgoParams = createOsmParams(algo.AlgoName, false);
			try
			{
				if (osmAlgoParams != null)
					osmAlgoParams.SetAlgo(algo, data);
			}
			catch (Exception)
			{
				osmAlgoParams = null;
			}
			return osmAlgoParams;
		}

		/// <summary>
		/// Same as the overload above, but goes through the Order, which also checks the algorithm
		/// name and marks the parameters as being modified.
		/// </summary>
		protected OsmParams createOsmParams(IAlgo algo, Order rootOrder)
		{
			OsmParams osmParams = createOsmParams(algo.AlgoName, true);
			try
			{
				if (osmParams != null)
					osmParams.SetAlgo(algo, rootOrder);
			}
			catch (Exception)
			{
				osmParams = null;
			}
			return osmParams;
		}

		protected OsmParams createOsmParams(IAlgo algo)
		{
			OsmParams osmAlgoParams = createOsmParams(algo.AlgoName, false);
			try
			{
				if (osmAlgoParams != null)
					osmAlgoParams.SetAlgo(algo);
			}
			catch (Exception)
			{
				osmAlgoParams = null;
			}
			return osmAlgoParams;
		}

		/// <summary>
		/// Both arguments are ignored; every call returns a fresh OsmAlgoParams, the one type whose
		/// properties come from the custom descriptor provider.
		/// </summary>
		protected OsmParams createOsmParams(string algoName, bool forModification)
		{
			return new OsmAlgoParams();
		}

		public RootOrder CreateExtendedData()
		{
			OsmAlgoParams osmAlgoParams = osmParams.SelectedObject as OsmAlgoParams;
			// Null when the grid holds nothing, for example when no algorithm is selected or
			// createOsmParams failed.
			return osmAlgoParams != null ? osmAlgoParams.CreateRootOrder() : null;
		}

		private void oSMHelpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Tools.OpenLink("http://www.trader-help.example/trader");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSMParamsEditor));
			this.osmParamsGroup = new System.Windows.Forms.GroupBox();
			this.osmParams = new TORLAFEN.UI.PropertyGrid(this.components);
			this.osmAlgoList = new OSMAlgoListControl();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.oSMHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.label2 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.osmParamsGroup.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// osmParamsGroup
			// 
			this.osmParamsGroup.Controls.Add(this.osmParams);
			this.osmParamsGroup.Controls.Add(this.osmAlgoList);
			this.osmParamsGroup.Controls.Add(this.label2);
			resources.ApplyResources(this.osmParamsGroup, "osmParamsGroup");
			this.osmParamsGroup.Name = "osmParamsGroup";
			this.osmParamsGroup.TabStop = false;
			// 
			// osmParams
			// 
			resources.ApplyResources(this.osmParams, "osmParams");
			this.osmParams.Localized = false;
			this.osmParams.Name = "osmParams";
			this.osmParams.ToolbarVisible = false;
			// 
			// osmAlgoList
			// 
			resources.ApplyResources(this.osmAlgoList, "osmAlgoList");
			this.osmAlgoList.ContextMenuStrip = this.contextMenuStrip;
			this.osmAlgoList.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.osmAlgoList.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.osmAlgoList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.osmAlgoList.DropDownHeight = 150;
			this.osmAlgoList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.osmAlgoList.FormattingEnabled = true;
			this.osmAlgoList.Name = "osmAlgoList";
			this.osmAlgoList.SelectedValue = null;
			this.osmAlgoList.Sorted = true;
			this.osmAlgoList.SelectedIndexChanged += new System.EventHandler(this.osmAlgoList_SelectedIndexChanged);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.oSMHelpToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// oSMHelpToolStripMenuItem
			// 
			resources.ApplyResources(this.oSMHelpToolStripMenuItem, "oSMHelpToolStripMenuItem");
			this.oSMHelpToolStripMenuItem.Name = "oSMHelpToolStripMenuItem";
			this.oSMHelpToolStripMenuItem.Click += new System.EventHandler(this.oSMHelpToolStripMenuItem_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// OSMParamsEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.osmParamsGroup);
			this.Name = "OSMParamsEditor";
			this.osmParamsGroup.ResumeLayout(false);
			this.osmParamsGroup.PerformLayout();
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		public abstract class PropertyCategory
		{
			/// <summary>
			/// Constant and not localized, unlike OsmAlgoParams below, which is localized on every
			/// read.
			/// </summary>
			public const string CommonOsmParams = "Common OSM parameters";
			/// <summary>
			/// Default grid category for a parameter that has no Category element of its own.
			/// </summary>
			public static string OsmAlgoParams { get { return Resources.Localize("OSM algo parameters"); } }
		}

		/// <summary>
		/// Unit strings compared against DataDomain.Units. Seconds and Milliseconds make Int and
		/// Long parameters appear as TimeSpan values in the grid.
		/// </summary>
		public abstract class Unit
		{
			public const string Lots = "Lots";
			public const string Milliseconds = "Milliseconds";
			public const string Seconds = "Seconds";
			public const string Ticks = "Ticks";
		}

		#region class OsmAlgoParamsTypeDescriptor

		/// <summary>
		/// Gives the property grid a property list built from the selected algorithm's parameters
		/// rather than from the members of OsmAlgoParams. The instance's m_Algo must be set through
		/// SetAlgo before any properties are requested.
		/// </summary>
		public class OsmAlgoParamsTypeDescriptor : ICustomTypeDescriptor
		{
			OsmAlgoParams instance;
			Type objectType;

			public OsmAlgoParamsTypeDescriptor(Type objectType, object instance)
			{
				this.instance = (OsmAlgoParams)instance;
				this.objectType = objectType;
			}

			AttributeCollection ICustomTypeDescriptor.GetAttributes()
			{
				List<Attribute> attributes = new List<Attribute>();

				// Each object returned by GetCustomAttributes(true) is added through an as-cast,
				// together with the attributes of base types.
				foreach (object attribute in objectType.GetCustomAttributes(true))
					attributes.Add(attribute as Attribute);

				return new AttributeCollection(attributes.ToArray());
			}

			string ICustomTypeDescriptor.GetClassName()
			{
				return objectType.Name;
			}

			string ICustomTypeDescriptor.GetComponentName()
			{
				return objectType.Name;
			}

			TypeConverter ICustomTypeDescriptor.GetConverter()
			{
				return new TypeConverter();
			}

			EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
			{
				return null;
			}

			PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
			{
				return null;
			}

			object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
			{
				return null;
			}

			EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
			{
				return new EventDescriptorCollection(new EventDescriptor[0]);
			}

			EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
			{
				return new EventDescriptorCollection(new EventDescriptor[0]);
			}

			PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
			{
				// The attribute filter is ignored; both overloads build the same list anew on each
				// call, so it always reflects the current m_Algo and m_Modifying.
				return new PropertyDescriptorCollection(CreateAlgoProperties().ToArray());
			}

			PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
			{
				return new PropertyDescriptorCollection(CreateAlgoProperties().ToArray());
			}

			object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
			{
				throw new Exception("The method or operation is not implemented.");
			}

			private List<PropertyDescriptor> CreateAlgoProperties()
			{
				List<PropertyDescriptor> result = new List<PropertyDescriptor>();
				// One descriptor per parameter, in the order the algorithm lists them.
				foreach (OSM.Info.AlgoParam algoParam in instance.m_Algo.Params)
				{
					string category = PropertyCategory.OsmAlgoParams;
					if (algoParam.Others != null)
						foreach (XmlElement element in algoParam.Others)
						{
							// The first Category element with non-empty text wins. For example, a
							// parameter with Category "Timing" is grouped under "Timing" instead
							// of the localized default.
							if (element.Name == "Category" && !string.IsNullOrEmpty(element.InnerText))
							{
								category = element.InnerText;
								break;
							}
						}

					AlgoPropertyDescriptor descriptor = CreateAlgoProperty(algoParam.Name,
						OsmParams.CreatePropertyValue(algoParam.DataDomain, algoParam.DataDomain.Default),
						(!algoParam.Modifiable && instance.m_Modifying) || !algoParam.Enabled,
						Tools.ExpandCamelCasing(algoParam.Name),
						category,
						CreateAlgoParamDescription(algoParam),
						CreateTypeConverter(algoParam));

					result.Add(descriptor);
				}

				return result;
			}


			private TypeConverter CreateTypeConverter(OSM.Info.AlgoParam algoParam)
			{
				// For Bool parameters, Units holds the two display labels separated by a slash.
				// "Yes/No" shows true as "Yes" and false as "No"; a Units string that does not
				// split into exactly two parts falls back to On/Off.
				if (algoParam.DataDomain.DataType == OsmParamDataType.Bool)
				{
					if (!String.IsNullOrEmpty(algoParam.DataDomain.Units))
					{
						string[] units = algoParam.DataDomain.Units.Split('/');
						if (units.Length == 2)
							return new CustomBoolConverter(units[0], units[1]);
					}
					return new CustomBoolConverter();
				}
				if (algoParam.DataDomain.DataType == OsmParamDataType.DateTime)
					return new CustomDateTimeConverter();
				// Null makes AlgoPropertyDescriptor fall back to the default converter for the
				// property type.
				return null;
			}

			internal static string CreateAlgoParamDescription(OSM.Info.AlgoParam algoParam)
			{
				StringBuilder sb = new StringBuilder();

				// With units, the description starts with a header line made of the expanded name
				// and the units (for example "…, in Seconds"), then the parameter's own
				// description, and ends with a localized " (Disabled)" when the parameter is not
				// enabled.
				if (!string.IsNullOrEmpty(algoParam.DataDomain.Units))
					sb.AppendFormat(Resources.Localize("{0}, in {1}{2}"), Tools.ExpandCamelCasing(algoParam.Name), algoParam.DataDomain.Units, Environment.NewLine);
				sb.AppendFormat(algoParam.Description);
				if (!algoParam.Enabled)
					sb.AppendFormat(Resources.Localize(" (Disabled)"));

				return sb.ToString();
			}

			#region AddProperty

			private EditorAttribute CreateEditorAttribute(Object value)
			{
				// The editor is picked from the runtime type of the value. TimeSpan appears only
				// for Int or Long parameters in seconds or milliseconds; bool, double and string
				// values get no drop-down editor.
				if (value is int)
					return new EditorAttribute(typeof(OsmAlgoParamsTypeDescriptor.IntegerValueEditor), typeof(UITypeEditor));
				if (value is long)
					return new EditorAttribute(typeof(OsmAlgoParamsTypeDescriptor.LongValueEditor), typeof(UITypeEditor));
				if (value is TimeSpan)
					return new EditorAttribute(typeof(OsmAlgoParamsTypeDescriptor.TimeSpanValueEditor), typeof(UITypeEditor));
				if (value is DateTime)
					return new EditorAttribute(typeof(OsmAlgoParamsTypeDescriptor.DateTimeValueEditor), typeof(UITypeEditor));
				return null;
			}

			private AlgoPropertyDescriptor CreateAlgoProperty<DataType>
				(string name,
				DataType value,
				bool readOnly,
				string displayName,
				string category,
				string description)
			{
				// The overloads differ only in the converter; the overload without one passes a
				// null converter to the descriptor.
				EditorAttribute ea = CreateEditorAttribute(value);
				if (ea != null)
					return new AlgoPropertyDescriptor(name, value, readOnly, displayName, category, description, ea);
				else
					return new AlgoPropertyDescriptor(name, value, readOnly, displayName, category, description);
			}

			private AlgoPropertyDescriptor CreateAlgoProperty<DataType>
				(string name,
				DataType value,
				bool readOnly,
				string displayName,
				string category,
				string description,
				TypeConverter converter)
			{
				// DataType is object when called from CreateAlgoProperties, but
				// CreateEditorAttribute tests the boxed value, so the editor still matches the
				// actual type.
				EditorAttribute ea = CreateEditorAttribute(value);
				if (ea != null)
					return new AlgoPropertyDescriptor(name, value, readOnly, displayName, category, description, converter, ea);
				else
					return new AlgoPropertyDescriptor(name, value, readOnly, displayName, category, description, converter);
			}
			#endregion

			#region class CustomDateTimeConverter
			/// <summary>
			/// Stores DateTime values in UTC while the grid shows and parses them in local time,
			/// using the current culture's full date-time pattern. DateTime.MinValue stands for "no
			/// value" and is shown as an empty string.
			/// </summary>
			public class CustomDateTimeConverter : DateTimeConverter
			{
				public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
				{
					if (value is string)
					{
						string str = (value as string).Trim();
						if (String.IsNullOrEmpty(str))
							return DateTime.MinValue;
						// The typed text is read as local time and stored as UTC, the inverse of
						// ConvertTo.
						return DateTime.Parse(str, DateTimeFormatInfo.CurrentInfo).ToUniversalTime();
					}

					return base.ConvertFrom(context, culture, value);
				}

				public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
				{
					if (destinationType == typeof(string))
					{
						DateTime dateTime = (DateTime)value;
						if (dateTime == DateTime.MinValue)
							return String.Empty;
						return dateTime.ToLocalTime().ToString(DateTimeFormatInfo.CurrentInfo.FullDateTimePattern);
					}
					return base.ConvertTo(context, culture, value, destinationType);
				}
			}
			#endregion

			#region class CustomBoolConverter
			public class CustomBoolConverter : BooleanConverter
			{
				/// <summary>
				/// Display labels before localization. Comparisons in ConvertFrom are
				/// case-insensitive against the localized labels.
				/// </summary>
				private readonly string True;
				private readonly string False;
				/// <summary>
				/// Without Units labels, true is shown as "On" and false as "Off".
				/// </summary>
				public CustomBoolConverter() : this("On", "Off") { }
				public CustomBoolConverter(string True, string False)
				{
					this.True = True;
					this.False = False;
				}

				public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
				{
					if (value is string)
						if (value.ToString().ToLower() == Resources.Localize(False).ToLower())
							return false;
						else if (value.ToString().ToLower() == Resources.Localize(True).ToLower())
							return true;

					// Text matching neither label is left to BooleanConverter, so "True" and
					// "False" are still accepted.
					return base.ConvertFrom(context, culture, value);
				}

				public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
				{
					// The value is cast to bool before the destination type is checked, so this
					// converter is only for bool properties.
					bool b = (bool)value;
					if (destinationType == typeof(string))
						return Resources.Localize(b ? True : False);

					return base.ConvertTo(context, culture, value, destinationType);
				}
			}
			#endregion

			#region UITypeEditors
			public abstract class DropDownEditor : UITypeEditor
			{
				public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
				{
					// The drop-down style is used only when the grid supplies a context; otherwise
					// the base style applies.
					if (context != null)
						return UITypeEditorEditStyle.DropDown;
					return base.GetEditStyle(context);
				}
			}

			public class IntegerValueEditor : DropDownEditor
			{
				public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
				{
					IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					// The spinner opens only for an int and when the grid's editor service exists;
					// otherwise the value passes through unchanged to the base editor.
					if (value is int && wfe != null)
						using (NumericUpDown control = new NumericUpDown())
						{
							control.ThousandsSeparator = true;
							control.Minimum = decimal.MinValue;
							control.Maximum = decimal.MaxValue;
							control.Value = (decimal)(int)value;
							wfe.DropDownControl(control);
							// The spinner's decimal value is cast back to int here.
							value = (int)control.Value;
						}
					return base.EditValue(context, provider, value);
				}
			}

			public class LongValueEditor : DropDownEditor
			{
				public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
				{
					IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (value is long && wfe != null)
						using (NumericUpDown control = new NumericUpDown())
						{
							control.ThousandsSeparator = true;
							control.Minimum = decimal.MinValue;
							control.Maximum = decimal.MaxValue;
							control.Value = (decimal)((long)value);
							wfe.DropDownControl(control);
							// The spinner's decimal value is cast back to long here.
							value = (long)control.Value;
						}
					return base.EditValue(context, provider, value);
				}
			}

			public class TimeSpanValueEditor : DropDownEditor
			{
				public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
				{
					IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (value is TimeSpan && wfe != null)
						using (DateTimePicker control = new DateTimePicker())
						{
							control.ShowUpDown = true;
							control.Format = DateTimePickerFormat.Custom;
							control.CustomFormat = "HH:mm:ss";
							control.MinDate = DateTimePicker.MinimumDateTime;
							control.MaxDate = DateTimePicker.MaximumDateTime;
							// The span is added to today's midnight so the picker can show it as a
							// time of day; 90 seconds appears as 00:01:30.
							control.Value = new DateTime(DateTime.Now.Date.Ticks + ((TimeSpan)value).Ticks);
							wfe.DropDownControl(control);
							// Only TimeOfDay is read back, so spans are limited to under a day: 25
							// hours would come back as 1 hour.
							value = control.Value.TimeOfDay;
						}
					return base.EditValue(context, provider, value);
				}
			}

			public class DateTimeValueEditor : DropDownEditor
			{
				public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
				{
					IWindowsFormsEditorService wfe = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
					if (value is DateTime && wfe != null)
						using (DateTimePicker control = new DateTimePicker())
						{
							control.ShowUpDown = true;
							control.Format = DateTimePickerFormat.Custom;
							control.CustomFormat = DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
							control.MinDate = DateTimePicker.MinimumDateTime;
							control.MaxDate = DateTimePicker.MaximumDateTime;
							DateTime dateTime = (DateTime)value;
							// An unset value (MinValue) opens the picker at the current time.
							// Other values are shown in local time and converted back to UTC
							// below, matching CustomDateTimeConverter.
							control.Value = dateTime == DateTime.MinValue ? DateTime.Now : dateTime.ToLocalTime();
							wfe.DropDownControl(control);
							value = control.Value.ToUniversalTime();
						}
					return base.EditValue(context, provider, value);
				}
			}
			#endregion

			#region class AlgoPropertyDescriptor
			/// <summary>
			/// Describes one algorithm parameter to the grid. The value field is only a prototype
			/// that fixes PropertyType; the live value is kept in the component's PropertyValues
			/// under the descriptor's Name.
			/// </summary>
			public class AlgoPropertyDescriptor : PropertyDescriptor
			{
				internal string name;
				internal object value;
				internal bool readOnly;
				internal string displayName;
				internal string category;
				internal string description;
				internal TypeConverter typeConverter;

				public AlgoPropertyDescriptor(string name, object value, bool readOnly, string displayName, string category, string description, params Attribute[] attributes)
					: this(name, value, readOnly, displayName, category, description, null, attributes) { }

				public AlgoPropertyDescriptor(string name, object value, bool readOnly, string displayName, string category, string description, TypeConverter converter, params Attribute[] attributes) :
					base(name, attributes)
				{
					this.name = name;
					this.value = value;
					this.readOnly = readOnly;
					this.displayName = displayName;
					this.category = category;
					this.description = description;
					this.typeConverter = converter;
				}

				public override TypeConverter Converter
				{ get { return typeConverter != null ? typeConverter : base.Converter; } }

				public override string Category { get { return category; } }

				public override string DisplayName { get { return displayName; } }
				public override string Description { get { return description; } }

				public override bool IsReadOnly { get { return readOnly; } }

				/// <summary>
				/// Depends on the prototype value being non-null.
				/// </summary>
				public override Type PropertyType { get { return value.GetType(); } }
				public override Type ComponentType { get { return typeof(OsmAlgoParams).DeclaringType; } }

				/// <summary>
				/// Parameters cannot be reset from the grid; ResetValue does nothing.
				/// </summary>
				public override bool CanResetValue(object component) { return false; }

				public override object GetValue(object component)
				{
					OsmAlgoParams params_ = (OsmAlgoParams)component;
					// A name with no stored value yields null rather than an exception.
					if (!params_.PropertyValues.ContainsKey(this.Name))
						return null;
					return params_.PropertyValues[this.Name];
				}

				public override void ResetValue(object component) { }

				/// <summary>
				/// Goes through SetPropertyValue, so the parameter's domain validates the value
				/// before it is stored; if validation throws, the stored value stays as it was.
				/// </summary>
				public override void SetValue(object component, object value)
				{
					((OsmAlgoParams)component).SetPropertyValue(this.Name, value);
				}

				/// <summary>
				/// Every value is reported as worth serializing.
				/// </summary>
				public override bool ShouldSerializeValue(object component) { return true; }
			}
			#endregion
		}
		#endregion

		#region class OsmAlgoFormatter
		public class OsmAlgoFormatter : TORLAFEN.UI.View.Formatter<IAlgo>
		{
			public override string Format(IAlgo item)
			{
				// A null item is shown as an empty string.
				if (item == null)
					return string.Empty;
				return Tools.ExpandCamelCasing(item.AlgoName);
			}
		}
		#endregion

		#region class OsmAlgoParamsDescriptionProvider
		public class OsmAlgoParamsDescriptionProvider : TypeDescriptionProvider
		{
			/// <summary>
			/// The TypeDescriptionProvider attribute on OsmAlgoParams routes every TypeDescriptor
			/// query for it here, so the grid and GetPropertyValue see the algorithm's parameters
			/// as properties.
			/// </summary>
			public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
			{
				return new OsmAlgoParamsTypeDescriptor(objectType, instance);
			}
		}
		#endregion

		#region class OsmParams
		[TypeDescriptionProvider(typeof(OsmAlgoParamsDescriptionProvider))]
		public class OsmAlgoParams : OsmParams
		{
		}

		public abstract class OsmParams
		{
			/// <summary>
			/// Set by every SetAlgo overload; the type descriptor and CreateRootOrder read it.
			/// </summary>
			internal IAlgo m_Algo;
			/// <summary>
			/// True only after SetAlgo(algo, Order) has run; the plain SetAlgo sets it back to
			/// false.
			/// </summary>
			internal bool m_Modifying;
			/// <summary>
			/// Values in their grid form, keyed by parameter name: TimeSpan for second or
			/// millisecond counts, otherwise bool, DateTime, double, int, long or string.
			/// </summary>
			internal Dictionary<string, object> PropertyValues = new Dictionary<string, object>();

			public virtual void SetAlgo(IAlgo algo)
			{
				if (algo == null)
					throw new ArgumentNullException("algo");
				m_Algo = algo;
				m_Modifying = false;
				// Every parameter gets its domain default, so the dictionary has an entry for each
				// one before anything else reads it.
				SetPropertyValues(algo.Params);
			}

			public virtual void SetAlgo(IAlgo algo, RootOrder data)
			{
				if (data == null)
					throw new ArgumentNullException("data");
				// Defaults are loaded first, then each parameter is overwritten with its value
				// from data and validated as it is stored.
				SetAlgo(algo);
				foreach (OSM.Info.AlgoParam algoParam in algo.Params)
					SetPropertyValue(algoParam.Name, CreatePropertyValue(algoParam.DataDomain, data.AlgoParams[algoParam.Name]));
			}

			public virtual void SetAlgo(IAlgo algo, Order rootOrder)
			{
				if (rootOrder == null)
					throw new ArgumentNullException("rootOrder");

				if (!rootOrder.IsOsmRoot)
					throw new ArgumentException("Order is not an OSM order");

				RootOrder data = (RootOrder)rootOrder.ExtData;
				// The stored order must belong to the same algorithm; this check runs before any
				// values are loaded.
				if (data.AlgoName != algo.AlgoName)
					throw new Exception(String.Format("Incorrect algorithm of OSM order: \"{0}\"", data.AlgoName));

				SetAlgo(algo, data);
				// Set after SetAlgo(algo, data), because that call resets the flag to false
				// through SetAlgo(algo).
				m_Modifying = true;
			}

			static internal object CreatePropertyValue(DataDomain dataDomain, IAlgoParam algoParam)
			{
				switch (dataDomain.DataType)
				{
					case OsmParamDataType.Bool:
						return algoParam.BoolValue;
					case OsmParamDataType.DateTime:
						return algoParam.DateTimeValue;
					case OsmParamDataType.Double:
						return algoParam.DoubleValue;
					case OsmParamDataType.ID:
						return algoParam.StringValue;
					case OsmParamDataType.Int:
						// Counts become TimeSpan values; for example an IntValue of 30 with Units
						// "Seconds" becomes 00:00:30, which then gets the TimeSpan editor.
						if (dataDomain.Units == Unit.Seconds)
							return TimeSpan.FromSeconds(algoParam.IntValue);
						if (dataDomain.Units == Unit.Milliseconds)
							return TimeSpan.FromMilliseconds(algoParam.IntValue);
						return algoParam.IntValue;
					case OsmParamDataType.Long:
						if (dataDomain.Units == Unit.Seconds)
							return TimeSpan.FromSeconds(algoParam.LongValue);
						if (dataDomain.Units == Unit.Milliseconds)
							return TimeSpan.FromMilliseconds(algoParam.LongValue);
						return algoParam.LongValue;
					case OsmParamDataType.Selection:
						return algoParam.StringValue;
					// Selection, ID and any other type are all kept as their string values.
					default:
						return algoParam.StringValue;
				}
			}

			internal void SetPropertyValues(IAlgoParams algoParams)
			{
				// Clearing first means values from a previously set algorithm do not survive into
				// the new one.
				PropertyValues.Clear();
				foreach (OSM.Info.AlgoParam algoParam in algoParams)
					this.SetPropertyValue(algoParam.Name, CreatePropertyValue(algoParam.DataDomain, algoParam.DataDomain.Default));
			}

			internal void ChechPropertyValue(string name, object value)
			{
				// Without an algorithm there is no domain to validate against, so any value is
				// accepted.
				if (m_Algo == null)
					return;

				OSM.Info.AlgoParam algoParam = m_Algo.Params[name];
				// The grid value is converted back to the parameter's raw type, the same way
				// CreateAlgoParam does, and checked by the domain's ValidateParam. A value of the
				// wrong type fails its cast here.
				if (algoParam.DataDomain.DataType == OsmParamDataType.Bool)
				{
					algoParam.DataDomain.ValidateParam(new AlgoParam(name, (bool)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.DateTime)
				{
					algoParam.DataDomain.ValidateParam(new AlgoParam(name, (DateTime)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.Double)
				{
					algoParam.DataDomain.ValidateParam(new AlgoParam(name, (double)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.ID)
				{
					algoParam.DataDomain.ValidateParam(new AlgoParam(name, (string)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.Int)
				{
					if (algoParam.DataDomain.Units == Unit.Seconds)
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (int)((TimeSpan)value).TotalSeconds));
					else if (algoParam.DataDomain.Units == Unit.Milliseconds)
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (int)((TimeSpan)value).TotalMilliseconds));
					else
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (int)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.Long)
				{
					if (algoParam.DataDomain.Units == Unit.Seconds)
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (long)((TimeSpan)value).TotalSeconds));
					else if (algoParam.DataDomain.Units == Unit.Milliseconds)
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (long)((TimeSpan)value).TotalMilliseconds));
					else
						algoParam.DataDomain.ValidateParam(new AlgoParam(name, (long)value));
				}
				else if (algoParam.DataDomain.DataType == OsmParamDataType.Selection)
				{
					algoParam.DataDomain.ValidateParam(new AlgoParam(name, (string)value));
				}
			}

			internal void SetPropertyValue<DataType>(string name, DataType value)
			{
				// Validation runs before storing, so a value rejected by ValidateParam never
				// reaches the dictionary.
				ChechPropertyValue(name, value);

				if (this.PropertyValues.ContainsKey(name))
					this.PropertyValues[name] = value;
				else
					this.PropertyValues.Add(name, value);
			}


			internal DataType GetPropertyValue<DataType>(string name, bool ignoreCase, DataType defaultValue)
			{
				try
				{
					// Looks the name up through the custom descriptor. Any failure, such as an
					// unknown name giving a null descriptor or a value of another type, returns
					// defaultValue instead.
					return (DataType)TypeDescriptor.GetProperties(this).Find(name, ignoreCase).GetValue(this);
				}
				catch (Exception)
				{
					return defaultValue;
				}
			}

			public virtual RootOrder CreateRootOrder()
			{
				AlgoParams algoParams = new AlgoParams();
				// Each parameter of the algorithm must have an entry in PropertyValues; the
				// SetAlgo overloads fill every one of them.
				foreach (OSM.Info.AlgoParam algoParam in m_Algo.Params)
					algoParams.AddParam(CreateAlgoParam(algoParam.DataDomain, algoParam.Name, this.PropertyValues[algoParam.Name]));
				return new TORLAFEN.API.OSM.RootOrder(m_Algo.AlgoName, algoParams);
			}

			/// <summary>
			/// Reverses CreatePropertyValue. Casting TotalSeconds or TotalMilliseconds to int or
			/// long truncates, so 1.5 seconds under "Seconds" is sent as 1.
			/// </summary>
			static internal AlgoParam CreateAlgoParam(DataDomain dataDomain, string name, object value)
			{
				switch (dataDomain.DataType)
				{
					case OsmParamDataType.Bool:
						return new AlgoParam(name, (bool)value);
					case OsmParamDataType.DateTime:
						return new AlgoParam(name, (DateTime)value);
					case OsmParamDataType.Double:
						return new AlgoParam(name, (double)value);
					case OsmParamDataType.ID:
						return new AlgoParam(name, (string)value);
					case OsmParamDataType.Int:
						if (dataDomain.Units == Unit.Seconds)
							return new AlgoParam(name, (int)((TimeSpan)value).TotalSeconds);
						if (dataDomain.Units == Unit.Milliseconds)
							return new AlgoParam(name, (int)((TimeSpan)value).TotalMilliseconds);
						return new AlgoParam(name, (int)value);
					case OsmParamDataType.Long:
						if (dataDomain.Units == Unit.Seconds)
							return new AlgoParam(name, (long)((TimeSpan)value).TotalSeconds);
						if (dataDomain.Units == Unit.Milliseconds)
							return new AlgoParam(name, (long)((TimeSpan)value).TotalMilliseconds);
						return new AlgoParam(name, (long)value);
					case OsmParamDataType.Selection:
						return new AlgoParam(name, (string)value);
					default:
						// Selection and any type not listed above are written back as strings,
						// matching CreatePropertyValue.
						return new AlgoParam(name, (string)value);
				}
			}
		}
		#endregion
	}
}
