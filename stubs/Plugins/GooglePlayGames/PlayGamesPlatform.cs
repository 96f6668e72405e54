// Stand-in for Google Play Games' PlayGamesPlatform (namespace GooglePlayGames): becomes Unity's social platform on Activate; never signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		sealed class User : ILocalUser
		{
			public string userName { get { return ""; } }
			public string id { get { return ""; } }
			public bool authenticated { get { return false; } }
			/// <summary>
			/// Google Play Games would start its sign-in flow here; this stub reports failure at
			/// once.
			/// </summary>
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static PlayGamesPlatform instance;
		readonly User user = new User();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void Authenticate(ILocalUser localUser, Action<bool> callback) { localUser.Authenticate(callback); }

		public void SignOut()
		{
		}
	}
}
