/*
 * Builds the Trader object graph by hand. Each service is constructed once, registered in a
 * Container under an interface, and fetched back with Get so it can be passed into the
 * constructors of the services that depend on it. The registrations run in dependency order:
 * low-level helpers such as process start, signature checks, file writing and downloads come
 * first, then the update, rollback and plugin workflows, and finally StaticAccess and Starter,
 * which take the top-level services. Compose hands the filled container back to its caller.
 */
using BRIRETO.CommLib;
using TORLAFEN.API.UI;
using TORLAFEN.Trader.Composition;
using TORLAFEN.UI;

namespace TORLAFEN.Trader
{
    /// <summary>
    /// Holds no fields, so all wiring lives in Compose, and each call builds a fresh container with
    /// fresh instances.
    /// </summary>
    class CompositionRoot
    {

        /// <summary>
        /// Each Get reads what an earlier Register stored, so a service must be registered after
        /// every interface its constructor fetches. For example, CheckUpdates can only be built
        /// once GetCurrentVersion, CreateUpdateManager, CreateUpdateJob, CreateUpdateDialog and
        /// GetPluginUpdateJobs are in place. Instances are created eagerly and shared: the single
        /// VerifySignature object reaches both InstallMainUpdate and InstallPluginUpdate, and one
        /// DownloadUpdate serves the plugin job, both update dialogs and the rollback dialog.
        /// </summary>
        public IContainer Compose()
        {
            // The container is a local that is returned at the end, so the caller of Compose owns
            // every instance registered in it.
            Container container = new Container();

            #region Register API

            // register StartProcess
            container.Register<IStartProcess>(new StartProcess());

            // register VerifySignature
            container.Register<IVerifySignature>(new VerifySignature());

            // register InstallMainUpdate
            container.Register<IInstallMainUpdate>(new InstallMainUpdate(
                container.Get<IVerifySignature>(),
                container.Get<IStartProcess>()));

            // register GetCurrentVersion
            container.Register<IGetCurrentVersion>(new GetCurrentVersion());

            // register UpdateLastGoodVersion
            container.Register<IUpdateLastGoodVersion>(new UpdateLastGoodVersion(
                container.Get<IGetCurrentVersion>()));

            // register ConvertVersion
            container.Register<IConvertVersion>(new ConvertVersion());

            // register CreateUpdateManager
            container.Register<ICreateUpdateManager>(new CreateUpdateManager());

            // register CreateUpdateJob
            container.Register<ICreateUpdateJob>(new CreateUpdateJob(
                container.Get<IConvertVersion>()));

            // register GetWebClientUpdateFilePath
            container.Register<IGetWebClientUpdateFilePath>(new GetWebClientUpdateFilePath());

            // register WriteFileBytes
            container.Register<IWriteFileBytes>(new WriteFileBytes());

            // register DownloadUpdate
            container.Register<IDownloadUpdate>(new DownloadUpdate(
                container.Get<IWriteFileBytes>(),
                container.Get<IGetWebClientUpdateFilePath>()));


            // register RunProcessSynchronous
            container.Register<IRunProcessSynchronous>(new RunProcessSynchronous());

            // register InstallPluginUpdate
            container.Register<IInstallPluginUpdate>(new InstallPluginUpdate(
                container.Get<IVerifySignature>(),
                container.Get<IRunProcessSynchronous>()));

            // register RemovePlugin
            container.Register<IRemovePlugin>(new RemovePlugin());

            // register LaunchThread
            container.Register<ILaunchThread>(new LaunchThread());

            // register RunParallel
            container.Register<IRunParallel>(new RunParallel(
                container.Get<ILaunchThread>()));

            // register GetLocalization
            container.Register<IGetLocalization>(new GetLocalization());

            // register RunPluginUpdateJob
            container.Register<IRunPluginUpdateJob>(new RunPluginUpdateJob(
                container.Get<IDownloadUpdate>(),
                container.Get<IInstallPluginUpdate>(),
                container.Get<IRemovePlugin>(),
                container.Get<IGetLocalization>()));

            // register CreateUpdateDialog
            container.Register<ICreateUpdateDialog>(new CreateUpdateDialog(
                container.Get<ILaunchThread>(),
                container.Get<IGetLocalization>(),
                container.Get<IInstallMainUpdate>(),
                container.Get<IRunParallel>(),
                container.Get<IRunPluginUpdateJob>(),
                container.Get<IDownloadUpdate>()));

            // register GetPluginUpdateJobs
            container.Register<IGetPluginUpdateJobs>(new GetPluginUpdateJobs(
                container.Get<IConvertVersion>(),
                container.Get<ICreateUpdateJob>()));

            // register CheckUpdates
            container.Register<ICheckUpdates>(new CheckUpdates(
                container.Get<IGetCurrentVersion>(),
                container.Get<ICreateUpdateManager>(),
                container.Get<ICreateUpdateJob>(),
                container.Get<ICreateUpdateDialog>(),
                container.Get<IGetPluginUpdateJobs>()));

            // register CheckNewPlugins
            container.Register<ICheckNewPlugins>(new CheckNewPlugins(
                container.Get<ICheckUpdates>()));

            // register RunParallel
            container.Register<IRunParallel>(new RunParallel(
                container.Get<ILaunchThread>()));

            // register CreatePluginsUpdateDialog
            container.Register<ICreatePluginsUpdateDialog>(new CreatePluginsUpdateDialog(
                container.Get<ICreateUpdateJob>(),
                container.Get<IDownloadUpdate>(),
                container.Get<IInstallPluginUpdate>(),
                container.Get<IRemovePlugin>(),
                container.Get<ILaunchThread>(),
                container.Get<IRunParallel>()));


            // register CheckPluginUpdate
            container.Register<ICheckPluginUpdate>(new CheckPluginUpdate(
                container.Get<IGetCurrentVersion>(),
                container.Get<ICheckNewPlugins>(),
                container.Get<ICreatePluginsUpdateDialog>()));

            // register ShowRollbackPluginsAlert
            container.Register<IShowRollbackPluginsAlert>(new ShowRollbackPluginsAlert());

            // register CreateVersion
            container.Register<ICreateVersion>(new CreateVersion(
                container.Get<IConvertVersion>()));

            // register GetPluginsForRollback
            container.Register<IGetPluginsForRollback>(new GetPluginsForRollback(
                container.Get<ICreateVersion>()));

            // register CreateRollbackDialog
            container.Register<ICreateRollbackDialog>(new CreateRollbackDialog(
                container.Get<ICreateUpdateManager>(),
                container.Get<IGetCurrentVersion>(),
                container.Get<IGetPluginsForRollback>(),
                container.Get<IShowRollbackPluginsAlert>(),
                container.Get<ICreateUpdateJob>(),
                container.Get<IDownloadUpdate>(),
                container.Get<IInstallMainUpdate>(),
                container.Get<ILaunchThread>()));

            // register Rollback
            container.Register<IRollback>(new Rollback(
                container.Get<ICreateRollbackDialog>()));

            // register MessageDialog
            container.Register<IMessageDialog>(new MessageDialog());

            // register NewsPluginStore
            NewsPluginStore newsPluginStore = new NewsPluginStore(
                container.Get<ICheckNewPlugins>(),
                container.Get<IMessageDialog>());
            // A single NewsPluginStore object is registered under three interfaces.
            // InitializePlugins, through IRegisterNewsPlugin, and StaticAccess, through the two
            // panel interfaces, therefore work on the same store and share its state.
            container.Register<IRegisterNewsPlugin>(newsPluginStore);
            container.Register<ICreateNewsPanel>(newsPluginStore);
            container.Register<ICreateFinancialNewsPanel>(newsPluginStore);

            // register CheckPluginsRollback
            container.Register<ICheckPluginsRollback>(new CheckPluginsRollback(
                container.Get<ICreateUpdateManager>(),
                container.Get<IGetCurrentVersion>(),
                container.Get<IShowRollbackPluginsAlert>(),
                container.Get<ICreateUpdateJob>(),
                container.Get<IGetPluginsForRollback>(),
                container.Get<ICreateUpdateDialog>()));

            // register InitializePlugins
            container.Register<IInitializePlugins>(new InitializePlugins(
                container.Get<IRegisterNewsPlugin>()));

            #endregion

            // register StaticAccess
            container.Register(new StaticAccess(
                container.Get<IRollback>(),
                container.Get<ICheckPluginUpdate>(),
                container.Get<IInitializePlugins>(),
                container.Get<ICreateNewsPanel>(),
                container.Get<ICreateFinancialNewsPanel>()));
            
            // register Starter
            container.Register(new Starter(
                container.Get<ICheckUpdates>(),
                container.Get<ICheckPluginsRollback>()));

            // StaticAccess and Starter were registered without an explicit type argument, so the
            // type is inferred from the constructed object and they sit in the returned container
            // under their own class types.
            return container;
        }
    }
}
