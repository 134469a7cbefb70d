/*
 * Declares small interfaces, nearly all with a single method, behind which the UI layer reaches
 * update checking, download, signature checking, installation and rollback of the application and
 * its plugins. Others cover starting processes, launching threads, localization and news panels.
 * Several share a method name such as Check, Create, Get or Run, so the interface type is what
 * tells the operations apart. The file also declares partial comparison, the snapshot event, order
 * display hooks, and the internal policies that fill in suggested values on strategy legs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using BRIRETO.CommLib;
using BRIRETO.Filtering.FilterDescriptions;
using TORLAFEN.Data;
using TORLAFEN.Strategies;

namespace TORLAFEN.API.UI
{
	public interface ICheckNewPlugins
	{
		void Check();
	}

	public interface ICheckPluginUpdate
	{
		void Check();
	}

	public interface ICheckPluginsRollback
	{
		bool Check();
	}

	public interface ICheckUpdates
	{
		/// <summary>
		/// Of the Check methods here, only this one takes options and returns a result.
		/// </summary>
		CheckUpdates.UpdateResult Check( bool isOnlyNewPlugins, bool showSplash );
	}

	public interface IConvertVersion
	{
		string Convert( string version );
	}

	public interface ICreateFinancialNewsPanel
	{
		void Create();
	}

	public interface ICreateNewsPanel
	{
		void Create( string providerName );
	}

	public interface ICreatePluginsUpdateDialog
	{
		PluginsUpdateDialog Create( UpdateManager.PluginUpdateInfoResult pluginUpdateInfoResult );
	}

	public interface ICreateRollbackDialog
	{
		RollBackDialog Create();
	}

	public interface ICreateUpdateDialog
	{
		/// <summary>
		/// The main update is optional, while the plugin jobs for the current version and the new
		/// version come as separate lists.
		/// </summary>
		UpdateDialog Create( Maybe<UpdateJob> mainUpdate, IList<UpdateJob> currentVersionPluginUpdateJobs, IList<UpdateJob> newVersionPluginUpdateJobs );
	}

	public interface ICreateUpdateJob
	{
		UpdateJob CreateMainUpdateJob( string curVersion, UpdateManager.UpdateInfo mainUpdateInfo );
		UpdateJob CreatePluginUpdateJob( UpdateManager.UpdateInfo pluginUpdateInfo, string newVersion, string installedVersion );
		UpdateJob CreateOutdatedPluginUpdateJob( Plugins.PluginInfo outdatedPluginInfo );
		UpdateJob CreateInProgressPluginUpdateJob( UpdateManager.UpdateInfo pluginUpdateInfo, string progress );
		UpdateJob CreateRollbackJob( UpdateManager.UpdateInfo version );
		UpdateJob CreatePluginRollbackJob( UpdateManager.UpdateInfo updateInfo, Plugins.PluginInfo pluginInfo );
	}

	public interface ICreateUpdateManager
	{
		UpdateManager.UpdateManager Create();
	}

	public interface ICreateVersion
	{
		System.Version Create( string stringVersion );
	}

	public interface ICustomColorColorer<T>
	{
		CustomColorHandler<T> CustomColorCallback { get; set; }
	}

	public interface IDownloadUpdate
	{
		/// <summary>
		/// Progress goes out through reportProgress, and the token lets a caller stop the download.
		/// The path is returned wrapped in Maybe.
		/// </summary>
		Maybe<string> Download( string link, LocalizingHandler reportProgress, CancellationToken cancellationToken );
	}

	public interface IFilteredListPanel<T>
	{
		FilterDescription<T> FilterDescription { get; set; }
	}

	public interface IGetCurrentVersion
	{
		string Get();
	}

	public interface IGetLastGoodVersion
	{
		string Get();
	}

	public interface IGetLocalization
	{
		string Get( string englishText, params object[] args );
	}

	public interface IGetPluginUpdateJobs
	{
		IList<UpdateJob> Get( UpdateManager.UpdateManager updateManager, Maybe<string> oldVersion, string version, bool showOnlyNewPlugins );
	}

	public interface IGetPluginsForRollback
	{
		IList<PluginUpdateInfo> Get( UpdateManager.UpdateInfo[] pluginsUpdateInfos );
	}

	public interface IGetWebClientUpdateFilePath
	{
		Maybe<string> Get( WebClient webClient );
	}

	public interface IInitializePlugins
	{
		void Initialize( TORLAFENClient torlafenClient );
	}

	public interface IInstallMainUpdate
	{
		void Install( string filePath, bool isCritical );
	}

	public interface IInstallPluginUpdate
	{
		bool Install( string filePath, LocalizingHandler reportProgress );
	}

	public interface ILaunchThread
	{
		void Launch( Net4Action action );
	}

	public interface IPartialComparable : IComparable
	{
		int PartialCompareTo( object obj );
	}

	/// <summary>
	/// PartialCompareTo sits beside the full CompareTo inherited from IComparable&lt;T&gt;.
	/// </summary>
	public interface IPartialComparable<T> : IComparable<T>
	{
		int PartialCompareTo( T other );
	}

	public interface IRaiseSnapshotEvent
	{
		void Raise( Contract contract );
	}

	public interface IRegisterNewsPlugin
	{
		void Register( Plugins.IPlugin plugin );
	}

	public interface IRemovePlugin
	{
		bool Remove( int clientId, LocalizingHandler onProgressUpdated );
	}

	public interface IRollback
	{
		void Execute();
	}

	public interface IRunParallel
	{
		void Run( params Net4Action[] actions );
	}

	public interface IRunPluginUpdateJob
	{
		/// <summary>
		/// The callback receives the job together with a progress text, so one handler can serve
		/// several jobs.
		/// </summary>
		bool Run( UpdateJob job, Net4Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken );
	}

	public interface IRunProcessSynchronous
	{
		int Run( ProcessStartInfo processStartInfo );
	}

	public interface IShowOrder
	{
		void ShowOrder( Order order );
		/// <summary>
		/// IsOrderSupported lets a caller test an order before handing it to ShowOrder.
		/// </summary>
		bool IsOrderSupported( Order order );
	}

	public interface IShowOrderDraft
	{
		void ShowOrderDraft( OrderDraft draft );
		IEnumerable<ContractKind> SupportedContractKindsForPopulating { get; }
	}

	public interface IShowRollbackPluginsAlert
	{
		/// <summary>
		/// mainRollback defaults to true when a caller omits it.
		/// </summary>
		bool Show( ICollection<PluginUpdateInfo> pluginsUpdateInfo, string version, bool mainRollback = true );
	}

	public interface ISnapshotEvent
	{
		event SnapshotEvent Snapshot;
	}

	public interface IStartProcess
	{
		void Start( ProcessStartInfo processStartInfo );
	}

	public interface ISuggestedCompoundLeg : ICompoundLeg
	{
		/// <summary>
		/// SuggestedQty and SuggestedStrike are write-only: implementers can be given these values
		/// but expose no way to read them back.
		/// </summary>
		int SuggestedQty { set; }
		double Multiplier { get; set; }
		StrikeRange SuggestedStrike { set; }
		/// <summary>
		/// The index of another leg in the same array, which the suggestion methods below take as a
		/// reference.
		/// </summary>
		int ReferenceLegIndex { get; set; }
	}

	internal interface ISuggestedStrategyPolicy : IStrategyPolicy
	{
		/// <summary>
		/// Receives every leg and the index of the one that changed. The generic constraint lets
		/// callers pass arrays of their own concrete leg type.
		/// </summary>
		void UpdateSuggestedValues<T>( T[] suggestedLegs, int changedLegIndex ) where T : ISuggestedCompoundLeg;
	}

	internal interface ISuggestedValuesPolicy
	{
		/// <summary>
		/// Works on a single leg, with no array or indexes.
		/// </summary>
		void UpdateSuggestedValues<T>( T leg ) where T : ISuggestedCompoundLeg;
	}

	internal interface ISuggestedValuesProvider
	{
		/// <summary>
		/// Receives the legs, the index to update and the index of its reference leg.
		/// </summary>
		void UpdateSuggestedValues<T>( T[] legs, int index, int referenceIndex ) where T : ISuggestedCompoundLeg;
	}

	public interface IUpdateLastGoodVersion
	{
		void Update();
	}

	public interface IVerifySignature
	{
		void Verify( string fileName );
	}

	public interface IWriteFileBytes
	{
		void Write( string filePath, byte[] result );
	}
}
