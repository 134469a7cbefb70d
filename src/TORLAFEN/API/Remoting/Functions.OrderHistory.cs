/*
 * Exposes read-only getters that each report one value from an order's state history, its version
 * history, or its create and pending commands. Functions derives from MarshalByRefObject, so a
 * remote caller holds a proxy and its calls run in the process that owns the object. The getters
 * only read the shared members _Order, _OrderState and _Version and never assign them, so those
 * must already point at the wanted order, state or version when a getter is called. Each getter
 * first requires Connected, then tests every link of its chain for null, and falls back to 0, null
 * or new DateTime() when any link is missing.
 */
namespace TORLAFEN.API.Remoting
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Windows.Forms;
    using TORLAFEN.API;
    using TORLAFEN.API.Bases;
    using Version = TORLAFEN.API.Version;

    public partial class Functions : MarshalByRefObject
    {
        /// <summary>
        /// Reads the ID of the entry that _Order.States marks as Current. OrderStateID reads the
        /// separately held _OrderState instead, so the two can differ. A result of 0 means the
        /// object is disconnected, no order is selected, there is no state list or there is no
        /// current state, and it can't be told apart from a real ID of 0.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States.Current. ID")]
        [Description("return _Order.States.Current.ID;")]
        public int CurrentID()
        {
            // The && operator stops at the first false test, so each link is proven non-null
            // before the next one is dereferenced. Moving the _Order.States test ahead of _Order
            // != null would throw NullReferenceException whenever no order is selected.
            if (Connected && _Order != null && _Order.States != null && _Order.States.Current != null)
                return _Order.States.Current.ID;
            else
                return 0;
        }

        /// <summary>
        /// Reports the held _OrderState rather than _Order.States.Current. Its OrderState value is
        /// converted with ToString, so the caller receives text rather than the value itself.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States.State. OrderState")]
        [Description("return _OrderState.OrderState;")]
        public string OrderStateOrderState()
        {
            // Only Connected and _OrderState are tested and _Order is never consulted. This getter
            // therefore still answers when no order is selected, as long as a state object is
            // held.
            if (Connected && _OrderState != null)
                return _OrderState.OrderState.ToString();
            else
                return null;
        }

        /// <summary>
        /// The fallback new DateTime() equals DateTime.MinValue, so a caller should read that value
        /// as "no timestamp available" rather than as a real time.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States.State. Timestamp")]
        [Description("return _OrderState.Timestamp;")]
        public DateTime OrderStateTimestamp()
        {
            if (Connected && _OrderState != null)
                return _OrderState.Timestamp;
            else
                return new DateTime();
        }

        /// <summary>
        /// Comments passes through unchanged. A null result therefore comes back both when the
        /// object is disconnected or holds no state and when the state itself carries no comments.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States.State. Comments")]
        [Description("return _OrderState.Comments;")]
        public string OrderStateComments()
        {
            if (Connected && _OrderState != null)
                return _OrderState.Comments;
            else
                return null;
        }

        /// <summary>
        /// Returns the ID of the held _OrderState. Both this getter and CurrentID return 0 when
        /// unavailable, so two zeros say nothing about whether the held state is the current one.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States.State. ID")]
        [Description("return _OrderState.ID;")]
        public int OrderStateID()
        {
            if (Connected && _OrderState != null)
                return _OrderState.ID;
            else
                return 0;
        }

        /// <summary>
        /// Counts the entries in _Order.States. Unlike CurrentID it does not need States.Current. A
        /// result of 0 comes from an empty list as well as from a missing connection, order or
        /// list, so this value alone does not prove that an order is selected.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.States. Count")]
        [Description("return _Order.States.Count;")]
        public int OrderStatesCount()
        {
            if (Connected && _Order != null && _Order.States != null)
                return _Order.States.Count;
            else
                return 0;
        }


        /// <summary>
        /// Begins the Versions.Current group, which reaches the version marked current through
        /// _Order. Every getter in the group repeats the same four-part test, so each can be called
        /// on its own without an earlier call having succeeded.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Quantity")]
        [Description("return _Order.Versions.Current.Quantity;")]
        public int VersionsCurrentQuantity()
        {
            // Example: connected, with an order whose Versions list exists but whose Current is
            // null. The fourth test fails and 0 is returned without Quantity being read.
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Quantity;
            else
                return 0;
        }

        /// <summary>
        /// Type is converted with ToString, so the caller gets text. When the guard fails the
        /// result is null.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Type")]
        [Description("return _Order.Versions.Current.Type;")]
        public string VersionsCurrentType()
        {
            // The guard stops at Current; the Type value itself is used as it stands.
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Type.ToString();
            else
                return null;
        }

        /// <summary>
        /// Price falls back to 0 as a double, which can't be told apart from a genuine zero price.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Price")]
        [Description("return _Order.Versions.Current.Price;")]
        public double VersionsCurrentPrice()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Price;
            else
                return 0;
        }

        /// <summary>
        /// Price2 uses the same guard and fallback as Price. Each of the two calls walks the chain
        /// again from _Order.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Price2")]
        [Description("return _Order.Versions.Current.Price2;")]
        public double VersionsCurrentPrice2()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Price2;
            else
                return 0;
        }

        /// <summary>
        /// Comments is returned as stored. A null result means either that a link is missing or
        /// that the current version has no comments.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Comments")]
        [Description("return _Order.Versions.Current.Comments;")]
        public string VersionsCurrentComments()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Comments;
            else
                return null;
        }

        /// <summary>
        /// Flags is returned as its ToString text. Null is returned when Connected is false or any
        /// link up to Current is null.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Flags")]
        [Description("return _Order.Versions.Current.Flags;")]
        public string VersionsCurrentFlags()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Flags.ToString();
            else
                return null;
        }

        /// <summary>
        /// Starts the Command subgroup of the current version, whose guard adds a fifth test on
        /// Current.Command. A version without a command gives the same fallbacks as having no
        /// version at all.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. Timestamp")]
        [Description("return _Order.Versions.Current.Command.Timestamp;")]
        public DateTime VersionsCurrentCommandTimestamp()
        {
            // Command is tested last because it is reached through Current, which the test before
            // it has already shown to be non-null.
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.Timestamp;
            else
                return new DateTime();
        }

        /// <summary>
        /// Returns the command's Type as text, or null when any of the five links is missing.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. Type")]
        [Description("return _Order.Versions.Current.Command.Type;")]
        public string VersionsCurrentCommandType()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.Type.ToString();
            else
                return null;
        }

        /// <summary>
        /// Returns the State of the current version's command as ToString text. The result is null
        /// when the object is disconnected or any link down to Command is absent.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. State")]
        [Description("return _Order.Versions.Current.Command.State;")]
        public string VersionsCurrentCommandState()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.State.ToString();
            else
                return null;
        }

        /// <summary>
        /// ResultComments is handed back unchanged. Null covers both an unreachable command and a
        /// command that holds no result comments.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. ResultComments")]
        [Description("return _Order.Versions.Current.Command.ResultComments;")]
        public string VersionsCurrentCommandResultComments()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.ResultComments;
            else
                return null;
        }

        /// <summary>
        /// ResultTimestamp falls back to new DateTime(), the same value every date getter here
        /// returns when its chain is broken.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. ResultTimestamp")]
        [Description("return _Order.Versions.Current.Command.ResultTimestamp;")]
        public DateTime VersionsCurrentCommandResultTimestamp()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.ResultTimestamp;
            else
                return new DateTime();
        }

        /// <summary>
        /// TypeState is returned directly, without the ToString used for Type and State, so
        /// whatever the command holds there, including null, reaches the caller.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. TypeState")]
        [Description("return _Order.Versions.Current.Command.TypeState;")]
        public string VersionsCurrentCommandTypeState()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.TypeState;
            else
                return null;
        }

        /// <summary>
        /// Returns the command's ID, or 0 when any of the five tests fails.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current.Command. ID")]
        [Description("return _Order.Versions.Current.Command.ID;")]
        public int VersionsCurrentCommandID()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null &&
                _Order.Versions.Current.Command != null)
                return _Order.Versions.Current.Command.ID;
            else
                return 0;
        }

        /// <summary>
        /// Start and End are read in separate calls, each with its own guard. If both come back as
        /// new DateTime(), that means no current version was reachable, not an empty range.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. Start")]
        [Description("return _Order.Versions.Current.Start;")]
        public DateTime VersionsCurrentStart()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.Start;
            else
                return new DateTime();
        }

        /// <summary>
        /// Same four-part guard as Start; see there for how the fallback is read.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. End")]
        [Description("return _Order.Versions.Current.End;")]
        public DateTime VersionsCurrentEnd()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.End;
            else
                return new DateTime();
        }

        /// <summary>
        /// Returns the current version's ID, or 0 when no current version can be reached.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Current. ID")]
        [Description("return _Order.Versions.Current.ID;")]
        public int VersionsCurrentID()
        {
            if (Connected && _Order != null && _Order.Versions != null && _Order.Versions.Current != null)
                return _Order.Versions.Current.ID;
            else
                return 0;
        }

        /// <summary>
        /// Begins the Version group, which reads the separately held _Version instead of going
        /// through _Order. Only Connected and _Version are tested. Within this file the name
        /// Version resolves to TORLAFEN.API.Version through the using alias, not to System.Version.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Quantity")]
        [Description("return _Version.Quantity;")]
        public int VersionQuantity()
        {
            // Example: connected, with _Version set and _Order null. This still returns
            // _Version.Quantity, whereas VersionsCurrentQuantity would return 0 because its _Order
            // test fails.
            if (Connected && _Version != null)
                return _Version.Quantity;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Type")]
        [Description("return _Version.Type;")]
        public string VersionType()
        {
            // Returns Type as ToString text, or null when the object is disconnected or holds no
            // version.
            if (Connected && _Version != null)
                return _Version.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Price")]
        [Description("return _Version.Price;")]
        public double VersionPrice()
        {
            // Returns the held version's Price, or 0 when the two-part guard fails.
            if (Connected && _Version != null)
                return _Version.Price;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Price2")]
        [Description("return _Version.Price2;")]
        public double VersionPrice2()
        {
            // Returns Price2 of the held version, with the same 0 fallback as VersionPrice.
            if (Connected && _Version != null)
                return _Version.Price2;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Comments")]
        [Description("return _Version.Comments;")]
        public string VersionComments()
        {
            // Comments is passed through, so null is returned both for a missing version and for a
            // version with no comments.
            if (Connected && _Version != null)
                return _Version.Comments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Flags")]
        [Description("return _Version.Flags;")]
        public string VersionFlags()
        {
            // Returns Flags as text, or null when Connected is false or _Version is null.
            if (Connected && _Version != null)
                return _Version.Flags.ToString();
            else
                return null;
        }

        /// <summary>
        /// Starts the Command subgroup of the held version. It adds a test on _Version.Command, so
        /// a version with no command gives the fallbacks.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. Timestamp")]
        [Description("return _Version.Command.Timestamp;")]
        public DateTime VersionCommandTimestamp()
        {
            // The three tests short-circuit in order: Connected, then _Version, then
            // _Version.Command. The last test is reached only after the second has passed.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.Timestamp;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. Type")]
        [Description("return _Version.Command.Type;")]
        public string VersionCommandType()
        {
            // Returns the command's Type as ToString text, or null when any of the three tests
            // fails.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. State")]
        [Description("return _Version.Command.State;")]
        public string VersionCommandState()
        {
            // Returns the command's State as text, with the same null fallback.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.State.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. ResultComments")]
        [Description("return _Version.Command.ResultComments;")]
        public string VersionCommandResultComments()
        {
            // ResultComments passes through unchanged, so null has two possible causes.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.ResultComments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. ResultTimestamp")]
        [Description("return _Version.Command.ResultTimestamp;")]
        public DateTime VersionCommandResultTimestamp()
        {
            // Falls back to new DateTime() when no command is reachable.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.ResultTimestamp;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. TypeState")]
        [Description("return _Version.Command.TypeState;")]
        public string VersionCommandTypeState()
        {
            // Returns TypeState as stored, without conversion.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.TypeState;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version.Command. ID")]
        [Description("return _Version.Command.ID;")]
        public int VersionCommandID()
        {
            // Returns the command's ID, or 0 when unavailable.
            if (Connected && _Version != null && _Version.Command != null)
                return _Version.Command.ID;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. Start")]
        [Description("return _Version.Start;")]
        public DateTime VersionStart()
        {
            // Returns the held version's Start, or new DateTime() when there is no version.
            if (Connected && _Version != null)
                return _Version.Start;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. End")]
        [Description("return _Version.End;")]
        public DateTime VersionEnd()
        {
            // Returns the held version's End, with the same fallback as VersionStart.
            if (Connected && _Version != null)
                return _Version.End;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions.Version. ID")]
        [Description("return _Version.ID;")]
        public int VersionID()
        {
            // Returns the ID of the held _Version. Compare VersionsCurrentID, which reads the
            // version marked current on _Order.
            if (Connected && _Version != null)
                return _Version.ID;
            else
                return 0;
        }

        /// <summary>
        /// Counts the versions in _Order.Versions and reports nothing about _Version. A result of 0
        /// covers both an empty list and an unavailable order.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Versions. Count")]
        [Description("return _Order.Versions.Count;")]
        public int VersionsCount()
        {
            if (Connected && _Order != null && _Order.Versions != null)
                return _Order.Versions.Count;
            else
                return 0;
        }

        /// <summary>
        /// Begins the Commands.CreateCommand group, which reads the command at
        /// _Order.Commands.CreateCommand through a four-part guard.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. Timestamp")]
        [Description("return _Order.Commands.CreateCommand.Timestamp;")]
        public DateTime CommandsCreateCommandTimestamp()
        {
            // Tests Connected, then _Order, then Commands, then CreateCommand, in the order they
            // are dereferenced.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.Timestamp;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. Type")]
        [Description("return _Order.Commands.CreateCommand.Type;")]
        public string CommandsCreateCommandType()
        {
            // Returns the create command's Type as ToString text, or null when the guard fails.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. State")]
        [Description("return _Order.Commands.CreateCommand.State;")]
        public string CommandsCreateCommandState()
        {
            // Returns the create command's State as text, with the same null fallback.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.State.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. ResultComments")]
        [Description("return _Order.Commands.CreateCommand.ResultComments;")]
        public string CommandsCreateCommandResultComments()
        {
            // ResultComments is returned as stored, so null may also mean the command has no
            // comments.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.ResultComments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. ResultTimestamp")]
        [Description("return _Order.Commands.CreateCommand.ResultTimestamp;")]
        public DateTime CommandsCreateCommandResultTimestamp()
        {
            // Falls back to new DateTime() when no create command is reachable.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.ResultTimestamp;
            else
                return new DateTime();
        }

        /// <summary>
        /// The CreateCommand.Version subgroup adds a fifth test on the command's Version. A create
        /// command without a version yields 0, null or new DateTime(), just like a missing order.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Quantity")]
        [Description("return _Order.Commands.CreateCommand.Version.Quantity;")]
        public int CommandsCreateCommandVersionQuantity()
        {
            // Example: connected, with an order selected and CreateCommand present but its Version
            // null. The fifth test fails and 0 is returned.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Quantity;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Type")]
        [Description("return _Order.Commands.CreateCommand.Version.Type;")]
        public string CommandsCreateCommandVersionType()
        {
            // Returns the version's Type as text, or null when any of the five links is missing.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Price")]
        [Description("return _Order.Commands.CreateCommand.Version.Price;")]
        public double CommandsCreateCommandVersionPrice()
        {
            // Returns the Price of the version attached to the create command, or 0.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Price;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Price2")]
        [Description("return _Order.Commands.CreateCommand.Version.Price2;")]
        public double CommandsCreateCommandVersionPrice2()
        {
            // Returns Price2 of the same version, with the same guard and fallback as Price.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Price2;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Comments")]
        [Description("return _Order.Commands.CreateCommand.Version.Comments;")]
        public string CommandsCreateCommandVersionComments()
        {
            // Comments passes through, so null may come from the guard or from the stored value.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Comments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Flags")]
        [Description("return _Order.Commands.CreateCommand.Version.Flags;")]
        public string CommandsCreateCommandVersionFlags()
        {
            // Returns Flags as ToString text, or null when the guard fails.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Flags.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. Start")]
        [Description("return _Order.Commands.CreateCommand.Version.Start;")]
        public DateTime CommandsCreateCommandVersionStart()
        {
            // Returns the Start of the create command's version, falling back to new DateTime().
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.Start;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. End")]
        [Description("return _Order.Commands.CreateCommand.Version.End;")]
        public DateTime CommandsCreateCommandVersionEnd()
        {
            // Returns End under the same five-part guard as Start.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.End;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand.Version. ID")]
        [Description("return _Order.Commands.CreateCommand.Version.ID;")]
        public int CommandsCreateCommandVersionID()
        {
            // Returns the ID of the create command's version, or 0.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null &&
                _Order.Commands.CreateCommand.Version != null)
                return _Order.Commands.CreateCommand.Version.ID;
            else
                return 0;
        }

        /// <summary>
        /// Returns TypeState of the create command directly, like the other TypeState getters.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. TypeState")]
        [Description("return _Order.Commands.CreateCommand.TypeState;")]
        public string CommandsCreateCommandTypeState()
        {
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.TypeState;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.CreateCommand. ID")]
        [Description("return _Order.Commands.CreateCommand.ID;")]
        public int CommandsCreateCommandID()
        {
            // Returns the create command's own ID, guarded by four tests rather than five because
            // no Version is read.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.CreateCommand != null)
                return _Order.Commands.CreateCommand.ID;
            else
                return 0;
        }

        /// <summary>
        /// Begins the Commands.Pending group, which has the same shape as CreateCommand but reads
        /// _Order.Commands.Pending. A null Pending yields only the usual fallbacks, with no
        /// separate signal that no pending command exists.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending. Timestamp")]
        [Description("return _Order.Commands.Pending.Timestamp;")]
        public DateTime CommandsPendingTimestamp()
        {
            // Returns the pending command's Timestamp, or new DateTime() when any of the four
            // links is missing.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
                return _Order.Commands.Pending.Timestamp;
            else
                return new DateTime();
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending. Type")]
        [Description("return _Order.Commands.Pending.Type;")]
        public string CommandsPendingType()
        {
            // Returns the pending command's Type as text, or null.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
                return _Order.Commands.Pending.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending. State")]
        [Description("return _Order.Commands.Pending.State;")]
        public string CommandsPendingState()
        {
            // Returns the pending command's State as text, or null when the guard fails.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
                return _Order.Commands.Pending.State.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending. ResultComments")]
        [Description("return _Order.Commands.Pending.ResultComments;")]
        public string CommandsPendingResultComments()
        {
            // ResultComments is returned as stored, so null has two possible causes.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
                return _Order.Commands.Pending.ResultComments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending. ResultTimestamp")]
        [Description("return _Order.Commands.Pending.ResultTimestamp;")]
        public DateTime CommandsPendingResultTimestamp()
        {
            // Falls back to new DateTime() when no pending command is reachable.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null)
                return _Order.Commands.Pending.ResultTimestamp;
            else
                return new DateTime();
        }

        /// <summary>
        /// The Pending.Version subgroup adds a fifth test on the pending command's Version,
        /// mirroring the create-command subgroup.
        /// </summary>
        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Quantity")]
        [Description("return _Order.Commands.Pending.Version.Quantity;")]
        public int CommandsPendingVersionQuantity()
        {
            // Example: connected and Pending present, but with no Version attached. The last test
            // fails and 0 is returned.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Quantity;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Type")]
        [Description("return _Order.Commands.Pending.Version.Type;")]
        public string CommandsPendingVersionType()
        {
            // Returns the Type of the pending command's version as text, or null.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Type.ToString();
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Price")]
        [Description("return _Order.Commands.Pending.Version.Price;")]
        public double CommandsPendingVersionPrice()
        {
            // Returns Price of the pending command's version, or 0.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Price;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Price2")]
        [Description("return _Order.Commands.Pending.Version.Price2;")]
        public double CommandsPendingVersionPrice2()
        {
            // Returns Price2 of the same version, with the same 0 fallback.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Price2;
            else
                return 0;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Comments")]
        [Description("return _Order.Commands.Pending.Version.Comments;")]
        public string CommandsPendingVersionComments()
        {
            // Comments passes through unchanged under the five-part guard.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Comments;
            else
                return null;
        }

        [Category("Getters")]
        [DisplayName("Client.Orders.Order.Commands.Pending.Version. Flags")]
        [Description("return _Order.Commands.Pending.Version.Flags;")]
        public string CommandsPendingVersionFlags()
        {
            // Returns Flags of the pending command's version as ToString text, or null when any
            // link is missing.
            if (Connected && _Order != null && _Order.Commands != null && _Order.Commands.Pending != null &&
                _Order.Commands.Pending.Version != null)
                return _Order.Commands.Pending.Version.Flags.ToString();
            else
                return null;
        }
    }
}
