/*
 * Shows the risk limits that apply to the selected account in a list, and reloads it when the
 * selected account changes, when login completes or when new risk limit details arrive. Handlers
 * are attached in OnShow and detached in OnHide, so the panel reacts only while shown.
 * GetRelatedRisks filters the global risk limits through IsRelated and keeps one entry per
 * combination of compared key fields, preferring an account-specific limit over a general one.
 * PopupIfNeeded selects, for a connected non-admin user, the first account with an
 * account-specific limit and activates this panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TORLAFEN.API;
using TORLAFEN.UI;
using TORLAFEN.UI.Layout;
using TORLAFEN.UI.View;
using TORLAFEN.Data;
using TORLAFEN.UI.Actions;

namespace TORLAFEN.API.UI
{
	[BusinessPanel("Account Risks")]
	public class SimpleRiskPanel : qvSimpleRiskPanel
	{
		/// <summary>
		/// Provider used when the account's RiskProviderId is 0.
		/// </summary>
		private const int DefaultProviderId = 1;

		private IContainer components;

		public SimpleRiskPanel()
		{
			InitializeComponent();
		}

		protected internal override void OnShow()
		{
			TORLAFENClient.Global.OnRiskLimitDetailsReceived += Administrator_OnRiskLimitDetailsReceived;

			TORLAFENClient.Global.OnLoginComplete += Global_OnLoginComplete;

			Hub.Instance.SelectedAccount.OnPropertyChanged += SelectedAccount_OnPropertyChanged;

			// If login already finished before the panel was shown, load now, because
			// OnLoginComplete will not fire again.
			if (TORLAFENClient.Global.CompleteConnected)
			{
				Global_OnLoginComplete();
			}
		}

		protected internal override void OnHide()
		{
			TORLAFENClient.Global.OnRiskLimitDetailsReceived -= Administrator_OnRiskLimitDetailsReceived;

			TORLAFENClient.Global.OnLoginComplete -= Global_OnLoginComplete;

			Hub.Instance.SelectedAccount.OnPropertyChanged -= SelectedAccount_OnPropertyChanged;
		}

		void SelectedAccount_OnPropertyChanged(IMultiAssetAccountOrBlock value)
		{
			Account acc = GetSelectedAccount();

			if (acc != null)
			{
				// Header shows the category followed by the account's Spec in parentheses.
				HeaderText = string.Format("{0} ({1})", Category, acc.Spec);
			}
			else
			{
				HeaderText = Category;
			}

			Reload(acc);
		}

		private void Global_OnLoginComplete()
		{
			// Reuses the selection handler with the current value so both header and list refresh.
			SelectedAccount_OnPropertyChanged(Hub.Instance.SelectedAccount.Value);
		}

		void Administrator_OnRiskLimitDetailsReceived(RiskLimitDataList details)
		{
			// The received details are not used; the list is rebuilt from the global RiskLimits.
			Reload();
		}

		void Reload()
		{
			Reload(GetSelectedAccount());
		}

		void Reload(Account acc)
		{
			if (acc != null)
			{
				ListView.List.Load(GetRelatedRisks(acc));
			}
			else
			{
				ListView.List.Clear();
			}
		}

		List<RiskLimitData> GetRelatedRisks(Account acc)
		{
			List<RiskLimitData> dets = new List<RiskLimitData>();
			foreach (RiskLimitData det in TORLAFENClient.Global.RiskLimits)
			{
				// Entries without a Limit are never listed.
				if (det.Limit == null) continue;
				
				if (IsRelated(acc, det))
				{
					// Compares every listed key field except AccountID, so a general limit and an
					// account-specific limit for the same contract and exchange count as the same
					// entry.
					RiskLimitData exist = dets.Find(r => r.Key.AccountType == det.Key.AccountType && r.Key.ContractID == det.Key.ContractID
						&& r.Key.ContractKind == det.Key.ContractKind && r.Key.ExchangeID == det.Key.ExchangeID && r.Key.ProviderID == det.Key.ProviderID
						&& r.Key.Type == det.Key.Type && r.Key.Underlying == det.Key.Underlying && r.Key.TraderCategoryID == det.Key.TraderCategoryID);
					
					// Example: a general limit (AccountID null) is listed first, then a matching
					// account-specific one arrives, so the general one is replaced. If the
					// specific one came first, a later general one fails the next check and is
					// dropped.
					if (exist != null && det.Key.AccountID != null && exist.Key.AccountID == null)
					{
						dets.Remove(exist);
					}
					
					if (exist == null || det.Key.AccountID != null && exist.Key.AccountID == null)
					{
						dets.Add(det);
					}
				}
			}
			return dets;
		}

		static bool IsRelated(Account acc, RiskLimitData det)
		{
			// Example: RiskProviderId 0 gives provider 1; RiskProviderId 3 gives 3.
			int providerId = acc.RiskProviderId != 0 ? acc.RiskProviderId : DefaultProviderId;

			if (providerId == det.Key.ProviderID)
			{
				// Account-specific limits match only this account's ID; limits without an account
				// apply to every account of the provider.
				if (det.Key.AccountID != null)
				{
					return (det.Key.AccountID.Value == acc.ID);
				}

				return true;
			}

			return false;
		}

		Account GetSelectedAccount()
		{
			// A null selection returns null, and Reload then clears the list.
			if (Hub.Instance.SelectedAccount.Value == null) return null;

			return Hub.Instance.SelectedAccount.Value.Any.Account;
		}

		public static void PopupIfNeeded()
		{
			// Admins and disconnected clients never get the popup.
			if (TORLAFENClient.Global.CompleteConnected && !TORLAFENClient.Global.Administrator.IsAdmin)
			{
				// Takes the first account with any limit bound to its ID; the provider is not
				// checked here, unlike in IsRelated.
				Account account = TORLAFENClient.Global.Accounts.FirstOrNull(delegate(Account acc) {
					return TORLAFENClient.Global.RiskLimits.Contains(delegate(RiskLimitData det) {
						return det.Key.AccountID != null && det.Key.AccountID.Value == acc.ID;
					});

				});

				if (account != null)
				{
					Hub.Instance.SelectedAccount.Set(MultiAssetAccountOrBlock.Get(account));

					ViewManager.Manager.Activate<SimpleRiskPanel>();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
