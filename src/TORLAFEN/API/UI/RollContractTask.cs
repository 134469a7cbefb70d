/*
 * Finds the next or previous month contract for a given contract and hands it to a callback,
 * either at once when it is already known or after the contract list for its base contract has
 * been requested. Pending tasks are grouped per base contract in a static sorted list. The
 * OnContractsChanged handler is attached when the first group is added and detached when the last
 * group is removed.
 */
using System;
using System.Collections.Generic;

namespace TORLAFEN.API.UI {
	public class RollContractTask {
		private static readonly SortedList<BaseContract, List<RollContractTask>> BaseTasks = new SortedList<BaseContract, List<RollContractTask>>();
		private Action<RollContractTask> _callback;

		public bool IsForward { get; set; }
		public Contract Contract { get; set; }
		public Contract RolledContract { get; set; }

		private bool Run() {
			var result = IsForward ? APITools.GetNextMonthContract(Contract) : APITools.GetPrevMonthContract(Contract);
			if(result != null) {
				RolledContract = result;
				_callback(this);
				return true;
			}

			return false;
		}

		/// <summary>
		/// The callback may run synchronously inside this call; a failed lookup queues the task and
		/// requests the base contract's contracts.
		/// </summary>
		public static void Roll(Contract contract, bool isForward, Action<RollContractTask> callback) {
			var task = new RollContractTask { IsForward = isForward, Contract = contract, _callback = callback };

			if(task.Run()) return;
			if(BaseTasks.Count == 0) TORLAFENClient.Global.OnContractsChanged += Global_OnContractsChanged;

			List<RollContractTask> tasks;
			BaseTasks.TryGetValue(contract.BaseContract, out tasks);
			if(tasks == null) {
				tasks = new List<RollContractTask>();
				BaseTasks.Add(contract.BaseContract, tasks);
			}

			tasks.Add(task);
			TORLAFENClient.Global.RequestContracts(contract.BaseContract);
		}

		/// <summary>
		/// A change for a specific base contract runs and removes its whole group even if some
		/// lookups still fail, so those callbacks are never called; a null base contract rechecks
		/// every group.
		/// </summary>
		private static void Global_OnContractsChanged(BaseContract bc) {
			if(bc == null) { RecheckAll(); return; }

			var index = BaseTasks.IndexOfKey(bc);
			if(index >= 0) { RunTask(index); }
		}

		private static void RunTask(int baseTasksKey) {
			foreach(var task in BaseTasks.Values[baseTasksKey]) {
				task.Run();
			}

			CloseTask(baseTasksKey);
		}

		private static void CloseTask(int baseTasksKey) {
			BaseTasks.RemoveAt(baseTasksKey);

			if(BaseTasks.Count == 0) TORLAFENClient.Global.OnContractsChanged -= Global_OnContractsChanged;
		}

		/// <summary>
		/// Walks backwards because CloseTask removes by index; a group is removed once any of its
		/// tasks succeeds.
		/// </summary>
		private static void RecheckAll() {
			for(var i = BaseTasks.Count - 1; i >= 0; i--) {
				var taskList = BaseTasks.Values[i];
				var ok = false;
				foreach(var task in taskList) {
					if(task.Run()) ok = true;
				}
				if(ok) CloseTask(i);
			}
		}
	}
}
