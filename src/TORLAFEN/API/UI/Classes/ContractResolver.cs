/*
 * Tracks the contract lookups started for order drafts so they can be counted and cancelled
 * together. ResolveContract starts a lookup through the draft and records its task. The lookup's
 * callback runs the caller's handler and then drops the task. StopAll cancels every recorded task
 * through Hub and forgets them.
 */
using System;
using System.Collections.Generic;
using BRIRETO.CommLib;
using TORLAFEN.Utils;

namespace TORLAFEN.API.UI.Classes
{
    public class ContractResolver
    {
        public void ResolveContract(OrderDraftSerializable orderDraft, bool orNearest,
            System.Action<OrderDraftSerializable> handler)
        {
            orderDraft.ResolveContracts(orNearest,
                    new TORLAFEN.Utils.Action<OrderDraftSerializable, Hub.ResolveContractTask>((od, task) =>
                    {
                        try
                        {
                            handler(od);
                        }
                        finally
                        {
                            // Runs in finally so the task leaves the list even when the handler
                            // throws; otherwise InProgress would stay true.
                            _lookingUpContracts.Remove(task);
                        }
                    }))
                .MaybeExecute(task => _lookingUpContracts.Add(task));
        }

        public void StopAll()
        {
            if (!_lookingUpContracts.Any())
                return;
            _lookingUpContracts.ForEach(task => Hub.Instance.StopResolveContract(task.LookupId));
            _lookingUpContracts.Clear();
        }

        public bool InProgress
        {
            get { return _lookingUpContracts.Any(); }
        }

        private readonly List<Hub.ResolveContractTask> _lookingUpContracts = new List<Hub.ResolveContractTask>();
    }
}
