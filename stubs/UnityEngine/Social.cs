// Stand-in for Unity's Social API (UnityEngine): the default platform reports the user not signed in.
using System;
using UnityEngine.SocialPlatforms;
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
	}
	public class Local : ISocialPlatform
	{
		sealed class User : ILocalUser
		{
			public string userName => "";
			public string id => "";
			public bool authenticated => false;
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}
		public ILocalUser localUser { get; } = new User();
		/// <summary>
		/// Sign-in always reports false here, unlike Unity's Local platform, which signs in a
		/// placeholder local user.
		/// </summary>
		public void Authenticate(ILocalUser user, Action<bool> callback) { callback?.Invoke(false); }
	}
}
namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
	}
}
