// Stand-in for the maker's update manager (<WebServerUrl>/UpdateManager/UpdateManager.asmx): which
// version of the program and of each plugin to install, previous versions to roll back to, and
// release notes, all from the versions in WebServices.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WebServices
{
	static class UpdateService
	{
		static readonly XNamespace Ns = WebServer.Tempuri;

		public static void Register(Dictionary<string, Func<XElement, XElement>> operations)
		{
			operations["CheckUpdateBranched"] = CheckUpdateBranched;
			operations["GetPluginList"] = GetPluginList;
			operations["GetPreviousVersions"] = GetPreviousVersions;
			operations["GetReleaseNotes"] = GetReleaseNotes;
		}

		static ServiceData Data
		{
			get { return ServiceData.Current; }
		}

		/// <summary>The program's versions for the brand and client type, oldest first.</summary>
		static List<VersionEntry> ProgramVersions(XElement call)
		{
			int brand = WebServer.ArgInt(call, "brandID");
			int client = WebServer.ArgInt(call, "clientTypeID");
			return Data.Versions
				.Where(v => !v.IsPlugin && v.ClientTypeID == client && (v.BrandID == null || v.BrandID == brand))
				.OrderBy(v => v.Version).ToList();
		}

		/// <summary>
		/// The newest version after the current one (IsNew; critical when any version in between
		/// is), or the current one with IsNew false.
		/// </summary>
		static XElement CheckUpdateBranched(XElement call)
		{
			var current = new Version(WebServer.ArgString(call, "currentVersion"));
			var newer = ProgramVersions(call).Where(v => v.Version > current).ToList();
			XElement info;
			if (newer.Count == 0)
			{
				info = new XElement(Ns + "CheckUpdateBranchedResult",
					new XElement(Ns + "IsNew", false),
					new XElement(Ns + "IsCritical", false),
					new XElement(Ns + "BrandID", WebServer.ArgInt(call, "brandID")),
					new XElement(Ns + "ClientTypeID", WebServer.ArgInt(call, "clientTypeID")),
					new XElement(Ns + "Version", current.ToString()),
					new XElement(Ns + "UpdateDate", ServiceData.ToXml(DateTime.MinValue)));
			}
			else
			{
				VersionEntry newest = newer.Last();
				info = UpdateInfo("CheckUpdateBranchedResult", newest, true, newer.Any(v => v.IsCritical));
			}
			return WebServer.Response(call, info);
		}

		/// <summary>For each plugin, its newest version that runs with the given program version.</summary>
		static XElement GetPluginList(XElement call)
		{
			var programVersion = new Version(WebServer.ArgString(call, "currentVersion"));
			var plugins = Data.Versions
				.Where(v => v.IsPlugin && v.Supports(programVersion))
				.GroupBy(v => v.ClientTypeID)
				.Select(g => g.OrderBy(v => v.Version).Last());
			return WebServer.Response(call, new XElement(Ns + "GetPluginListResult",
				new XElement(Ns + "OK", true),
				new XElement(Ns + "PluginUdateList", plugins.Select(v => UpdateInfo("UpdateInfo", v, false, v.IsCritical)))));
		}

		/// <summary>The program's versions before the current one, newest first.</summary>
		static XElement GetPreviousVersions(XElement call)
		{
			var current = new Version(WebServer.ArgString(call, "currentVersion"));
			var previous = ProgramVersions(call).Where(v => v.Version < current).Reverse();
			return WebServer.Response(call, new XElement(Ns + "GetPreviousVersionsResult",
				new XElement(Ns + "OK", true),
				new XElement(Ns + "VersionList", previous.Select(v => UpdateInfo("UpdateInfo", v, false, v.IsCritical)))));
		}

		/// <summary>
		/// The versions of the program or plugin (client type) after fromVersion up to toVersion, on
		/// the branch, with their notes; newest first.
		/// </summary>
		static XElement GetReleaseNotes(XElement call)
		{
			int client = WebServer.ArgInt(call, "clientTypeID");
			string branch = WebServer.ArgString(call, "branchName");
			Version from, to;
			if (!Version.TryParse(WebServer.ArgString(call, "fromVersion") ?? "", out from))
				from = new Version(0, 0);
			if (!Version.TryParse(WebServer.ArgString(call, "toVersion") ?? "", out to))
			{
				return WebServer.Response(call, new XElement(Ns + "GetReleaseNotesResult",
					new XElement(Ns + "OK", false),
					new XElement(Ns + "ErrorText", "Unknown version " + WebServer.ArgString(call, "toVersion"))));
			}
			var notes = Data.Versions
				.Where(v => v.ClientTypeID == client && (string.IsNullOrEmpty(branch) || v.Branch == branch)
					&& v.Version > from && v.Version <= to)
				.OrderByDescending(v => v.Version);
			return WebServer.Response(call, new XElement(Ns + "GetReleaseNotesResult",
				new XElement(Ns + "OK", true),
				new XElement(Ns + "ReleaseNotesList", notes.Select(v => UpdateInfo("UpdateInfo", v, false, v.IsCritical)))));
		}

		static XElement UpdateInfo(string elementName, VersionEntry v, bool isNew, bool isCritical)
		{
			return new XElement(Ns + elementName,
				new XElement(Ns + "IsNew", isNew),
				new XElement(Ns + "IsCritical", isCritical),
				new XElement(Ns + "BrandID", v.BrandID ?? 0),
				new XElement(Ns + "ClientTypeID", v.ClientTypeID),
				new XElement(Ns + "BranchName", v.Branch),
				new XElement(Ns + "Title", v.Title),
				v.Description != null ? new XElement(Ns + "Description", v.Description) : null,
				new XElement(Ns + "Version", v.Version.ToString()),
				new XElement(Ns + "UpdateDate", ServiceData.ToXml(v.Date)),
				Data.LinkOf(v) != null ? new XElement(Ns + "Link", Data.LinkOf(v)) : null,
				v.UserManualUrl != null ? new XElement(Ns + "UserManualUrl", v.UserManualUrl) : null,
				v.MinVersion != null ? new XElement(Ns + "MainSoftwareMinVersion", v.MinVersion) : null,
				v.MaxVersion != null ? new XElement(Ns + "MainSoftwareMaxVersion", v.MaxVersion) : null,
				new XElement(Ns + "ReleaseNotes", v.ReleaseNotes));
		}
	}
}
