/*
 * Flags enum of box kinds, where None is the zero combination.
 */
using System;

namespace TORLAFEN.API.UI.Chart
{
	[Flags]
	public enum TracedOrderBox
	{
		None									= 0,
		Qty							=	1,
		Price							=	2,
		Cancel							=	3,
		Edit							=	4
	}
}
