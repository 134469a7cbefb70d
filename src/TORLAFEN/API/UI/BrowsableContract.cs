/*
 * Wraps a Contract in read-only properties for a property grid, with Description, DisplayName,
 * Browsable and Category attributes setting the labels and which rows appear. The abstract base
 * reads every value from the protected _contract field each time a getter runs. Each subclass, one
 * per contract kind, either hides inherited rows through Browsable(false) overrides that still
 * return the base value, or adds rows of its own. Margins are computed for the account that the
 * hub's selected-account entry links to this contract, or for a null account. The option list
 * appears as an expandable node: a converter builds one read-only descriptor per string, and an
 * editor with no edit style removes the edit button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;

namespace TORLAFEN.API.UI
{
	public abstract class BrowsableContract
	{
		/// <summary>
		/// Set only by the constructor and never replaced, so each getter reflects the contract's
		/// state at the moment the grid reads it, not a snapshot.
		/// </summary>
		protected Contract _contract;

		[Description("Contract Id")]
		public int Id
		{
			get { return _contract.ID; }
		}

		[Description("Contract Symbol")]
		public string Symbol
		{
			get { return _contract.Symbol; }
		}

		[Description("Contract Description")]
		public virtual string Description
		{
			get
			{
				return _contract.Name;
			}
		}

		[Description("Contract Group")]
		public string Group
		{
			get { return TORLAFEN.UI.Tools.ExpandCamelCasing(_contract.ContractGroup.ToString()); }
		}

		[Description("Contract Size")]
		[DisplayName("Per Point")]
		public double Size
		{
            // Rounded to six decimal places, so a stored 12.5000000001 shows as 12.5.
            get { return Math.Round(_contract.ContractSize, 6); }
		}

		[Description("Contract Tick Size")]
		[DisplayName("Tick Size")]
        public string TickSize
		{
			get
			{
				// Uses the contract's own price formatting, so the tick size appears in the same
				// notation as its prices rather than as a raw double.
				return _contract.PriceToString(_contract.TickSize);
			}
		}

		/// <summary>
		/// Looks up this contract in the selected-account value and returns the linked account, or
		/// null when nothing is selected or the lookup yields null. Both margin getters pass the
		/// result straight on.
		/// </summary>
		protected Account GetSelectedAccount()
		{
			Account account = null;

			if (Hub.Instance.SelectedAccount.Value != null)
			{
				var x = Hub.Instance.SelectedAccount.Value[_contract];
				if (x != null)
					account = x.Account;
			}

			return account;
		}

		[Description("Initial Margin")]
		[DisplayName("Initial Margin")]
		public virtual string InitialMargin
		{
			// "#,0.00" gives group separators and two decimals in the current culture, e.g.
			// 12345.6 becomes "12,345.60" under an English culture.
			get { return _contract.GetInitialMargin(GetSelectedAccount()).ToString("#,0.00"); }
		}


		[Description("Maintenance Margin")]
		[DisplayName("Maintenance Margin")]
		public virtual string MaintenanceMargin
		{
			get { return _contract.GetMaintenanceMargin(GetSelectedAccount()).ToString("#,0.00"); }
		}

		[Description("Contract Currency")]
		public virtual string Currency
		{
			get { return _contract.Currency.ToString(); }
		}

		[Description("Contract Exchange")]
		public virtual string Exchange
		{
			get { return _contract.Exchange.ToString(); }
		}

		[Description("Contract Expiration Date")]
		[DisplayName("Expiration Date")]
		public virtual string ExpirationDate
		{
			// Formatted with the current culture's short date pattern.
			get { return _contract.ExpirationDate.ToShortDateString(); }
		}

		[Description("Contract Expiration Month")]
		[DisplayName("Expiration Month")]
		public virtual string ExpirationMonth
		{
			get { return TORLAFEN.UI.View.ExpirationMonthFormatter.Instance.Format(_contract.ExpirationMonth); }
		}

		[Description("Contract Price Format")]
		[DisplayName("Price Format")]
		public string PriceFormat
		{
			get
			{
				return Strings.GetPriceMask(_contract.PriceFormat, _contract.TickSize);
			}
		}

		[Description("Contract Start Time")]
		[DisplayName("Start Time")]
		public string StartTime
		{
			get { return TORLAFEN.UI.View.TimespanFormatter.Instance.Format(_contract.StartTime); }
		}

		[Description("Contract Stop Time")]
		[DisplayName("Stop Time")]
		public string StopTime
		{
			get
			{
                return TORLAFEN.UI.View.TimespanFormatter.Instance.Format(_contract.StopTime);
			}
		}

		[DisplayName("Contract Type")]
		public string Kind
		{
			get
			{
				// Order matters: the option test comes before the compound test, so a contract
				// that is both shows "Option". Only when neither applies is the base contract's
				// kind enum name shown.
				if (_contract.IsOption)
					return "Option";
				else if (_contract.IsCompound)
					return "Strategy";
				else
					return _contract.BaseContract.ContractKind.ToString();
			}
		}

		[DisplayName("Front Month")]
		public string FrontMonth
		{
			get
			{
				if (_contract.IsFrontMonth)
					return "Yes";
				else
					return "No";
			}
		}

		/// <summary>
		/// Protected so that only subclasses can construct it; BrowsableContractFactory picks the
		/// subclass.
		/// </summary>
		protected BrowsableContract(TORLAFEN.API.Contract contract)
		{
			_contract = contract;
		}
	}

	public class BrowsableFuturesContract : BrowsableContract
	{
		public BrowsableFuturesContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		[Description("Contract Type")]
		public virtual string Type
		{
			// Shows the contract's Type enum name, a row only futures wrappers have.
			get { return _contract.Type.ToString(); }
		}
	}

	public class BrowsableContinuousContract : BrowsableContract
	{
		public BrowsableContinuousContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		/// <summary>
		/// Hidden from the grid, and also returns an empty string when read in code, unlike the
		/// other wrappers, which still return the base value.
		/// </summary>
		[Browsable(false)]
		public override string ExpirationDate
		{
			get { return string.Empty; }
		}

		[Browsable(false)]
		public override string ExpirationMonth
		{
			get { return string.Empty; }
		}
	}

	/// <summary>
	/// Hides description, currency, exchange and both expiration rows. Each override only calls
	/// base, so code reading these properties still gets the real values.
	/// </summary>
	public class BrowsableForexContract : BrowsableContract
	{
        public BrowsableForexContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		[Browsable(false)]
		public override string Description
		{
			get { return base.Description; }
		}
        [Browsable(false)]
        public override string Currency
        {
            get { return base.Currency; }
        }

		[Browsable(false)]
		public override string Exchange
		{
			get { return base.Exchange; }
		}

		[Browsable(false)]
		public override string ExpirationMonth
		{
			get { return base.ExpirationMonth; }
		}

		[Browsable(false)]
		public override string ExpirationDate
		{
			get { return base.ExpirationDate; }
		}
	}


    /// <summary>
    /// Inherits the forex wrapper's hidden rows but turns the expiration date back on with
    /// Browsable(true) on its own override; currency, exchange, description and expiration month
    /// stay hidden.
    /// </summary>
    public class BrowsableForexForwardContract : BrowsableForexContract
    {
        public BrowsableForexForwardContract(TORLAFEN.API.Contract contract)
            : base(contract)
        { }

        [Browsable(true)]
        [DisplayName("Tenor")]
        public string Tenor
        {
            get
            {
                // An undefined tenor shows as empty. Otherwise the enum name is shown with
                // underscores removed, so a name like A_B displays as AB.
                return _contract.Tenor == TORLAFEN.Data.Tenor.Undefined ? string.Empty : _contract.Tenor.ToString().Replace("_", "");
            }
        }

        [Browsable(true)]
        public override string ExpirationDate
        {
            get
            {
                // Paired with Tenor so that exactly one of the two is non-empty: a forward with a
                // tenor shows the tenor, and one without a tenor shows its expiration date.
                return _contract.Tenor == TORLAFEN.Data.Tenor.Undefined ? base.ExpirationDate : string.Empty;
            }
        }

    }

	/// <summary>
	/// Hides both margin rows and both expiration rows, while the overrides still pass the base
	/// values through.
	/// </summary>
	public class BrowsableEquityContract : BrowsableContract
	{
		public BrowsableEquityContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		[Browsable(false)]
		public override string InitialMargin
		{
			get { return base.InitialMargin; }
		}

		[Browsable(false)]
		public override string MaintenanceMargin
		{
			get { return base.MaintenanceMargin; }
		}

		[Browsable(false)]
		public override string ExpirationDate
		{
			get { return base.ExpirationDate; }
		}

		[Browsable(false)]
		public override string ExpirationMonth
		{
			get { return base.ExpirationMonth; }
		}
	}

	public class BrowsableOptionContract : BrowsableContract
	{
		public BrowsableOptionContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		[Description("Underlying Contract")]
		[DisplayName("Underlying")]
        public string Parent
		{
            // Shows "N/A" when the option has no parent contract.
            get { return _contract.ParentContract == null ? "N/A" : _contract.ParentContract.Symbol; }
		}

		[Description("Contract Strike")]
		public string Strike
		{
            // Scaled by the base contract's display factor, so a stored strike of 0.5 with a
            // factor of 100 shows as "50". The default ToString is culture-dependent.
            get { return (_contract.Strike * _contract.BaseContract.StrikeDisplayFactor).ToString(); }
		}

		[Description("Put or Call Contract")]
		[DisplayName("Put/Call")]
		public string Put
		{
            // A false Put flag shows as "Call".
            get { return _contract.Put ? "Put" : "Call"; }
		}
	}

    /// <summary>
    /// Adds an expandable list of the contract's options, one "Symbol Name" string each. The
    /// converter expands the list into rows, and NoEditor removes the collection editor button.
    /// </summary>
    public class BrowsableOptionWithContractsContract : BrowsableOptionContract
    {
        public BrowsableOptionWithContractsContract(TORLAFEN.API.Contract contract)
            : base(contract)
        { }

        [Description("Options")]
        [TypeConverter(typeof(StringsExpandableObjectConverter))]
        [ReadOnly(true)]
        [Editor(typeof(NoEditor), typeof(UITypeEditor))]
        public List<string> Options
        {
            get
            {
                // Rebuilt on every read, with capacity preset to the option count; an empty option
                // collection gives an empty list and no child rows.
                var list = new List<string>(this._contract.Options.Count);
                foreach (Contract option in this._contract.Options)
 	            {
                    list.Add(string.Format("{0} {1}", option.Symbol, option.Name));
                }
                return list;
            }
        }
    }

	public class BrowsableCompoundContract : BrowsableContract
	{
		public BrowsableCompoundContract(TORLAFEN.API.Contract contract)
			: base(contract)
		{ }

		[Description("Strategy Type")]
		[DisplayName("Strategy Type")]
		[Category("Strategies")]
		public string CompoundType
		{
			get { return Tools.ExpandCamelCasing(_contract.CompoundType.ToString()); }
		}
	}

	public class NoEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Returning None means the grid shows no drop-down or "..." button for the property.
			return UITypeEditorEditStyle.None;
		}
	}

	internal class StringsExpandableObjectConverter : TORLAFEN.UI.LocalizedTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Returns an empty string for any value and destination type, so the collapsed Options
			// row shows blank text instead of the list's type name.
			return string.Empty;
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning true makes the grid call GetProperties and show an expand arrow.
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
		{
			List<string> strings = value as List<string>;
			// Values other than List<string> fall back to the base converter's properties.
			if (strings == null)
				return base.GetProperties(context, value, attributes);

			// Create a collection object to hold property descriptors
			PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

			// Iterate the list adding new
			// property descriptors for each element
			for (int i = 0; i < strings.Count; i++)
			{

				// Create a property descriptor for the index and add it to the list
				PropertyDescriptor pd = new IndexedCollectionElementTypeDescriptor(i, false);
				// isDisplayIndex is false, so every child row has an empty label; two options give
				// descriptors named "#0" and "#1".
				pds.Add(pd);
			}

			// return the new list
			return pds;
		}
	}

	/// <summary>
	/// Exposes one element of an IList, chosen by index, as a read-only property; SetValue and
	/// ResetValue do nothing.
	/// </summary>
	public class IndexedCollectionElementTypeDescriptor : PropertyDescriptor
	{
		private int idx;
		private bool isDisplayIndex;

		public IndexedCollectionElementTypeDescriptor(int idx, 
			bool isDisplayIndex) : base("#" + 
			idx.ToString(), null)
		{
			this.idx = idx;
			this.isDisplayIndex = isDisplayIndex;
		}

		public override AttributeCollection Attributes
		{
			get
			{
				return new AttributeCollection(null);
			}
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get
			{
				return typeof(System.Collections.IList);
			}
		}

		public override string DisplayName
		{
			get
			{
				// The label "[i]" appears only when isDisplayIndex is true; otherwise it is empty,
				// and so is Description, which reuses this value.
				if (!isDisplayIndex)
					return String.Empty;
				else
					return "[" + idx.ToString() + "]";
			}
		}

		public override string Description
		{
			get
			{
				return DisplayName;
			}
		}

		public override object GetValue(object component)
		{
			// Reads the element at idx from any IList component and throws for any other component
			// type.
			if (component is System.Collections.IList)
				return ((System.Collections.IList)component)[idx];
			else
				throw new Exception("Value is not indexed");
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override string Name
		{
			get { return "#" + idx.ToString(); }
		}

		public override Type PropertyType
		{
			get { return typeof(Object); }
		}

		public override void ResetValue(object component)
		{}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override void SetValue(object component, object value)
		{ }
	}
}
