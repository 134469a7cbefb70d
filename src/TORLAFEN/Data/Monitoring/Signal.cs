/*
 * Defines a serializable monitoring signal linked to a rule by RuleID, plus two message types: a
 * failure report keyed by GUID and a status change keyed by ID. Signal.Update copies the owner,
 * status and change timestamp from a SignalStatusChange and leaves every other field untouched.
 */
using System;
using System.ComponentModel;
using ProtoSharp.Core;

namespace TORLAFEN.Data.Monitoring
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Signal : IDEntity
    {
        [Tag(10)] public int RuleID;
        [Tag(11)] public Level Level;
        [Tag(12)] public string BalanceGroup;
        [Tag(13)] public string Reason;
        [Tag(14)] public string Comment;

        [Tag(21)] public SignalStatus Status;
        [Tag(22)] public DateTime CreationTimestamp;
        [Tag(23)] public DateTime StatusChangeTimestamp;
        [Tag(24)] public string Owner;

        /// <summary>
        /// change.ID is not compared with this signal's ID, so the caller must pair the change with
        /// the right signal first.
        /// </summary>
        public void Update(SignalStatusChange change)
        {
            Owner = change.Owner;
            Status = change.Status;
            StatusChangeTimestamp = change.StatusChangeTimestamp;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FailedOperation
    {
        [Tag(1)] public string GUID;
        [Tag(2)] public string FailureMessage;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SignalStatusChange
    {
        [Tag(1)] public int ID;
        [Tag(2)] public SignalStatus Status;
        [Tag(3)] public DateTime StatusChangeTimestamp;
        [Tag(4)] public string Owner;
    }
}
