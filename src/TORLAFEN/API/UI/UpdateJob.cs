/*
 * Holds one pending update's display data and the user's choice to install it, for the update list
 * UI. The constructor rejects null for every reference argument and then fills read-only
 * properties, so only Progress and ShouldUpdate can change afterwards. Assigning ShouldUpdate
 * raises ShouldUpdateChanged, which lets listeners react when the user toggles the job.
 */
using System;
using System.Windows.Forms;
using BRIRETO.CommLib;
using TORLAFEN.API.UI.UpdateManager;

namespace TORLAFEN.API.UI
{
	public class UpdateJob
	{
		public event MethodInvoker ShouldUpdateChanged;
		private bool _shouldUpdate;

		public UpdateJob(bool isMainApp, bool isCritical, bool isRollback, int clientId, string title, string description, string newVersion, string installedVersion, 
			Maybe<string> userManualUrl, bool shouldUpdate, string progress, Maybe<UpdateInfo> updateInfo)
		{
			if(null == title)
			{
				throw new ArgumentNullException("title");
			}
			if(null == description)
			{
				throw new ArgumentNullException("description");
			}
			if(null == newVersion)
			{
				throw new ArgumentNullException("newVersion");
			}
			if(null == installedVersion)
			{
				throw new ArgumentNullException("installedVersion");
			}
			// The Maybe values are cast to object so the check is a plain reference comparison,
			// whatever equality operators Maybe declares.
			if(null == (object)userManualUrl)
			{
				throw new ArgumentNullException("userManualUrl");
			}
			if(null == progress)
			{
				throw new ArgumentNullException("progress");
			}
			if(null == (object)updateInfo)
			{
				throw new ArgumentNullException("updateInfo");
			}
			_shouldUpdate = shouldUpdate;
			UpdateInfo = updateInfo;
			IsMainApp = isMainApp;
			IsCritical = isCritical;
			IsRollback = isRollback;
			ClientId = clientId;
			Title = title;
			Description = description;
			NewVersion = newVersion;
			InstalledVersion = installedVersion;
			UserManualUrl = userManualUrl;
			Progress = progress;
		}

		public string Title
		{get; private set;}

		public string NewVersion
		{get; private set;}

		public string InstalledVersion
		{get; private set;}

		/// <summary>
		/// Unlike the other properties, Progress is publicly settable and raises no event when it
		/// changes.
		/// </summary>
		public string Progress
		{get; set;}

		public string Description
		{get; private set;}

		public Maybe<string> UserManualUrl
		{get; private set;}

		public bool IsCritical
		{get; private set;}

		public bool IsMainApp
		{get; private set;}

		public bool IsRollback
		{get; private set;}

		public int ClientId
		{get; private set;}

		public Maybe<UpdateInfo> UpdateInfo
		{get; private set;}

		public bool ShouldUpdate
		{
			get
			{
				return _shouldUpdate;
			}
			set
			{
				_shouldUpdate = value;
				// The event fires on every assignment, even when the value is unchanged, and is
				// skipped when nobody has subscribed.
				if(null != ShouldUpdateChanged)
				{
					ShouldUpdateChanged();
				}
			}
		}
	}
}
