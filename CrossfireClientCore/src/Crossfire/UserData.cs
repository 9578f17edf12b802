/*
 * Builds file paths for client data under DataFolder, naming each file by scope. Global uses
 * GlobalPrefix, Server uses the server name and Character uses "server.player", each followed by
 * "." and the extension. Any missing piece (folder, prefix, extension, or either name for
 * Character) yields null instead of a path.
 */
namespace Crossfire
{
	using System;
	using System.IO;

	public static class UserData
	{
		public enum Scopes
		{
			Unknown = 0,
			Global = 1,
			Server = 2,
			Character = 3
		}

		public static String DataFolder { get; set; } = null;
		public static String GlobalPrefix { get; set; } = "crossfireclient";

		public static String BuildDataFileName(UserData.Scopes scope, String extension, String serverName, String playerName)
		{
			String prefix = null;
			// The Unknown scope leaves prefix null, so the result is null.
			switch (scope)
			{
				case Scopes.Global:
					prefix = UserData.GlobalPrefix;
					break;
				case Scopes.Server:
					prefix = serverName;
					break;
				case Scopes.Character:
					if (String.IsNullOrEmpty(serverName) || String.IsNullOrEmpty(playerName))
					{
						return null;
					}
					// For server S, player P and extension "keys", the file name is "S.P.keys"
					// inside DataFolder.
					prefix = serverName + "." + playerName;
					break;
			}

			if (String.IsNullOrEmpty(prefix) || String.IsNullOrEmpty(extension))
			{
				return null;
			}

			return BuildDataFileName(prefix + "." + extension);
		}

		public static String BuildGlobalDataFileName(String extension)
		{
			return BuildDataFileName(Scopes.Global, extension, null, null);
		}

		public static String BuildDataFileName(String fileName)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				return null;
			}

			if (String.IsNullOrEmpty(UserData.DataFolder))
			{
				return null;
			}

			// Path.GetFileName keeps only the final component, so a name containing directory
			// separators still lands directly in DataFolder.
			return Path.Combine(UserData.DataFolder, Path.GetFileName(fileName));
		}
	}
}
