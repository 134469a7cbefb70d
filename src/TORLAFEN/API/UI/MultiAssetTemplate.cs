using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI
{
	/// <summary>
	/// A named order template of a multi-asset ticket: the ticket's orders as serializable drafts,
	/// the asset class the ticket showed, and the time span its related orders work in.
	/// </summary>
	[XmlSerializable]
	public abstract class MultiAssetTemplate
	{
		public string Name;
		public AssetPolicyType UIAssetClass;
		[XmlSerializable]
		public OrderDraftSerializable[] OrderSpecs = new OrderDraftSerializable[0];
		public DateTime RelatedOrderStartTime = DateTime.MinValue;
		public DateTime RelatedOrderEndTime = DateTime.MaxValue;

		/// <summary>How many orders the ticket of this template sends.</summary>
		public abstract int OrdersCount { get; }

		/// <summary>
		/// A new draft for each stored order; a contract that is not known yet stays null and is
		/// resolved by the ticket.
		/// </summary>
		public NewOrderDraft[] CreateDrafts()
		{
			NewOrderDraft[] drafts = new NewOrderDraft[OrderSpecs.Length];
			for (int i = 0; i < OrderSpecs.Length; i++)
				drafts[i] = OrderSpecs[i].CreateDraft();
			return drafts;
		}

		public override string ToString()
		{
			return Name;
		}
	}

	/// <summary>
	/// The templates of one ticket kind. A template is known by its name within its asset class.
	/// </summary>
	public class OrderTemplates<T> where T : MultiAssetTemplate, new()
	{
		[XmlSerializable]
		public List<T> List = new List<T>();

		public T GetTemplate(string name)
		{
			return List.Find(t => t.Name == name);
		}

		public T GetTemplate(string name, AssetPolicyType assetClass)
		{
			return List.Find(t => t.Name == name && t.UIAssetClass == assetClass);
		}

		/// <summary>
		/// Stores the drafts under this name and asset class, replacing a template already there.
		/// </summary>
		public T SetTemplate(string name, OrderDraftSerializable[] specs, AssetPolicyType assetClass)
		{
			return SetTemplate(name, specs, assetClass, DateTime.MinValue, DateTime.MaxValue);
		}

		public T SetTemplate(string name, OrderDraftSerializable[] specs, AssetPolicyType assetClass, DateTime relatedStart, DateTime relatedEnd)
		{
			T template = GetTemplate(name, assetClass);
			if (template == null)
			{
				template = new T();
				template.Name = name;
				template.UIAssetClass = assetClass;
				List.Add(template);
			}
			template.OrderSpecs = specs;
			template.RelatedOrderStartTime = relatedStart;
			template.RelatedOrderEndTime = relatedEnd;
			return template;
		}

		public void RemoveTemplate(string name)
		{
			List.RemoveAll(t => t.Name == name);
		}

		public void RemoveTemplate(string name, AssetPolicyType assetClass)
		{
			List.RemoveAll(t => t.Name == name && t.UIAssetClass == assetClass);
		}

		/// <summary>
		/// After loading: drops the templates that cannot make their ticket's orders (no name, or
		/// fewer stored orders than the ticket sends).
		/// </summary>
		public void Validate()
		{
			List.RemoveAll(t => t == null || string.IsNullOrEmpty(t.Name) || t.OrderSpecs == null || t.OrderSpecs.Length < t.OrdersCount);
		}
	}
}
