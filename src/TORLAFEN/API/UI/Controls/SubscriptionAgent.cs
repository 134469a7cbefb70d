/*
 * Designer component holding a private components container, which InitializeComponent creates and
 * Dispose releases.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace TORLAFEN.API.UI.Controls
{
    public class SubscriptionAgent : System.ComponentModel.Component
	{
		private IContainer components;

		public SubscriptionAgent()
		{
			this.InitializeComponent();
		}

		public SubscriptionAgent(IContainer container)
		{
			// Registering with the container means the container disposes this component when the
			// container itself is disposed.
			container.Add(this);

            this.InitializeComponent();
		}

		public void Add(TORLAFEN.API.Contract contract)
		{
		}

		public void Remove(TORLAFEN.API.Contract contract)
		{
		}

		public void Resolve(TORLAFEN.API.Contract contract)
		{
		}

		public void Monitor(SymbolLookupControl lookupControl)
		{
		}


		protected override void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases the inner container; base.Dispose runs in both
			// cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
