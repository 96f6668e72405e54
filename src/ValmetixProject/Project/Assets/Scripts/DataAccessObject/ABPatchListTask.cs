/*
 * After the patch-list bundle downloads, reads its text asset into an AssetBundlePatchList and
 * adds it to the client version's pending list. Every pending list is then drained, and one
 * ABFileTask per changed bundle is queued on the owning scheduler, so those files run after this
 * task.
 */
using UnityEngine;

// patchlist 번들을 받아(ABNormalFileTask 처럼) 읽고, 새로 받을 번들을 같은 스케줄러에 넣는다.
public class ABPatchListTask : ABNormalFileTask
{
	public override void End()
	{
		if (m_CachedWWW == null || m_CachedWWW.error != null)
			return;

		AssetBundle bundle		= m_CachedWWW.assetBundle;
		TextAsset txt			= bundle != null ? bundle.mainAsset as TextAsset : null;
		if (txt == null)
			return;

		AssetBundlePatchList patch	= new AssetBundlePatchList();
		patch.BundleName			= m_name;
		patch.NewVersion			= m_Version;
		patch.Parse(txt.text);
		// Unload(false) frees the bundle but keeps the loaded text asset; its text was already
		// parsed above.
		bundle.Unload(false);
		m_CachedWWW.Dispose();

		AssetbundleVersion version	= AssetBundleManager.Instance.clientVersion;
		version.patchList.Add(patch);

		// AssetBundleManager 의 패치 목록 루프가 이미 지나갔을 수 있으므로 받은 목록은 여기서 처리한다.
		while (version.patchList.Count > 0)
		{
			AssetBundlePatchList cur = version.patchList[0];
			foreach (AssetBundlePatchList.PatchBundle item in cur.BundleList)
			{
				if (item.NewVersion == 0)
				{
					// BundlePath is the rest of the line after "name|0|". For "abc|0|abc|5|NEW" it
					// holds "abc|5|NEW", which splits into abc, 5 and NEW and queues abc/abc at
					// version 5; strResult[1] must be an integer.
					string[] strResult = item.BundlePath.Split('|');
					if (strResult.Length < 3)
						continue;

					if (strResult[2].Equals("NEW"))
						AddFileTask(item.BundleName + "/" + item.BundleName, item.BundleName, int.Parse(strResult[1]));
					else if (strResult[2].Equals("DEL"))
						version.SetVersion(item.BundleName, 0);
				}
				else if (item.NewVersion > 1)
				{
					// A version above 1 is fetched from the versioned path; for example, version 3
					// of abc gives abc/abc_3. A version of exactly 1 queues nothing.
					AddFileTask(item.BundleName + "/" + item.BundleName + "_" + item.NewVersion, item.BundleName, item.NewVersion);
				}
			}
			// The list's own bundle version is recorded only after all of its entries have been
			// handled.
			version.SetVersion(cur.BundleName, cur.NewVersion);
			version.patchList.RemoveAt(0);
		}
	}

	private void AddFileTask(string path, string name, int nVersion)
	{
		ABFileTask task		= new ABFileTask();
		task.m_URL			= AssetBundleManager.Instance.webAddr + path;
		task.m_path			= path;
		task.m_name			= name;
		task.m_Version		= nVersion;
		m_Owner.AddABTask(task);
	}
}
