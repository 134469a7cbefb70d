/*
 * Creates an UpdateManager web service client pointed at the UpdateManager endpoint on the
 * configured web server.
 */
namespace TORLAFEN.API.UI
{
    public class CreateUpdateManager: ICreateUpdateManager
    {
        public UpdateManager.UpdateManager Create()
        {
            return new UpdateManager.UpdateManager { Url = LoginSettings._WebServerUrl + "/UpdateManager/UpdateManager.asmx" };
        }
    }
}
