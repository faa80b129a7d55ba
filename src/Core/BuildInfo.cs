/*
 * Reads build settings from the "buildinfo" text resource, then seat and server settings from
 * seat.config in StreamingAssets. Non-empty OBROVIO_* environment variables override the
 * seat.config values. The constructor does all of this synchronously: buildinfo keys first, then
 * the seat file, then the environment. Both files use key=value lines, and lines starting with '#'
 * are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using File = System.IO.File;

namespace Core
{
	public class BuildInfo
	{
		public string AssetbundleSource { get; private set; }
		public string Environment { get; private set; }
		public string[] ServerUrls { get; private set; }
		public string[] MessageQueueServerUrls { get; private set; }
		public int Seat { get; private set; }

		public BuildInfo()
		{
			AssetbundleSource = string.Empty;
			Environment = string.Empty;
			Load();
		}

		public override string ToString()
		{
			return $"AssetbundleSource: {AssetbundleSource}";
		}

		private void Load()
		{
			TextAsset buildInfoFile = Resources.Load<TextAsset>("buildinfo");
			var buildInfoKeyActions = new Dictionary<string, Action<string>>
			{
				{"ab_source", value => AssetbundleSource = value} ,
				{"environment", value => Environment = value},
			};

			// Keys are matched after lower-casing, and unknown keys are ignored. Trim strips any
			// trailing '\r' from the value, but the key is not trimmed.
			string[] buildInfoSettings = buildInfoFile.text.Split('\n');
			foreach (string buildInfoSetting in buildInfoSettings)
			{
				if (!buildInfoSetting.StartsWith("#"))
				{
					// The limit of 2 keeps any further '=' characters inside the value, so "a=b=c"
					// yields the key "a" and the value "b=c".
					string[] buildInfoParts = buildInfoSetting.Split(new[] { '=' }, 2);
					if (buildInfoKeyActions.TryGetValue(buildInfoParts[0].ToLower(), out Action<string> action))
					{
						action(buildInfoParts[1].Trim());
					}
				}
			}

			// This sentinel value is replaced by the platform's StreamingAssets path.
			if (AssetbundleSource == "__streamingassets__")
			{
				AssetbundleSource = Application.streamingAssetsPath;
			}

			// ServerUrls defaults to an empty array, while MessageQueueServerUrls stays null
			// unless the seat file or the environment sets it.
			ServerUrls = new string[0];
			ReadSeatConfig();
		}

		private void ReadSeatConfig()
		{
			string seatConfigPath = $"{Application.streamingAssetsPath}/seat.config";
			string[] seatConfigFile = File.ReadAllLines(seatConfigPath);

			foreach (string seatSetting in seatConfigFile)
			{
				if (!seatSetting.StartsWith("#"))
				{
					string[] seatSettingParts = seatSetting.Split(new[] { '=' }, 2);
					switch (seatSettingParts[0].ToLower())
					{
						case "seat":
							Seat = int.Parse(seatSettingParts[1]);
							break;
						case "server":
							// The value "a;b" becomes the array ["a", "b"]; an empty segment
							// between semicolons remains as an empty string.
							ServerUrls = seatSettingParts[1].Split(';');
							break;
						case "mqserver":
							MessageQueueServerUrls = seatSettingParts[1].Split(';');
							break;
					}
				}
			}

			// The environment wins only when the variable is set and non-empty. int.Parse throws
			// on a non-numeric value.
			string seatEnvironment = ReadEnvironmentVariable("OBROVIO_SEAT");
			if (!string.IsNullOrEmpty(seatEnvironment))
			{
				Seat = int.Parse(seatEnvironment);
			}

			string serverEnvironment = ReadEnvironmentVariable("OBROVIO_SERVER");
			if (!string.IsNullOrEmpty(serverEnvironment))
			{
				ServerUrls = serverEnvironment.Split(';');
			}

			string serverMqEnvironment = ReadEnvironmentVariable("OBROVIO_SERVER_MESSAGE_QUEUE");
			if (!string.IsNullOrEmpty(serverMqEnvironment))
			{
				MessageQueueServerUrls = serverMqEnvironment.Split(';');
			}
		}

		private string ReadEnvironmentVariable(string name)
		{
			return System.Environment.GetEnvironmentVariable(name);
		}
	}
}
